using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Runtime.Serialization;
using Velroren.AvocetVM.Utilities;

using Wintellect.PowerCollections;

namespace Velroren.AvocetVM.Resources
{
	#region ResourceHashKey CLASS

	/// <summary>
	/// The key of one resource string: the {AppId, Culture, Id} combination.
	/// </summary>
	[DataContract]
	[Serializable]
	public class ResourceHashKey : IComparable, IComparable<ResourceHashKey>, IEqualityComparer<ResourceHashKey>
	{
		/// <summary>
		/// Lookups are great in DBs, this is sort of a lookup in code.  In code this object is as efficient as any other compound key maker.
		/// </summary>
		private Triple<string, string, string> _internalKey;

		/// <summary>
		/// Do nothing constructor.
		/// </summary>
		public ResourceHashKey()
		{
		}
		/// <summary>
		/// Constructor.  Convenience to allow easy instantiation of the key.
		/// </summary>
		public ResourceHashKey(string appId, string culture, string id)
		{
			// The Triple is a struct, so these assignments change the field in place; the
			// parameterless constructor leaves all three parts null.
			this._internalKey.First = appId;
			this._internalKey.Second = culture;
			this._internalKey.Third = id;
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
		/// Used to get and set the resource Id contribution to the key.
		/// </summary>
		[DataMember, XmlAttribute]
		public string Id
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
			ResourceHashKey objDO = obj as ResourceHashKey;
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
			ResourceHashKey otherKey = obj as ResourceHashKey;
			if (otherKey != null)
			{
				return CompareTo(otherKey);
			}
			// Anything that is not an ResourceHashKey sorts before this key, including null.
			return -1;
		}

		/// <summary>
		/// Instantiate a comparer object matching the format appId, culture, id
		/// </summary>
		public static IEqualityComparer<ResourceHashKey> GetComparer()
		{
			// Any instance can act as the comparer, since its comparer methods only look at their
			// arguments.
			return new ResourceHashKey();
		}
		#endregion

		#region IComparable<ResourceHashKey> Members

		/// <summary>
		/// Required by IComparable
		/// </summary>
		public int CompareTo(ResourceHashKey other)
		{
			// Ordering is by AppId, then Culture, then Id; a null other throws.
			return this._internalKey.CompareTo(other._internalKey);
		}


		#endregion

		#region IEqualityComparer<ResourceHashKey> Members

		/// <summary>
		/// Required by IEqualityComparer
		/// </summary>
		public bool Equals(ResourceHashKey x, ResourceHashKey y)
		{
			// Either argument being null throws a NullReferenceException.
			return x._internalKey.Equals(y._internalKey);
		}


		/// <summary>
		/// Required by IEqualityComparer
		/// </summary>
		public int GetHashCode(ResourceHashKey obj)
		{
			return obj._internalKey.GetHashCode();
		}
		#endregion
	}
	#endregion ResourceHashKey CLASS
}
