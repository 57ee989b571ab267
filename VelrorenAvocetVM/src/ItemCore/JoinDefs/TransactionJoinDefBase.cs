/*
 * Holds the settings every join definition shares: a join-type name, a prefix, a transaction type,
 * an item id, nullable read-only and name-removal flags, extra join columns and filters. Derived
 * classes fix the join-type name through the protected constructor and implement Clone. Each
 * nullable flag appears as a raw bool?, as a resolved bool where null means false, and as string
 * forms for XML attributes and data contracts. CanSave combines the read-only flag, the item id
 * and the transaction type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Utilities;


namespace Velroren.AvocetVM.ItemCore.JoinDefs
{
   /// <summary>
   /// The six KnownType entries let DataContractSerializer accept these derived types wherever this
   /// base type is declared.
   /// </summary>
   [DataContract]
   [Serializable]
   [KnownType(typeof(LinkJoinDef))]
   [KnownType(typeof(PrimaryJoinDef))]
   [KnownType(typeof(LinkToLinkJoinDef))]
   [KnownType(typeof(SiblingAsAttributeJoinDef))]
   [KnownType(typeof(SiblingIntersectionJoinDef))]
   [KnownType(typeof(SiblingJoinDef))]
   public abstract class TransactionJoinDefBase
   {
      protected string _joinType;
      protected string _prefix;
      protected string _itemId;
      protected string _transactionType;
      private bool? _isTransactionNameRemoved;
      private bool? _isReadOnly;
      protected StringPair[] _extraJoinColumns;

      /// <summary>
      /// Leaves every field at its default, except _filters, whose initializer gives an empty list.
      /// </summary>
      public TransactionJoinDefBase()
      {
      }

      /// <summary>
      /// Each derived class passes its own fixed join-type name as joinType.
      /// </summary>
      protected TransactionJoinDefBase(
         string joinType,
         string prefix,
         string transactionType,
         bool? isTransactionNameRemoved,
         string itemId,
         bool? isReadOnly,
         IEnumerable<StringPair> extraJoinColumns,
         IEnumerable<FilterEntry> filters)
      {
         _joinType = joinType;
         _prefix = prefix;
         _transactionType = transactionType;
         _isTransactionNameRemoved = isTransactionNameRemoved;
         _itemId = itemId;
         _isReadOnly = isReadOnly;
         _extraJoinColumns = MiscUtils.ToArray(extraJoinColumns);
         _filters = MiscUtils.ToList(filters);
      }

      [XmlAttribute]
      [DataMember]
      public String JoinType
      {
         [DebuggerStepThrough]
         get { return _joinType; }
         [DebuggerStepThrough]
         set { _joinType = value; }
      }

      [XmlAttribute]
      [DataMember]
      public String Prefix
      {
         [DebuggerStepThrough]
         get { return _prefix; }
         [DebuggerStepThrough]
         set { _prefix = value; }
      }

      [XmlAttribute]
      [DataMember]
      public String ItemId
      {
         [DebuggerStepThrough]
         get { return _itemId; }
         [DebuggerStepThrough]
         set { _itemId = value; }
      }

      [XmlAttribute]
      [DataMember]
      public String TransactionType
      {
         [DebuggerStepThrough]
         get { return _transactionType; }
         [DebuggerStepThrough]
         set { _transactionType = value; }
      }

      [XmlIgnore]
      public bool? IsTransactionNameRemoved
      {
         [DebuggerStepThrough]
         get { return _isTransactionNameRemoved; }
         [DebuggerStepThrough]
         set { _isTransactionNameRemoved = value; }
      }

      /// <summary>
      /// Null counts as false, so only an explicit true yields true.
      /// </summary>
      [XmlIgnore]
      public bool IsTransactionNameRemovedResolved
      {
         get { return (_isTransactionNameRemoved == true); }
      }

      /// <summary>
      /// XmlSerializer cannot write a nullable bool as an attribute, so this string form carries
      /// the flag under the IsTransactionNameRemoved attribute name.
      /// </summary>
      [DataMember]
      [XmlAttribute(AttributeName = "IsTransactionNameRemoved")]
      public string IsTransactionNameRemovedForXml
      {
         get { return TypeConvertUtils.ToString(_isTransactionNameRemoved); }
         set { _isTransactionNameRemoved = TypeConvertUtils.ToNullableBool(value); }
      }

      [XmlIgnore]
      public bool CanSave
      {
         get
         {
            var success = false;
            // True only when the flag is not read-only (null counts as writable), ItemId is
            // neither empty nor the literal NO_MATCH, and TransactionType is not empty. Example:
            // read-only null, ItemId "42" and a transaction type set give true; ItemId "NO_MATCH"
            // gives false.
            if ((_isReadOnly != true) && !String.IsNullOrEmpty(_itemId) && (_itemId != "NO_MATCH") && !String.IsNullOrEmpty(_transactionType))
            {
               success = true;
            }
            return success;
         }
      }

      /// <summary>
      /// ReadOnlyForXml and IsReadOnlyForXml both read and write _isReadOnly, so XML with either
      /// the ReadOnly or the IsReadOnly attribute fills the same flag.
      /// </summary>
      [DataMember]
      [XmlAttribute(AttributeName = "ReadOnly")]
      public String ReadOnlyForXml
      {
         get { return TypeConvertUtils.ToString(_isReadOnly); }
         set { _isReadOnly = TypeConvertUtils.ToNullableBool(value); }
      }

      [XmlIgnore]
      public bool? IsReadOnly
      {
         [DebuggerStepThrough]
         get { return _isReadOnly; }
         [DebuggerStepThrough]
         set { _isReadOnly = value; }
      }

      [XmlIgnore]
      public bool IsReadOnlyResolved
      {
         // Follows the same rule as IsTransactionNameRemovedResolved: a null flag reads as false.
         get { return (_isReadOnly == true); }
      }

      [DataMember]
      [XmlAttribute(AttributeName = "IsReadOnly")]
      public String IsReadOnlyForXml
      {
         get { return TypeConvertUtils.ToString(_isReadOnly); }
         set { _isReadOnly = TypeConvertUtils.ToNullableBool(value); }
      }

      [DataMember]
      public StringPair[] ExtraJoinColumns
      {
         [DebuggerStepThrough]
         get { return _extraJoinColumns; }
         [DebuggerStepThrough]
         set { _extraJoinColumns = MiscUtils.ToArray(value); }
      }

      /// <summary>
      /// The initializer keeps Filters non-null after the parameterless constructor; the protected
      /// constructor replaces the list.
      /// </summary>
      protected List<FilterEntry> _filters = new List<FilterEntry>();
      [DataMember]
      public List<FilterEntry> Filters
      {
         get { return _filters; }
         set { _filters = MiscUtils.ToList(value); }
      }

      /// <summary>
      /// The overrides in PrimaryJoinDef, LinkToLinkJoinDef, SiblingJoinDef,
      /// SiblingAsAttributeJoinDef and SiblingIntersectionJoinDef all ignore deep.
      /// </summary>
      public abstract TransactionJoinDefBase Clone(bool deep);
   }
}
