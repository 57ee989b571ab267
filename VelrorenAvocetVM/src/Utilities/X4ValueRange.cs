using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using Velroren.AvocetVM.ItemCore;

namespace Velroren.AvocetVM.Utilities
{
    /// <summary>
    /// Represents a quadruple value range with a start and an end date.
    /// </summary>
    /// <typeparam name="S">The type of the first index in the quad</typeparam>
    /// <typeparam name="T">The type of the second index in the quad</typeparam>
    /// <typeparam name="U">The type of the third index in the quad.</typeparam>
    /// <typeparam name="V">The type of the fourth index in the quad.</typeparam>
    public class X4ValueRange<S, T, U, V> : ValueRangeBase<X4Key<S, T, U, V>>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="X4ValueRange{S, T, U, V}"/> class with a start date of <see cref="ItemDates.Start"/>and an end date of <see cref="ItemDates.End"/>.
        /// </summary>
        public X4ValueRange()
            : this(ItemDates.Start, ItemDates.End)
        {
        }

        // access indexes - allow for keys in the first index, second index, third or fourth
        Dictionary<S, List<X4Key<S, T, U, V>>> _idxX1Keys = new Dictionary<S, List<X4Key<S, T, U, V>>>();
        /// <summary>
        /// C# runs field initializers before the base constructor, so all four indexes already
        /// exist when a base constructor, including the copying one, calls AddKeyInternal. Turning
        /// these into constructor-body assignments would leave them null during that call.
        /// </summary>
        Dictionary<T, List<X4Key<S, T, U, V>>> _idxX2Keys = new Dictionary<T, List<X4Key<S, T, U, V>>>();
        Dictionary<U, List<X4Key<S, T, U, V>>> _idxX3Keys = new Dictionary<U, List<X4Key<S, T, U, V>>>();
        Dictionary<V, List<X4Key<S, T, U, V>>> _idxX4Keys = new Dictionary<V, List<X4Key<S, T, U, V>>>();

        /// <summary>
        /// Initializes a new instance of the <see cref="X4ValueRange{S, T, U, V}"/> class with a start date of <paramref name="start"/>and an end date of <see cref="ItemDates.End"/>.
        /// </summary>
        /// <param name="start">The time range's start date</param>
        public X4ValueRange(DateTime start)
            : base(start)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="X4ValueRange{S, T, U, V}"/> class with a start date of <paramref name="start"/>and an end date of <paramref name="end"/>.
        /// </summary>
        /// <param name="start">The time range's start date</param>
        /// <param name="end">The time range's end date</param>
        public X4ValueRange(DateTime start, DateTime end)
            : base(start, end)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="X4ValueRange{S, T, U, V}"/> class by copying the passed time range.
        /// </summary>
        /// <param name="other">The range to copy</param>
        public X4ValueRange(X4ValueRange<S, T, U, V> other)
            : base(other)
        {
        }

        /// <summary>
        /// Gets the <see cref="X4Key{S, T, U, V}"/> from the passed parameters.
        /// </summary>
        /// <param name="x1">The value for <see cref="X4Key{S, T, U, V}.X1"/></param>
        /// <param name="x2">The value for <see cref="X4Key{S, T, U, V}.X2"/></param>
        /// <param name="x3">The value for <see cref="X4Key{S, T, U, V}.X3"/></param>
        /// <param name="x4">The value for <see cref="X4Key{S, T, U, V}.X4"/></param>

        /// <returns>An instance of <see cref="X4Key{S, T, U, V}"/> with it's <see cref="X4Key{S, T, U, V}.X1"/> and <see cref="X4Key{S, T, U, V}.X2"/>and <see cref="X4Key{S, T, U, V}.X3"/> and <see cref="X4Key{S, T, U, V}.X4"/> properties set to <paramref name="x1"/> and <paramref name="x2"/>and <paramref name="x3"/> and <paramref name="x4"/> respectively.
        /// </returns>
        public X4Key<S, T, U, V> GetKey(S x1, T x2,  U x3, V x4)
        {
            return  new X4Key<S, T, U, V>(x1, x2, x3, x4);
        }

        /// <summary>
        /// Gets a list of <see cref="X4Key{S, T, U, V}"/> from this range, that contain the given x1
        /// </summary>
        /// <param name="x1">X1 value of Keys to select</param>
        /// <returns>List of keys in this instance with <see cref="X4Key{S, T, U, V}.X1"/> set to <paramref name="x1"/></returns>
        public IList<X4Key<S, T, U, V>> GetKeys(S x1)
        {
            // Returns null, not an empty list, when no stored key has this first-index value.
            // Callers must check for null before enumerating.
            List<X4Key<S, T, U, V>> keys = null;
            if (_idxX1Keys.ContainsKey(x1))
            {
                keys = _idxX1Keys[x1]; 
            }
            return keys;
        }

        /// <summary>
        /// Gets a list of <see cref="X4Key{S, T, U, V}"/> from this range, that contain the given x2
        /// </summary>
        /// <param name="x2">X2 value of Keys to select</param>
        /// <returns>List of keys in this instance with <see cref="X4Key{S, T, U, V}.X2"/> set to <paramref name="x2"/></returns>
        public IList<X4Key<S, T, U, V>> GetKeys(T x2)
        {
            // Returns null, not an empty list, when no stored key has this second-index value.
            List<X4Key<S, T, U, V>> keys = null;
            if (_idxX2Keys.ContainsKey(x2))
            {
                keys = _idxX2Keys[x2];
            }
            return keys;
        }

