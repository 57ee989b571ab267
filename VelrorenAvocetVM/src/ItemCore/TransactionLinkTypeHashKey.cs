/*
 * Acts as a hash key for a transaction link type, built from five strings: app id, culture, link
 * type, from type and to type. Every equality path (Equals, both operators, both IEqualityComparer
 * forms, CompareTo and Compare) reduces to comparing all five strings with string ==. Hashing adds
 * the five string hashes and returns 0 when any part is null. An instance from GetComparer can be
 * handed to a dictionary as its comparer, because those methods look only at their arguments. The
 * properties carry XmlAttribute and DataMember, so XML and data contract serialization write all
 * five parts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Velroren.AvocetVM.ItemCore
{
	/// <summary>
	/// DataContract for a "hash key" for a transaction link.
	/// </summary>
	/// <remarks>
	/// Possible use for this DataContract is as a Key to all transaction link types for an application, such as a HashTable. 
    /// </remarks>
    [Serializable()]
    [DataContract]
    public class TransactionLinkTypeHashKey : IComparable, IComparer, IEqualityComparer<TransactionLinkTypeHashKey>, IEqualityComparer
    {
        /// <summary>
        /// These five fields are the key parts. All can be changed through setters, and any change
        /// alters GetHashCode, so a key should not be changed while it sits in a hashed dictionary.
        /// </summary>
        private string appId;
        private string culture;
        private string linkType;
        private string fromType;
        private string toType;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public TransactionLinkTypeHashKey()
        {
        }

        /// <summary>
        /// Arguments are taken in the order appId, culture, linkType, fromType, toType.
        /// </summary>
        public TransactionLinkTypeHashKey(string appId, string culture, string linkType, string fromType, string toType)
        {
            this.appId = appId;
            this.culture = culture;
            this.linkType = linkType;
            this.fromType = fromType;
            this.toType = toType;
        }

        [XmlAttribute()]
        [DataMember()]
        public string AppId
        {
            get { return this.appId; }
            set { this.appId = value; }
        }

        [XmlAttribute()]
        [DataMember()]
        public string Culture
        {
            get { return culture; }
            set { culture = value; }
        }

        [XmlAttribute()]
        [DataMember()]
        public string LinkType
        {
            get { return this.linkType; }
            set { this.linkType = value; }
        }

        [XmlAttribute()]
        [DataMember()]
        public string FromType
        {
            get { return fromType; }
            set { fromType = value; }
        }

        [XmlAttribute()]
        [DataMember()]
        public string ToType
        {
            get { return toType; }
            set { toType = value; }
        }

        /// <summary>
        /// Parts are joined with no separator, so different keys can give the same text: appId "A1"
        /// with culture "en" and appId "A" with culture "1en" both start "A1en". Equality never
        /// uses this string.
        /// </summary>
        public override String ToString()
        {
            return appId + culture + linkType + fromType + toType;
        }

        /// <summary>
        /// Function returns same value for a given TransactionLinkTypeHashKey instance.
        /// There will be the case of hash index collisions,
        /// so we need also to compare item typenames when checking cache.
        /// </summary>
        public override int GetHashCode()
        {
            // All five parts must be non-null for a real hash; otherwise the result is 0, so such
            // keys share one hash value and are told apart only by equality.
            if (linkType != null && fromType != null && toType != null && culture != null && appId != null)
            {
                // The sum wraps on overflow in the default unchecked context, and it ignores
                // order, so swapping fromType and toType gives the same hash while equality still
                // tells the two keys apart.
                return linkType.GetHashCode() + fromType.GetHashCode() + toType.GetHashCode()+ culture.GetHashCode() + appId.GetHashCode();
            }
            else
            {
                return 0;
            }
        }

        #region IComparable,IComparer,IEqualityComparer<TransactionLinkTypeHashKey>

        /// <summary>
        /// Compare against other TransactionLinkTypeHashKey objects.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            // Reports only equal (0) or not (-1). It returns -1 for null or another type, and
            // gives no ordering.
            TransactionLinkTypeHashKey key = obj as TransactionLinkTypeHashKey;
            if (key != null && key.AppId == this.appId && key.culture == this.culture && key.linkType == this.linkType
                && key.fromType == this.fromType && key.toType == this.toType)
            {
                return 0;
            }
            return -1;
        }

        /// <summary>
        /// Uses the same rule on two arguments; two nulls also give -1, because the null checks
        /// come first.
        /// </summary>
        public int Compare(object x, object y) // Implements IComparer.Compare
        {
            TransactionLinkTypeHashKey xKey = x as TransactionLinkTypeHashKey;
            TransactionLinkTypeHashKey yKey = y as TransactionLinkTypeHashKey;
            if (xKey != null && yKey != null && xKey.AppId == yKey.appId && xKey.culture == yKey.culture && xKey.linkType == yKey.linkType
                && xKey.fromType == yKey.fromType && xKey.toType == yKey.toType)
            {
                return 0;
            }
            return -1;
        }

        /// <summary>
        /// Get a comparer instance.
        /// </summary>
        /// <returns></returns>
        public static TransactionLinkTypeHashKey GetComparer()
        {
            // A new blank instance each call; its own parts do not matter when it is used as a
            // comparer.
            return new TransactionLinkTypeHashKey("", "", "", "", "");
        }

        #region Equals, operator ==, and operator != implementation
        public override bool Equals(Object obj)
        {
            bool match = false;

            if (obj != null && obj is TransactionLinkTypeHashKey)
            {
                // The type check has already passed, so this goes to operator ==, which does the
                // five-part comparison.
                match = (this == (obj as TransactionLinkTypeHashKey));
            }
            return match;
        }

        public static bool operator ==(TransactionLinkTypeHashKey a, TransactionLinkTypeHashKey b)
        {
            // Reference equality comes first, so two nulls, or one object compared with itself,
            // are equal.
            if (System.Object.ReferenceEquals(a, b)) return true;
            // The casts to object keep these null tests from calling this operator again.
            if (((object)a == null) || ((object)b == null)) return false;
            return _InnerMatch(a, b);
        }

        public static bool operator !=(TransactionLinkTypeHashKey a, TransactionLinkTypeHashKey b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Actual compare implementation.
        /// </summary>
        private static bool _InnerMatch(TransactionLinkTypeHashKey a, TransactionLinkTypeHashKey b)
        {
            // Each string == compares by value and treats null as equal only to null.
            return (a.appId == b.appId && a.culture == b.culture && a.linkType == b.linkType && a.fromType == b.fromType && a.toType == b.toType);
        }
        #endregion

        #region IEqualityComparer<TransactionLinkTypeHashKey> Members

        public bool Equals(TransactionLinkTypeHashKey x, TransactionLinkTypeHashKey y)
        {
            // Delegates to operator ==, which accepts nulls on either side.
            return x == y;
        }

        public int GetHashCode(TransactionLinkTypeHashKey obj)
        {
            // A null key hashes to 0.
            if (obj != null)
            {
                return obj.GetHashCode();
            }
            else
            {
                return 0;
            }
        }

        #endregion

        #region IEqualityComparer Members

        bool IEqualityComparer.Equals(object x, object y)
        {
            // Same reference or null checks as operator ==, applied to object arguments.
            if (System.Object.ReferenceEquals(x, y)) return true;
            if (((object)x == null) || ((object)y == null)) return false;
            return _InnerMatch(x as TransactionLinkTypeHashKey, y as TransactionLinkTypeHashKey);
        }

        int IEqualityComparer.GetHashCode(object obj)
        {
            // Anything null or not a TransactionLinkTypeHashKey hashes to 0.
            TransactionLinkTypeHashKey linkKey = obj as TransactionLinkTypeHashKey;
            if (obj != null && linkKey != null)
            {
                return linkKey.GetHashCode();
            }
            else
            {
                return 0;
            }
        }

        #endregion
        #endregion
    }
}
