using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Linq;

using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.ItemCore.JoinDefs
{
	/// <summary>
	/// Join definition for items linked to a transaction
	/// </summary>
	[Serializable]
	[DataContract]
	public class LinkJoinDef : TransactionJoinDefBase
	{
		#region Member var methods
		private string _linkItemId;
		/// <summary>
		/// Item ID of the link item
		/// </summary>
		[DataMember]
		[XmlAttribute]
		public string LinkItemId
		{
			get
			{
				return _linkItemId;
			}

			set
			{
				_linkItemId = value;
			}
		}

		private string _itemType;
		/// <summary>
		/// Type of item this join def links to
		/// </summary>
		[DataMember]
		[XmlAttribute]
		public string ItemType
		{
			get
			{
				return _itemType;
			}

			set
			{
				_itemType = value;
			}
		}

		private string _linkType;
		/// <summary>
		/// Type of link the linked item is associated with
		/// </summary>
		[DataMember]
		[XmlAttribute]
		public string LinkType
		{
			get
			{
				return _linkType;
			}

			set
			{
				_linkType = value;
			}
		}

		private string _linkDirection;
		/// <summary>
		/// Direction of the join (from or to)
		/// </summary>
		[DataMember]
		[XmlAttribute]
		public string LinkDirection
		{
			get
			{
				return _linkDirection;
			}

			set
			{
				_linkDirection = value;
			}
		}

		private bool _required;
		/// <summary>
		/// Required flag indicating if this join must succeed
		/// </summary>
		[DataMember]
		[XmlAttribute]
		public bool Required
		{
			get
			{
				return _required;
			}

			set
			{
				_required = value;
			}
		}

		private string _transLinkJoinType;
		/// <summary>
		/// The TransLinkJoin read mode
		/// </summary>
		[DataMember]
		public string TransLinkJoinType
		{
			get
			{
				return _transLinkJoinType;
			}

			set
			{
				_transLinkJoinType = value;
			}
		}

		private List<NameValuePair> _linkPropertyPairs;
		/// <summary>
		/// Name-value pairs of Link properties required to match this definition
		/// </summary>
		[DataMember]
		public List<NameValuePair> LinkPropertyPairs
		{
			get
			{
				return _linkPropertyPairs;
			}

			set
			{
				_linkPropertyPairs = MiscUtils.ToList(value);
			}
		}

		private List<NameValuePair> _itemPropertyPairs;
		/// <summary>
		/// Name-value pairs of Item properties required to match this definition
		/// </summary>
		[DataMember]
		public List<NameValuePair> ItemPropertyPairs
		{
			get
			{
				return _itemPropertyPairs;
			}

			set
			{
				_itemPropertyPairs = MiscUtils.ToList(value);
			}
		}
		#endregion Member var methods

		#region Public methods
		/// <summary>
		/// Gets a join def column name based on the property name to associate a column
		/// </summary>
		/// <param name="propertyName"></param>
		/// <returns></returns>
		public string GetLinkColumnName(string propertyName)
		{
			string columnName;
			// Unlike GetColumnName, the extended name here is built from the link type, not the
			// transaction type.
			if (IsTransactionNameRemovedResolved)
			{
				columnName = Prefix + propertyName;
			}
			else
			{
				columnName = Prefix + ItemPropertyKey.GetExtendedName(_linkType, propertyName);
			}

			return columnName;
		}

		/// <summary>
		/// Clones the definition into a new clone value
		/// </summary>
		/// <param name="deep">If true, will clone all the subitems as well, if false, will only return a single level depth</param>
		/// <returns>Cloned copy</returns>
		public override TransactionJoinDefBase Clone(bool deep)
		{
			// Clone always makes fresh name-value pairs whatever deep is, and it throws if either
			// pair list is null, since Select runs on them directly.
			return new LinkJoinDef(Prefix,
				TransactionType,
				IsReadOnly,
				LinkType,
				LinkDirection,
				ItemType,
				LinkPropertyPairs.Select((entry) => { return new NameValuePair(entry.Key, entry.Value); }),
				ItemPropertyPairs.Select((entry) => { return new NameValuePair(entry.Key, entry.Value); }),
				Required,
				false, // internal flag,
				_transLinkJoinType)
			{
				LinkItemId = _linkItemId
			};
		}
		#endregion Public methods

		/// <summary>
		/// Parameterless constructor used by serializers
		/// </summary>
		public LinkJoinDef()
			: this(null,
			null,
			null,
			null,
			null,
			null,
			null,
			null,
			false,
			false,
			JoinTypesEnum.Sibling)
		{
		}

		/// <summary>
		/// Constructor that initializes all members
		/// </summary>
		/// <param name="prefix">Prefix to assign to the transaction columns</param>
		/// <param name="transactionType">Type filter that must match this item to execute the definition</param>
		/// <param name="isReadOnly">Flag indicating if property should be, write a new one, or read an existing value</param>
		/// <param name="linkType">Type of link the linked item is associated with</param>
		/// <param name="linkDirection">Direction of the join (from or to)</param>
		/// <param name="required">Required flag indicating if this join must succeed</param>
		public LinkJoinDef(string prefix,
			string transactionType,
			bool? isReadOnly,
			string linkType,
			string linkDirection,
			bool required)
			: this(prefix,
			transactionType,
			isReadOnly,
			linkType,
			linkDirection,
			null,
			null,
			null,
			required,
			false,
			JoinTypesEnum.Sibling)
		{
		}

		/// <summary>
		/// Constructor that initializes all members
		/// </summary>
		/// <param name="prefix">Prefix to assign to the transaction columns</param>
		/// <param name="transactionType">Type filter that must match this item to execute the definition</param>
		/// <param name="isReadOnly">Flag indicating if property should be, write a new one, or read an existing value</param>
		/// <param name="linkType">Type of link the linked item is associated with</param>
		/// <param name="linkDirection">Direction of the join (from or to)</param>
		/// <param name="linkPropertyPairs">Name-value pairs of Link properties required to match this definition</param>
		/// <param name="required">Required flag indicating if this join must succeed</param>
		public LinkJoinDef(string prefix,
			string transactionType,
			bool? isReadOnly,
			string linkType,
			string linkDirection,
			IEnumerable<NameValuePair> linkPropertyPairs,
			bool required)
			: this(prefix,
			transactionType,
			isReadOnly,
			linkType,
			linkDirection,
			null,
			linkPropertyPairs,
			null,
			required,
			false,
			JoinTypesEnum.Sibling)
		{
		}

		/// <summary>
		/// Constructor that initializes all members
		/// </summary>
		/// <param name="prefix">Prefix to assign to the transaction columns</param>
		/// <param name="transactionType">Type filter that must match this item to execute the definition</param>
		/// <param name="isReadOnly">Flag indicating if property should be, write a new one, or read an existing value</param>
		/// <param name="linkType">Type of link the linked item is associated with</param>
		/// <param name="linkDirection">Direction of the join (from or to)</param>
		/// <param name="linkPropertyPairs">Name-value pairs of Link properties required to match this definition</param>
		/// <param name="itemPropertyPairs">Name-value pairs of Item properties required to match this definition</param>
		/// <param name="required">Required flag indicating if this join must succeed</param>
		public LinkJoinDef(string prefix,
			string transactionType,
			bool? isReadOnly,
			string linkType,
			string linkDirection,
			IEnumerable<NameValuePair> linkPropertyPairs,
			IEnumerable<NameValuePair> itemPropertyPairs,
			bool required)
			: this(prefix,
			transactionType,
			isReadOnly,
			linkType,
			linkDirection,
			null,
			linkPropertyPairs,
			itemPropertyPairs,
			required,
			false,
			JoinTypesEnum.Sibling)
		{
		}

		/// <summary>
		/// Constructor that initializes all members
		/// </summary>
		/// <param name="prefix">Prefix to assign to the transaction columns</param>
		/// <param name="transactionType">Type filter that must match this item to execute the definition</param>
		/// <param name="isReadOnly">Flag indicating if property should be, write a new one, or read an existing value</param>
		/// <param name="linkType">Type of link the linked item is associated with</param>
		/// <param name="linkDirection">Direction of the join (from or to)</param>
		/// <param name="itemType">Type of item this join def links to</param>
		/// <param name="linkPropertyPairs">Name-value pairs of Link properties required to match this definition</param>
		/// <param name="itemPropertyPairs">Name-value pairs of Item properties required to match this definition</param>
		/// <param name="required">Required flag indicating if this join must succeed</param>
		public LinkJoinDef(string prefix,
			string transactionType,
			bool? isReadOnly,
			string linkType,
			string linkDirection,
			string itemType,
			IEnumerable<NameValuePair> linkPropertyPairs,
			IEnumerable<NameValuePair> itemPropertyPairs,
			bool required)
			: this(prefix,
			transactionType,
			isReadOnly,
			linkType,
			linkDirection,
			itemType,
			linkPropertyPairs,
			itemPropertyPairs,
			required,
			false,
			JoinTypesEnum.Sibling)
		{
		}

		/// <summary>
		/// Constructor that initializes all members
		/// </summary>
		/// <param name="prefix">Prefix to assign to the transaction columns</param>
		/// <param name="transactionType">Type filter that must match this item to execute the definition</param>
		/// <param name="isReadOnly">Flag indicating if property should be, write a new one, or read an existing value</param>
		/// <param name="linkType">Type of link the linked item is associated with</param>
		/// <param name="linkDirection">Direction of the join (from or to)</param>
		/// <param name="itemType">Type of item this join def links to</param>
		/// <param name="linkPropertyPairs">Name-value pairs of Link properties required to match this definition</param>
		/// <param name="itemPropertyPairs">Name-value pairs of Item properties required to match this definition</param>
		/// <param name="required">Required flag indicating if this join must succeed</param>
		public LinkJoinDef(string prefix,
			string transactionType,
			bool? isReadOnly,
			string linkType,
			string linkDirection,
			string itemType,
			IEnumerable<NameValuePair> linkPropertyPairs,
			IEnumerable<NameValuePair> itemPropertyPairs,
			bool required,
			string transLinkJoinType)
			: this(prefix,
			transactionType,
			isReadOnly,
			linkType,
			linkDirection,
			itemType,
			linkPropertyPairs,
			itemPropertyPairs,
			required,
			false,
			transLinkJoinType)
		{
		}

		/// <summary>
		/// Constructor that initializes all members
		/// </summary>
		/// <param name="prefix">Prefix to assign to the transaction columns</param>
		/// <param name="transactionType">Type filter that must match this item to execute the definition</param>
		/// <param name="isReadOnly">Flag indicating if property should be, write a new one, or read an existing value</param>
		/// <param name="linkType">Type of link the linked item is associated with</param>
		/// <param name="linkDirection">Direction of the join (from or to)</param>
		/// <param name="itemType">Type of item this join def links to</param>
		/// <param name="linkPropertyPairs">Name-value pairs of Link properties required to match this definition</param>
		/// <param name="itemPropertyPairs">Name-value pairs of Item properties required to match this definition</param>
		/// <param name="required">Required flag indicating if this join must succeed</param>
		/// <param name="isInternalConstructor">This parameter exists to enable multiple constructors with the same parameters being used in special circumstances</param>
		private LinkJoinDef(string prefix,
			string transactionType,
			bool? isReadOnly,
			string linkType,
			string linkDirection,
			string itemType,
			IEnumerable<NameValuePair> linkPropertyPairs,
			IEnumerable<NameValuePair> itemPropertyPairs,
			bool required,
			bool isInternalConstructor,
			string transLinkJoinType)
			: base(JoinTypesEnum.Link,
			prefix,
			transactionType,
			null,
			string.Empty,
			isReadOnly,
			new StringPair[] { },
			new List<Data.FilterEntry>())
		{
			_linkType = linkType;
			// LinkItemId always starts empty, whatever the caller passes.
			_linkItemId = string.Empty;
			_linkDirection = linkDirection;
			_itemType = itemType;
			// The pair lists are copied through MiscUtils.ToList, so later changes to the caller's
			// sequences are not seen here.
			_linkPropertyPairs = MiscUtils.ToList(linkPropertyPairs);
			_itemPropertyPairs = MiscUtils.ToList(itemPropertyPairs);
			_required = required;
			// Only the last public constructor picks the read mode; all others fix it to Sibling.
			_transLinkJoinType = transLinkJoinType;
		}
	}
}
