/*
 * Defines the SiblingAsAttribute join, which, unlike the plain sibling join, takes extra join
 * columns and filters and carries them into its clones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Utilities;


namespace Velroren.AvocetVM.ItemCore.JoinDefs
{
   [DataContract]
   [Serializable]
   public class SiblingAsAttributeJoinDef : TransactionJoinDefBase
   {
      public SiblingAsAttributeJoinDef() :
         this(null, null, false, null, null)
      {
      }

      /// <summary>
      /// Passes null columns and filters to the base, whose MiscUtils helpers handle them.
      /// </summary>
      public SiblingAsAttributeJoinDef(
         string prefix,
         string transactionType,
         bool readOnly) :
         this(prefix, transactionType, readOnly, null, null)
      {
      }

      public SiblingAsAttributeJoinDef(
         string prefix,
         string transactionType,
         bool? isReadOnly,
         IEnumerable<StringPair> extraJoinColumns,
         IEnumerable<FilterEntry> filters) :
         base("SiblingAsAttribute", prefix, transactionType, null, string.Empty, isReadOnly, extraJoinColumns, filters)
      {
      }

      /// <summary>
      /// Rebuilds through the full constructor, copying each extra join column and filter with its
      /// copy constructor, so the clone holds new entry objects.
      /// </summary>
      public override TransactionJoinDefBase Clone(bool deep)
      {
         return new SiblingAsAttributeJoinDef(
            Prefix,
            TransactionType,
            IsReadOnly,
            ExtraJoinColumns.Select(extraJoinColumn => new StringPair(extraJoinColumn)),
            Filters.Select(filter => new FilterEntry(filter)));
      }
   }
}
