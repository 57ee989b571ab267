/*
 * Defines the plain Sibling join, which always starts with no extra join columns and an empty
 * filter list; its clone carries over the prefix, transaction type and read-only flag.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Utilities;


namespace Velroren.AvocetVM.ItemCore.JoinDefs
{
   [DataContract]
   [Serializable]
   public class SiblingJoinDef : TransactionJoinDefBase
   {
      public SiblingJoinDef() :
        this(null, null, false)
      {
      }

      public SiblingJoinDef(
         string prefix,
         string transactionType,
         bool? isReadOnly) :
         base("Sibling", prefix, transactionType, null, string.Empty, isReadOnly, new StringPair[0], new List<FilterEntry>())
      {
      }

      public override TransactionJoinDefBase Clone(bool deep)
      {
         return new SiblingJoinDef(Prefix, TransactionType, IsReadOnly);
      }
   }
}
