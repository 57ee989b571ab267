using System.Collections.Generic;
using Android.Views;

namespace Velroren.Avocet.Android.ClientObjects.Utilities
{
    /// <summary>
    /// Walks the child views of a view group.
    /// </summary>
    public static class AndroidUtils
    {
        /// <summary>
        /// The direct children of the group that are of type T.
        /// </summary>
        public static IEnumerable<T> ChildrenOfType<T>(ViewGroup viewGroup) where T : View
        {
            return ChildrenOfTypeAnyType<T>(viewGroup, false);
        }

        /// <summary>
        /// All descendants of the group that are of type T, which need not be a view type (an
        /// interface a view implements, for example).
        /// </summary>
        public static IEnumerable<T> ChildrenOfTypeAnyType<T>(ViewGroup viewGroup)
        {
            return ChildrenOfTypeAnyType<T>(viewGroup, true);
        }

        private static IEnumerable<T> ChildrenOfTypeAnyType<T>(ViewGroup viewGroup, bool descendants)
        {
            if (viewGroup == null)
            {
                yield break;
            }

            for (int i = 0; i < viewGroup.ChildCount; i++)
            {
                var child = viewGroup.GetChildAt(i);
                if (child is T match)
                {
                    yield return match;
                }

                if (descendants && child is ViewGroup childGroup)
                {
                    foreach (var descendant in ChildrenOfTypeAnyType<T>(childGroup, true))
                    {
                        yield return descendant;
                    }
                }
            }
        }
    }
}
