using System;
using System.Diagnostics;
using System.Collections.Generic;
using Velroren.AvocetVM.ItemCore;

namespace Velroren.AvocetVM.Utilities
{
    /// <summary>
    /// Represents a date value index dictionary for 3-dimensional keys.
    /// </summary>
	/// <typeparam name="S">Type of the first dimension.</typeparam>
	/// <typeparam name="T">Type of the second dimension.</typeparam>
	/// <typeparam name="U">Type of the third dimension.</typeparam>
    public class X3ValueRange<S, T, U> : ValueRangeBase<X3Key<S, T, U>>
    {
		/// <summary>
		/// Default constructor.
		/// </summary>
		public X3ValueRange()
			: this(ItemDates.Start, ItemDates.End)
		{
		}

		/// <summary>
		/// Last fetched keys indexed by the first dimension.
		/// </summary>
		private Dictionary<S, List<X3Key<S, T, U>>> _idxX1Keys = new Dictionary<S, List<X3Key<S, T, U>>>();

		/// <summary>
		/// Last fetched keys indexed by the second dimension.
		/// </summary>
		private Dictionary<T, List<X3Key<S, T, U>>> _idxX2Keys = new Dictionary<T, List<X3Key<S, T, U>>>();

		/// <summary>
		/// Last fetched keys indexed by the third dimension.
		/// </summary>
		private Dictionary<U, List<X3Key<S, T, U>>> _idxX3Keys = new Dictionary<U, List<X3Key<S, T, U>>>();

        /// <summary>
        /// Constructor with a start date.
        /// </summary>
        /// <param name="start"></param>
        public X3ValueRange(DateTime start)
            : base(start)
        {
        }

        /// <summary>
        /// Constructor with a start and an end date.
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        public X3ValueRange(DateTime start, DateTime end)
            : base(start, end)
        {
        }

		/// <summary>
		/// Duplicator.
		/// </summary>
		/// <param name="other">Other X3ValueRange object.</param>
		public X3ValueRange(X3ValueRange<S, T, U> other)
			: base(other)
		{
		}

		/// <summary>
		/// Creates a key from three dimensions.
		/// </summary>
		/// <param name="x1">First dimension.</param>
		/// <param name="x2">Second dimension.</param>
		/// <param name="x3">Third dimension.</param>
		/// <returns>X3Key object.</returns>
		public X3Key<S, T, U> GetKey(S x1, T x2, U x3)
		{
			return new X3Key<S, T, U>(x1, x2, x3);
		}

		/// <summary>
		/// Retrieves keys by using the first dimension.
		/// </summary>
		/// <param name="x1">First dimension.</param>
		/// <returns>Keys list.</returns>
		public IList<X3Key<S, T, U>> GetX1Keys(S x1)
		{
			// Returns null rather than an empty list when no key has this first dimension, so
			// callers must check for null. A found list is the index's own list, not a copy.
			List<X3Key<S, T, U>> list = null;
			if (_idxX1Keys.ContainsKey(x1))
			{
				list = _idxX1Keys[x1];
			}
			return list;
		}

		/// <summary>
		/// Retrieves keys by using the second dimension.
		/// </summary>
		/// <param name="x2">Second dimension.</param>
		/// <returns>Keys list.</returns>
		public IList<X3Key<S, T, U>> GetX2Keys(T x2)
		{
			// Returns null rather than an empty list when no key has this second dimension. A
			// found list is the index's own list.
			List<X3Key<S, T, U>> list = null;
			if (_idxX2Keys.ContainsKey(x2))
			{
				list = _idxX2Keys[x2];
			}
			return list;
		}

		/// <summary>
		/// Retrieves keys by using the third dimension.
		/// </summary>
		/// <param name="x3">Third dimension.</param>
		/// <returns>Keys list.</returns>
		public IList<X3Key<S, T, U>> GetX3Keys(U x3)
		{
			// Returns null rather than an empty list when no key has this third dimension. A found
			// list is the index's own list.
			List<X3Key<S, T, U>> list = null;
			if (_idxX3Keys.ContainsKey(x3))
			{
				list = _idxX3Keys[x3];
			}
			return list;
		}

