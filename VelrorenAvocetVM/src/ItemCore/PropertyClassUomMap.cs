/*
 * A serializable mapping of a context to a unit-of-measure id with a default flag. Instances
 * compare by value on all three fields through ==, the Equals overloads and the IEqualityComparer
 * methods, so two separate instances with the same fields count as equal in lists and hashed
 * collections.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Velroren.AvocetVM.ItemCore
{
	[Serializable]
	[DataContract]
	public class PropertyClassUomMap : IComparable<PropertyClassUomMap>, IEqualityComparer<PropertyClassUomMap>
	{
		#region Serialized Members
		private string _context;
		private string _uomId;
		private bool _isDefault;
		#endregion Serialized Members

		public PropertyClassUomMap()
		{
		}

		public PropertyClassUomMap(string context, string uomId, bool isDefault)
		{
			_context = context;
			_uomId = uomId;
			_isDefault = isDefault;
		}

		#region Serialized Properties
		[XmlAttribute, DataMember]
		public string Context
		{
			get { return _context; }
			set { _context = value; }
		}
		[XmlAttribute, DataMember]
		public string UomId
		{
			get { return _uomId; }
			set { _uomId = value; }
		}
		[XmlAttribute, DataMember]
		public bool IsDefault
		{
			get { return _isDefault; }
			set { _isDefault = value; }
		}
		#endregion Serialized Properties

		#region Overrides

		/// <summary>
		/// Any object that is not a PropertyClassUomMap, or is null, is never equal. Otherwise the
		/// check goes on to the value comparison in ==.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj != null && obj is PropertyClassUomMap)
			{
				var other = obj as PropertyClassUomMap;
				return Equals(other);
			}
			return false;
		}

		public bool Equals(PropertyClassUomMap other)
		{
			return this == other;
		}

		/// <summary>
		/// The hash combines the same three fields that == compares, with null strings treated as
		/// 0, so equal instances always hash alike. unchecked lets the multiply wrap instead of
		/// throwing on overflow.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				int hash = _context == null ? 0 : _context.GetHashCode();
				hash = hash * 31 + (_uomId == null ? 0 : _uomId.GetHashCode());
				return hash * 31 + _isDefault.GetHashCode();
			}
		}

		/// <summary>
		/// Returns an empty instance to use as an IEqualityComparer; its comparer methods ignore
		/// its own fields.
		/// </summary>
		public static PropertyClassUomMap GetComparer()
		{
			return new PropertyClassUomMap();
		}

		public int CompareTo(PropertyClassUomMap other)
		{
			// The order is by context, then uomId, then the flag as text, so "False" sorts before
			// "True".
			var result = string.Compare(_context, other._context);
			if (result == 0) result = string.Compare(_uomId.ToString(), other._uomId.ToString());
			if (result == 0) result = string.Compare(_isDefault.ToString(), other._isDefault.ToString());
			return result;
		}

		public bool Equals(PropertyClassUomMap x, PropertyClassUomMap y)
		{
			return x == y;
		}

		public int GetHashCode(PropertyClassUomMap obj)
		{
			return obj.GetHashCode();
		}
		#endregion Overrides

		private static bool _InnerMatch(PropertyClassUomMap a, PropertyClassUomMap b)
		{
			return a._context == b._context && a._uomId == b._uomId && a._isDefault == b._isDefault;
		}

		public static bool operator ==(PropertyClassUomMap a, PropertyClassUomMap b)
		{
			// ReferenceEquals also makes two nulls equal. The casts to object keep the null checks
			// from calling this operator again.
			if (ReferenceEquals(a, b)) { return true; }
			if (((object)a == null) || ((object)b == null)) { return false; }
			return _InnerMatch(a, b);
		}

		public static bool operator !=(PropertyClassUomMap a, PropertyClassUomMap b)
		{
			return !(a == b);
		}
	}
}
