// Small replacement of the PowerCollections library (Wintellect.PowerCollections), written from
// the callers in 003/002: the base of a read-only list that only supplies Count and the indexer.
using System;
using System.Collections.Generic;

namespace Wintellect.PowerCollections
{
    /// <summary>
    /// Implements IList&lt;T&gt; only, unlike PowerCollections, which also implements the
    /// non-generic IList.
    /// </summary>
    public abstract class ReadOnlyListBase<T> : ReadOnlyCollectionBase<T>, IList<T>
    {
        protected ReadOnlyListBase()
        {
        }

        public abstract T this[int index] { get; }

        public override IEnumerator<T> GetEnumerator()
        {
            int count = Count;
            for (int i = 0; i < count; i++)
            {
                yield return this[i];
            }
        }

        public virtual int IndexOf(T item)
        {
            var comparer = EqualityComparer<T>.Default;
            int count = Count;
            for (int i = 0; i < count; i++)
            {
                if (comparer.Equals(this[i], item))
                    return i;
            }
            return -1;
        }

        public override bool Contains(T item)
        {
            return IndexOf(item) >= 0;
        }

        T IList<T>.this[int index]
        {
            get { return this[index]; }
            set { throw new NotSupportedException(Strings.CannotModifyCollection); }
        }

        void IList<T>.Insert(int index, T item)
        {
            throw new NotSupportedException(Strings.CannotModifyCollection);
        }

        void IList<T>.RemoveAt(int index)
        {
            throw new NotSupportedException(Strings.CannotModifyCollection);
        }
    }
}