		/// <summary>
		/// Indexer.
		/// </summary>
		/// <param name="x1">First dimension.</param>
		/// <param name="x2">Second dimension.</param>
		/// <param name="x3">Third dimension.</param>
		/// <returns>Decimal value.</returns>
		public decimal? this[S x1, T x2, U x3]
		{
			// Both accessors build a fresh key and go through the key-based indexer, so setting a
			// value keeps the dimension indices in step.
			[DebuggerStepThrough()]
			get { return this[GetKey(x1, x2, x3)]; }
			[DebuggerStepThrough()]
			set { this[GetKey(x1, x2, x3)] = value; }
		}

        /// <summary>
        /// Retrieves a named value range identified by its first dimension.
        /// </summary>
        /// <param name="x1">First dimension.</param>
        /// <returns>2-dimensional value range.</returns>
		public X2ValueRange<T, U> GetX1Values(S x1)
		{
			// The slice keeps this range's Start and End. A first dimension with no keys yields an
			// empty range, not null.
			X2ValueRange<T, U> val = new X2ValueRange<T, U>(Start, End);
			if (_idxX1Keys.ContainsKey(x1))
			{
				foreach (X3Key<S, T, U> key in _idxX1Keys[x1])
				{
					val[new X2Key<T, U>(key.X2, key.X3)] = this[key];
				}
			}
			return val;
		}

        /// <summary>
        /// Retrieves a named value range identified by its second dimension.
        /// </summary>
        /// <param name="x2">Second dimension.</param>
        /// <returns>2-dimensional value range.</returns>
		public X2ValueRange<S, U> GetX2Values(T x2)
		{
			// The slice keeps this range's Start and End. A second dimension with no keys yields
			// an empty range.
			X2ValueRange<S, U> val = new X2ValueRange<S, U>(Start, End);
			if (_idxX2Keys.ContainsKey(x2))
			{
				foreach (X3Key<S, T, U> key in _idxX2Keys[x2])
				{
					val[new X2Key<S, U>(key.X1, key.X3)] = this[key];
				}
			}
			return val;
		}

        /// <summary>
        /// Retrieves a named value range identified by its third dimension.
        /// </summary>
        /// <param name="x3">Third dimension.</param>
        /// <returns>2-dimensional value range.</returns>
		public X2ValueRange<S, T> GetX3Values(U x3)
		{
			// The slice keeps this range's Start and End. A third dimension with no keys yields an
			// empty range.
			X2ValueRange<S, T> val = new X2ValueRange<S, T>(Start, End);
			if (_idxX3Keys.ContainsKey(x3))
			{
				foreach (X3Key<S, T, U> key in _idxX3Keys[x3])
				{
					val[new X2Key<S, T>(key.X1, key.X2)] = this[key];
				}
			}
			return val;
		}

        /// <summary>
        /// Retrieves a named value range identified by its firt and second dimensions.
        /// </summary>
        /// <param name="x1">First dimension.</param>
        /// <param name="x2">Second dimension.</param>
        /// <returns>1-dimensional value range.</returns>
		public X1ValueRange<U> GetX1X2Values(S x1, T x2)
		{
			X1ValueRange<U> val = new X1ValueRange<U>(Start, End);
			// No index covers two dimensions together, so this scans every key. The cost grows
			// with the whole range, not with the size of the slice.
			foreach (X3Key<S, T, U> key in this.Values.Keys)
			{
				if (key.X1.Equals(x1))
				{
					if (key.X2.Equals(x2))
					{
						val[new X1Key<U>(key.X3)] = this[key];
					}
				}
			}
			return val;
		}

        /// <summary>
        /// Retrieves a named value range identified by its first and third dimensions.
        /// </summary>
        /// <param name="x1">First dimension.</param>
        /// <param name="x3">Third dimension.</param>
        /// <returns>1-dimensional value range.</returns>
		public X1ValueRange<T> GetX1X3Values(S x1, U x3)
		{
			X1ValueRange<T> val = new X1ValueRange<T>(Start, End);
			// Scans every key, because the single-dimension indices cannot select two dimensions
			// at once.
			foreach (X3Key<S, T, U> key in this.Values.Keys)
			{
				if (key.X1.Equals(x1))
				{
					if (key.X3.Equals(x3))
					{
						val[new X1Key<T>(key.X2)] = this[key];
					}
				}
			}
			return val;
		}

