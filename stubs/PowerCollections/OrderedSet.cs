// Small replacement of the PowerCollections library (Wintellect.PowerCollections), written from
// the callers in 003/002: a set kept in sorted order that can be read by index.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Wintellect.PowerCollections
{
    /// <summary>
    /// Items in the order of the default comparer of T; an item equal to one already present
    /// is not added again.
    /// </summary>
    public class OrderedSet<T> : ICollection<T>
    {
        private readonly List<T> _items = new List<T>();
        private readonly IComparer<T> _comparer = Comparer<T>.Default;

        public OrderedSet()
        {
        }

        public OrderedSet(IEnumerable<T> collection)
        {
            foreach (T item in collection)
            {
                Add(item);
            }
        }

        public int Count { get { return _items.Count; } }

        public bool IsReadOnly { get { return false; } }

        public T this[int index] { get { return _items[index]; } }

        /// <summary>
        /// Returns false when an equal item is already in the set.
        /// </summary>
        public bool Add(T item)
        {
            int index = _items.BinarySearch(item, _comparer);
            if (index >= 0)
                return false;
            _items.Insert(~index, item);
            return true;
        }

        void ICollection<T>.Add(T item)
        {
            Add(item);
        }

        public bool Contains(T item)
        {
            return _items.BinarySearch(item, _comparer) >= 0;
        }

        public bool Remove(T item)
        {
            int index = _items.BinarySearch(item, _comparer);
            if (index < 0)
                return false;
            _items.RemoveAt(index);
            return true;
        }

        public void Clear()
        {
            _items.Clear();
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            _items.CopyTo(array, arrayIndex);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
