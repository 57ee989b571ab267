/*
 * Specializes ValueRangeBase for single-value keys. It keeps a dictionary from each raw value to
 * the keys added for it, maintained by the AddKeyInternal, RemoveKeyInternal and
 * ClearInternalIndices overrides. Lookups by raw value build a new X1Key each time, and they find
 * base entries because X1Key compares by value.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Velroren.AvocetVM;
using Velroren.AvocetVM.ItemCore;

namespace Velroren.AvocetVM.Utilities
{
	public class X1ValueRange<T> : ValueRangeBase<X1Key<T>>
	{
		#region CTORs

		/// <summary>
		/// With no dates given, the range spans ItemDates.Start to ItemDates.End.
		/// </summary>
		public X1ValueRange() : this(ItemDates.Start, ItemDates.End)
		{
		}

		#endregion

		#region Internal Indices

		private Dictionary<T, List<X1Key<T>>> _idxX1Keys = new Dictionary<T, List<X1Key<T>>>();

		
        public X1ValueRange(DateTime start) : base(start)
        {
        }

        public X1ValueRange(DateTime start, DateTime end) : base(start, end)
		{
		}
		public X1ValueRange(X1ValueRange<T> other) : base(other)
		{
		}

		#endregion

		#region Public Methods

        /// <summary>
        /// Returns the stored list itself, so changes made by the caller alter the index. An
        /// unknown value yields a new empty list that is not stored.
        /// </summary>
        public List<X1Key<T>> GetKeys(T x1)
		{
			List<X1Key<T>> keys = new List<X1Key<T>>();
			if (_idxX1Keys.ContainsKey(x1))
			{
				keys = _idxX1Keys[x1];
			}

			return keys;
		}

        public X1Key<T> GetKey(T x1)
		{
			return new X1Key<T>(x1);
		}

        public decimal? this[T x1]
		{
			[DebuggerStepThrough]
			get { return base[GetKey(x1)]; }
			[DebuggerStepThrough]
			set { base[GetKey(x1)] = value; }
		}

        /// <summary>
        /// Returns true when any indexed key for x1 holds null in the base, or when no key for x1
        /// is indexed at all. It returns false only when every indexed key holds a number.
        /// </summary>
        public bool IsNull(T x1)
		{
			int count = 0;

			if (_idxX1Keys.ContainsKey(x1))
			{
				foreach (X1Key<T> key in _idxX1Keys[x1])
				{
					if (base[key] == null)
					{
						return true;
					}

					count++;
				}
			}

			return count == 0; // No numbers found yet, that's null
		}

		#endregion

		#region Primary Key Management

		protected override void AddKeyInternal(X1Key<T> index)
		{
			if (!_idxX1Keys.ContainsKey(index.X1))
			{
				_idxX1Keys.Add(index.X1, new List<X1Key<T>>());
			}

			_idxX1Keys[index.X1].Add(index);
		}

        /// <summary>
        /// Removes the whole list for the key's value, not only the one key.
        /// </summary>
        protected override void RemoveKeyInternal(X1Key<T> key)
		{
			if (_idxX1Keys.ContainsKey(key.X1))
			{
				_idxX1Keys.Remove(key.X1);
			}
		}

		public void Remove(T x1)
		{
			X1Key<T> key = this.GetKey(x1);
			base.Remove(key);
		}

		protected override void ClearInternalIndices()
		{
			_idxX1Keys = new Dictionary<T, List<X1Key<T>>>();
		}

		#endregion

		#region Overriden / Overloaded Base Methods

		protected override ValueRangeBase<X1Key<T>> CloneInternal()
		{
			return new X1ValueRange<T>(this);
		}

		/// <summary>
		/// Builds an empty range with the default ItemDates bounds.
		/// </summary>
		protected override ValueRangeBase<X1Key<T>> CreateInternal()
		{
			return new X1ValueRange<T>();
		}

		#endregion
	}
}