        /// <summary>
        /// Gets a list of <see cref="X4Key{S, T, U, V}"/> from this range, that contain the given x3
        /// </summary>
        /// <param name="x3">X3 value of Keys to select</param>
        /// <returns>List of keys in this instance with <see cref="X4Key{S, T, U, V}.X3"/> set to <paramref name="x3"/></returns>
        public IList<X4Key<S, T, U, V>> GetKeys(U x3)
        {
            // Returns null, not an empty list, when no stored key has this third-index value.
            List<X4Key<S, T, U, V>> keys = null;
            if (_idxX3Keys.ContainsKey(x3))
            {
                keys = _idxX3Keys[x3];
            }
            return keys;
        }

        /// <summary>
        /// Gets a list of <see cref="X4Key{S, T, U, V}"/> from this range, that contain the given x4
        /// </summary>
        /// <param name="x4">X4 value of Keys to select</param>
        /// <returns>List of keys in this instance with <see cref="X4Key{S, T, U, V}.X4"/> set to <paramref name="x4"/></returns>
        public IList<X4Key<S, T, U, V>> GetKeys(V x4)
        {
            // Returns null, not an empty list, when no stored key has this fourth-index value.
            List<X4Key<S, T, U, V>> keys = null;
            if (_idxX4Keys.ContainsKey(x4))
            {
                keys = _idxX4Keys[x4];
            }
            return keys;
        }

        /// <summary>
        /// Gets or sets the value for the key <see cref="X4Key{S,T,U,V}"/> that is made up from the passed parameters.
        /// </summary>
        /// <param name="x1">The value for <see cref="X4Key{S, T, U, V}.X1"/></param>
        /// <param name="x2">The value for <see cref="X4Key{S, T, U, V}.X2"/></param>
        /// <param name="x3">The value for <see cref="X4Key{S, T, U, V}.X3"/></param>
        /// <param name="x4">The value for <see cref="X4Key{S, T, U, V}.X4"/></param>
        /// <returns>The value for te key <see cref="X4Key{S, T, U, V}"/> that is made up from the passed parameters.</returns>
        public decimal? this[S x1, T x2, U x3, V x4]
        {
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            get
            {
                return this[GetKey(x1, x2, x3, x4)];
            }
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            set
            {
                this[GetKey(x1, x2, x3, x4)] = value;
            }
        }

        /// <summary>
        /// Gets an quad <see cref="X3ValueRange{T,U,V}"/> by cutting is along it's first index.
        /// </summary>
        /// <param name="x1">The value for the index</param>
        /// <returns>
        /// A <see cref="X3ValueRange{T,U,V}"/> that contains all the values for a given property and their dates.
        /// </returns>
        public X3ValueRange<T, U, V> GetValues(S x1)
        {
            // The slice keeps this range's Start and End. Dropping the fixed first part cannot
            // merge two entries, because keys in one cut differ in at least one of the other three
            // parts.
            X3ValueRange<T, U, V> result = new X3ValueRange<T, U, V>(Start, End);

            if (_idxX1Keys.ContainsKey(x1))
            {
                foreach (X4Key<S, T, U, V> key in _idxX1Keys[x1])
                {
                    result[new X3Key<T, U, V>(key.X2, key.X3, key.X4)] = this[key];
                }
            }

            return result;
        }

        /// <summary>
        /// Gets an quad <see cref="X3ValueRange{S,U,V}"/> by cutting is along it's second index.
        /// </summary>
        /// <param name="x2">The value for the index</param>
        /// <returns>
        /// A <see cref="X3ValueRange{S,U,V}"/> that contains all the values for a given property and their dates.
        /// </returns>
        public X3ValueRange<S, U, V> GetValues(T x2)
        {
            // The slice keeps this range's dates. Each stored key maps to its own (X1, X3, X4)
            // key, so no entry overwrites another.
            X3ValueRange<S, U, V> result = new X3ValueRange<S, U, V>(Start, End);

            if (_idxX2Keys.ContainsKey(x2))
            {
                foreach (X4Key<S, T, U, V> key in _idxX2Keys[x2])
                {
                    result[new X3Key<S, U, V>(key.X1, key.X3, key.X4)] = this[key];
                }
            }

            return result;
        }

        /// <summary>
        /// Gets an quad <see cref="X3ValueRange{S,T,V}"/> by cutting is along it's third index.
        /// </summary>
        /// <param name="x3">The value for the index</param>
        /// <returns>
        /// A <see cref="X3ValueRange{S,T,V}"/> that contains all the values for a given property and their dates.
        /// </returns>
        public X3ValueRange<S, T,  V> GetValues(U x3)
        {
            // The slice keeps this range's dates. Each stored key maps to its own (X1, X2, X4)
            // key, so no entry overwrites another.
            X3ValueRange<S, T,  V> result = new X3ValueRange<S, T,  V>(Start, End);

            if (_idxX3Keys.ContainsKey(x3))
            {
                foreach (X4Key<S, T, U, V> key in _idxX3Keys[x3])
                {
                    result[new X3Key<S, T, V>(key.X1, key.X2, key.X4)] = this[key];
                }
            }

            return result;
        }

