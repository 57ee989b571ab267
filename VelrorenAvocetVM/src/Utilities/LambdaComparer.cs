using System;
using System.Collections.Generic;

namespace Velroren.AvocetVM.Utilities
{
    /// <summary>
    /// Compares with the given function. The hash code is the same for every item, so hashed
    /// lookups such as Distinct and Except fall back to the function for each pair.
    /// </summary>
    public class LambdaComparer<T> : IEqualityComparer<T>
    {
        private readonly Func<T, T, bool> _equals;

        public LambdaComparer(Func<T, T, bool> equals)
        {
            _equals = equals;
        }

        public bool Equals(T x, T y)
        {
            return _equals(x, y);
        }

        public int GetHashCode(T obj)
        {
            return 0;
        }
    }
}
