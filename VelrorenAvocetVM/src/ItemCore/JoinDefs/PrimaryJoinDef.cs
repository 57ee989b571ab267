/*
 * Defines the primary join type on TransactionJoinDefBase; its constructors differ in whether they
 * take a prefix, extra key properties, or an item id with a name-removal flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Velroren.AvocetVM.Utilities;


namespace Velroren.AvocetVM.ItemCore.JoinDefs
{
   [DataContract]
   [Serializable]
   public class PrimaryJoinDef : TransactionJoinDefBase
   {

      public PrimaryJoinDef() :
         this(null, null, false)
      {
      }

      public PrimaryJoinDef(
         string prefix, string transactionType, bool? isReadOnly) :
         base("Primary", prefix, transactionType, null, string.Empty, isReadOnly, null, null)
      {
      }

      /// <summary>
      /// Each key property becomes a pair with the same name on both sides, so "Code" gives
      /// ("Code", "Code"); a null sequence makes Select throw ArgumentNullException.
      /// </summary>
      public PrimaryJoinDef(
         string prefix, string transactionType, IEnumerable<string> extraKeyProperties, bool? isReadOnly) :
         base("Primary", prefix, transactionType, null, string.Empty, isReadOnly, extraKeyProperties.Select(
            extraKeyProperty => new StringPair(extraKeyProperty, extraKeyProperty)), null)
      {
      }

      /// <summary>
      /// The only constructor here that takes an item id; the others leave ItemId empty, and
      /// CanSave false, until ItemId is set.
      /// </summary>
      public PrimaryJoinDef(
         string transactionType, string itemId, bool? isTransactionNameRemoved, bool? isReadOnly) :
         base("Primary", string.Empty, transactionType, isTransactionNameRemoved, itemId, isReadOnly, null, null)
      {
      }

      public override TransactionJoinDefBase Clone(bool deep)
      {
         // Uses the item-id overload so ItemId and IsTransactionNameRemoved carry over, then sets
         // Prefix because that overload passes an empty prefix.
         var clone = new PrimaryJoinDef(TransactionType, ItemId, IsTransactionNameRemoved, IsReadOnly)
         {
            Prefix = Prefix,
            Filters = Filters
         };
         return clone;
      }
   }
}