        /// <summary>
        /// Gets an quad <see cref="X3ValueRange{S,T,U}"/> by cutting is along it's fourth index.
        /// </summary>
        /// <param name="x4">The value for the index</param>
        /// <returns>
        /// A <see cref="X3ValueRange{S,T,U}"/> that contains all the values for a given property and their dates.
        /// </returns>
        public X3ValueRange<S, T, U> GetValues(V x4)
        {
            // The slice keeps this range's dates. Each stored key maps to its own (X1, X2, X3)
            // key, so no entry overwrites another.
            X3ValueRange<S, T, U> result = new X3ValueRange<S, T, U>(Start, End);

            if (_idxX4Keys.ContainsKey(x4))
            {
                foreach (X4Key<S, T, U, V> key in _idxX4Keys[x4])
                {
                    result[new X3Key<S, T, U>(key.X1, key.X2, key.X3)] = this[key];
                }
            }

            return result;
        }

        /// <summary>
        /// Checks the values of the range cut along it's first index.
        /// </summary>
        /// <param name="x1">The value for the index</param>
        /// <returns>
        /// returns true if any value in the cut is null or the cut is empty
        /// </returns>
        public bool IsNull(S x1)
        {
            // The loop returns true at the first null value. False is returned only when the cut
            // holds at least one key and none of its values is null. A value that is absent from
            // the index gives an empty cut, and so gives true. For example, values {3, 4} give
            // false, {3, null} give true, and no keys give true.
            int nonNulls = 0;
            if (_idxX1Keys.ContainsKey(x1))
            {
                foreach (X4Key<S, T, U, V> key in _idxX1Keys[x1])
                {
                    if (!this[key].HasValue)
                    {
                        return true;
                    }
                    nonNulls++;
                }
            }

            return nonNulls == 0;
        }

        /// <summary>
        /// Checks the values of the range cut along it's second index.
        /// </summary>
        /// <param name="x2">The value for the index</param>
        /// <returns>
        /// returns true if any value in the cut is null or the cut is empty
        /// </returns>
        public bool IsNull(T x2)
        {
            // Same rule as the first-index check: any null value, or no keys at all, gives true.
            int nonNulls = 0;
            if (_idxX2Keys.ContainsKey(x2))
            {
                foreach (X4Key<S, T, U, V> key in _idxX2Keys[x2])
                {
                    if (!this[key].HasValue)
                    {
                        return true;
                    }
                    nonNulls++;
                }
            }

            return nonNulls == 0;
        }


        /// <summary>
        /// Checks the values of the range cut along it's third index.
        /// </summary>
        /// <param name="x3">The value for the index</param>
        /// <returns>
        /// returns true if any value in the cut is null or the cut is empty
        /// </returns>
        public bool IsNull(U x3)
        {
            // Same rule as the first-index check: any null value, or no keys at all, gives true.
            int nonNulls = 0;
            if (_idxX3Keys.ContainsKey(x3))
            {
                foreach (X4Key<S, T, U, V> key in _idxX3Keys[x3])
                {
                    if (!this[key].HasValue)
                    {
                        return true;
                    }
                    nonNulls++;
                }
            }

            return nonNulls == 0;
        }


        /// <summary>
        /// Checks the values of the range cut along it's fourth index.
        /// </summary>
        /// <param name="x4">The value for the index</param>
        /// <returns>
        /// returns true if any value in the cut is null or the cut is empty
        /// </returns>
        public bool IsNull(V x4)
        {
            // Same rule as the first-index check: any null value, or no keys at all, gives true.
            int nonNulls = 0;
            if (_idxX4Keys.ContainsKey(x4))
            {
                foreach (X4Key<S, T, U, V> key in _idxX4Keys[x4])
                {
                    if (!this[key].HasValue)
                    {
                        return true;
                    }
                    nonNulls++;
                }
            }

            return nonNulls == 0;
        }


        /// <summary>
        /// Adds the given key to the index
        /// </summary>
        /// <param name="index">The index to add</param>
        protected override void AddKeyInternal(X4Key<S, T, U, V> index)
        {
            // Every stored key goes into all four indexes, once each. GetKeys, GetValues, IsNull,
            // the Sum methods and the arithmetic all read only these indexes, so a key missing
            // from one index is invisible to every lookup along that axis.
            if (!_idxX1Keys.ContainsKey(index.X1))
            {
                _idxX1Keys.Add(index.X1, new List<X4Key<S, T, U, V>>());
            }
            _idxX1Keys[index.X1].Add(index);

            if (!_idxX2Keys.ContainsKey(index.X2))
            {
                _idxX2Keys.Add(index.X2, new List<X4Key<S, T, U, V>>());
            }
            _idxX2Keys[index.X2].Add(index);

            if (!_idxX3Keys.ContainsKey(index.X3))
            {
                _idxX3Keys.Add(index.X3, new List<X4Key<S, T, U, V>>());
            }
            _idxX3Keys[index.X3].Add(index);

            if (!_idxX4Keys.ContainsKey(index.X4))
            {
                _idxX4Keys.Add(index.X4, new List<X4Key<S, T, U, V>>());
            }
            _idxX4Keys[index.X4].Add(index);
        }

