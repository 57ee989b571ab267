using System.Collections.Generic;
using Wintellect.PowerCollections;


namespace Velroren.AvocetVM.Utilities
{
    /// <summary>
    /// A read-only list. 
    /// </summary>
    /// <typeparam name="T">The item type.</typeparam>
    /// <remarks>
    /// This class is similar to Power Collections' ReadOnlyList class, which is a 
    /// pass-through read-only wrapper, as well as the .NET Framework's ReadOnlyCollection 
    /// class.  However, those classes are read-only wrappers around other objects,
    /// whereas ReadOnlyList has its own encapsulated, normal List as the internal 
    /// data structure, which is not publically accessible.
    /// </remarks>
    public class ReadOnlyList<T> : ReadOnlyListBase<T>
    {
        /// <summary>
        /// Filled once at construction. Later changes to the source collection are not seen.
        /// </summary>
        private List<T> _internalList;

        /// <summary>
        /// An empty constructor.
        /// </summary>
        private ReadOnlyList()
        {
            // Produces an empty list.
            _Initialize(null, true);
        }

        /// <summary>
        /// Creates a read-only list by dereferencing the passed in collection.
        /// </summary>
        /// <param name="items">The objects with which to initialize the ReadOnlyList.</param>
        public ReadOnlyList(IEnumerable<T> items)
        {
            // A null collection throws ArgumentNullException.
            _Initialize(items, false);
        }

        /// <summary>
        /// Creates a read-only list by dereferencing the passed in collection.
        /// </summary>
        /// <param name="items">The objects with which to initialize the ReadOnlyList.</param>
        /// <param name="allowNullItem">Whether to allow the itme being null (so it can sescue null collections).</param>
        public ReadOnlyList(IEnumerable<T> items, bool allowNullItem)
        {
            _Initialize(items, allowNullItem);
        }

        /// <summary>
        /// Creates a read-only list by dereferencing the passed in collection.
        /// </summary>
        /// <param name="items">The objects with which to initialize the ReadOnlyList.</param>
        public ReadOnlyList(params T[] items)
        {
            _Initialize(items, false);
        }



        /// <summary>
        /// allowNullItem refers to the collection itself being null. Null elements inside it are
        /// always copied.
        /// </summary>
        private void _Initialize(IEnumerable<T> items, bool allowNullItem)
        {
            if (items == null)
            {
                if (allowNullItem)
                {
                    _internalList = new List<T>(0);
                    return;
                }
                else
                {
                    throw new System.ArgumentNullException("items");
                }
            }

            // Copies the items, so the caller's collection can change afterwards without affecting
            // this list.
            _internalList = new List<T>(items);
        }


        /// <summary>
        /// Gets the items in the list.
        /// </summary>
        /// <value>The items in the list.</value>
        public override int Count
        {
            get { return _internalList.Count; }
        }

        /// <summary>
        /// Gets one item in the list by index.
        /// </summary>
        /// <param name="index">The index of the item to get.</param>
        /// <returns>The item at the specified index.</returns>
        public override T this[int index]
        {
            // An index out of range throws ArgumentOutOfRangeException from List<T>.
            get { return _internalList[index]; }
        }
    }

    public static class ReadOnlyList
    {
        /// <summary>
        /// A way of creating a ReadOnlyList for a collection which might be 
        /// null.  It is "safe", simply in that it won't throw any exceptions.
        /// </summary>
        /// <typeparam name="T">The item type.</typeparam>
        /// <param name="items">The objects with which to initialize the ReadOnlyList.</param>
        public static ReadOnlyList<T> CreateSafe<T>(IEnumerable<T> items)
        {
            // A null collection gives an empty list instead of throwing.
            return new ReadOnlyList<T>(items, true);
        }
    }
}
