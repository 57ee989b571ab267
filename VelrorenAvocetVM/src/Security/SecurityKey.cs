/*
 * Builds a key from an entity type string and an ordered array of key strings, for use in
 * dictionaries and sorted collections. The same type also serves as its own comparer: GetComparer
 * returns a blank instance whose comparer methods look only at their arguments. Every comparison
 * and equality path goes through _InternalCompare, which orders by null first, then entity type,
 * then key count, then each key in turn. The hash sums the component hashes, so equal keys always
 * hash alike.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Velroren.AvocetVM.Security
{
    [Serializable]
    [DataContract]
    public class SecurityKey : IComparable, System.Collections.IComparer, System.Collections.IEqualityComparer, IEqualityComparer<SecurityKey>, IComparer<SecurityKey>
    {
        private string _entityType;
        private string[] _keys;

        /// <summary>
        /// Leaves both fields null. It is used only by GetComparer to create the stateless comparer
        /// instance.
        /// </summary>
        private SecurityKey() { }

        protected SecurityKey(string entityType, params string[] keys)
        {
            this._entityType = entityType;
            // The caller's array is copied, so later changes to it do not change this key or its
            // hash.
            this._keys = new string[keys.Length];
            keys.CopyTo(this._keys, 0);
        }

        [XmlAttribute]
        [DataMember]
        public string EntityType
        {
            get { return this._entityType; }
            set { this._entityType = value; }
        }

        [DataMember]
        public string[] Keys
        {
            get { return this._keys; }
            set { this._keys = value; }
        }

        /// <summary>
        /// Returns an instance to pass wherever an IComparer or IEqualityComparer is needed, for
        /// example to a Dictionary constructor.
        /// </summary>
        public static SecurityKey GetComparer()
        {
            return new SecurityKey();
        }

        public int CompareTo(object obj)
        {
            return _InternalCompare(this, obj as SecurityKey);
        }

        public override bool Equals(object obj)
        {
            return _InternalCompare(this, obj as SecurityKey) == 0;
        }

        public override int GetHashCode()
        {
            return this._GetHashCode();
        }

        private int _GetHashCode()
        {
            // Example: entity "E" with keys {"A","B"} hashes to h(E)+h(A)+h(B), the same as
            // {"B","A"}. Those two keys compare unequal, so they only collide. A null entity type
            // or key element throws NullReferenceException.
            int h = 0;
            h += this._entityType.GetHashCode();

            for (int i = 0; i < this._keys.Length; i++)
            {
                h += this._keys[i].GetHashCode();
            }

            return h;
        }

        private int _InternalCompare(SecurityKey lhs, SecurityKey rhs)
        {
            int retVal = 0;

            // A null, or a non-SecurityKey argument that the callers' "as" casts turned into null,
            // is ordered before any real key.
            bool lhsNull = object.Equals(lhs, null);
            bool rhsNull = object.Equals(rhs, null);

            if (lhsNull && rhsNull)
            {
                retVal = 0;
            }
            else if (lhsNull && !rhsNull)
            {
                retVal = -1;
            }
            else if (!lhsNull && rhsNull)
            {
                retVal = 1;
            }
            else
            {
                if (retVal == 0)
                {
                    // string.CompareTo follows the current culture's rules, so ordering can differ
                    // between cultures.
                    retVal = lhs._entityType.CompareTo(rhs._entityType);
                }

                if (retVal == 0)
                {
                    // Example: a key with 2 entries against one with 3 gives -1, so the shorter
                    // key sorts first whatever its contents.
                    retVal = lhs._keys.Length - rhs._keys.Length;
                }

                if (retVal == 0)
                {
                    for (int i = 0; i < lhs._keys.Length; i++)
                    {
                        // Stops at the first differing element, so later elements are not
                        // compared.
                        retVal = lhs._keys[i].CompareTo(rhs._keys[i]);

                        if (retVal != 0)
                        {
                            break;
                        }
                    }
                }
            }

            return retVal;
        }

        #region IComparer Members

        /// <summary>
        /// The "as" casts turn non-SecurityKey objects into null, so Compare("x", key) returns -1.
        /// </summary>
        public int Compare(object x, object y)
        {
            return _InternalCompare(x as SecurityKey, y as SecurityKey);
        }

        #endregion

        #region IEqualityComparer Members

        bool System.Collections.IEqualityComparer.Equals(object x, object y)
        {
            return _InternalCompare(x as SecurityKey, y as SecurityKey) == 0;
        }

        /// <summary>
        /// Returns 0 for null or for a non-SecurityKey object.
        /// </summary>
        int System.Collections.IEqualityComparer.GetHashCode(object obj)
        {
            SecurityKey key = obj as SecurityKey;

            int hashCode = 0;

            if (key != null)
            {
                hashCode = key._GetHashCode();
            }

            return hashCode;
        }

        #endregion
        #region IEqualityComparer<SecurityKey> Members

        public bool Equals(SecurityKey x, SecurityKey y)
        {
            return _InternalCompare(x, y) == 0;
        }

        /// <summary>
        /// Unlike the non-generic version, a null argument here throws NullReferenceException.
        /// </summary>
        public int GetHashCode(SecurityKey obj)
        {
            return obj._GetHashCode();
        }

        #endregion
        #region IComparer<SecurityKey> Members

        public int Compare(SecurityKey x, SecurityKey y)
        {
            return _InternalCompare(x, y);
        }

        #endregion
    }
}