        /// <summary>
        /// Removes the given key from the internal indexes.
        /// </summary>
        /// <param name="key">The key to remove.</param>
        protected override void RemoveKeyInternal(X4Key<S, T, U, V> key)
        {
            // Each index entry is removed once its list is empty, so a value that is still present
            // in an index always has at least one key. Because of this, GetKeys returns null
            // rather than an empty list once the last key with that value is gone.
            if (_idxX1Keys.ContainsKey(key.X1))
            {
                _idxX1Keys[key.X1].Remove(key);
                if (_idxX1Keys[key.X1].Count == 0)
                    _idxX1Keys.Remove(key.X1);
            }
            if (_idxX2Keys.ContainsKey(key.X2))
            {
                _idxX2Keys[key.X2].Remove(key);
                if (_idxX2Keys[key.X2].Count == 0)
                    _idxX2Keys.Remove(key.X2);
            }
            if (_idxX3Keys.ContainsKey(key.X3))
            {
                _idxX3Keys[key.X3].Remove(key);
                if (_idxX3Keys[key.X3].Count == 0)
                    _idxX3Keys.Remove(key.X3);
            }
            if (_idxX4Keys.ContainsKey(key.X4))
            {
                _idxX4Keys[key.X4].Remove(key);
                if (_idxX4Keys[key.X4].Count == 0)
                    _idxX4Keys.Remove(key.X4);
            }
        }

        /// <summary>
        /// Removes the value associated with the passed key from the range.
        /// </summary>
        /// <param name="x1">The value for <see cref="X4Key{S, T, U, V}.X1"/></param>
        /// <param name="x2">The value for <see cref="X4Key{S, T, U, V}.X2"/></param>
        /// <param name="x3">The value for <see cref="X4Key{S, T, U, V}.X3"/></param>
        /// <param name="x4">The value for <see cref="X4Key{S, T, U, V}.X4"/></param>
        public void Remove(S x1, T x2,  U x3, V x4)
        {
            X4Key<S, T, U, V> key = GetKey(x1, x2,  x3, x4);
            Remove(key);
        }

        /// <summary>
        /// Clears all data from all internal indices.
        /// </summary>
        protected override void ClearInternalIndices()
        {
            // The dictionaries are replaced with new ones instead of being cleared. A list
            // returned earlier by GetKeys stays as it was and no longer reflects this range.
            _idxX1Keys = new Dictionary<S, List<X4Key<S, T, U, V>>>();
            _idxX2Keys = new Dictionary<T, List<X4Key<S, T, U, V>>>();
            _idxX3Keys = new Dictionary<U, List<X4Key<S, T, U, V>>>();
            _idxX4Keys = new Dictionary<V, List<X4Key<S, T, U, V>>>();
        }

        /// <summary>
        /// Creates a deep copy of the current instance
        /// </summary>
        /// <returns>A deep copy of the current instance</returns>
        protected override ValueRangeBase<X4Key<S, T, U, V>> CloneInternal()
        {
            // The copy goes through the copying constructor, so the indexes are rebuilt by the
            // same AddKeyInternal path that normal adds use.
            return new X4ValueRange<S, T, U, V>(this);
        }

        /// <summary>
        /// Creates an empty instance of the same type as the current instance.
        /// </summary>
        /// <returns>A new instance of the same type as the current instance.</returns>
        protected override ValueRangeBase<X4Key<S, T, U, V>> CreateInternal()
        {
            // The new empty range uses the default constructor, so it has the ItemDates.Start and
            // ItemDates.End dates, not this instance's dates.
            return new X4ValueRange<S, T, U, V>();
        }

        /// <summary>
        /// Sums <see cref="X4Key{S, T, U, V}"/> for the first index.
        /// </summary>
        /// <returns>A dictionay where each key represents an object from the first index and the value for each key is the sum of all values for the given key.</returns>
        public Dictionary<S, decimal?> SumX1()
        {
            Dictionary<S, decimal?> result = new Dictionary<S, decimal?>();

            foreach (S x1 in _idxX1Keys.Keys)
            {
                // Nullable addition makes a total null as soon as any value in the group is null.
                // For example, 2 + 3 = 5, but 2 + null + 3 = null. Every first-index value that
                // has keys gets an entry, starting from 0.
                decimal? sum = 0;
                foreach (X4Key<S, T, U, V> key in _idxX1Keys[x1])
                {
                    sum = sum + Values[key];
                }

                result.Add(x1, sum);
            }

            return result;
        }

        /// <summary>
        /// Sums <see cref="X4Key{S, T, U, V}"/> for the second index.
        /// </summary>
        /// <returns>A dictionay where each key represents an object from the second index and the value for each key is the sum of all values for the given key.</returns>
        public Dictionary<T, decimal?> SumX2()
        {
            Dictionary<T, decimal?> result = new Dictionary<T, decimal?>();

            foreach (T x2 in _idxX2Keys.Keys)
            {
                // Any null value in a second-index group makes that group's total null.
                decimal? sum = 0;
                foreach (X4Key<S, T, U, V> key in _idxX2Keys[x2])
                {
                    sum = sum + Values[key];
                }

                result.Add(x2, sum);
            }

            return result;
        }

        /// <summary>
        /// Sums <see cref="X4Key{S, T, U, V}"/> for the third index.
        /// </summary>
        /// <returns>A dictionay where each key represents an object from the third index and the value for each key is the sum of all values for the given key.</returns>
        public Dictionary<U, decimal?> SumX3()
        {
            Dictionary<U, decimal?> result = new Dictionary<U, decimal?>();

            foreach (U x3 in _idxX3Keys.Keys)
            {
                // Any null value in a third-index group makes that group's total null.
                decimal? sum = 0;
                foreach (X4Key<S, T, U, V> key in _idxX3Keys[x3])
                {
                    sum = sum + Values[key];
                }

                result.Add(x3, sum);
            }

            return result;
        }

