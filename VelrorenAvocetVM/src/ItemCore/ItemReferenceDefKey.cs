/*
 * A comparable, hashable key made of a type, a property name and a valid type, stored in a
 * PowerCollections Triple. Equality, hashing and ordering all delegate to the Triple. An instance
 * can also act as the equality comparer for dictionaries and sets of these keys.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Wintellect.PowerCollections;

namespace Velroren.AvocetVM.ItemCore
{
    /// <summary>
    /// Simple class to package the three fields of the the ItemReferenceDef class into an IComparable object.
    /// This class is intended for sorting purposes only and contains no validity measures.
    /// </summary>
    [DataContract]
    public class ItemReferenceDefKey : IComparable, IComparable<ItemReferenceDefKey>, IEqualityComparer<ItemReferenceDefKey>
    {
        /// <summary>
        /// The three properties read and write this field's members in place, so a key changed
        /// after being added to a hashed collection no longer matches its stored hash.
        /// </summary>
        private Triple<string, string, string> _internalKey;

        public ItemReferenceDefKey(string type, string propertyName, string validType)
        {
            _internalKey = new Triple<string, string, string>(type, propertyName, validType);
        }

        [XmlAttribute, DataMember]
        public string Type
        {
            get { return _internalKey.First; }
            set { _internalKey.First = value; }
        }

        [XmlAttribute, DataMember]
        public string PropertyName
        {
            get { return _internalKey.Second; }
            set { _internalKey.Second = value; }
        }

        [XmlAttribute, DataMember]
        public string ValidType
        {
            get { return _internalKey.Third; }
            set { _internalKey.Third = value; }
        }

        public override bool Equals(object obj)
        {
            if ((obj != null) && (obj is ItemReferenceDefKey))
            {
                var other = obj as ItemReferenceDefKey;
                return Equals(other);
            }
            return false;
        }


        /// <summary>
        /// Returns a throwaway instance used only for its IEqualityComparer methods; its own empty
        /// fields play no part when it compares two other keys.
        /// </summary>
        public static ItemReferenceDefKey GetComparer()
        {
            return new ItemReferenceDefKey("", "", "");
        }

        public bool Equals(ItemReferenceDefKey other)
        {
            return _internalKey.Equals(other._internalKey);
        }

        public override int GetHashCode()
        {
            return _internalKey.GetHashCode();
        }

        /// <summary>
        /// Ordering follows the Triple: by Type, then PropertyName, then ValidType.
        /// </summary>
        public int CompareTo(ItemReferenceDefKey other)
        {
            return _internalKey.CompareTo(other._internalKey);
        }

        /// <summary>
        /// Anything that is not a key, null included, throws ArgumentException instead of being
        /// ordered.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            if (obj is ItemReferenceDefKey)
            {
                return CompareTo(obj as ItemReferenceDefKey);
            }
            else
            {
                throw new ArgumentException(Strings.BadComparandType, "obj");
            }
        }

        public bool Equals(ItemReferenceDefKey x, ItemReferenceDefKey y)
        {
            return x._internalKey.Equals(y._internalKey);
        }

        public int GetHashCode(ItemReferenceDefKey obj)
        {
            return obj._internalKey.GetHashCode();
        }
    }
}
