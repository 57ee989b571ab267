// Small replacement of the PowerCollections library (Wintellect.PowerCollections), written from
// the callers in 003/002: a pair of values with value equality and ordering.
using System;
using System.Collections.Generic;

namespace Wintellect.PowerCollections
{
    /// <summary>
    /// Two values. Equal when both parts are equal; ordered by First, then by Second.
    /// </summary>
    [Serializable]
    public struct Pair<TFirst, TSecond> : IComparable, IComparable<Pair<TFirst, TSecond>>, IEquatable<Pair<TFirst, TSecond>>
    {
        public TFirst First;
        public TSecond Second;

        public Pair(TFirst first, TSecond second)
        {
            First = first;
            Second = second;
        }

        public bool Equals(Pair<TFirst, TSecond> other)
        {
            return EqualityComparer<TFirst>.Default.Equals(First, other.First)
                && EqualityComparer<TSecond>.Default.Equals(Second, other.Second);
        }

        public override bool Equals(object obj)
        {
            return obj is Pair<TFirst, TSecond> && Equals((Pair<TFirst, TSecond>)obj);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(First, Second);
        }

        /// <summary>
        /// Uses the default comparer of each part, which throws when a part is not comparable.
        /// </summary>
        public int CompareTo(Pair<TFirst, TSecond> other)
        {
            int result = Comparer<TFirst>.Default.Compare(First, other.First);
            return result != 0 ? result : Comparer<TSecond>.Default.Compare(Second, other.Second);
        }

        int IComparable.CompareTo(object obj)
        {
            if (obj is Pair<TFirst, TSecond>)
                return CompareTo((Pair<TFirst, TSecond>)obj);
            throw new ArgumentException(Strings.BadComparandType, "obj");
        }

        public static bool operator ==(Pair<TFirst, TSecond> left, Pair<TFirst, TSecond> right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(Pair<TFirst, TSecond> left, Pair<TFirst, TSecond> right)
        {
            return !left.Equals(right);
        }
    }
}
