/*
 * Extension methods that turn a sequence or a single item into clones through IDeepCloneable or
 * IXmlCloneable. The sequence methods return lazy Select projections, so the items are cloned
 * again on each enumeration.
 */
using System.Linq;
using System.Collections.Generic;

namespace Velroren.AvocetVM.Utilities
{
    public static class DeepCloneableUtils
    {
        public static IEnumerable<T> GetDeepClones<T>(this IEnumerable<T> source, bool deep) where T : IDeepCloneable<T>
        {
            return source.Select(item => item.DeepClone());
        }

        public static IEnumerable<T> GetXmlClones<T>(this IEnumerable<T> source, bool deep) where T : IXmlCloneable<T>
        {
            return source.Select(item => item.XmlClone(deep));
        }

        /// <summary>
        /// When item is null, XmlClone is not called and the method returns default(T), which is
        /// null under the class constraint.
        /// </summary>
        public static T GetXmlCloneSafe<T>(this IXmlCloneable<T> item, bool deep) where T : class
        {
            T ret = default(T);

            if (item != null)
                ret = item.XmlClone(deep);

            return ret;
        }
    }
}