        /// <summary>
        /// Retrieves a named value range identified by its second and third dimensions.
        /// </summary>
        /// <param name="x2">Second dimension.</param>
        /// <param name="x3">Third dimension.</param>
        /// <returns>1-dimensional value range.</returns>
		public X1ValueRange<S> GetX2X3Values(T x2, U x3)
		{
			X1ValueRange<S> val = new X1ValueRange<S>(Start, End);
			// Scans every key, because the single-dimension indices cannot select two dimensions
			// at once.
			foreach (X3Key<S, T, U> key in this.Values.Keys)
			{
				if (key.X2.Equals(x2))
				{
					if (key.X3.Equals(x3))
					{
						val[new X1Key<S>(key.X1)] = this[key];
					}
				}
			}
			return val;
		}

        /// <summary>
        /// Checks if a named value range is null.
        /// </summary>
        /// <param name="x1">First dimension.</param>
        /// <returns>True, if null.</returns>
		public bool IsNull(S x1)
		{
			// Counts the non-null values seen so the method can tell a dimension with no keys
			// apart from one whose values are all present.
			int count = 0;
			if (_idxX1Keys.ContainsKey(x1))
			{
				foreach (X3Key<S, T, U> key in _idxX1Keys[x1])
				{
					// A single null value makes the whole slice count as null, so the scan can
					// stop at the first one.
					if (!this[key].HasValue)
					{
						return true;
					}
					count++;
				}
			}

			// Reached only when every indexed value has a value. The result is true only when the
			// dimension has no keys at all.
			return (count == 0);
		}

        /// <summary>
        /// Checks if a named value range is null.
        /// </summary>
        /// <param name="x2">Second dimension.</param>
        /// <returns>True, if null.</returns>
		public bool IsNull(T x2)
		{
			int count = 0;
			if (_idxX2Keys.ContainsKey(x2))
			{
				foreach (X3Key<S, T, U> key in _idxX2Keys[x2])
				{
					if (!this[key].HasValue)
					{
						return true;
					}
					count++;
				}
			}

			return (count == 0);
		}

        /// <summary>
        /// Checks if a named value range is null.
        /// </summary>
        /// <param name="x3">Third dimension.</param>
        /// <returns>True, if null.</returns>
		public bool IsNull(U x3)
		{
			int count = 0;
			if (_idxX3Keys.ContainsKey(x3))
			{
				foreach (X3Key<S, T, U> key in _idxX3Keys[x3])
				{
					if (!this[key].HasValue)
					{
						return true;
					}
					count++;
				}
			}

			return (count == 0);
		}

        /// <summary>
        /// Adds a new index to internal key dictionary.
        /// </summary>
        /// <param name="index">Key object.</param>
		protected override void AddKeyInternal(X3Key<S, T, U> index)
		{
			// add key to x1 index
			if (!_idxX1Keys.ContainsKey(index.X1))
			{
				// Each dimension value maps to the list of full keys that contain it. The
				// per-dimension lookups, sums and arithmetic all rely on these three indices.
				_idxX1Keys.Add(index.X1, new List<X3Key<S, T, U>>());
			}
			_idxX1Keys[index.X1].Add(index);

			// add key to x2 index
			if (!_idxX2Keys.ContainsKey(index.X2))
			{
				_idxX2Keys.Add(index.X2, new List<X3Key<S, T, U>>());
			}
			_idxX2Keys[index.X2].Add(index);

			// add key to x3 index
			if (!_idxX3Keys.ContainsKey(index.X3))
			{
				_idxX3Keys.Add(index.X3, new List<X3Key<S, T, U>>());
			}
			_idxX3Keys[index.X3].Add(index);
		}

        /// <summary>
        /// Removes a regular key from internal key dictionary.
        /// </summary>
        /// <param name="key">Key object.</param>
		protected override void RemoveKeyInternal(X3Key<S, T, U> key)
		{
			// remove key from x1 index
			if (_idxX1Keys.ContainsKey(key.X1))
			{
				_idxX1Keys[key.X1].Remove(key);
				if (_idxX1Keys[key.X1].Count == 0)
				{
					_idxX1Keys.Remove(key.X1);
				}
			}

			// remove key from x2 index
			if (_idxX2Keys.ContainsKey(key.X2))
			{
				_idxX2Keys[key.X2].Remove(key);
				if (_idxX2Keys[key.X2].Count == 0)
				{
					_idxX2Keys.Remove(key.X2);
				}
			}

			// remove key from x3 index
			if (_idxX3Keys.ContainsKey(key.X3))
			{
				_idxX3Keys[key.X3].Remove(key);
				if (_idxX3Keys[key.X3].Count == 0)
				{
					_idxX3Keys.Remove(key.X3);
				}
			}
		}

