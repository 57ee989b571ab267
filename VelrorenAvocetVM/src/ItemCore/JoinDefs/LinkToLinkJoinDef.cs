/*
 * Describes a join across two links, a primary and a secondary one, each with its own link type,
 * direction, item type, link property pairs and item property pairs, plus a required flag. Every
 * public constructor chains into one private constructor. That constructor fills the values an
 * overload leaves out with null, starts both link item ids empty, and gives the base the fixed
 * LinkToLink join type with no item id, no extra join columns and no filters. The two column-name
 * methods build names from the shared Prefix and the matching link type. Clone rebuilds the object
 * through the private constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Utilities;


namespace Velroren.AvocetVM.ItemCore.JoinDefs
{
   [DataContract]
   [Serializable]
   public class LinkToLinkJoinDef : TransactionJoinDefBase
   {
      /// <summary>
      /// Starts as an empty string, not null, in the private constructor; within this class only
      /// the property setter and Clone change it.
      /// </summary>
      private string _primaryLinkItemId;
      private string _primaryItemType;
      private string _primaryLinkType;
      private string _primaryLinkDirection;
      /// <summary>
      /// A plain bool taken from the constructor argument, so the parameterless constructor leaves
      /// it false.
      /// </summary>
      private bool _required;
      /// <summary>
      /// Both primary pair lists come from MiscUtils.ToList on the constructor argument, so an
      /// overload that omits them leaves whatever that helper returns for null.
      /// </summary>
      private List<NameValuePair> _primaryLinkPropertyPairs;
      private List<NameValuePair> _primaryItemPropertyPairs;

      /// <summary>
      /// The secondary fields mirror the primary ones one for one and are handled the same way.
      /// </summary>
      private string _secondaryLinkItemId;
      private string _secondaryItemType;
      private string _secondaryLinkType;
      private string _secondaryLinkDirection;
      private List<NameValuePair> _secondaryLinkPropertyPairs;
      private List<NameValuePair> _secondaryItemPropertyPairs;


      /// <summary>
      /// Chains with every string and pair list null and both readOnly and required false, giving
      /// XmlSerializer the parameterless constructor it requires.
      /// </summary>
      public LinkToLinkJoinDef() :
         this(null, null, false, null, null, null, null, null, null, null, null, null, null, false, false)
      {
      }

      /// <summary>
      /// Leaves both item types and all four pair lists null.
      /// </summary>
      public LinkToLinkJoinDef(
         string prefix,
         string transactionType,
         bool readOnly,
         string primaryLinkType,
         string primaryLinkDirection,
         string secondaryLinkType,
         string secondaryLinkDirection,
         bool required) :
         this(
         prefix,
         transactionType,
         readOnly,
         primaryLinkType,
         primaryLinkDirection,
         null,
         null,
         null,
         secondaryLinkType,
         secondaryLinkDirection,
         null,
         null,
         null,
         required,
         false)
      {
      }

      /// <summary>
      /// Takes the link property pairs but leaves both item types and both item property pair lists
      /// null.
      /// </summary>
      public LinkToLinkJoinDef(
         string prefix,
         string transactionType,
         bool readOnly,
         string primaryLinkType,
         string primaryLinkDirection,
         IEnumerable<NameValuePair> primaryLinkPropertyPairs,
         string secondaryLinkType,
         string secondaryLinkDirection,
         IEnumerable<NameValuePair> secondaryLinkPropertyPairs,
         bool required) :
         this(
         prefix,
         transactionType,
         readOnly,
         primaryLinkType,
         primaryLinkDirection,
         null,
         primaryLinkPropertyPairs,
         null,
         secondaryLinkType,
         secondaryLinkDirection,
         null,
         secondaryLinkPropertyPairs,
         null,
         required,
         false)
      {
      }

      /// <summary>
      /// Takes all four pair lists but leaves both item types null.
      /// </summary>
      public LinkToLinkJoinDef(
         string prefix,
         string transactionType,
         bool readOnly,
         string primaryLinkType,
         string primaryLinkDirection,
         IEnumerable<NameValuePair> primaryLinkPropertyPairs,
         IEnumerable<NameValuePair> primaryItemPropertyPairs,
         string secondaryLinkType,
         string secondaryLinkDirection,
         IEnumerable<NameValuePair> secondaryLinkPropertyPairs,
         IEnumerable<NameValuePair> secondaryItemPropertyPairs,
         bool required) :
         this(
         prefix,
         transactionType,
         readOnly,
         primaryLinkType,
         primaryLinkDirection,
         null,
         primaryLinkPropertyPairs,
         primaryItemPropertyPairs,
         secondaryLinkType,
         secondaryLinkDirection,
         null,
         secondaryLinkPropertyPairs,
         secondaryItemPropertyPairs,
         required,
         false)
      {
      }

      /// <summary>
      /// Passes every argument through unchanged; it is the only public constructor that sets item
      /// types.
      /// </summary>
      public LinkToLinkJoinDef(
         string prefix,
         string transactionType,
         bool readOnly,
         string primaryLinkType,
         string primaryLinkDirection,
         string primaryItemType,
         IEnumerable<NameValuePair> primaryLinkPropertyPairs,
         IEnumerable<NameValuePair> primaryItemPropertyPairs,
         string secondaryLinkType,
         string secondaryLinkDirection,
         string secondaryItemType,
         IEnumerable<NameValuePair> secondaryLinkPropertyPairs,
         IEnumerable<NameValuePair> secondaryItemPropertyPairs,
         bool required) :
         this(
         prefix,
         transactionType,
         readOnly,
         primaryLinkType,
         primaryLinkDirection,
         primaryItemType,
         primaryLinkPropertyPairs,
         primaryItemPropertyPairs,
         secondaryLinkType,
         secondaryLinkDirection,
         secondaryItemType,
         secondaryLinkPropertyPairs,
         secondaryItemPropertyPairs,
         required,
         false)
      {
      }

      /// <summary>
      /// The trailing flag is never read; it only gives this overload a signature distinct from the
      /// public fourteen-argument one. The base gets false for transaction-name removal, an empty
      /// item id, an empty StringPair array and a new filter list, so CanSave stays false until
      /// ItemId is set.
      /// </summary>
      private LinkToLinkJoinDef(
         string prefix,
         string transactionType,
         bool readOnly,
         string primaryLinkType,
         string primaryLinkDirection,
         string primaryItemType,
         IEnumerable<NameValuePair> primaryLinkPropertyPairs,
         IEnumerable<NameValuePair> primaryItemPropertyPairs,
         string secondaryLinkType,
         string secondaryLinkDirection,
         string secondaryItemType,
         IEnumerable<NameValuePair> secondaryLinkPropertyPairs,
         IEnumerable<NameValuePair> secondaryItemPropertyPairs,
         bool required,
         bool isInternalConstructor) :
         base("LinkToLink", prefix, transactionType, false, string.Empty, readOnly, new StringPair[0], new List<FilterEntry>())
      {
         _primaryLinkType = primaryLinkType;
         // This line resets the link item id on every construction, which is why Clone has to
         // restore both ids afterwards.
         _primaryLinkItemId = string.Empty;
         _primaryLinkDirection = primaryLinkDirection;
         _primaryItemType = primaryItemType;
         _primaryLinkPropertyPairs = MiscUtils.ToList(primaryLinkPropertyPairs);
         _primaryItemPropertyPairs = MiscUtils.ToList(primaryItemPropertyPairs);

         _secondaryLinkType = secondaryLinkType;
         _secondaryLinkItemId = string.Empty;
         _secondaryLinkDirection = secondaryLinkDirection;
         _secondaryItemType = secondaryItemType;
         _secondaryLinkPropertyPairs = MiscUtils.ToList(secondaryLinkPropertyPairs);
         _secondaryItemPropertyPairs = MiscUtils.ToList(secondaryItemPropertyPairs);

         _required = required;
      }

      [XmlAttribute]
      [DataMember]
      public String PrimaryLinkItemId
      {
         get { return _primaryLinkItemId; }
         set { _primaryLinkItemId = value; }
      }

      [XmlAttribute]
      [DataMember]
      public String PrimaryItemType
      {
         get { return _primaryItemType; }
         set { _primaryItemType = value; }
      }

      [XmlAttribute]
      [DataMember]
      public String PrimaryLinkType
      {
         get { return _primaryLinkType; }
         set { _primaryLinkType = value; }
      }

      [XmlAttribute]
      [DataMember]
      public String PrimaryLinkDirection
      {
         get { return _primaryLinkDirection; }
         set { _primaryLinkDirection = value; }
      }

      [XmlAttribute]
      [DataMember]
      public bool Required
      {
         get { return _required; }
         set { _required = value; }
      }

      /// <summary>
      /// The getter returns the list itself, so a caller that adds to it changes this object; Clone
      /// copies the entries instead.
      /// </summary>
      [DataMember]
      public List<NameValuePair> PrimaryLinkPropertyPairs
      {
         get { return _primaryLinkPropertyPairs; }
         set { _primaryLinkPropertyPairs = value; }
      }

      [DataMember]
      public List<NameValuePair> PrimaryItemPropertyPairs
      {
         get { return _primaryItemPropertyPairs; }
         set { _primaryItemPropertyPairs = value; }
      }

      /// <summary>
      /// Returns Prefix plus the bare property name when IsTransactionNameRemoved is true, and
      /// otherwise Prefix plus the name extended with the primary link type; a null flag counts as
      /// false. Example: Prefix "lnk_", flag true, propertyName "Weight" gives "lnk_Weight"; with
      /// the flag false or null the second part comes from
      /// ItemPropertyKey.GetExtendedName(PrimaryLinkType, "Weight").
      /// </summary>
      public string GetPrimaryLinkColumnName(string propertyName)
      {
         string resolvedPropertyName;
         if (IsTransactionNameRemoved.HasValue && IsTransactionNameRemoved.Value)
         {
            resolvedPropertyName = Prefix + propertyName;
         }
         else
         {
            // Reads the current primary link type, so changing PrimaryLinkType after construction
            // changes the names returned here.
            resolvedPropertyName = Prefix + ItemPropertyKey.GetExtendedName(_primaryLinkType, propertyName);
         }
         return resolvedPropertyName;
      }

      [XmlAttribute]
      [DataMember]
      public String SecondaryLinkItemId
      {
         get { return _secondaryLinkItemId; }
         set { _secondaryLinkItemId = value; }
      }

      [XmlAttribute]
      [DataMember]
      public String SecondaryItemType
      {
         get { return _secondaryItemType; }
         set { _secondaryItemType = value; }
      }

      [XmlAttribute]
      [DataMember]
      public String SecondaryLinkType
      {
         get { return _secondaryLinkType; }
         set { _secondaryLinkType = value; }
      }

      [XmlAttribute]
      [DataMember]
      public String SecondaryLinkDirection
      {
         get { return _secondaryLinkDirection; }
         set { _secondaryLinkDirection = value; }
      }

      [DataMember]
      public List<NameValuePair> SecondaryLinkPropertyPairs
      {
         get { return _secondaryLinkPropertyPairs; }
         set { _secondaryLinkPropertyPairs = value; }
      }

      [DataMember]
      public List<NameValuePair> SecondaryItemPropertyPairs
      {
         get { return _secondaryItemPropertyPairs; }
         set { _secondaryItemPropertyPairs = value; }
      }

      /// <summary>
      /// Follows the same rule as GetPrimaryLinkColumnName but extends the name with
      /// SecondaryLinkType. For the same Prefix and property name, the two results can differ only
      /// when the flag is not true.
      /// </summary>
      public string GetSecondaryLinkColumnName(string propertyName)
      {
         string resolvedPropertyName;
         if (IsTransactionNameRemoved.HasValue && IsTransactionNameRemoved.Value)
         {
            resolvedPropertyName = Prefix + propertyName;
         }
         else
         {
            resolvedPropertyName = Prefix + ItemPropertyKey.GetExtendedName(_secondaryLinkType, propertyName);
         }
         return resolvedPropertyName;
      }

      /// <summary>
      /// Always copies each pair into a new NameValuePair whatever the value of deep. Link item ids
      /// are carried over to the clone.
      /// </summary>
      public override TransactionJoinDefBase Clone(bool deep)
      {
         // IsReadOnly.Value needs a non-null flag; every constructor of this class sets one from a
         // bool.
         return new LinkToLinkJoinDef(
            Prefix,
            TransactionType,
            IsReadOnly.Value,
            PrimaryLinkType,
            PrimaryLinkDirection,
            PrimaryItemType,
            PrimaryLinkPropertyPairs.Select(entry => new NameValuePair(entry.Key, entry.Value)),
            PrimaryItemPropertyPairs.Select(entry => new NameValuePair(entry.Key, entry.Value)),
            SecondaryLinkType,
            SecondaryLinkDirection,
            SecondaryItemType,
            SecondaryLinkPropertyPairs.Select(entry => new NameValuePair(entry.Key, entry.Value)),
            SecondaryItemPropertyPairs.Select(entry => new NameValuePair(entry.Key, entry.Value)),
            Required,
            false)
         {
            // Set after construction because the private constructor resets both link item ids to
            // empty.
            PrimaryLinkItemId = _primaryLinkItemId,
            SecondaryLinkItemId = _secondaryLinkItemId
         };
      }
   }
}
