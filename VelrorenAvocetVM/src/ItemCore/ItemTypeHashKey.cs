using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Runtime.Serialization;
using Velroren.AvocetVM.Utilities;

using Wintellect.PowerCollections;

namespace Velroren.AvocetVM.ItemCore
{
	#region ItemTypeHashKey CLASS

	/// <summary>
	/// A key combining the display strings of three different enumerations which provide uniqueness.
	/// This forms a {AppId, Culture, Type} combination which is also termed the domain of discourse.
	/// </summary>
	[DataContract]
	[Serializable]
	public class ItemTypeHashKey : IComparable, IComparable<ItemTypeHashKey>, IEqualityComparer<ItemTypeHashKey>
	{
		/// <summary>
		/// Lookups are great in DBs, this is sort of a lookup in code.  In code this object is as efficient as any other compound key maker.
		/// </summary>
		private Triple<string, string, string> _internalKey;

		/// <summary>
		/// Do nothing constructor.
		/// </summary>
		public ItemTypeHashKey()
		{
		}
		/// <summary>
		/// Constructor.  Convenience to allow easy instantiation of the itemType.
		/// </summary>
		public ItemTypeHashKey(string appId, string culture, string itemType)
		{
			// The Triple is a struct, so these assignments change the field in place; the
			// parameterless constructor leaves all three parts null.
			this._internalKey.First = appId;
			this._internalKey.Second = culture;
			this._internalKey.Third = itemType;
		}

		/// <summary>
		/// Used to get and set the AppId contribution to the key.
		/// </summary>
		[DataMember, XmlAttribute]
		public string AppId
		{
			get
			{
				return this._internalKey.First;
			}
			set
			{
				_internalKey.First = value;
			}
		}

		/// <summary>
		/// Used to get and set the Culture contribution to the key.
		/// </summary>
		[DataMember, XmlAttribute]
		public string Culture
		{
			get
			{
				return this._internalKey.Second;
			}
			set
			{
				_internalKey.Second = value;
			}
		}

		/// <summary>
		/// Used to get and set the ItemType contribution to the key.
		/// </summary>
		[DataMember, XmlAttribute]
		public string ItemType
		{
			get
			{
				return this._internalKey.Third;
			}
			set
			{
				_internalKey.Third = value;
			}
		}

		#region BOILERPLATE CODE

		public override string ToString()
		{
			// Parts are joined with no separator, so different keys can give the same string, e.g.
			// "ab"+"c" and "a"+"bc"; use Equals, not ToString, for identity.
			return this._internalKey.First + this._internalKey.Second + this._internalKey.Third;
		}

		/// <summary>
		/// Provide a hashcode which is the combination of the three key parts.
		/// </summary>
		public override int GetHashCode()
		{
			// Equal keys give equal hash codes because both come from the same Triple value.
			return this._internalKey.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			ItemTypeHashKey objDO = obj as ItemTypeHashKey;
			if (objDO == null)
			{
				return false;
			}
			else
			{
				return this._internalKey.Equals(objDO._internalKey);
			}
		}

		/// <summary>
		/// Required by IComparable
		/// </summary>
		public int CompareTo(object obj)
		{
			ItemTypeHashKey otherKey = obj as ItemTypeHashKey;
			if (otherKey != null)
			{
				return CompareTo(otherKey);
			}
			// Anything that is not an ItemTypeHashKey sorts before this key, including null.
			return -1;
		}

		/// <summary>
		/// Instantiate a comparer object matching the format appId, culture, type
		/// </summary>
		public static IEqualityComparer<ItemTypeHashKey> GetComparer()
		{
			// Any instance can act as the comparer, since its comparer methods only look at their
			// arguments.
			return new ItemTypeHashKey();
		}
		#endregion

		#region IComparable<ItemTypeHashKey> Members

		/// <summary>
		/// Required by IComparable
		/// </summary>
		public int CompareTo(ItemTypeHashKey other)
		{
			// Ordering is by AppId, then Culture, then ItemType; a null other throws.
			return this._internalKey.CompareTo(other._internalKey);
		}


		#endregion

		#region IEqualityComparer<ItemTypeHashKey> Members

		/// <summary>
		/// Required by IEqualityComparer
		/// </summary>
		public bool Equals(ItemTypeHashKey x, ItemTypeHashKey y)
		{
			// Either argument being null throws a NullReferenceException.
			return x._internalKey.Equals(y._internalKey);
		}


		/// <summary>
		/// Required by IEqualityComparer
		/// </summary>
		public int GetHashCode(ItemTypeHashKey obj)
		{
			return obj._internalKey.GetHashCode();
		}
		#endregion
	}
	#endregion ItemTypeHashKey CLASS
}