        /// <summary>
        /// Sums <see cref="X4Key{S, T, U, V}"/> for the fourth index.
        /// </summary>
        /// <returns>A dictionay where each key represents an object from the fourth index and the value for each key is the sum of all values for the given key.</returns>
        public Dictionary<V, decimal?> SumX4()
        {
            Dictionary<V, decimal?> result = new Dictionary<V, decimal?>();

            foreach (V x4 in _idxX4Keys.Keys)
            {
                // Any null value in a fourth-index group makes that group's total null.
                decimal? sum = 0;
                foreach (X4Key<S, T, U, V> key in _idxX4Keys[x4])
                {
                    sum = sum + Values[key];
                }

                result.Add(x4, sum);
            }

            return result;
        }

        /// <summary>
        /// Adds the comparable quantity X1 axis param to the current instance.
        /// </summary>
        /// <param name="quantity">The value range containing X1 axis values to add to the current instance.</param>
        public void AddBy(X1ValueRange<S> quantity)
        {
            // A null range leaves this instance unchanged. Keys in the quantity with no matching
            // first-index value are ignored, and so are this range's keys whose first-index value
            // the quantity lacks.
            if (quantity == null)
                return;

            foreach (X1Key<S> key in quantity.Indexes())
            {
                if (_idxX1Keys.ContainsKey(key.X1))
                {
                    foreach (X4Key<S, T, U,V> index in _idxX1Keys[key.X1])
                    {
                        // A null addend leaves the target unchanged. A null target takes the
                        // addend as its value, so null counts as 0 here. For example, 5 + 2 = 7,
                        // and null + 2 = 2.
                        if (quantity[key].HasValue)
                        {
                            if (this[index].HasValue)
                            {
                                this[index] = this[index] + quantity[key];
                            }
                            else
                            {
                                this[index] = quantity[key];
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds the comparable quantity X2 axis param to the current instance.
        /// </summary>
        /// <param name="quantity">The value range containing X2 axis values to add to the current instance.</param>
        public void AddBy(X1ValueRange<T> quantity)
        {
            if (quantity == null)
                return;

            foreach (X1Key<T> key in quantity.Indexes())
            {
                if (_idxX2Keys.ContainsKey(key.X1))
                {
                    foreach (X4Key<S, T, U, V> index in _idxX2Keys[key.X1])
                    {
                        // Null handling matches the first-index add: a null addend is skipped, and
                        // a null target takes the addend.
                        if (quantity[key].HasValue)
                        {
                            if (this[index].HasValue)
                            {
                                this[index] = this[index] + quantity[key];
                            }
                            else
                            {
                                this[index] = quantity[key];
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds the comparable quantity X3 axis param to the current instance.
        /// </summary>
        /// <param name="quantity">The value range containing X3 axis values to add to the current instance.</param>
        public void AddBy(X1ValueRange<U> quantity)
        {
            if (quantity == null)
                return;

            foreach (X1Key<U> key in quantity.Indexes())
            {
                if (_idxX3Keys.ContainsKey(key.X1))
                {
                    foreach (X4Key<S, T, U,V> index in _idxX3Keys[key.X1])
                    {
                        // Null handling matches the first-index add: a null addend is skipped, and
                        // a null target takes the addend.
                        if (quantity[key].HasValue)
                        {
                            if (this[index].HasValue)
                            {
                                this[index] = this[index] + quantity[key];
                            }
                            else
                            {
                                this[index] = quantity[key];
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds the comparable quantity X4 axis param to the current instance.
        /// </summary>
        /// <param name="quantity">The value range containing X4 axis values to add to the current instance.</param>
        public void AddBy(X1ValueRange<V> quantity)
        {
            if (quantity == null)
                return;

            foreach (X1Key<V> key in quantity.Indexes())
            {
                if (_idxX4Keys.ContainsKey(key.X1))
                {
                    foreach (X4Key<S, T, U,V> index in _idxX4Keys[key.X1])
                    {
                        // Null handling matches the first-index add: a null addend is skipped, and
                        // a null target takes the addend.
                        if (quantity[key].HasValue)
                        {
                            if (this[index].HasValue)
                            {
                                this[index] = this[index] + quantity[key];
                            }
                            else
                            {
                                this[index] = quantity[key];
                            }
                        }
                    }
                }
            }
        }        

        /// <summary>
        /// Multiplies the current instance by the comparable quantity X1 axis param.
        /// </summary>
        /// <param name="quantity">The value range containing X1 axis values to multiply the current instance by.</param>
        public void MultiplyBy(X1ValueRange<S> quantity)
        {
            if (quantity == null)
                return;

            foreach (X1Key<S> key in quantity.Indexes())
            {
                if (_idxX1Keys.ContainsKey(key.X1))
                {
                    foreach (X4Key<S, T, U,V> index in _idxX1Keys[key.X1])
                    {
                        // A null factor leaves the target unchanged. A null target stays null,
                        // because nullable multiplication gives null. For example, 5 * 2 = 10, and
                        // null * 2 = null.
                        if (quantity[key].HasValue)
                        {
                            this[index] = this[index] * quantity[key];
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Multiplies the current instance by the comparable quantity X2 axis param.
        /// </summary>
        /// <param name="quantity">The value range containing X2 axis values to multiply the current instance by.</param>
        public void MultiplyBy(X1ValueRange<T> quantity)
        {
            if (quantity == null)
                return;

            foreach (X1Key<T> key in quantity.Indexes())
            {
                if (_idxX2Keys.ContainsKey(key.X1))
                {
                    foreach (X4Key<S, T, U, V> index in _idxX2Keys[key.X1])
                    {
                        // A null factor is skipped, and a null target stays null.
                        if (quantity[key].HasValue)
                        {
                            this[index] = this[index] * quantity[key];
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Multiplies the current instance by the comparable quantity X3 axis param.
        /// </summary>
        /// <param name="quantity">The value range containing X3 axis values to multiply the current instance by.</param>
        public void MultiplyBy(X1ValueRange<U> quantity)
        {
            if (quantity == null)
                return;

            foreach (X1Key<U> key in quantity.Indexes())
            {
                if (_idxX3Keys.ContainsKey(key.X1))
                {
                    foreach (X4Key<S, T, U, V> index in _idxX3Keys[key.X1])
                    {
                        // A null factor is skipped, and a null target stays null.
                        if (quantity[key].HasValue)
                        {
                            this[index] = this[index] * quantity[key];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Multiplies the current instance by the comparable quantity X4 axis param.
        /// </summary>
        /// <param name="quantity">The value range containing X4 axis values to multiply the current instance by.</param>
        public void MultiplyBy(X1ValueRange<V> quantity)
        {
            if (quantity == null)
                return;

            foreach (X1Key<V> key in quantity.Indexes())
            {
                if (_idxX4Keys.ContainsKey(key.X1))
                {
                    foreach (X4Key<S, T, U, V> index in _idxX4Keys[key.X1])
                    {
                        // A null factor is skipped, and a null target stays null.
                        if (quantity[key].HasValue)
                        {
                            this[index] = this[index] * quantity[key];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Divides the current instance by the comparable quantity X1 axis param.
        /// </summary>
        /// <param name="quantity">The value range containing X1 axis values to divide the current instance by.</param>
        public void DivideBy(X1ValueRange<S> quantity)
        {
            if (quantity == null)
                return;

            foreach (X1Key<S> key in quantity.Indexes())
            {
                if (_idxX1Keys.ContainsKey(key.X1))
                {
                    foreach (X4Key<S, T, U, V> index in _idxX1Keys[key.X1])
                    {
                        // A zero divisor sets the target to null rather than throwing. A null
                        // divisor also passes this test, because null != 0, and nullable division
                        // then gives null. For example, 6 / 3 = 2, 6 / 0 = null, and 6 / null =
                        // null. A null target stays null.
                        if (quantity[key] != 0)
                        {
                            this[index] = this[index] / quantity[key];
                        }
                        else
                        {
                            this[index] = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Divides the current instance by the comparable quantity X2 axis param.
        /// </summary>
        /// <param name="quantity">The value range containing X2 axis values to divide the current instance by.</param>
        public void DivideBy(X1ValueRange<T> quantity)
        {
            if (quantity == null)
                return;

            foreach (X1Key<T> key in quantity.Indexes())
            {
                if (_idxX2Keys.ContainsKey(key.X1))
                {
                    foreach (X4Key<S, T, U, V> index in _idxX2Keys[key.X1])
                    {
                        // A zero divisor gives null, and a null divisor gives null through
                        // nullable division.
                        if (quantity[key] != 0)
                        {
                            this[index] = this[index] / quantity[key];
                        }
                        else
                        {
                            this[index] = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Divides the current instance by the comparable quantity X3 axis param.
        /// </summary>
        /// <param name="quantity">The value range containing X3 axis values to divide the current instance by.</param>
        public void DivideBy(X1ValueRange<U> quantity)
        {
            if (quantity == null)
                return;

            foreach (X1Key<U> key in quantity.Indexes())
            {
                if (_idxX3Keys.ContainsKey(key.X1))
                {
                    foreach (X4Key<S, T, U, V> index in _idxX3Keys[key.X1])
                    {
                        // A zero divisor gives null, and a null divisor gives null through
                        // nullable division.
                        if (quantity[key] != 0)
                        {
                            this[index] = this[index] / quantity[key];
                        }
                        else
                        {
                            this[index] = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Divides the current instance by the comparable quantity X4 axis param.
        /// </summary>
        /// <param name="quantity">The value range containing X4 axis values to divide the current instance by.</param>
        public void DivideBy(X1ValueRange<V> quantity)
        {
            if (quantity == null)
                return;

            foreach (X1Key<V> key in quantity.Indexes())
            {
                if (_idxX4Keys.ContainsKey(key.X1))
                {
                    foreach (X4Key<S, T, U, V> index in _idxX4Keys[key.X1])
                    {
                        // A zero divisor gives null, and a null divisor gives null through
                        // nullable division.
                        if (quantity[key] != 0)
                        {
                            this[index] = this[index] / quantity[key];
                        }
                        else
                        {
                            this[index] = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the comparable quantity param.
        /// </summary>
        /// <param name="val1">The quad value range to add to</param>
        /// <param name="val2">The value range to add along the X1 axis of <paramref name="val1"/></param>
        /// <returns>The sum of the two params.</returns>
        [DebuggerStepThrough()]
        public static X4ValueRange<S, T, U, V> operator +(X4ValueRange<S, T, U, V> val1, X1ValueRange<S> val2)
        {
            // AddBy runs on a new range constructed from val1, not on val1 itself. A null val2
            // returns that range with no changes.
            X4ValueRange<S, T, U, V> result = new X4ValueRange<S, T, U, V>(val1);
            result.AddBy(val2);
            return result;
        }
        /// <summary>
        /// Adds the comparable quantity param.
        /// </summary>
        /// <param name="val1">The quad value range to add to</param>
        /// <param name="val2">The value range to add along the X2 axis of <paramref name="val1"/></param>
        /// <returns>The sum of the two params.</returns>
        [DebuggerStepThrough()]
        public static X4ValueRange<S, T, U, V> operator +(X4ValueRange<S, T, U, V> val1, X1ValueRange<T> val2)
        {
            X4ValueRange<S, T, U, V> result = new X4ValueRange<S, T, U, V>(val1);
            result.AddBy(val2);
            return result;
        }
        /// <summary>
        /// Adds the comparable quantity param.
        /// </summary>
        /// <param name="val1">The quad value range to add to</param>
        /// <param name="val2">The value range to add along the X3 axis of <paramref name="val1"/></param>
        /// <returns>The sum of the two params.</returns>
        [DebuggerStepThrough()]
        public static X4ValueRange<S, T, U, V> operator +(X4ValueRange<S, T, U, V> val1, X1ValueRange<U> val2)
        {
            X4ValueRange<S, T, U, V> result = new X4ValueRange<S, T, U, V>(val1);
            result.AddBy(val2);
            return result;
        }

        /// <summary>
        /// Adds the comparable quantity param.
        /// </summary>
        /// <param name="val1">The quad value range to add to</param>
        /// <param name="val2">The value range to add along the X4 axis of <paramref name="val1"/></param>
        /// <returns>The sum of the two params.</returns>
        [DebuggerStepThrough()]
        public static X4ValueRange<S, T, U, V> operator +(X4ValueRange<S, T, U, V> val1, X1ValueRange<V> val2)
        {
            X4ValueRange<S, T, U, V> result = new X4ValueRange<S, T, U, V>(val1);
            result.AddBy(val2);
            return result;
        }


        /// <summary>
        /// Subtracts the comparable quantity X1 param.
        /// </summary>
        /// <param name="val1">The quad value range to subtract from </param>
        /// <param name="val2">The value range to subtract from <paramref name="val1"/>.</param>
        /// <returns>The difference of the two params.</returns>
        [DebuggerStepThrough()]
        public static X4ValueRange<S, T, U, V> operator -(X4ValueRange<S, T, U, V> val1, X1ValueRange<S> val2)
        {
            X4ValueRange<S, T, U, V> result = new X4ValueRange<S, T, U, V>(val1);
            // Subtraction is done by adding val2 multiplied by -1. It therefore follows the add
            // rules for nulls: 5 - 2 = 5 + (-2) = 3, and a null target becomes -2 rather than
            // staying null. A null value in val2 leaves the target unchanged.
            result.AddBy((X1ValueRange<S>)(val2 * (decimal)-1));
            return result;
        }

        /// <summary>
        /// Subtracts the comparable quantity X2 param.
        /// </summary>
        /// <param name="val1">The quad value range to subtract from </param>
        /// <param name="val2">The value range to subtract from <paramref name="val1"/>.</param>
        /// <returns>The difference of the two params.</returns>
        [DebuggerStepThrough()]
        public static X4ValueRange<S, T, U, V> operator -(X4ValueRange<S, T, U, V> val1, X1ValueRange<T> val2)
        {
            X4ValueRange<S, T, U, V> result = new X4ValueRange<S, T, U, V>(val1);
            // Subtraction adds the negated val2, so a null target takes the negated value.
            result.AddBy((X1ValueRange<T>)(val2 * (decimal)-1));
            return result;
        }

        /// <summary>
        /// Subtracts the comparable quantity X3 param.
        /// </summary>
        /// <param name="val1">The quad value range to subtract from </param>
        /// <param name="val2">The value range to subtract from <paramref name="val1"/>.</param>
        /// <returns>The difference of the two params.</returns>
        [DebuggerStepThrough()]
        public static X4ValueRange<S, T, U, V> operator -(X4ValueRange<S, T, U, V> val1, X1ValueRange<U> val2)
        {
            X4ValueRange<S, T, U, V> result = new X4ValueRange<S, T, U, V>(val1);
            // Subtraction adds the negated val2, so a null target takes the negated value.
            result.AddBy((X1ValueRange<U>)(val2 * (decimal)-1));
            return result;
        }

        /// <summary>
        /// Subtracts the comparable quantity X4 param.
        /// </summary>
        /// <param name="val1">The quad value range to subtract from </param>
        /// <param name="val2">The value range to subtract from <paramref name="val1"/>.</param>
        /// <returns>The difference of the two params.</returns>
        [DebuggerStepThrough()]
        public static X4ValueRange<S, T, U, V> operator -(X4ValueRange<S, T, U, V> val1, X1ValueRange<V> val2)
        {
            X4ValueRange<S, T, U, V> result = new X4ValueRange<S, T, U, V>(val1);
            // Subtraction adds the negated val2, so a null target takes the negated value.
            result.AddBy((X1ValueRange<V>)(val2 * (decimal)-1));
            return result;
        }

        /// <summary>
        /// Multiplies the comparable quantity X1 param.
        /// </summary>
        /// <param name="val1">The quad value range to multiply</param>
        /// <param name="val2">The value range to multiply <paramref name="val1"/> by.</param>
        /// <returns>The product of the two params.</returns>
        [DebuggerStepThrough()]
        public static X4ValueRange<S, T, U, V> operator *(X4ValueRange<S, T, U, V> val1, X1ValueRange<S> val2)
        {
            // MultiplyBy runs on a new range constructed from val1, so nulls follow its rules:
            // null factors are skipped and null targets stay null.
            X4ValueRange<S, T, U, V> result = new X4ValueRange<S, T, U, V>(val1);
            result.MultiplyBy(val2);
            return result;
        }

        /// <summary>
        /// Multiplies the comparable quantity X2 param.
        /// </summary>
        /// <param name="val1">The quad value range to multiply</param>
        /// <param name="val2">The value range to multiply <paramref name="val1"/> by.</param>
        /// <returns>The product of the two params.</returns>
        [DebuggerStepThrough()]
        public static X4ValueRange<S, T, U, V> operator *(X4ValueRange<S, T, U, V> val1, X1ValueRange<T> val2)
        {
            X4ValueRange<S, T, U, V> result = new X4ValueRange<S, T, U, V>(val1);
            result.MultiplyBy(val2);
            return result;
        }

        /// <summary>
        /// Multiplies the comparable quantity X3 param.
        /// </summary>
        /// <param name="val1">The quad value range to multiply</param>
        /// <param name="val2">The value range to multiply <paramref name="val1"/> by.</param>
        /// <returns>The product of the two params.</returns>
        [DebuggerStepThrough()]
        public static X4ValueRange<S, T, U, V> operator *(X4ValueRange<S, T, U, V> val1, X1ValueRange<U> val2)
        {
            X4ValueRange<S, T, U, V> result = new X4ValueRange<S, T, U, V>(val1);
            result.MultiplyBy(val2);
            return result;
        }

        /// <summary>
        /// Multiplies the comparable quantity X4 param.
        /// </summary>
        /// <param name="val1">The quad value range to multiply</param>
        /// <param name="val2">The value range to multiply <paramref name="val1"/> by.</param>
        /// <returns>The product of the two params.</returns>
        [DebuggerStepThrough()]
        public static X4ValueRange<S, T, U, V> operator *(X4ValueRange<S, T, U, V> val1, X1ValueRange<V> val2)
        {
            X4ValueRange<S, T, U, V> result = new X4ValueRange<S, T, U, V>(val1);
            result.MultiplyBy(val2);
            return result;
        }

        /// <summary>
        /// X1 Divides the comparable quantity param.
        /// </summary>
        /// <param name="val1">The quad value range to divide</param>
        /// <param name="val2">The value range to divide <paramref name="val1"/> by; zero divisors give null values.</param>
        /// <returns>The quotient of the two params.</returns>
        [DebuggerStepThrough()]
        public static X4ValueRange<S, T, U, V> operator /(X4ValueRange<S, T, U, V> val1, X1ValueRange<S> val2)
        {
            // DivideBy runs on a new range constructed from val1, so zero or null divisors give
            // null values for the matching keys.
            X4ValueRange<S, T, U, V> result = new X4ValueRange<S, T, U, V>(val1);
            result.DivideBy(val2);
            return result;
        }

        /// <summary>
        /// X2 Divides the comparable quantity param.
        /// </summary>
        /// <param name="val1">The quad value range to divide</param>
        /// <param name="val2">The value range to divide <paramref name="val1"/> by; zero divisors give null values.</param>
        /// <returns>The quotient of the two params.</returns>
        [DebuggerStepThrough()]
        public static X4ValueRange<S, T, U, V> operator /(X4ValueRange<S, T, U, V> val1, X1ValueRange<T> val2)
        {
            X4ValueRange<S, T, U, V> result = new X4ValueRange<S, T, U, V>(val1);
            result.DivideBy(val2);
            return result;
        }

        /// <summary>
        /// X3 Divides the comparable quantity param.
        /// </summary>
        /// <param name="val1">The quad value range to divide</param>
        /// <param name="val2">The value range to divide <paramref name="val1"/> by; zero divisors give null values.</param>
        /// <returns>The quotient of the two params.</returns>
        [DebuggerStepThrough()]
        public static X4ValueRange<S, T, U, V> operator /(X4ValueRange<S, T, U, V> val1, X1ValueRange<U> val2)
        {
            X4ValueRange<S, T, U, V> result = new X4ValueRange<S, T, U, V>(val1);
            result.DivideBy(val2);
            return result;
        }

        /// <summary>
        /// X4 Divides the comparable quantity param.
        /// </summary>
        /// <param name="val1">The quad value range to divide</param>
        /// <param name="val2">The value range to divide <paramref name="val1"/> by; zero divisors give null values.</param>
        /// <returns>The quotient of the two params.</returns>
        [DebuggerStepThrough()]
        public static X4ValueRange<S, T, U, V> operator /(X4ValueRange<S, T, U, V> val1, X1ValueRange<V> val2)
        {
            X4ValueRange<S, T, U, V> result = new X4ValueRange<S, T, U, V>(val1);
            result.DivideBy(val2);
            return result;
        }

    }
}
