/*
 * Keys a link type by six strings and lets the same class serve as its own comparer for generic
 * and non-generic hash collections. Equality goes through the == operator or _InnerMatch, an
 * ordinal comparison of all six strings, and the hash sums the parts' hash codes. The properties
 * are writable, so changing a part of a key already stored in a dictionary changes both its hash
 * and what it equals.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Runtime.Serialization;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.ItemCore
{
	#region LinkTypeHashKey CLASS

	/// <summary>
	/// A key combining the display strings of six different parts which provide uniqueness.
	/// </summary>
	[DataContract]
	[Serializable]
	public class LinkTypeHashKey : IComparable, IComparer, IEqualityComparer<LinkTypeHashKey>, System.Collections.IEqualityComparer
	{
		/// <summary>
		/// All six parts take part in hashing and matching; null is accepted for any of them.
		/// </summary>
		private string appId;
		private string culture;
		private string linkType;
		private string fromType;
		private string toType;
		private string collType;

		/// <summary>
		/// Do nothing constructor.
		/// </summary>
		public LinkTypeHashKey()
		{
		}

		public LinkTypeHashKey(string appId, string culture, string linkType, string fromType, string toType, string collType)
		{
			this.appId = appId;
			this.culture = culture;
			this.linkType = linkType;
			this.fromType = fromType;
			this.toType = toType;
			this.collType = collType;
		}

		[DataMember, XmlAttribute]
		public string AppId
		{
			get
			{
				return this.appId;
			}
			set
			{
				this.appId = value;
			}
		}

		[DataMember, XmlAttribute]
		public string Culture
		{
			get
			{
				return this.culture;
			}
			set
			{
				this.culture = value;
			}
		}

		[DataMember, XmlAttribute]
		public string LinkType
		{
			get
			{
				return this.linkType;
			}
			set
			{
				this.linkType = value;
			}
		}

		[DataMember, XmlAttribute]
		public string FromType
		{
			get
			{
				return this.fromType;
			}
			set
			{
				this.fromType = value;
			}
		}

		[DataMember, XmlAttribute]
		public string ToType
		{
			get
			{
				return this.toType;
			}
			set
			{
				this.toType = value;
			}
		}

		[DataMember, XmlAttribute]
		public string CollType
		{
			get
			{
				return this.collType;
			}
			set
			{
				this.collType = value;
			}
		}

		#region BOILERPLATE CODE

		public override string ToString()
		{
			return this.appId + this.culture + this.linkType + this.fromType + this.toType + this.collType;
		}

		/// <summary>
		/// Provide a hashcode which is the sum of the hashcodes of all six parts, or 0 when any part is null.
		/// </summary>
		public override int GetHashCode()
		{
			// Addition ignores order, so a key with fromType "A" and toType "B" hashes the same as
			// one with fromType "B" and toType "A", yet _InnerMatch finds them unequal. A key with
			// any null part hashes to 0 and is told apart only by equality.
			if (
				this.linkType != null &&
				this.fromType != null &&
				this.toType != null &&
				this.collType != null &&
				this.culture != null &&
				this.appId != null)
			{
				return this.linkType.GetHashCode() + this.fromType.GetHashCode() + this.toType.GetHashCode() + this.collType.GetHashCode() + this.culture.GetHashCode() + this.appId.GetHashCode();
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Returns 0 only when obj is a LinkTypeHashKey with all six parts equal; a null, another
		/// type or any differing part returns -1, so the result tells equal from unequal but gives
		/// no ordering.
		/// </summary>
		public int CompareTo(object obj)
		{
			LinkTypeHashKey objLthk = obj as LinkTypeHashKey;
			if (
				objLthk != null &&
				objLthk.AppId == this.appId &&
				objLthk.culture == this.culture &&
				objLthk.linkType == this.linkType &&
				objLthk.fromType == this.fromType &&
				objLthk.toType == this.toType &&
				objLthk.collType == this.collType)
			{
				return 0;
			}
			return -1;
		}

		/// <summary>
		/// Same six-part test as CompareTo, applied to two objects; null or a non-key on either
		/// side gives -1.
		/// </summary>
		public int Compare(object x, object y)
		{
			LinkTypeHashKey objX = x as LinkTypeHashKey;
			LinkTypeHashKey objY = y as LinkTypeHashKey;
			if (
				objX != null &&
				objY != null &&
				objX.AppId == objY.appId &&
				objX.culture == objY.culture &&
				objX.linkType == objY.linkType &&
				objX.fromType == objY.fromType &&
				objX.toType == objY.toType &&
				objX.collType == objY.collType)
			{
				return 0;
			}
			return -1;
		}

		/// <summary>
		/// The returned instance's own parts play no role when it is used as a comparer, since
		/// Equals(x, y) and GetHashCode(obj) only look at their arguments.
		/// </summary>
		public static LinkTypeHashKey GetComparer()
		{
			return new LinkTypeHashKey("", "", "", "", "", "");
		}

		/// <summary>
		/// Delegates to the == operator, so the same reference returns true at once and a different
		/// type gives false.
		/// </summary>
		public override bool Equals(object obj)
		{
			bool retVal = false;
			if ((obj != null) && (obj is LinkTypeHashKey))
			{
				retVal = (this == (obj as LinkTypeHashKey));
			}
			return retVal;
		}

		/// <summary>
		/// Overloaded == operator
		/// </summary>
		public static bool operator ==(LinkTypeHashKey a, LinkTypeHashKey b)
		{
			// This check also makes two nulls equal.
			if (System.Object.ReferenceEquals(a, b)) return true;

			// Casting to object keeps these null checks from calling this operator again.
			if (((object)a == null) || ((object)b == null))
			{
				return false;
			}

			return _InnerMatch(a, b);
		}

		/// <summary>
		/// Overloaded != operator
		/// </summary>
		public static bool operator !=(LinkTypeHashKey a, LinkTypeHashKey b)
		{
			return !(a == b);
		}

		private static bool _InnerMatch(LinkTypeHashKey a, LinkTypeHashKey b)
		{
			return
				a.appId == b.appId &&
				a.culture == b.culture &&
				a.linkType == b.linkType &&
				a.fromType == b.fromType &&
				a.toType == b.toType &&
				a.collType == b.collType;
		}

		#endregion

		#region IEqualityComparer<LinkTypeHashKey> Members

		/// <summary>
		/// Null arguments are handled by the == operator: two nulls are equal, one null is not.
		/// </summary>
		public bool Equals(LinkTypeHashKey x, LinkTypeHashKey y)
		{
			return x == y;
		}

		/// <summary>
		/// Null hashes to 0, the same value the override gives a key with a null part.
		/// </summary>
		public int GetHashCode(LinkTypeHashKey obj)
		{
			if (obj != null)
				return obj.GetHashCode();
			else
				return 0;
		}

		#endregion
		#region IEqualityComparer Members

		bool System.Collections.IEqualityComparer.Equals(object x, object y)
		{
			if (System.Object.ReferenceEquals(x, y)) return true;

			if (((object)x == null) || ((object)y == null))
			{
				return false;
			}

			return _InnerMatch(x as LinkTypeHashKey, y as LinkTypeHashKey);
		}

		/// <summary>
		/// Null and any object that is not a LinkTypeHashKey hash to 0.
		/// </summary>
		int System.Collections.IEqualityComparer.GetHashCode(object obj)
		{
			if ((obj != null) && (obj is LinkTypeHashKey))
				return obj.GetHashCode();
			else
				return 0;
		}

		#endregion
	}
	#endregion LinkTypeHashKey CLASS
}
