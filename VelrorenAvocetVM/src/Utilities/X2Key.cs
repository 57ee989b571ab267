/*
 * Two-part key that is equal only when both parts are equal under their default comparers. A null
 * key never equals a non-null one. Clone ignores deepCopy and copies only the two values.
 */
using System;
using System.Collections.Generic;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Utilities
{
	public class X2Key<S, T> : ITypedCloneable<X2Key<S, T>>
	{
		private S _x1;
		private T _x2;

        public X2Key(S x1, T x2)
		{
			_x1 = x1;
			_x2 = x2;
		}
        /// <summary>
        /// A null source leaves both parts at their defaults.
        /// </summary>
        public X2Key(X2Key<S, T> other)
		{
			if (other != null)
			{
				_x1 = other.X1;
				_x2 = other.X2;
			}
		}

        public S X1
		{
			get { return _x1; }
		}

        public T X2
		{
			get { return _x2; }
		}

        public static bool operator ==(X2Key<S, T> a, X2Key<S, T> b)
		{
			if (Object.ReferenceEquals(a, b))
			{
				return true;
			}

			if (((object)a == null) || ((object)b == null))
			{
				return false;
			}

			return EqualityComparer<S>.Default.Equals(a.X1, b.X1)
				&& EqualityComparer<T>.Default.Equals(a.X2, b.X2);
		}

        public static bool operator !=(X2Key<S, T> a, X2Key<S, T> b)
		{
			return !(a == b);
		}

        public override bool Equals(object obj)
		{
			return this == (obj as X2Key<S, T>);
		}

        public override int GetHashCode()
		{
			int x1Hash = 0;
			int x2Hash = 0;

			if (X1 != null)
			{
				x1Hash = X1.GetHashCode();
			}
			if (X2 != null)
			{
				x2Hash = X2.GetHashCode();
			}

			// Adding the hashes means that swapped parts of the same type hash alike: parts with
			// hashes 5 and 7 give 12 in either order. Under the default unchecked context, a large
			// sum wraps around.
			return x1Hash + x2Hash;
		}

        public override string ToString()
		{
			return string.Format("{0}, {1}", Convert.ToString(X1), Convert.ToString(X2));
		}

		#region ITypedCloneable<X2Key<S, T>> Members

		public X2Key<S, T> Clone(bool deepCopy)
		{
			return new X2Key<S, T>(this);
		}

		#endregion
	}
}