        /// <summary>
        /// Removes a key from the value range.
        /// </summary>
		/// <param name="x1">First dimension.</param>
		/// <param name="x2">Second dimension.</param>
		/// <param name="x3">Third dimension.</param>
		public void Remove(S x1, T x2, U x3)
		{
			X3Key<S, T, U> newKey = GetKey(x1, x2, x3);
			this.Remove(newKey);
		}

        /// <summary>
        /// Clears internal indices.
        /// </summary>
		protected override void ClearInternalIndices()
		{
			// Replaces the dictionaries rather than clearing them, so lists handed out earlier by
			// GetX1Keys and its siblings keep their old contents.
			_idxX1Keys = new Dictionary<S, List<X3Key<S, T, U>>>();
			_idxX2Keys = new Dictionary<T, List<X3Key<S, T, U>>>();
			_idxX3Keys = new Dictionary<U, List<X3Key<S, T, U>>>();
		}

        /// <summary>
        /// Creates a duplicate of current value range.
        /// </summary>
        /// <returns>Duplicate object.</returns>
		protected override ValueRangeBase<X3Key<S, T, U>> CloneInternal()
		{
			// Goes through the copy constructor, so the clone's values and indices come from the
			// base copy of other.
			return new X3ValueRange<S, T, U>(this);
		}

        /// <summary>
        /// Creates an empty value range.
        /// </summary>
        /// <returns>Empty object.</returns>
		protected override ValueRangeBase<X3Key<S, T, U>> CreateInternal()
		{
			return new X3ValueRange<S, T, U>();
		}

		/// <summary>
		/// Sums values by the first dimension. A sum is null when any of its values is null.
		/// </summary>
        /// <returns>Aggregated values by the first dimension.</returns>
		public Dictionary<S, decimal?> SumX1()
		{
			Dictionary<S, decimal?> result = new Dictionary<S, decimal?>();
			foreach (S x1 in this._idxX1Keys.Keys)
			{
                // Starts from zero and uses lifted nullable addition, so one null value makes this
                // total null and keeps it null. For example, 2 + null + 5 gives null, not 7.
                decimal? quantityVal = new decimal?(0);
				foreach (X3Key<S, T, U> key in this._idxX1Keys[x1])
				{
					quantityVal += Values[key];
				}
				result.Add(x1, quantityVal);
			}
			return result;
		}

		/// <summary>
        /// Sums values by the second dimension. A sum is null when any of its values is null.
        /// </summary>
        /// <returns>Aggregated values by the second dimension.</returns>
		public Dictionary<T, decimal?> SumX2()
		{
			Dictionary<T, decimal?> result = new Dictionary<T, decimal?>();
			foreach (T x in this._idxX2Keys.Keys)
			{
                // Uses the same null rule as SumX1: any null value in the group makes the group's
                // total null.
                decimal? quantityVal = new decimal?(0);
				foreach (X3Key<S, T, U> key in this._idxX2Keys[x])
				{
					quantityVal += Values[key];
				}
				result.Add(x, quantityVal);
			}
			return result;
		}

        /// <summary>
        /// Sums values by the third dimension. A sum is null when any of its values is null.
        /// </summary>
        /// <returns>Aggregated values by the third dimension.</returns>
		public Dictionary<U, decimal?> SumX3()
		{
			Dictionary<U, decimal?> result = new Dictionary<U, decimal?>();
			foreach (U x in this._idxX3Keys.Keys)
			{
                // Uses the same null rule as SumX1: any null value in the group makes the group's
                // total null.
                decimal? quantityVal = new decimal?(0);
				foreach (X3Key<S, T, U> key in this._idxX3Keys[x])
				{
					quantityVal += Values[key];
				}
				result.Add(x, quantityVal);
			}
			return result;
		}

		/// <summary>
		/// Sums values by the first and second dimensions.
		/// </summary>
        /// <returns>Aggregated values by the first and second dimensions.</returns>
		public X2ValueRange<S, T> SumX1X2()
		{
			// Built with the default constructor, so the result spans ItemDates.Start to
			// ItemDates.End rather than this range's Start and End.
			X2ValueRange<S, T> result = new X2ValueRange<S, T>();
			foreach (X3Key<S, T, U> key in this.Values.Keys)
			{
				// A pair with no value yet reads as null here, which is how the first key for a
				// pair is detected.
				decimal? quantityVal = result[key.X1, key.X2];
				// Whenever the running total is null, it is replaced by the current value instead
				// of added to. A null value met earlier therefore does not stick the way it does
				// in SumX1. For example, null, 4, 3 gives 7, while 4, null gives null.
				if (!quantityVal.HasValue)
				{
                    result[new X2Key<S, T>(key.X1, key.X2)] = this[key];
                }
				else
				{
					result[key.X1, key.X2] = quantityVal + this[key];
				}
			}
			return result;
		}

