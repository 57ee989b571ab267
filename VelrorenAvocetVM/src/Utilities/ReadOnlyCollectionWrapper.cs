/*
 * Presents an existing collection as read-only by forwarding Contains, Count and enumeration to
 * it, on top of PowerCollections' ReadOnlyCollectionBase. The wrapper keeps the reference it was
 * given, so later changes to that collection show through.
 */
using System.Diagnostics;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Velroren.AvocetVM.Utilities;

using Wintellect.PowerCollections;

namespace Velroren.AvocetVM.Utilities
{
    /// <summary>
    /// Accepts only a PowerCollections Set&lt;T&gt;, so Contains goes to the set's lookup.
    /// </summary>
    public class ReadOnlyMembershipCollection<T>:ReadOnlyCollectionWrapper<T> 
    {
        private ReadOnlyMembershipCollection()
        {
        }

        public ReadOnlyMembershipCollection(Set<T> collection) : base(collection)
        {
        }
    }

    //
    // Summary:
    //     Provides a strongly typed read-only collection.
    //
    // Type parameters:
    //   T:
    //     The type of the elements in the read-only collection.
    public class ReadOnlyCollectionWrapper<T>:ReadOnlyCollectionBase<T>
    {
        public static ReadOnlyCollectionWrapper<T> Empty
        {
            [DebuggerStepThrough]
            get{
                return _empty;
            }
        }     

        /// <summary>
        /// Built once per element type by the static constructor and shared by every caller of
        /// Empty.
        /// </summary>
        private static ReadOnlyCollectionWrapper<T> _empty;

        protected ReadOnlyCollectionWrapper()
        {

        }

        static ReadOnlyCollectionWrapper()
        {
            _empty = new ReadOnlyCollectionWrapper<T>(new T[0]);
        }

        public ReadOnlyCollectionWrapper(ICollection<T> collection)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }
            _collection = collection;
        }        

        /// <summary>
        /// Stays null only when a derived type uses the protected parameterless constructor;
        /// Contains then returns false, while Count and GetEnumerator need it set.
        /// </summary>
        ICollection<T> _collection ;

        /// <summary>
        /// Determines whether a element is in the collection.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public override bool Contains(T item)
        {
            var result = false;
            if (_collection != null)
            {
                result = _collection.Contains(item);
            }
            return result;
        }

        public override int Count
        {
            get { return _collection.Count; }
        }

        public override IEnumerator<T> GetEnumerator()
        {
            return _collection.GetEnumerator();
        }
    }
}
