/*
 * Single-value key compared by value. == uses EqualityComparer<T>.Default, so two null keys are
 * equal and a null key never equals a non-null one. Equals and GetHashCode follow the same value.
 * Clone ignores deepCopy and copies only the X1 value itself, so a reference-type X1 is shared
 * with the copy.
 */
using System;
using System.Collections.Generic;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Utilities
{
	public class X1Key<T> : ITypedCloneable<X1Key<T>>
	{
		private T _x1;
        public X1Key(T x1)
		{
			_x1 = x1;
		}
		/// <summary>
		/// A null source leaves X1 at default(T).
		/// </summary>
		public X1Key(X1Key<T> other)
		{
			if (other != null)
			{
				_x1 = other.X1;
			}
		}

		public T X1
		{
			get { return _x1; }
		}

		public static bool operator ==(X1Key<T> a, X1Key<T> b)
		{
			if (Object.ReferenceEquals(a, b))
			{
				return true;
			}

			if (((object)a == null) || ((object)b == null))
			{
				return false;
			}

			return EqualityComparer<T>.Default.Equals(a.X1, b.X1);
		}

		public static bool operator !=(X1Key<T> a, X1Key<T> b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return this == (obj as X1Key<T>);
		}

		public override int GetHashCode()
		{
			int x1Hash = 0;

			if (X1 != null)
			{
				x1Hash = X1.GetHashCode();
			}

			return x1Hash;
		}

		public override string ToString()
		{
			return string.Format("{0}", Convert.ToString(X1));
		}

		#region ITypedCloneable<X1Key<T>> Members

		public X1Key<T> Clone(bool deepCopy)
		{
			return new X1Key<T>(this);
		}

		#endregion
	}
}
