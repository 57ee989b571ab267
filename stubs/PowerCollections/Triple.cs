// Small replacement of the PowerCollections library (Wintellect.PowerCollections), written from
// the callers in 003/002: three values with value equality and ordering.
using System;
using System.Collections.Generic;

namespace Wintellect.PowerCollections
{
    /// <summary>
    /// Three values. Equal when all parts are equal; ordered by First, Second, then Third.
    /// </summary>
    [Serializable]
    public struct Triple<TFirst, TSecond, TThird> : IComparable, IComparable<Triple<TFirst, TSecond, TThird>>, IEquatable<Triple<TFirst, TSecond, TThird>>
    {
        public TFirst First;
        public TSecond Second;
        public TThird Third;

        public Triple(TFirst first, TSecond second, TThird third)
        {
            First = first;
            Second = second;
            Third = third;
        }

        public bool Equals(Triple<TFirst, TSecond, TThird> other)
        {
            return EqualityComparer<TFirst>.Default.Equals(First, other.First)
                && EqualityComparer<TSecond>.Default.Equals(Second, other.Second)
                && EqualityComparer<TThird>.Default.Equals(Third, other.Third);
        }

        public override bool Equals(object obj)
        {
            return obj is Triple<TFirst, TSecond, TThird> && Equals((Triple<TFirst, TSecond, TThird>)obj);
        }

        public override int GetHashCode()
        {
            // HashCode.Combine is seeded per process, so these hash codes change between runs,
            // unlike PowerCollections' own combination of the parts' hash codes; only agreement
            // with Equals holds.
            return HashCode.Combine(First, Second, Third);
        }

        public int CompareTo(Triple<TFirst, TSecond, TThird> other)
        {
            int result = Comparer<TFirst>.Default.Compare(First, other.First);
            if (result == 0)
                result = Comparer<TSecond>.Default.Compare(Second, other.Second);
            return result != 0 ? result : Comparer<TThird>.Default.Compare(Third, other.Third);
        }

        int IComparable.CompareTo(object obj)
        {
            if (obj is Triple<TFirst, TSecond, TThird>)
                return CompareTo((Triple<TFirst, TSecond, TThird>)obj);
            throw new ArgumentException(Strings.BadComparandType, "obj");
        }

        public static bool operator ==(Triple<TFirst, TSecond, TThird> left, Triple<TFirst, TSecond, TThird> right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(Triple<TFirst, TSecond, TThird> left, Triple<TFirst, TSecond, TThird> right)
        {
            return !left.Equals(right);
        }
    }
}
