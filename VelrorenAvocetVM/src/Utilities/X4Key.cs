/*
 * Four-part value key whose parts are set only by the constructor. Equality compares the parts
 * pairwise with their default comparers, the hash combines the same parts, and the string form
 * joins them with commas.
 */
using System;
using System.Collections.Generic;

namespace Velroren.AvocetVM.Utilities
{
	/// <summary>
	/// Four-part key of X4ValueRange; equal when all four parts are equal.
	/// </summary>
	public class X4Key<S, T, U, V> : ITypedCloneable<X4Key<S, T, U, V>>
	{
		private S _x1 = default(S);
		private T _x2 = default(T);
		private U _x3 = default(U);
		private V _x4 = default(V);

		public X4Key(S x1, T x2, U x3, V x4)
		{
			_x1 = x1;
			_x2 = x2;
			_x3 = x3;
			_x4 = x4;
		}

		public S X1
		{
			get { return _x1; }
		}

		public T X2
		{
			get { return _x2; }
		}

		public U X3
		{
			get { return _x3; }
		}

		public V X4
		{
			get { return _x4; }
		}

		public static bool operator ==(X4Key<S, T, U, V> a, X4Key<S, T, U, V> b)
		{
			if (ReferenceEquals(a, b))
			{
				return true;
			}

			// The casts to object keep this null check from calling the overloaded == recursively;
			// the both-null case was already caught by ReferenceEquals.
			if (((object)a == null) || ((object)b == null))
			{
				return false;
			}

			return EqualityComparer<S>.Default.Equals(a.X1, b.X1) && EqualityComparer<T>.Default.Equals(a.X2, b.X2)
				&& EqualityComparer<U>.Default.Equals(a.X3, b.X3) && EqualityComparer<V>.Default.Equals(a.X4, b.X4);
		}

		public static bool operator !=(X4Key<S, T, U, V> a, X4Key<S, T, U, V> b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			// An object of another type becomes null through as, so it compares unequal.
			return this == (obj as X4Key<S, T, U, V>);
		}

		public override int GetHashCode()
		{
			// Hashes the same four parts that equality compares, so equal keys hash alike.
			return HashCode.Combine(X1, X2, X3, X4);
		}

		public override string ToString()
		{
			// Convert.ToString turns a null part into an empty string.
			return string.Format("{0}, {1}, {2}, {3}", Convert.ToString(X1), Convert.ToString(X2), Convert.ToString(X3), Convert.ToString(X4));
		}

		/// <summary>
		/// The parts are copied by assignment, so reference-typed parts are shared.
		/// </summary>
		public X4Key<S, T, U, V> Clone(bool deepCopy)
		{
			return new X4Key<S, T, U, V>(X1, X2, X3, X4);
		}
	}
}