		/// <summary>
		/// Sums values by the first and third dimensions.
		/// </summary>
        /// <returns>Aggregated values by the first and third dimensions.</returns>
		public X2ValueRange<S, U> SumX1X3()
		{
			// Built with the default date span, not this range's Start and End.
			X2ValueRange<S, U> result = new X2ValueRange<S, U>();
			foreach (X3Key<S, T, U> key in this.Values.Keys)
			{
				// Follows the same null and first-value rules as SumX1X2.
				decimal? quantityVal = result[key.X1, key.X3];
				if (!quantityVal.HasValue)
				{
                    result[new X2Key<S, U>(key.X1, key.X3)] = this[key];
                }
				else
				{
					result[key.X1, key.X3] = quantityVal + this[key];
				}
			}
			return result;
		}

		/// <summary>
		/// Sums values by the second and third dimensions.
		/// </summary>
        /// <returns>Aggregated values by the second and third dimensions.</returns>
		public X2ValueRange<T, U> SumX2X3()
		{
			// Built with the default date span, not this range's Start and End.
			X2ValueRange<T, U> result = new X2ValueRange<T, U>();
			foreach (X3Key<S, T, U> key in this.Values.Keys)
			{
				// Follows the same null and first-value rules as SumX1X2.
				decimal? quantityVal = result[key.X2, key.X3];
				if (!quantityVal.HasValue)
				{
                    result[new X2Key<T, U>(key.X2, key.X3)] = this[key];
                }
				else
				{
					result[key.X2, key.X3] = quantityVal + this[key];
				}
			}
			return result;
		}

		/// <summary>
        /// Adds a 1-dimensional value range only to the first dimension of current value
        /// range.
        /// </summary>
        /// <param name="quantity"></param>
		public void AddBy(X1ValueRange<S> quantity)
		{
			if (quantity == null)
			{
				return;
			}

			// Only entries that exist in both ranges are touched. No new keys are added for
			// first-dimension values that are missing here.
			foreach (X1Key<S> x1 in quantity.Indexes())
			{
				if (this._idxX1Keys.ContainsKey(x1.X1))
				{
					foreach (X3Key<S, T, U> key in this._idxX1Keys[x1.X1])
					{
                        // A null in the addend leaves the target unchanged. A null target takes
                        // the addend's value, so null + 3 gives 3 here, not null.
                        if (quantity[x1] != null)
                        {
						    if (this[key] != null)
						    {
							    this[key] = this[key] + quantity[x1];
						    }
						    else
						    {
							    this[key] = quantity[x1];
						    }
                        }
					}
				}
			}
		}

