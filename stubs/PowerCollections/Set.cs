// Small replacement of the PowerCollections library (Wintellect.PowerCollections), written from
// the callers in 003/002: an unordered set without duplicates.
using System.Collections.Generic;

namespace Wintellect.PowerCollections
{
    public class Set<T> : HashSet<T>
    {
        public Set()
        {
        }

        public Set(IEnumerable<T> collection) : base(collection)
        {
        }

        /// <summary>
        /// Adds each item; items already in the set are skipped.
        /// </summary>
        public void AddMany(IEnumerable<T> collection)
        {
            UnionWith(collection);
        }
    }
}
