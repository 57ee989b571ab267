/*
 * Provides composite string keys that can be compared, hashed and sorted as one value. DoubleKey
 * and TripleKey wrap a PowerCollections Pair or Triple of strings and hand equality, hashing and
 * ordering to that tuple. MultiStringKey holds any number of strings in its own array and compares
 * them element by element. Each class also implements the equality-comparer interface for its own
 * type, and those two-argument methods read only their arguments, so any instance, such as the one
 * GetComparer returns, can serve as the comparer. The == operators settle reference identity and
 * null before comparing contents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using Velroren.AvocetVM.Utilities;
using Wintellect.PowerCollections;
namespace Velroren.AvocetVM.Utilities
{
    /// <summary>
    /// Two strings compared as a unit; the constructor is protected, so instances come from derived
    /// types or from GetComparer.
    /// </summary>
    [Serializable]
    public class DoubleKey : IComparable<DoubleKey>, IEqualityComparer<DoubleKey>
    {
        protected DoubleKey(string first, string second )
        {
            _internalKey = new Pair<string, string>(first, second);
        }

        /// <summary>
        /// First and Second read and write through this pair, so equality and hash follow its
        /// current values; changing a part after the key is stored in a hash-based collection
        /// changes its hash.
        /// </summary>
        Pair<string, string> _internalKey;

        protected string First
        {
            get
            {
                return _internalKey.First;
            }
            set
            {
                _internalKey.First = value;
            }
        }

        protected string Second
        {
            get
            {
                return _internalKey.Second;
            }
            set
            {
                _internalKey.Second = value;
            }
        }       

        /// <summary>
        /// Null and objects of other types give false before the typed overload runs, and that
        /// overload needs a non-null argument because it reads other's pair directly.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj != null && obj is DoubleKey)
            {
                DoubleKey key = obj as DoubleKey;
                return Equals(key);
            }
            return false;
        }

        /// <summary>
        /// The returned instance's own strings are never read by Equals(x, y) or GetHashCode(obj),
        /// so it works as an IEqualityComparer&lt;DoubleKey&gt; for any keys.
        /// </summary>
        public static DoubleKey GetComparer()
        {
            return new DoubleKey("", "");
        }

        public bool Equals(DoubleKey other)
        {
            return _internalKey.Equals(other._internalKey);
        }

        public override int GetHashCode()
        {
            return _internalKey.GetHashCode();
        }

        /// <summary>
        /// Ordering is whatever the wrapped Pair's CompareTo gives; other must not be null, since
        /// its pair is read directly.
        /// </summary>
        public int CompareTo(DoubleKey other)
        {
            return _internalKey.CompareTo(other._internalKey);
        }

        /// <summary>
        /// Both x and y must be non-null; this instance's own pair takes no part in the result.
        /// </summary>
        public bool Equals(DoubleKey x, DoubleKey y)
        {
            return x._internalKey.Equals(y._internalKey);
        }

        public int GetHashCode(DoubleKey obj)
        {
            return obj._internalKey.GetHashCode();
        }


        /// <summary>
        /// Uses the wrapped pairs' own == operator and is reached only after operator == has ruled
        /// out nulls.
        /// </summary>
        private static bool _InnerMatch(DoubleKey a, DoubleKey b)
        {
            return a._internalKey == b._internalKey;
        }

        /// <summary>
        /// Example: two distinct keys both holding ("a","b") are equal by content, a key compared
        /// with null is false, and null == null is true through the reference check.
        /// </summary>
        public static bool operator ==(DoubleKey a, DoubleKey b)
        {
            if ((object)a == (object)b)
            {
                return true;
            }
            else if ((object)a == null || (object)b == null)
            {
                return false;
            }
            return _InnerMatch(a, b) ;
        }

        public static bool operator !=(DoubleKey a, DoubleKey b)
        {
            return !(a == b);
        }
    }

    /// <summary>
    /// Same scheme as DoubleKey with a third string, but with public constructors and read/write
    /// properties marked as XML attributes, so XmlSerializer can create one through the
    /// parameterless constructor and then fill First, Second and Third.
    /// </summary>
    [Serializable]
    public class TripleKey : IComparable<TripleKey>, IEqualityComparer<TripleKey>
    {
        /// <summary>
        /// Starts with all three parts null; XML deserialization fills them afterwards through the
        /// setters.
        /// </summary>
        public TripleKey()
            : this(null, null, null)
        {
        }

        public TripleKey(string first, string second, string third)
        {
            _internalKey = new Triple<string, string, string>(first, second, third);
        }

        Triple<string, string, string> _internalKey;

        [System.Xml.Serialization.XmlAttribute]
        public string First
        {
            get
            {
                return _internalKey.First;
            }
            set
            {
                _internalKey.First = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        public string Second
        {
            get
            {
                return _internalKey.Second;
            }
            set
            {
                _internalKey.Second = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        public string Third
        {
            get
            {
                return _internalKey.Third;
            }
            set
            {
                _internalKey.Third = value;
            }
        }

        public override bool Equals(object obj)
        {
            if (obj != null && obj is TripleKey)
            {
                TripleKey key = obj as TripleKey;
                return Equals(key);
            }
            return false;
        }

        /// <summary>
        /// As with DoubleKey, the two-argument Equals and GetHashCode ignore this instance's parts,
        /// so the empty-string instance is only a comparer.
        /// </summary>
        public static TripleKey GetComparer()
        {
            return new TripleKey("", "", "");
        }

        public bool Equals(TripleKey other)
        {
            return _internalKey.Equals(other._internalKey);
        }

        public override int GetHashCode()
        {
            return _internalKey.GetHashCode();
        }

        public int CompareTo(TripleKey other)
        {
            return _internalKey.CompareTo(other._internalKey);
        }

        public bool Equals(TripleKey x, TripleKey y)
        {
            return x._internalKey.Equals(y._internalKey);
        }

        public int GetHashCode(TripleKey obj)
        {
            return obj._internalKey.GetHashCode();
        }


        private static bool _InnerMatch(TripleKey a, TripleKey b)
        {
            return a._internalKey == b._internalKey;
        }

        public static bool operator ==(TripleKey a, TripleKey b)
        {
            if ((object)a == (object)b)
            {
                return true;
            }
            else if ((object)a == null || (object)b == null)
            {
                return false;
            }
            return _InnerMatch(a, b);
        }

        public static bool operator !=(TripleKey a, TripleKey b)
        {
            return !(a == b);
        }
    }


    /// <summary>
    /// Key built from any number of strings, ordered first by how many parts it has and then part
    /// by part; it also acts as its own generic and non-generic comparer.
    /// </summary>
    [Serializable]
    public class MultiStringKey : IComparable, IComparer, IEqualityComparer, IEqualityComparer<MultiStringKey>
    {

        /// <summary>
        /// Copies the caller's array, so later writes to that array do not change this key; keys
        /// must not be a null array, since its Length is read.
        /// </summary>
        public MultiStringKey(params string[] keys)
        {
            _keys = new string[keys.Length];
            keys.CopyTo(_keys, 0);
        }

        /// <summary>
        /// Leaves every slot null for a derived type to fill through Keys; the slots must be set
        /// before the first hash request, because the hash is cached.
        /// </summary>
        protected MultiStringKey(int keyCount)
        {
            _keys = new string[keyCount];
        }

        string[] _keys = null;

        protected string[] Keys
        {
            get
            {
                return _keys;
            }
        }

        /// <summary>
        /// Filled on the first hash request and never cleared afterwards.
        /// </summary>
        int? _hashCode = null;


        /// <summary>
        /// Any object that is not a MultiStringKey becomes null here and so sorts after this key.
        /// </summary>
        public int CompareTo(object obj)
        {
            return _InternalCompare(this, obj as MultiStringKey);
        }

        /// <summary>
        /// Null or a non-MultiStringKey object yields -1 from the comparison, so the result is
        /// false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return _InternalCompare(this, obj as MultiStringKey) == 0;
        }

        public override int GetHashCode()
        {
            return _hashCode ?? _ResolveHashCode();
        }

        /// <summary>
        /// XORs each part's hash, treating null as the empty string. Order does not matter and
        /// equal parts cancel: ("a","a") hashes to 0 like an empty key, while ("a","b") and
        /// ("b","a") share a hash yet compare unequal.
        /// </summary>
        private int _ResolveHashCode()
        {
            int result = 0;
            for (int i = 0; i < _keys.Length; i++)
            {
                result ^= (_keys[i] ?? string.Empty).GetHashCode();
            }
            _hashCode = result;
            return _hashCode.Value;
        }

        public int Compare(object x, object y)
        {
            return _InternalCompare(x as MultiStringKey, y as MultiStringKey);
        }

        /// <summary>
        /// Returns 0 for the same reference, including two nulls, and a null sorts after any key.
        /// Otherwise a shorter key sorts first regardless of content, e.g. ["z"] before ["a","b"]
        /// since 1 - 2 = -1; equal lengths compare parts in order with string.Compare and stop at
        /// the first difference, so ["a","b"] against ["a","c"] is decided at index 1.
        /// </summary>
        private int _InternalCompare(MultiStringKey lhs, MultiStringKey rhs)
        {
            int result = 0;
            if (object.ReferenceEquals(lhs, rhs))
            {
                result = 0;
            }
            else if (rhs == null)
            {
                result = -1;
            }
            else if (lhs == null)
            {
                result = 1;
            }
            else
            {
                if (result == 0)
                {
                    result = lhs._keys.Length - rhs._keys.Length;
                }

                if (result == 0)
                {
                    for (var i = 0; i < lhs._keys.Length; i++)
                    {
                        result = string.Compare(lhs._keys[i], rhs._keys[i]);
                        if (result != 0)
                        {
                            break;
                        }
                    }
                }
            }
            return result;
        }

        bool IEqualityComparer<MultiStringKey>.Equals(MultiStringKey x, MultiStringKey y)
        {
            return _InternalCompare(x, y) == 0;
        }

        int IEqualityComparer<MultiStringKey>.GetHashCode(MultiStringKey obj)
        {
            return obj._hashCode ?? obj._ResolveHashCode();
        }

        #region IEqualityComparer Members

        bool IEqualityComparer.Equals(object x, object y)
        {
            return _InternalCompare(x as MultiStringKey, y as MultiStringKey) == 0;
        }

        /// <summary>
        /// obj must be a MultiStringKey; any other object is null after the cast and its cached
        /// hash cannot be read.
        /// </summary>
        int IEqualityComparer.GetHashCode(object obj)
        {
            MultiStringKey objKey = obj as MultiStringKey;
            return objKey._hashCode ?? objKey._ResolveHashCode();
        }

        #endregion
    }

}
