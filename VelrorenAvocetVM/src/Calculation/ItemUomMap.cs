/*
 * ItemUomMap holds one mapping row made of an item id, a start and end time, a transaction type
 * name, a property name and a uom id. It is filled either from the attributes of an XElement row
 * or through its XML-attribute properties. Equality, hashing and ordering all use the same six
 * fields, so the type works as a value key in hashed and sorted collections. An empty instance
 * also serves as its own IEqualityComparer.
 */
namespace Velroren.AvocetVM.Calculation
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using System.Xml.Linq;
    using System.Xml.Serialization;
    using Velroren.AvocetVM.Utilities;

    [Serializable()]
    public class ItemUomMap : IComparable<ItemUomMap>, IEqualityComparer<ItemUomMap>
    {
        private string _itemId;
        private DateTime _start;
        private DateTime _end;
        private string _typeName;
        private string _propertyName;
        private string _uomId;

        #region Constructors
        /// <summary>
        /// Parameterless constructor needed by XmlSerializer and by GetComparer.
        /// </summary>
        public ItemUomMap()
        {
            // no work for default constructor
        }

        /// <summary>
        /// Missing string attributes become empty strings. For the dates, .Value throws
        /// InvalidOperationException whenever ToNullableDateTime yields null, so each row needs
        /// both datetime attributes in a form that conversion accepts.
        /// </summary>
        public ItemUomMap(XElement row)
        {
            _itemId = row.SafeAttr("ITEM_UOM_MAP_ITEM_ID", string.Empty);
            _start = row.SafeAttr("ITEM_UOM_MAP_START_DATETIME", string.Empty).ToNullableDateTime().Value;
            _end = row.SafeAttr("ITEM_UOM_MAP_END_DATETIME", string.Empty).ToNullableDateTime().Value;
            _typeName = row.SafeAttr("ITEM_UOM_MAP_TRANS_TYPE", string.Empty);
            _propertyName = row.SafeAttr("ITEM_UOM_MAP_TRANS_PROPERTY", string.Empty);
            _uomId = row.SafeAttr("ITEM_UOM_MAP_UOM_ID", string.Empty);
        }
        #endregion

        #region Get and Set Properties
        [XmlAttribute]
        public string ItemId
        {
            get
            {
                return _itemId;
            }

            set
            {
                _itemId = value;
            }
        }

        [XmlAttribute]
        public DateTime Start
        {
            get
            {
                return _start;
            }

            set
            {
                _start = value;
            }
        }

        [XmlAttribute]
        public DateTime End
        {
            get
            {
                return _end;
            }

            set
            {
                _end = value;
            }
        }

        [XmlAttribute]
        public string TypeName
        {
            get
            {
                return _typeName;
            }

            set
            {
                _typeName = value;
            }
        }

        [XmlAttribute]
        public string PropertyName
        {
            get
            {
                return _propertyName;
            }

            set
            {
                _propertyName = value;
            }
        }

        [XmlAttribute]
        public string UomId
        {
            get
            {
                return _uomId;
            }

            set
            {
                _uomId = value;
            }
        }

        #endregion

        /// <summary>
        /// Non-ItemUomMap or null objects are unequal; otherwise the typed overload compares all
        /// six fields through operator ==.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj != null && obj is ItemUomMap)
            {
                ItemUomMap castedVal = obj as ItemUomMap;
                return this.Equals(castedVal);
            }

            return false;
        }

        public bool Equals(ItemUomMap other)
        {
           // Both operands are typed ItemUomMap, so this calls the overloaded operator, not a
           // reference check; a null other gives false.
           return (this == other);
        }

        /// <summary>
        /// Combines the same six fields _InnerMatch compares, so equal maps hash equally. Null
        /// strings add 0, and unchecked lets the multiply wrap instead of throwing; e.g. a null
        /// _itemId gives 17*31+0 = 527 after the first step.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = (hash * 31) + (_itemId == null ? 0 : _itemId.GetHashCode());
                hash = (hash * 31) + _start.GetHashCode();
                hash = (hash * 31) + _end.GetHashCode();
                hash = (hash * 31) + (_typeName == null ? 0 : _typeName.GetHashCode());
                hash = (hash * 31) + (_propertyName == null ? 0 : _propertyName.GetHashCode());
                hash = (hash * 31) + (_uomId == null ? 0 : _uomId.GetHashCode());
                return hash;
            }
        }

        /// <summary>
        /// The returned instance's own fields play no part in Equals(x, y) or GetHashCode(obj).
        /// </summary>
        public static ItemUomMap GetComparer()
        {
            return new ItemUomMap();
        }

        /// <summary>
        /// Orders field by field, item id first, and moves to the next field only on a tie.
        /// string.Compare is culture-sensitive and sorts null before any string. other must not be
        /// null, since its fields are read directly.
        /// </summary>
        public int CompareTo(ItemUomMap other)
        {
            int result = string.Compare(_itemId, other._itemId);
            if (result == 0)
            {
                result = DateTime.Compare(_start, other._start);
            }

            if (result == 0)
            {
                result = DateTime.Compare(_end, other._end);
            }

            if (result == 0)
            {
                result = string.Compare(_typeName, other._typeName);
            }

            if (result == 0)
            {
                result = string.Compare(_propertyName, other._propertyName);
            }

            if (result == 0)
            {
                result = string.Compare(_uomId, other._uomId);
            }

            return result;
        }

        #region IEqualityComparer Implementation
        /// <summary>
        /// Two nulls are equal here, one null is not.
        /// </summary>
        public bool Equals(ItemUomMap x, ItemUomMap y)
        {
            return x == y;
        }

        /// <summary>
        /// A null obj throws NullReferenceException.
        /// </summary>
        public int GetHashCode(ItemUomMap obj)
        {
            return obj.GetHashCode();
        }
        #endregion

        private static bool _InnerMatch(ItemUomMap a, ItemUomMap b)
        {
            // String == is ordinal value equality; DateTime == compares ticks only, so two times
            // with different Kind but equal ticks match.
            return
                a._itemId == b._itemId &&
                a._start == b._start &&
                a._end == b._end &&
                a._typeName == b._typeName &&
                a._propertyName == b._propertyName &&
                a._uomId == b._uomId;
        }

        public static bool operator ==(ItemUomMap a, ItemUomMap b)
        {
            // The object casts force reference comparison and keep this operator from calling
            // itself; two nulls end here as equal.
            if ((object)a == (object)b)
            {
                return true;
            }

            // Exactly one side null, since the same-reference case already returned.
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }

            return _InnerMatch(a, b);
        }

        public static bool operator !=(ItemUomMap a, ItemUomMap b)
        {
            return !(a == b);
        }
    }
}
