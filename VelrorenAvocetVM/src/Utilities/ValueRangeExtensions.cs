/*
 * Stores decimal values in a two-dimensional range keyed by pairs (X1, X2), and defines a
 * three-part key type. X2ValueRange keeps two side dictionaries that map each X1 and each X2
 * component to the pair keys using it, so whole rows or columns can be found without scanning
 * every key. The slicing, summing and arithmetic methods walk those lists and read or write single
 * cells through the indexer. The operators apply the same arithmetic to a range built from the
 * left operand. X3Key gives three components value equality so it can serve as a dictionary key.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Velroren.AvocetVM.ItemCore;

namespace Velroren.AvocetVM.Utilities
{
	/// <summary>
	/// Both index dictionaries must list exactly the pair keys the range holds; AddKeyInternal and
	/// RemoveKeyInternal keep them in step one key at a time.
	/// </summary>
	public class X2ValueRange<S, T> : ValueRangeBase<X2Key<S, T>>
	{
	    /// <summary>
	    /// With no dates given, the range spans ItemDates.Start to ItemDates.End.
	    /// </summary>
	    public X2ValueRange() : this(ItemDates.Start, ItemDates.End) { }

		private Dictionary<S, List<X2Key<S, T>>> _idxX1Keys = new Dictionary<S, List<X2Key<S, T>>>();
		private Dictionary<T, List<X2Key<S, T>>> _idxX2Keys = new Dictionary<T, List<X2Key<S, T>>>();

		public X2ValueRange(DateTime start) : base(start) {}

		public X2ValueRange(DateTime start, DateTime end) : base(start, end) { }

		public X2ValueRange(X2ValueRange<S, T> other) : base(other) { }

		protected override void ClearInternalIndices()
		{
			// New dictionaries replace the old ones, so any list handed out earlier by GetKeys
			// keeps its old contents.
			_idxX1Keys = new Dictionary<S, List<X2Key<S, T>>>();
			_idxX2Keys = new Dictionary<T, List<X2Key<S, T>>>();
		}

		protected override ValueRangeBase<X2Key<S, T>> CloneInternal()
		{
			// Returns the derived type so operations run through the base keep the pair indices
			// and this class's methods.
			return new X2ValueRange<S, T>(this);
		}

		protected override ValueRangeBase<X2Key<S, T>> CreateInternal()
		{
			return new X2ValueRange<S, T>();
		}

        /// <summary>
        /// Returns the stored index list itself when x1 is indexed, otherwise a new empty list.
        /// </summary>
        public List<X2Key<S, T>> GetKeys(S x1)
		{
			var ret = new List<X2Key<S, T>>();
			if (_idxX1Keys.ContainsKey(x1))
			{
				ret = _idxX1Keys[x1];
			}
			return ret;
		}

        public List<X2Key<S, T>> GetKeys(T x2)
		{
			var ret = new List<X2Key<S, T>>();
			if (_idxX2Keys.ContainsKey(x2))
			{
				ret = _idxX2Keys[x2];
			}
			return ret;
		}

        public X2Key<S, T> GetKey(S x1, T x2)
		{
			return new X2Key<S,T>(x1, x2);
		}

		/// <summary>
		/// Lists each distinct X1 that has at least one cell, wrapped as a one-part key, in
		/// dictionary enumeration order.
		/// </summary>
		public List<X1Key<S>> GetX1Keys()
		{
			var ret = new List<X1Key<S>>();
			foreach(var k in _idxX1Keys.Keys)
			{
				ret.Add(new X1Key<S>(k));
			}
			return ret;
		}

		public List<X1Key<T>> GetX2Keys()
		{
			var ret = new List<X1Key<T>>();
			foreach(var k in _idxX2Keys.Keys)
			{
				ret.Add(new X1Key<T>(k));
			}
			return ret;
		}

		public decimal? this[S x1, T x2]
		{
			[DebuggerStepThrough]
			get { return this[GetKey(x1, x2)]; }
			[DebuggerStepThrough]
			set { this[GetKey(x1, x2)] = value; }
		}

		/// <summary>
		/// Slices one row into a one-dimensional range over X2 with the same start and end; an
		/// unknown x1 gives an empty range.
		/// </summary>
		public X1ValueRange<T> GetValues(S x1)
		{
			X1ValueRange<T> ret = new X1ValueRange<T>(Start, End);
			if (_idxX1Keys.ContainsKey(x1))
			{
				foreach (var k in _idxX1Keys[x1])
				{
					ret[new X1Key<T>(k.X2)] = this[k];
				}
			}
			return ret;
		}

		public X1ValueRange<S> GetValues(T x2)
		{
			var ret = new X1ValueRange<S>(Start, End);
			if (_idxX2Keys.ContainsKey(x2))
			{
				foreach (var k in _idxX2Keys[x2])
				{
					ret[new X1Key<S>(k.X1)] = this[k];
				}
			}
			return ret;
		}

		/// <summary>
		/// True when the row has no cells or any cell in it lacks a value; e.g. cells 4 and null
		/// give true, cells 4 and 5 give false.
		/// </summary>
		public bool IsNull(S x1)
		{
			int nVals = 0;
			if (_idxX1Keys.ContainsKey(x1))
			{
				foreach (var k in _idxX1Keys[x1])
				{
					if (!this[k].HasValue)
					{
						return true;
					}
					nVals++;
				}
			}

			return nVals == 0;
		}

		public bool IsNull(T x2)
		{
			int nVals = 0;
			if (_idxX2Keys.ContainsKey(x2))
			{
				foreach (var k in _idxX2Keys[x2])
				{
					if (!this[k].HasValue)
					{
						return true;
					}
					nVals++;
				}
			}

			return nVals == 0;
		}

		/// <summary>
		/// A component seen for the first time gets a new list before the key is appended.
		/// </summary>
		protected override void AddKeyInternal(X2Key<S, T> key)
		{
			if(!_idxX1Keys.ContainsKey(key.X1))
			{
				_idxX1Keys.Add(key.X1, new List<X2Key<S, T>>());
			}
			_idxX1Keys[key.X1].Add(key);

			if (!_idxX2Keys.ContainsKey(key.X2))
			{
				_idxX2Keys.Add(key.X2, new List<X2Key<S, T>>());
			}
			_idxX2Keys[key.X2].Add(key);
		}

		/// <summary>
		/// Empty lists are dropped, so a component stays in an index only while it still has a
		/// cell, which keeps GetX1Keys and GetX2Keys free of empty rows.
		/// </summary>
		protected override void RemoveKeyInternal(X2Key<S, T> key)
		{
			if(_idxX1Keys.ContainsKey(key.X1))
			{
				_idxX1Keys[key.X1].Remove(key);
				if (_idxX1Keys[key.X1].Count == 0)
					_idxX1Keys.Remove(key.X1);
			}
			
			if(_idxX2Keys.ContainsKey(key.X2))
			{
				_idxX2Keys[key.X2].Remove(key);
				if (_idxX2Keys[key.X2].Count == 0)
					_idxX2Keys.Remove(key.X2);
			}
		}

		public void Remove(S x1, T x2)
		{
			var key = GetKey(x1, x2);
			Remove(key);
		}

		/// <summary>
		/// Cells without a value are skipped, so a row whose cells are all null sums to 0, not
		/// null; e.g. cells 2, null and 3 give 5.
		/// </summary>
		public X1ValueRange<S> SumX1()
		{
			X1ValueRange<S> ret = new X1ValueRange<S>();
			foreach(var x in _idxX1Keys.Keys)
			{
				decimal? sum = 0;
				foreach(var y in _idxX1Keys[x])
				{
					if(Values[y].HasValue)
						sum += Values[y];
				}
				ret[x] = sum;
			}
			return ret;
		}

		public X1ValueRange<T> SumX2()
		{
			X1ValueRange<T> ret = new X1ValueRange<T>();
			foreach(var x in _idxX2Keys.Keys)
			{
				decimal? sum = 0;
				foreach(var y in _idxX2Keys[x])
				{
					if(Values[y].HasValue)
						sum += Values[y];
				}
				ret[x] = sum;
			}
			return ret;
		}

		/// <summary>
		/// Adds each quantity entry to every existing cell in the matching row and creates no
		/// cells; a null entry changes nothing, and a null cell takes the entry's value. E.g. cells
		/// (a,p)=1 and (a,q)=null with quantity a=5 become 6 and 5.
		/// </summary>
		public void AddBy(X1ValueRange<S> quantity)
		{
			if (quantity == null)
				return;

			foreach (var qKey in quantity.Indexes())
			{
				if(_idxX1Keys.ContainsKey(qKey.X1))
				{
					foreach (var myKey in _idxX1Keys[qKey.X1])
					{
						if (quantity[qKey].HasValue)
						{
							if(this[myKey].HasValue)
								this[myKey] = this[myKey] + quantity[qKey];
							else
								this[myKey] = quantity[qKey];
						}
					}
				}
			}
		}

		/// <summary>
		/// Merges quantity into row key.X1, one cell per X2 in quantity: an existing cell with a
		/// value is added to, and a missing or null cell is set to the quantity entry.
		/// </summary>
		public void AddBy(X1Key<S> key, X1ValueRange<T> quantity)
		{
			if (quantity == null)
				return;

			if (_idxX1Keys.ContainsKey(key.X1))
			{
				foreach (var qKey in quantity.Indexes())
				{
					var newKey = new X2Key<S,T>(key.X1, qKey.X1);

					if (this.ContainsKey(newKey))
					{
						if (this[newKey].HasValue)
							this[newKey] = this[newKey] + quantity[qKey];
						else
							this[newKey] = quantity[qKey];
					}
					else
					{
						this[newKey] = quantity[qKey];
					}
				}
			}
			else
			{
				// The row is not indexed yet, so each entry is copied in as a new cell.
				foreach (var qKey in quantity.Indexes())
				{
					var newKey = new X2Key<S, T>(key.X1, qKey.X1);

					this[newKey] = quantity[qKey];
				}
			}
		}

		/// <summary>
		/// Same as the X1 overload but matches quantity entries against columns.
		/// </summary>
		public void AddBy(X1ValueRange<T> quantity)
		{
			if (quantity == null)
				return;

			foreach (var qKey in quantity.Indexes())
			{
				if (_idxX2Keys.ContainsKey(qKey.X1))
				{
					foreach (var myKey in _idxX2Keys[qKey.X1])
					{
						if (quantity[qKey].HasValue)
						{
							if (this[myKey].HasValue)
								this[myKey] = this[myKey] + quantity[qKey];
							else
								this[myKey] = quantity[qKey];
						}
					}
				}
			}
		}

		public void AddBy(X1Key<T> key, X1ValueRange<S> quantity)
		{
			if (quantity == null)
				return;

			if (_idxX2Keys.ContainsKey(key.X1))
			{
				foreach (var qKey in quantity.Indexes())
				{
					var newKey = new X2Key<S, T>(qKey.X1, key.X1);

					if (this.ContainsKey(newKey))
					{
						if (this[newKey].HasValue)
							this[newKey] = this[newKey] + quantity[qKey];
						else
							this[newKey] = quantity[qKey];
					}
					else
					{
						this[newKey] = quantity[qKey];
					}
				}
			}
			else
			{
				foreach (var qKey in quantity.Indexes())
				{
					var newKey = new X2Key<S, T>(qKey.X1, key.X1);

					this[newKey] = quantity[qKey];
				}
			}
		}

		/// <summary>
		/// Only cells in rows named by quantity change; a null entry leaves the row alone, while a
		/// null cell stays null because nullable multiplication gives null.
		/// </summary>
		public void MultiplyBy(X1ValueRange<S> quantity)
		{
			if (quantity == null)
				return;

			foreach (var qKey in quantity.Indexes())
			{
				if(_idxX1Keys.ContainsKey(qKey.X1))
				{
					foreach (var myKey in _idxX1Keys[qKey.X1])
					{
						if (quantity[qKey].HasValue)
						{
							this[myKey] = this[myKey] * quantity[qKey];
						}
					}
				}
			}
		}

		public void MultiplyBy(X1ValueRange<T> quantity)
		{
			if (quantity == null)
				return;

			foreach (var qKey in quantity.Indexes())
			{
				if (_idxX2Keys.ContainsKey(qKey.X1))
				{
					foreach (var myKey in _idxX2Keys[qKey.X1])
					{
						if (quantity[qKey].HasValue)
						{
							this[myKey] = this[myKey] * quantity[qKey];
						}
					}
				}
			}
		}

		/// <summary>
		/// A zero or null divisor sets the cell to null instead of dividing; e.g. 10 by 4 gives
		/// 2.5, 10 by 0 gives null.
		/// </summary>
		public void DivideBy(X1ValueRange<S> quantity)
		{
			if (quantity == null)
				return;

			foreach (var qKey in quantity.Indexes())
			{
				if(_idxX1Keys.ContainsKey(qKey.X1))
				{
					foreach (var myKey in _idxX1Keys[qKey.X1])
					{
						if (quantity[qKey].GetValueOrDefault() != 0)
						{
							this[myKey] = this[myKey] / quantity[qKey];
						}
						else
						{
							this[myKey] = null;
						}
					}
				}
			}
		}

		public void DivideBy(X1ValueRange<T> quantity)
		{
			if (quantity == null)
				return;

			foreach (var qKey in quantity.Indexes())
			{
				if (_idxX2Keys.ContainsKey(qKey.X1))
				{
					foreach (var myKey in _idxX2Keys[qKey.X1])
					{
						if (quantity[qKey].GetValueOrDefault() != 0)
						{
							this[myKey] = this[myKey] / quantity[qKey];
						}
						else
						{
							this[myKey] = null;
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes the outer product: each pair (key1, key2) gets val1 times val2, null if either is
		/// null. Cells outside those pairs are left as they were.
		/// </summary>
		public void Cross(X1ValueRange<S> val1, X1ValueRange<T> val2)
		{
			foreach (var key1 in val1.Indexes())
			{
				foreach (var key2 in val2.Indexes())
				{
					var newKey = new X2Key<S, T>(key1.X1, key2.X1);

					this[newKey] = val1[key1] * val2[key2];
				}
			}
		}

		/// <summary>
		/// For each row named in splitVal, the row's slice is split by that row's amount and merged
		/// into the result under the same X1. Rows missing from splitVal do not appear in the
		/// result.
		/// </summary>
		public X2ValueRange<S, T> Split(X1ValueRange<S> splitVal, int decimals, SplitRoundMode roundMode, bool allowNull)
		{
			var ret = new X2ValueRange<S, T>();
			foreach(var key1 in splitVal.Indexes())
			{
				var vr1 = this.GetValues(key1.X1);
				ret.AddBy(key1, (X1ValueRange<T>)vr1.Split(splitVal[key1.X1], decimals, roundMode, allowNull));
			}
			return ret;
		}

		public X2ValueRange<S, T> Split(X1ValueRange<T> splitVal, int decimals, SplitRoundMode roundMode, bool allowNull)
		{
			var ret = new X2ValueRange<S, T>();
			foreach(var key1 in splitVal.Indexes())
			{
				// Here key1.X1 is a T, so this takes a column slice keyed by X1.
				var vr1 = this.GetValues(key1.X1);
				ret.AddBy(key1, (X1ValueRange<S>)vr1.Split(splitVal[key1.X1], decimals, roundMode, allowNull));
			}
			return ret;
		}

		#region Operators
		[DebuggerStepThrough]
		public static X2ValueRange<S, T> operator +(X2ValueRange<S, T> val1, X1ValueRange<S> val2)
		{
			var ret = new X2ValueRange<S, T>(val1);
			ret.AddBy(val2);
			return ret;
		}

		[DebuggerStepThrough]
		public static X2ValueRange<S, T> operator +(X2ValueRange<S, T> val1, X1ValueRange<T> val2)
		{
			var ret = new X2ValueRange<S, T>(val1);
			ret.AddBy(val2);
			return ret;
		}

		[DebuggerStepThrough]
		public static X2ValueRange<S, T> operator -(X2ValueRange<S, T> val1, X1ValueRange<S> val2)
		{
			// Subtraction scales val2 by -1 and adds it, so a null cell in a matched row becomes
			// the negated amount; e.g. null minus 3 gives -3.
			const int sign = -1;
			var ret = new X2ValueRange<S, T>(val1);
			ret.AddBy((X1ValueRange<S>)(val2*sign));
			return ret;
		}

		[DebuggerStepThrough]
		public static X2ValueRange<S, T> operator -(X2ValueRange<S, T> val1, X1ValueRange<T> val2)
		{
			const int sign = -1;
			var ret = new X2ValueRange<S, T>(val1);
			ret.AddBy((X1ValueRange<T>)(val2*sign));
			return ret;
		}

		[DebuggerStepThrough]
		public static X2ValueRange<S, T> operator *(X2ValueRange<S, T> val1, X1ValueRange<S> val2)
		{
			var ret = new X2ValueRange<S, T>(val1);
			ret.MultiplyBy(val2);
			return ret;
		}

		[DebuggerStepThrough]
		public static X2ValueRange<S, T> operator *(X2ValueRange<S, T> val1, X1ValueRange<T> val2)
		{
			var ret = new X2ValueRange<S, T>(val1);
			ret.MultiplyBy(val2);
			return ret;
		}

		[DebuggerStepThrough]
		public static X2ValueRange<S, T> operator /(X2ValueRange<S, T> val1, X1ValueRange<S> val2)
		{
			var ret = new X2ValueRange<S, T>(val1);
			ret.DivideBy(val2);
			return ret;
		}

		[DebuggerStepThrough]
		public static X2ValueRange<S, T> operator /(X2ValueRange<S, T> val1, X1ValueRange<T> val2)
		{
			var ret = new X2ValueRange<S, T>(val1);
			ret.DivideBy(val2);
			return ret;
		}
		#endregion
	}

	public class X3Key<S, T, U> : ITypedCloneable<X3Key<S, T, U>>
	{
		private S _x1 = default(S);
		private T _x2 = default(T);
		private U _x3 = default(U);

		public X3Key(S x1, T x2, U x3)
		{
			_x1 = x1;
			_x2 = x2;
			_x3 = x3;
		}

		public X3Key(X3Key<S, T, U> other)
		{
			if(other != null)
			{
				_x1 = other.X1;
				_x2 = other.X2;
				_x3 = other.X3;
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

		public U X3
		{
			get { return _x3; }
		}

		public static bool operator ==(X3Key<S, T, U> a, X3Key<S, T, U> b)
		{
			// If both are null, or both are same instance, return true.
			if (ReferenceEquals(a, b))
			{
				return true;
			}

			// If one is null, but not both, return false.
			if (((object)a == null) || ((object)b == null))
			{
				return false;
			}

			// Each component is compared with its type's default equality comparer, so value types
			// and types with their own Equals compare by value.
			return EqualityComparer<S>.Default.Equals(a.X1, b.X1) && EqualityComparer<T>.Default.Equals(a.X2, b.X2) && EqualityComparer<U>.Default.Equals(a.X3, b.X3);
		}

		public static bool operator !=(X3Key<S, T, U> a, X3Key<S, T, U> b)
		{
			return !(a==b);
		}

		public override bool Equals(object obj)
		{
			// A non-X3Key argument becomes null through the cast, so the comparison is false
			// unless this is null.
			return this == (obj as X3Key<S, T, U>);
		}

		/// <summary>
		/// The sum of component hashes, with a null component counting as 0; keys whose hashes add
		/// to the same total collide, but Equals still tells them apart.
		/// </summary>
		public override int GetHashCode()
		{
			int hash1 = 0, hash2 = 0, hash3 = 0;

			if (X1 != null)
				hash1 = X1.GetHashCode();
			if (X2 != null)
				hash2 = X2.GetHashCode();
			if (X3 != null)
				hash3 = X3.GetHashCode();

			return hash1 + hash2 + hash3;
		}

		public override string ToString()
		{
			return string.Format("{0}, {1}, {2}", Convert.ToString(X1), Convert.ToString(X2), Convert.ToString(X3));
		}

		/// <summary>
		/// deepCopy is ignored; the copy constructor takes the same three component values.
		/// </summary>
		public X3Key<S,T,U> Clone(bool deepCopy)
		{
			return new X3Key<S,T,U>(this);
		}
	}
}
