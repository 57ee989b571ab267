// Small replacement of the PowerCollections library (Wintellect.PowerCollections), written from
// the callers in 003/002: the base of a read-only collection that only supplies Count and the
// enumerator.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Wintellect.PowerCollections
{
    public abstract class ReadOnlyCollectionBase<T> : ICollection<T>
    {
        protected ReadOnlyCollectionBase()
        {
        }

        public abstract int Count { get; }

        public abstract IEnumerator<T> GetEnumerator();

        public virtual bool Contains(T item)
        {
            var comparer = EqualityComparer<T>.Default;
            foreach (T element in this)
            {
                if (comparer.Equals(element, item))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// True when any item matches.
        /// </summary>
        public virtual bool Exists(Predicate<T> predicate)
        {
            foreach (T element in this)
            {
                if (predicate(element))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// No argument checks here, unlike PowerCollections: a short array throws
        /// IndexOutOfRangeException after part is copied, and a null array throws
        /// NullReferenceException unless the collection is empty.
        /// </summary>
        public virtual void CopyTo(T[] array, int arrayIndex)
        {
            foreach (T element in this)
            {
                array[arrayIndex++] = element;
            }
        }

        bool ICollection<T>.IsReadOnly { get { return true; } }

        void ICollection<T>.Add(T item)
        {
            throw new NotSupportedException(Strings.CannotModifyCollection);
        }

        bool ICollection<T>.Remove(T item)
        {
            throw new NotSupportedException(Strings.CannotModifyCollection);
        }

        void ICollection<T>.Clear()
        {
            throw new NotSupportedException(Strings.CannotModifyCollection);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