        /// <summary>
        /// Adds a 1-dimensional value range only to the second dimension of current value range.
        /// </summary>
        /// <param name="quantity"></param>
        public void AddBy(X1ValueRange<T> quantity)
        {
            if (quantity == null)
            {
                return;
            }

			// Follows the same rules as the first-dimension overload: existing keys only, null
			// addends skipped, and null targets replaced by the addend.
			foreach (X1Key<T> x1 in quantity.Indexes())
            {
                if (this._idxX2Keys.ContainsKey(x1.X1))
                {
                    foreach (X3Key<S, T, U> key in this._idxX2Keys[x1.X1])
                    {
                        if (quantity[x1] != null)
                        {
                            if (this[key] != null)
                            {
                                this[key] = this[key] + quantity[x1];
                            }
                            else
                            {
                                this[key] = quantity[x1];
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a 1-dimensional value range only to the third dimension of current value range.
        /// </summary>
        /// <param name="quantity"></param>
        public void AddBy(X1ValueRange<U> quantity)
        {
            if (quantity == null)
            {
                return;
            }

			// Follows the same rules as the first-dimension overload: existing keys only, null
			// addends skipped, and null targets replaced by the addend.
			foreach (X1Key<U> x1 in quantity.Indexes())
            {
                if (this._idxX3Keys.ContainsKey(x1.X1))
                {
                    foreach (X3Key<S, T, U> key in this._idxX3Keys[x1.X1])
                    {
                        if (quantity[x1] != null)
                        {
                            if (this[key] != null)
                            {
                                this[key] = this[key] + quantity[x1];
                            }
                            else
                            {
                                this[key] = quantity[x1];
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Multiplies a 1-dimensional value range only to the first dimension of current value range.
        /// </summary>
        /// <param name="quantity"></param>
        public void MultiplyBy(X1ValueRange<S> quantity)
        {
            if (quantity == null)
            {
                return;
            }

			foreach (X1Key<S> x1 in quantity.Indexes())
            {
                if (this._idxX1Keys.ContainsKey(x1.X1))
                {
                    foreach (X3Key<S, T, U> key in this._idxX1Keys[x1.X1])
                    {
                        // A null factor leaves the value as it is. A null target stays null
                        // through lifted multiplication, so null × 2 remains null.
                        if (quantity[x1] != null)
                        {
                            this[key] = this[key] * quantity[x1];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Multiplies a 1-dimensional value range only to the second dimension of current value range.
        /// </summary>
        /// <param name="quantity"></param>
        public void MultiplyBy(X1ValueRange<T> quantity)
        {
            if (quantity == null)
            {
                return;
            }

			foreach (X1Key<T> x1 in quantity.Indexes())
            {
                if (this._idxX2Keys.ContainsKey(x1.X1))
                {
                    foreach (X3Key<S, T, U> key in this._idxX2Keys[x1.X1])
                    {
                        // Follows the same null rules as the first-dimension MultiplyBy.
                        if (quantity[x1] != null)
                        {
                            this[key] = this[key] * quantity[x1];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Multiplies a 1-dimensional value range only to the third dimension of current value range.
        /// </summary>
        /// <param name="quantity"></param>
        public void MultiplyBy(X1ValueRange<U> quantity)
        {
            if (quantity == null)
            {
                return;
            }

			foreach (X1Key<U> x1 in quantity.Indexes())
            {
                if (this._idxX3Keys.ContainsKey(x1.X1))
                {
                    foreach (X3Key<S, T, U> key in this._idxX3Keys[x1.X1])
                    {
                        // Follows the same null rules as the first-dimension MultiplyBy.
                        if (quantity[x1] != null)
                        {
                            this[key] = this[key] * quantity[x1];
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Generates a cross product of three 1-dimensional value ranges.
        /// </summary>
        /// <param name="val1">First value range.</param>
        /// <param name="val2">Second value range.</param>
        /// <param name="val3">Third value range.</param>
        public void Cross(X1ValueRange<S> val1, X1ValueRange<T> val2, X1ValueRange<U> val3)
        {
			// Writes every combination of the three ranges' indexes, overwriting any existing
			// value at that key. With 2, 3 and 4 indexes this sets 24 keys.
			foreach (X1Key<S> x1 in val1.Indexes())
			{
				foreach (X1Key<T> x2 in val2.Indexes())
				{
					foreach (X1Key<U> x3 in val3.Indexes())
					{
						X3Key<S, T, U> index = new X3Key<S, T, U>(x1.X1, x2.X1, x3.X1);
						// Lifted multiplication makes the product null when any factor is null.
						this[index] = val1[x1] * val2[x2] * val3[x3];
					}
				}
			}
		}


		/// <summary>
		/// Divides current value range by a 1-dimensional value range only on the first dimension.
		/// Values divided by zero become null.
		/// </summary>
		/// <param name="quantity">1-dimensional value range representing denominator.</param>
		public void DivideBy(X1ValueRange<S> quantity)
		{
			if (quantity == null)
			{
				return;
			}

			foreach (X1Key<S> x1 in quantity.Indexes())
			{
				if (this._idxX1Keys.ContainsKey(x1.X1))
				{
					foreach (X3Key<S, T, U> key in this._idxX1Keys[x1.X1])
					{
						// A null denominator also passes this test, since null != 0 is true, and
						// then yields null through lifted division. So both a zero and a null
						// denominator leave a null value.
						if (quantity[x1] != 0)
						{
							this[key] = this[key] / quantity[x1];
						}
						else
						{
							this[key] = null;
						}
					}
				}
			}
		}

		/// <summary>
		/// Divides current value range by a 1-dimensional value range only on the second dimension.
		/// Values divided by zero become null.
		/// </summary>
		/// <param name="quantity">1-dimensional value range representing denominator.</param>
		public void DivideBy(X1ValueRange<T> quantity)
		{
            if (quantity == null)
            {
                return;
            }

			foreach (X1Key<T> x1 in quantity.Indexes())
			{
				if (this._idxX2Keys.ContainsKey(x1.X1))
				{
					foreach (X3Key<S, T, U> key in this._idxX2Keys[x1.X1])
					{
						// Follows the same zero and null denominator rules as the first-dimension
						// DivideBy.
						if (quantity[x1] != 0)
						{
							this[key] = this[key] / quantity[x1];
						}
						else
						{
							this[key] = null;
						}
					}
				}
			}
		}

		/// <summary>
		/// Divides current value range by a 1-dimensional value range only on the third dimension.
		/// Values divided by zero become null.
		/// </summary>
		/// <param name="quantity">1-dimensional value range representing denominator.</param>
		public void DivideBy(X1ValueRange<U> quantity)
		{
            if (quantity == null)
            {
                return;
            }

			foreach (X1Key<U> x1 in quantity.Indexes())
			{
				if (this._idxX3Keys.ContainsKey(x1.X1))
				{
					foreach (X3Key<S, T, U> key in this._idxX3Keys[x1.X1])
					{
						// Follows the same zero and null denominator rules as the first-dimension
						// DivideBy.
						if (quantity[x1] != 0)
						{
							this[key] = this[key] / quantity[x1];
						}
						else
						{
							this[key] = null;
						}
					}
				}
			}
		}

        /// <summary>
        /// Addition operator.
        /// </summary>
        /// <param name="val1">X3ValueRange object.</param>
        /// <param name="val2">X1ValueRange object.</param>
        /// <returns>X3ValueRange object.</returns>
        [DebuggerStepThrough()]
		public static X3ValueRange<S, T, U> operator +(X3ValueRange<S, T, U> val1, X1ValueRange<S> val2)
		{
            // Works on a copy so that the left operand stays unchanged. A null right operand
            // returns an unchanged copy.
            X3ValueRange<S, T, U> res = new X3ValueRange<S, T, U>(val1);
            res.AddBy(val2);
            return res;
		}

        /// <summary>
        /// Addition operator.
        /// </summary>
        /// <param name="val1">X3ValueRange object.</param>
        /// <param name="val2">X1ValueRange object.</param>
        /// <returns>X3ValueRange object.</returns>
        [DebuggerStepThrough()]
		public static X3ValueRange<S, T, U> operator +(X3ValueRange<S, T, U> val1, X1ValueRange<T> val2)
		{
            X3ValueRange<S, T, U> res = new X3ValueRange<S, T, U>(val1);
            res.AddBy(val2);
            return res;
		}

        /// <summary>
        /// Addition operator.
        /// </summary>
        /// <param name="val1">X3ValueRange object.</param>
        /// <param name="val2">X1ValueRange object.</param>
        /// <returns>X3ValueRange object.</returns>
        [DebuggerStepThrough()]
		public static X3ValueRange<S, T, U> operator +(X3ValueRange<S, T, U> val1, X1ValueRange<U> val2)
		{
            X3ValueRange<S, T, U> res = new X3ValueRange<S, T, U>(val1);
            res.AddBy(val2);
            return res;
		}

        /// <summary>
        /// Subtraction operator.
        /// </summary>
        /// <param name="val1">X3ValueRange object.</param>
        /// <param name="val2">X1ValueRange object.</param>
        /// <returns>X3ValueRange object.</returns>
        [DebuggerStepThrough()]
        public static X3ValueRange<S, T, U> operator -(X3ValueRange<S, T, U> val1, X1ValueRange<S> val2)
		{
			// Subtraction is addition of the negated operand, so it follows AddBy's rules. A null
			// target becomes the negated value, for example null − 3 gives −3.
			int negative = -1;
            X3ValueRange<S, T, U> res = new X3ValueRange<S, T, U>(val1);
			res.AddBy((X1ValueRange<S>)(val2 * negative));
            return res;
		}

        /// <summary>
        /// Subtraction operator.
        /// </summary>
        /// <param name="val1">X3ValueRange object.</param>
        /// <param name="val2">X1ValueRange object.</param>
        /// <returns>X3ValueRange object.</returns>
        [DebuggerStepThrough()]
		public static X3ValueRange<S, T, U> operator -(X3ValueRange<S, T, U> val1, X1ValueRange<T> val2)
		{
			// Subtraction is addition of the negated operand, so it follows AddBy's null rules.
			int negative = -1;
            X3ValueRange<S, T, U> res = new X3ValueRange<S, T, U>(val1);
			res.AddBy((X1ValueRange<T>)(val2 * negative));
            return res;
		}

        /// <summary>
        /// Subtraction operator.
        /// </summary>
        /// <param name="val1">X3ValueRange object.</param>
        /// <param name="val2">X1ValueRange object.</param>
        /// <returns>X3ValueRange object.</returns>
        [DebuggerStepThrough()]
		public static X3ValueRange<S, T, U> operator -(X3ValueRange<S, T, U> val1, X1ValueRange<U> val2)
		{
			// Subtraction is addition of the negated operand, so it follows AddBy's null rules.
			int negative = -1;
            X3ValueRange<S, T, U> res = new X3ValueRange<S, T, U>(val1);
			res.AddBy((X1ValueRange<U>)(val2 * negative));
            return res;
		}

        /// <summary>
        /// Multiplication operator.
        /// </summary>
        /// <param name="val1">X3ValueRange object.</param>
        /// <param name="val2">X1ValueRange object.</param>
        /// <returns>X3ValueRange object.</returns>
        [DebuggerStepThrough()]
		public static X3ValueRange<S, T, U> operator *(X3ValueRange<S, T, U> val1, X1ValueRange<S> val2)
		{
            // Works on a copy and follows MultiplyBy's rules, so values with no matching first
            // dimension pass through unchanged.
            X3ValueRange<S, T, U> res = new X3ValueRange<S, T, U>(val1);
            res.MultiplyBy(val2);
            return res;
		}

        /// <summary>
        /// Multiplication operator.
        /// </summary>
        /// <param name="val1">X3ValueRange object.</param>
        /// <param name="val2">X1ValueRange object.</param>
        /// <returns>X3ValueRange object.</returns>
        [DebuggerStepThrough()]
		public static X3ValueRange<S, T, U> operator *(X3ValueRange<S, T, U> val1, X1ValueRange<T> val2)
		{
            X3ValueRange<S, T, U> res = new X3ValueRange<S, T, U>(val1);
            res.MultiplyBy(val2);
            return res;
		}

        /// <summary>
        /// Multiplication operator.
        /// </summary>
        /// <param name="val1">X3ValueRange object.</param>
        /// <param name="val2">X1ValueRange object.</param>
        /// <returns>X3ValueRange object.</returns>
        [DebuggerStepThrough()]
		public static X3ValueRange<S, T, U> operator *(X3ValueRange<S, T, U> val1, X1ValueRange<U> val2)
		{
            X3ValueRange<S, T, U> res = new X3ValueRange<S, T, U>(val1);
            res.MultiplyBy(val2);
            return res;
		}

        /// <summary>
        /// Division operator.
        /// </summary>
        /// <param name="val1">X3ValueRange object.</param>
        /// <param name="val2">X1ValueRange object.</param>
        /// <returns>X3ValueRange object.</returns>
        [DebuggerStepThrough()]
		public static X3ValueRange<S, T, U> operator /(X3ValueRange<S, T, U> val1, X1ValueRange<S> val2)
		{
            // Works on a copy and follows DivideBy's rules, so a zero or null denominator nulls
            // the matching values.
            X3ValueRange<S, T, U> res = new X3ValueRange<S, T, U>(val1);
            res.DivideBy(val2);
            return res;
		}

        /// <summary>
        /// Division operator.
        /// </summary>
        /// <param name="val1">X3ValueRange object.</param>
        /// <param name="val2">X1ValueRange object.</param>
        /// <returns>X3ValueRange object.</returns>
        [DebuggerStepThrough()]
		public static X3ValueRange<S, T, U> operator /(X3ValueRange<S, T, U> val1, X1ValueRange<T> val2)
		{
            X3ValueRange<S, T, U> res = new X3ValueRange<S, T, U>(val1);
            res.DivideBy(val2);
            return res;
		}

        /// <summary>
        /// Division operator.
        /// </summary>
        /// <param name="val1">X3ValueRange object.</param>
        /// <param name="val2">X1ValueRange object.</param>
        /// <returns>X3ValueRange object.</returns>
        [DebuggerStepThrough()]
		public static X3ValueRange<S, T, U> operator /(X3ValueRange<S, T, U> val1, X1ValueRange<U> val2)
		{
            X3ValueRange<S, T, U> res = new X3ValueRange<S, T, U>(val1);
            res.DivideBy(val2);
            return res;
		}
    }
}
