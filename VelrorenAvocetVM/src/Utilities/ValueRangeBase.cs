/*
 * Holds a date-bounded set of nullable decimal values keyed by K, with arithmetic, comparison,
 * proration and rounding-aware splitting over them. Values live in a dictionary behind the K
 * indexer. Each key that enters or leaves the dictionary is reported to subclasses through
 * AddKeyInternal and RemoveKeyInternal, so their own indices stay in step, and Clear resets both.
 * Reading an absent key through the indexer inserts it with null, so many methods grow the key set
 * of a range they only read. Arithmetic operators clone the left operand and apply the protected
 * AddBy, MultiplyBy or DivideBy to the clone, while Split spreads a target total and finishes with
 * FixRounding.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using Velroren.AvocetVM.ItemCore;

namespace Velroren.AvocetVM.Utilities
{
	public abstract class ValueRangeBase<K> : IPeriodValueRange<ValueRangeBase<K>>, ITypedCloneable<ValueRangeBase<K>> where K:ITypedCloneable<K>
	{
		/// <summary>
		/// With no arguments the range spans ItemDates.Start to ItemDates.End.
		/// </summary>
		public ValueRangeBase()
			: this(ItemDates.Start, ItemDates.End)
		{
		}

		public ValueRangeBase(DateTime start)
			: this(start, ItemDates.End)
		{
		}

		public ValueRangeBase(DateTime start, DateTime end)
		{
			ValueRangeBaseInternal(start, end);
		}

		private DateBound _bound;
		/// <summary>
		/// Copies the dates, then sets each value under a key cloned with Clone(true). Each key is
		/// read from other while it is enumerated, so the read adds nothing to other. A null other
		/// leaves the range with no values.
		/// </summary>
		public ValueRangeBase(ValueRangeBase<K> other) 
		{
			if (other != null) 
			{
				ValueRangeBaseInternal(other.Start, other.End);
				foreach (K index in other.Indexes()) 
				{
					K key = index.Clone(true);
					this[key] = other[index];
				}
			}
		}

		/// <summary>
		/// Subclasses get this call once for each key that is newly added to the dictionary,
		/// whether by a write or by a read through the K indexer.
		/// </summary>
		protected abstract void AddKeyInternal(K key);
		protected abstract void RemoveKeyInternal(K key);
		/// <summary>
		/// Must return an empty range of the concrete type; PeriodValue and Split fill it.
		/// </summary>
		protected abstract ValueRangeBase<K> CreateInternal();
		protected abstract ValueRangeBase<K> CloneInternal();
		protected abstract void ClearInternalIndices();
		private void ValueRangeBaseInternal(DateTime start, DateTime end) 
		{
			_bound = new DateBound(start, end);
		}

		public DateBound Bound 
		{
			get 
			{
				return _bound;
			}
		}

		#region Start & End Dates
		public DateTime Start 
		{
			set 
			{
				_bound.Start = value;
			}
			get 
			{
				return _bound.Start;
			}
		}

		public DateTime End 
		{
			set 
			{
				_bound.End = value;
			}
			get 
			{
				return _bound.End;
			}
		}
		#endregion

		private Dictionary<K, decimal?> _values = new Dictionary<K, decimal?>();
		protected Dictionary<K, decimal?> Values 
		{
			get 
			{
				return _values;
			}
		}

		#region equality methods
		/// <summary>
		/// Start must match exactly. End matches if it is equal, or if both ends lie past
		/// ItemDates.End, so two open-ended ranges with different far ends still count as equal.
		/// Only then are the key and value sets compared.
		/// </summary>
		public static bool operator ==(ValueRangeBase<K> a, ValueRangeBase<K> b)
		{
			// several quick checks

			// Same object?
			if (ReferenceEquals(a, b))
			{
				return true;
			}

			// One is null?
			if (((object)a== null) || ((object)b==null)) 
			{
				return false;
			}

			// Cheaper checks
			if (a.Start == b.Start) 
			{
				if (a.End  == b.End || 
					(a.End > ItemDates.End && b.End > ItemDates.End)) 
				{
					// call the more expensive, but correct, check
					return a.Values.HasEqualKeysAndValues(b.Values);
				}
			}
			return false;
		}

		public static bool operator !=(ValueRangeBase<K> a, ValueRangeBase<K> b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			ValueRangeBase<K> item = obj as ValueRangeBase<K>;

			if (item == null) 
			{
				return false;
			}

			return (this == item);
		}

		/// <summary>
		/// Built only from the dates, so ranges with the same dates but different values share a
		/// hash.
		/// </summary>
		public override int GetHashCode()
		{
			return _bound.Start.GetHashCode() + _bound.End.GetHashCode();
		}
		#endregion

		#region indexers & enumerations
		/// <summary>
		/// Writing to a new key adds it and calls AddKeyInternal. Reading a missing key also
		/// inserts it with a null value and calls AddKeyInternal, so a lookup changes the key set.
		/// </summary>
		public decimal? this[K key] 
		{
			set 
			{
				if (_values.ContainsKey(key))
				{
					_values[key] = value;
				}
				else
				{
					_values.Add(key, value);
					AddKeyInternal(key);
				}
			}

			get 
			{
				if (_values.ContainsKey(key))
				{
					return _values[key];
				}
				else
				{
					decimal? returnVal = null;
					_values.Add(key, returnVal);
					AddKeyInternal(key);
					return returnVal;
				}
			}
		}
		
		/// <summary>
		/// Gives the prorated copy for the given dates; see PeriodValue.
		/// </summary>
		public ValueRangeBase<K> this[DateTime from, DateTime to]
		{
			get
			{
				return PeriodValue(from, to);
			}
		}

		/// <summary>
		/// Returns the live key collection, so the range must not gain or lose keys while a caller
		/// loops over it. The K indexer can add a key on read, and IndexesClone gives a separate
		/// list for loops that may do so.
		/// </summary>
		public IEnumerable<K> Indexes()
		{
			return (_values.Keys);
		}

		public IEnumerable<K> IndexesClone() 
		{
			List<K> returnList = new List<K>();

			returnList.AddRange(_values.Keys);

			return returnList;
		}

		/// <summary>
		/// Groups keys by value in a sorted dictionary and flattens the groups in ascending order.
		/// Null values are grouped under decimal.MinValue, so they come first. Keys that share a
		/// value keep the dictionary's enumeration order. For example, values a=3, b=null, c=1, d=3
		/// give b, c, a, d.
		/// </summary>
		public List<K> IndexesSortedByValue() 
		{
			List<K> returnList = new List<K>();
			SortedDictionary<decimal, List<K>> sortedIndexes = new SortedDictionary<decimal, List<K>>();

			decimal keyVal;

			foreach (K index in _values.Keys)
			{
				if (_values[index] == null)
				{
					keyVal = decimal.MinValue;
				}
				else
				{
					keyVal = _values[index].Value;
				}

				if (!sortedIndexes.ContainsKey(keyVal))
				{
					sortedIndexes.Add(keyVal, new List<K>());
				}
				sortedIndexes[keyVal].Add(index);
			}

			foreach (decimal key in sortedIndexes.Keys)
			{
				returnList.AddRange(sortedIndexes[key]);
			}

			return returnList;
		}
		#endregion

		#region dictionary functions
		public bool ContainsKey(K key)
		{
			return _values.ContainsKey(key);
		}

		/// <summary>
		/// RemoveKeyInternal is called only when the key was present, so subclasses see each
		/// removal once.
		/// </summary>
		public void Remove(K key)
		{
			if (_values.ContainsKey(key))
			{
				_values.Remove(key);
				RemoveKeyInternal(key);
			}
		}
		#endregion

		#region common functions
		public ValueRangeBase<K> Clone(bool deepCopy)
		{
			return CloneInternal();
		}

		public ValueRangeBase<K> AddTo(ValueRangeBase<K> other) 
		{
			AddBy(other);
			return this;
		}

		/// <summary>
		/// Replaces the dictionary rather than emptying it, then lets the subclass drop its own
		/// indices.
		/// </summary>
		public void Clear() 
		{
			_values = new Dictionary<K, decimal?>();
			ClearInternalIndices();
		}

		/// <summary>
		/// Clears first so keys absent from other don't survive, then copies the dates and the
		/// values under cloned keys.
		/// </summary>
		public void CopyFrom(ValueRangeBase<K> other) 
		{
			if (other != null) 
			{
				Clear();
				this.Start = other.Start;
				this.End = other.End;
				foreach (K index in other.IndexesClone()) 
				{
					K key = index.Clone(true);
					this[key] = other[index];
				}
			}
		}

		public bool Equals(ValueRangeBase<K> other) 
		{
			return (this == other);
		}

		/// <summary>
		/// Compares only keys and values and ignores Start and End, unlike the == operator.
		/// </summary>
		public bool HasEqualValueRanges(ValueRangeBase<K> other)
		{
			if (other == null)
			{
				return false;
			}

			// Same object?
			if (ReferenceEquals(this, other))
			{
				return true;
			}

			return this.Values.HasEqualKeysAndValues(other.Values);
		}

		public ValueRangeBase<K> PeriodValue(DateTime start, DateTime end)
		{
			return PeriodValue(start, end, true);
		}
		
		/// <summary>
		/// Builds a new range for start..end and multiplies every value by a factor that
		/// DateUtils.ProrateTimePeriod computes from this range's dates and the requested ones. The
		/// factor stays 1 when doProrated is false. Null values stay null, because null times a
		/// decimal is null.
		/// </summary>
		public ValueRangeBase<K> PeriodValue(DateTime start, DateTime end, bool doProrated)
		{
			ValueRangeBase<K> retVal = this.CreateInternal();
			retVal.Start = start;
			retVal.End = end;
			decimal prorate = 1;
			if (doProrated) 
			{
				prorate = DateUtils.ProrateTimePeriod(Start, End, start, end);
			}

			foreach(K key in this.Indexes())
			{
				K clonedKey = key.Clone(true);
				retVal[clonedKey] = this[key] * prorate;
			}
			return retVal;
		}

		/// <summary>
		/// Each value in the returned clone is set to value; this range is left as it is.
		/// </summary>
		public ValueRangeBase<K> SetTo(decimal? value) 
		{
			ValueRangeBase<K> otherValues = Clone(true);

			foreach (K key in _values.Keys)
			{
				otherValues[key] = value;
			}

			return otherValues;
		}

		/// <summary>
		/// Null entries stay null in the clone; the rest are rounded with Math.Round's default
		/// midpoint rule.
		/// </summary>
		public ValueRangeBase<K> Round(int decimals)
		{
			ValueRangeBase<K> retVal = Clone(true) ;
			foreach(K key in this._values.Keys)
			{
				if (this[key] != null)
				{
					retVal[key] = Math.Round(this._values[key].Value, decimals);
				}
				else
				{
					retVal[key] = null;
				}
			}

			return retVal;
		}

		/// <summary>
		/// Null entries are skipped, so an empty or all-null range sums to 0 rather than null.
		/// </summary>
		public decimal? AbsSum() 
		{
			decimal? retValue = 0;
			decimal val;

			foreach (K key in _values.Keys)
			{
				if (retValue != null && _values[key] != null)
				{
					val = Math.Abs(_values[key].Value);
					retValue += val;
				}
			}

			return retValue;
		}

		public decimal? Sum() 
		{
			decimal? retValue = 0;
			decimal val;

			foreach (K key in _values.Keys)
			{
				if (retValue != null && _values[key] != null)
				{
					val = _values[key].Value;
					retValue += val;
				}
			}

			return retValue;
		}

		public ValueRangeBase<K> Abs() 
		{
			ValueRangeBase<K> retVal = Clone(true);

			foreach (K key in _values.Keys)
			{
				K keyClone = key.Clone(true);
				if (this[key] != null)
				{
					retVal[keyClone] = Math.Abs(this[key].Value);
				}
				else
				{
					retVal[keyClone] = null;
				}
			}
			
			return retVal;
		}

		/// <summary>
		/// Works in double, so results lose decimal precision. A result that is NaN or out of
		/// decimal range makes the cast throw OverflowException.
		/// </summary>
		public ValueRangeBase<K> Pow(decimal power) 
		{
			ValueRangeBase<K> newVals = Clone(true);

			foreach (K key in _values.Keys)
			{
				if (this[key] != null)
				{
					newVals[key] = (decimal)Math.Pow((double)this[key], (double)power);
				}
				else
				{
					newVals[key] = null;
				}
			}
			
			return newVals;
		}

		/// <summary>
		/// A negative value gives NaN from Math.Sqrt, and the decimal cast then throws
		/// OverflowException.
		/// </summary>
		public ValueRangeBase<K> Sqrt() 
		{
			ValueRangeBase<K> newVals = Clone(true);

			foreach (K key in _values.Keys)
			{
				if (this[key] != null)
				{
					newVals[key] = (decimal)Math.Sqrt((double)this[key]);
				}
				else
				{
					newVals[key] = null;
				}
			}
			
			return newVals;
		}


		/// <summary>
		/// Null entries are ignored, so an empty or all-null range gives false. The same holds for
		/// HasLargerThan and IsNotAll.
		/// </summary>
		public bool HasSmallerThan(decimal compareTo) 
		{
			foreach (K key in this.Indexes()) 
			{
				if (this[key] != null && this[key] < compareTo)
				{
					return true;
				}
			}
			return false;
		}

		public bool HasLargerThan(decimal compareTo) 
		{
			foreach (K key in this.Indexes()) 
			{
				if (this[key] != null && this[key] > compareTo)
				{
					return true;
				}
			}
			return false;
		}

		public bool IsNotAll(decimal compareTo)
		{
			foreach (K key in this.Indexes()) 
			{
				if (this[key] != null && this[key] != compareTo)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns false if subtracting quantity would flip the sign of a value here. For example,
		/// 5 minus 7 gives -2, and the sign product is -1, so the result is false. A zero value
		/// here has sign 0 and never blocks. Reading this[key] inserts quantity's keys that are
		/// missing here.
		/// </summary>
		public bool CanDeduct(ValueRangeBase<K> quantity) 
		{
			foreach (K key in quantity.IndexesClone()) 
			{
				if (quantity[key] != null && this[key] != null)
				{
					if (Math.Sign((this[key] - quantity[key]).Value) * Math.Sign(this[key].Value)  == -1)
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// True if any value is null, or if there are no keys at all.
		/// </summary>
		public bool IsNull()
		{
			int cnt = 0;
			foreach (K key in this.Indexes())
			{
				if (this[key] == null)
				{
					return true;
				}
				cnt++;
			}
			return cnt==0;
		}

		/// <summary>
		/// False only when the key is present with a non-null value; a missing key counts as null.
		/// </summary>
		public bool IsNull(K key)
		{
			if (this.Values.ContainsKey(key))
			{
				if (this[key] != null)
				{
					return (this[key] == null);
				}
			}
			return true;
		}

		public ValueRangeBase<K> Null()
		{
			ValueRangeBase<K> nullObject = this.Clone(true);
			foreach (K key in this.Indexes()) 
			{
				K clonedProperty = key.Clone(true);
				nullObject[clonedProperty] = null;
			}
			return nullObject;
		}

		/// <summary>
		/// Divides in place, key by key over quantity's keys. A zero divisor stores byZeroValue. A
		/// null numerator stays null, and a null divisor also yields null through lifted division.
		/// Keys missing here are inserted as null.
		/// </summary>
		public void SafeDivide(ValueRangeBase<K> quantity, decimal? byZeroValue) 
		{
			if (quantity == null)
				return;

			foreach (K key in quantity.IndexesClone()) 
			{
				if (this[key] != null)
				{
					if (quantity[key] != 0)
					{
						this[key] = this[key] / quantity[key];
					}
					else
					{
						this[key] = byZeroValue;
					}
				}
				else
				{
					this[key] = null;
				}
			}
		}

		/// <summary>
		/// Spreads splitVal over the non-null entries in proportion to their absolute values,
		/// rounding to decimals, then hands out the rounding remainder. For example, values 1, 1, 1
		/// with splitVal 10 and decimals 0 give currSum 3, oldSum 7 and absSum 3. Each entry
		/// becomes round(1 + 1/3*7) = 3, leaving 1. The remainder step gives that 1 to the first of
		/// the equal keys, so the result is 4, 3, 3.
		/// </summary>
		public ValueRangeBase<K> Split(decimal? splitVal,  int decimals, SplitRoundMode roundMode, bool allowNull = false)
		{
			// Which overall sum is closer to the split value - old sum or zero
			decimal currSum = Math.Round(Sum()??0, decimals);
			decimal oldSum = Math.Round(splitVal??0, decimals)- Math.Round(currSum,decimals); //old sum closer to zero

			decimal absSum = Math.Round(AbsSum()??0, decimals);
			// True when the target is smaller in size than the current sum and has the same sign.
			// Entries are then capped so none grows past its original magnitude.
			bool checkReversingSign = ((Math.Abs(splitVal??0) < Math.Abs(currSum)) && (Math.Sign(currSum) * Math.Sign(splitVal??0) > 0));

			ValueRangeBase<K> retVal = this.CreateInternal();
			foreach (K key in this.Indexes()) 
			{
				K clonedKey = key.Clone(true);
				decimal? val = this[key];
				if (val==null && !allowNull)
				{
					throw new Exception(String.Format("Cannot split {0}, split value contains null values", splitVal));
				}
				if (val != null)
				{
					if (absSum != 0)
					{
						retVal[clonedKey] = Math.Round(val.Value + Math.Abs(val.Value) / absSum * oldSum, decimals);
					}
					else
					{
						// When every value is zero there is no proportion to use, so each entry
						// starts at 0 and the walk below spreads the whole target.
						retVal[clonedKey] = 0;
					}
				}
			}

			// The remaining difference to the split value (could be null)
			decimal? remainingVal = splitVal - retVal.Sum();

			if (remainingVal != null && remainingVal != 0)
			{
				// Null entries receive no share, so they are left out of the walk. The walk
				// starts from the smallest values, or from the largest in Descending mode.
				List<K> sortedKeys = IndexesSortedByValue();
				sortedKeys.RemoveAll(k => this[k] == null);

				if (sortedKeys.Count > 0)
				{
					int sortedIndex = 0;
					int step = 1;
					int endIdx = 0;
					int limit = sortedKeys.Count;

					// The split should be done in descending order
					if (roundMode == SplitRoundMode.Descending)
					{
						sortedIndex = sortedKeys.Count - 1;
						step = -1;
						endIdx = sortedIndex;
						limit = 0;
					}
					// Find all the equal values,
					// this will prevent a single value from always being increased/decreased
					List<K> equalKeys = new List<K>();
					
					K first = sortedKeys[sortedIndex];
					// Collects the run of keys, starting at the walk's start, whose split value
					// equals the first one, so the remainder is shared among ties instead of
					// always landing on one key. Afterwards sortedIndex points just past the run.
					while (sortedIndex >= 0 && sortedIndex < sortedKeys.Count) 
					{
						K next = sortedKeys[sortedIndex];

						if (retVal[first].Value != retVal[next].Value)
						{
							break;
						}
						equalKeys.Add(next);
						sortedIndex += step;
					}

					if (equalKeys.Count > 0)
					{
						// Each tied key gets an equal share. If the share rounds to zero, one unit
						// at the last kept decimal is used instead, in the remainder's direction.
						decimal totalVal = Math.Round(remainingVal.Value / equalKeys.Count, decimals);

						if (totalVal == 0)
						{
							// Set smallest round value
							totalVal = Math.Sign(remainingVal.Value)*Convert.ToDecimal(Math.Pow(10,-decimals));
						}

						foreach(K key in equalKeys)
						{
							// Keys that were zero and are still zero get no share while other
							// values exist, since they carry no weight. With absSum 0 they are not
							// skipped.
							bool skippedOrgZero = (retVal[key] == 0 && this[key] == 0 && absSum != 0);
							if (!skippedOrgZero)
							{
								// If adding the share would flip the sign, the entry is set to
								// zero and its value goes back into the remainder.
								if (Math.Sign(retVal[key].Value)*Math.Sign(retVal[key].Value + totalVal) < 0)
								{
									remainingVal += retVal[key];
									retVal[key] = 0;
								}
								else
								{
									retVal[key] = retVal[key] + totalVal;
									remainingVal -= totalVal;
								}
							}
						
							if (checkReversingSign)
							{
								// Reverse the sign, if needed
								if (Math.Abs(retVal[key].Value) > Math.Abs(this[key].Value))
								{
									decimal newVal = Math.Round(this[key].Value, decimals);
									if (Math.Abs(newVal) > Math.Abs(this[key].Value))
									{
										newVal += Math.Sign(remainingVal.Value) * Convert.ToDecimal(Math.Pow(10,-decimals));
									}
									remainingVal += retVal[key].Value - newVal;
									retVal[key] = newVal;

								}
							}
						
							// Stops once what is left is smaller than one share.
							if (Math.Abs(remainingVal.Value) < Math.Abs(totalVal))
							{
								// If we already pass the total value, exit the loop...
								break;
							}
						}

						// First hands any leftover to the keys after the tied run, up to the end
						// of the list. Then it tries from the walk's start back to the last tied
						// key. Anything still left after both passes throws.
						remainingVal = FixRounding(retVal, sortedKeys, absSum, remainingVal.Value, decimals, sortedIndex, limit, step, checkReversingSign);
						if (remainingVal != 0)
						{
							remainingVal = FixRounding(retVal, sortedKeys, absSum, remainingVal.Value, decimals, endIdx, sortedIndex - step, step, checkReversingSign);
						}
						if (remainingVal != 0)
						{
							throw new Exception(string.Format("Failed to round {0} to {1}, {2} left",this, splitVal, remainingVal));
						}
					}
				}

			}
			return retVal;
		}

		/// <summary>
		/// Walks lst from fromIdx toward toIdx in steps of step and stays inside both indexes and
		/// the list. Each entry that isn't a skipped original zero takes all of diff, unless that
		/// would flip its sign; in that case it is zeroed and its value is added to diff. With
		/// upLimit, a value that grew past its original magnitude is reset to the rounded original,
		/// moved one unit back if rounding overshot, and the excess returns to diff. Returns what
		/// is left.
		/// </summary>
		private decimal FixRounding(ValueRangeBase<K> retVal, List<K> lst, decimal total, decimal diff, int decimals, int fromIdx, int toIdx, int step, bool upLimit)
		{
			int sortedIndex = fromIdx;
			int start = fromIdx;
			int end = toIdx;

			// Swap start & end
			if (step < 0)
			{
				start = toIdx;
				end = fromIdx;
			}

			while (diff != 0 && (sortedIndex >= start && sortedIndex <= end && sortedIndex >= 0 && sortedIndex < lst.Count))
			{
				bool skippedOrgZero = (retVal[lst[sortedIndex]] == 0 && this[lst[sortedIndex]] == 0 && total != 0);
				if (!skippedOrgZero)
				{
					if (Math.Sign(retVal[lst[sortedIndex]].Value) * Math.Sign(retVal[lst[sortedIndex]].Value + diff) < 0)
					{
						diff += retVal[lst[sortedIndex]].Value;
						retVal[lst[sortedIndex]] = 0;
					}
					else
					{
						retVal[lst[sortedIndex]] = retVal[lst[sortedIndex]] + diff;
						diff = 0;
					}
				}

				if (upLimit)
				{
					// Ensure valid limit...
					if (Math.Abs(retVal[lst[sortedIndex]].Value) > Math.Abs(this[lst[sortedIndex]].Value))
					{
						decimal newVal = Math.Round(this[lst[sortedIndex]].Value, decimals);
						if (Math.Abs(newVal) > Math.Abs(this[lst[sortedIndex]].Value))
						{
							newVal += Math.Sign(diff) * Convert.ToDecimal(Math.Pow(10, -decimals));
						}
						diff += retVal[lst[sortedIndex]].Value - newVal;
						retVal[lst[sortedIndex]] = newVal;
					}
				}

				sortedIndex += step;
			}
			return diff;
		}

		/// <summary>
		/// Adds quantity to every key; a null entry becomes quantity itself. A null quantity
		/// changes nothing.
		/// </summary>
		protected void AddBy(decimal? quantity) 
		{
			if (quantity != null)
			{
				foreach (K key in this.IndexesClone()) 
				{
					if (this[key] != null)
					{
						this[key] = this[key] +  quantity;
					}
					else
					{
						this[key] = quantity;
					}
				}
			}
		}

		/// <summary>
		/// Only quantity's non-null entries take part, and a null entry here takes quantity's
		/// value. Keys missing here are added.
		/// </summary>
		protected void AddBy(ValueRangeBase<K> quantity) 
		{
			if (quantity == null) 
				return;

			foreach (K key in quantity.IndexesClone()) 
			{
				if (quantity[key] != null)
				{
					if (this[key] != null)
					{
						this[key] = this[key] +  quantity[key];
					}
					else
					{
						this[key] = quantity[key];
					}
				}
			}
		}
		
		/// <summary>
		/// Null entries stay null, and a null factor changes nothing.
		/// </summary>
		protected void MultiplyBy(decimal? quantity) 
		{
			if (quantity != null)
			{
				foreach (K key in IndexesClone())
				{
					if (this[key] != null)
					{
						this[key] = this[key] * quantity;
					}
				}
			}
		}

		protected void MultiplyBy(ValueRangeBase<K> quantity) 
		{
			if (quantity == null) 
				return;

			foreach (K key in quantity.IndexesClone()) 
			{
				if (quantity[key] != null)
				{
					if (this[key] != null)
					{
						this[key] = this[key] *  quantity[key];
					}
				}
			}
		}

		/// <summary>
		/// A zero divisor turns every entry into null. A null divisor also gives null, because null
		/// != 0 is true and the division is lifted.
		/// </summary>
		protected void DivideBy(decimal? quantity) 
		{
			foreach (K key in IndexesClone()) 
			{
				if (this[key] != null && quantity !=0 )
				{
					this[key] = this[key] / quantity;
				}
				else
				{
					this[key] = null;
				}
			}
		}

		/// <summary>
		/// Only quantity's keys are divided. A zero or null divisor, or a null value here, stores
		/// null.
		/// </summary>
		protected void DivideBy(ValueRangeBase<K> quantity) 
		{
			if (quantity == null) 
				return;

			foreach (K key in quantity.IndexesClone()) 
			{
				if (this[key] != null && quantity[key] !=0 )
				{
					this[key] = this[key] / quantity[key];
				}
				else
				{
					this[key] = null;
				}
			}
		}

		#endregion

		#region operations
		/// <summary>
		/// Each operator works on the clone of val1 and leaves val1 as it was.
		/// </summary>
		public static ValueRangeBase<K> operator +(ValueRangeBase<K> val1, decimal? val2) 
		{
			ValueRangeBase<K> newVal = val1.Clone(true);
			newVal.AddBy(val2);
			return newVal;
		}

		public static ValueRangeBase<K> operator +(ValueRangeBase<K> val1, ValueRangeBase<K> val2) 
		{
			ValueRangeBase<K> newVal = val1.Clone(true);
			newVal.AddBy(val2);
			return newVal;
		}

		public static ValueRangeBase<K> operator -(ValueRangeBase<K> val1, decimal? val2) 
		{
			int _minus = -1;
			ValueRangeBase<K> newVal = val1.Clone(true);
			// Negates through the decimal? multiplication, so null stays null and AddBy does
			// nothing.
			newVal.AddBy(val2 * _minus);
			return newVal;
		}

		public static ValueRangeBase<K> operator -(ValueRangeBase<K> val1, ValueRangeBase<K> val2) 
		{
			int _minus = -1;
			ValueRangeBase<K> newVal = val1.Clone(true);
			// Negates val2 with operator *, which works on a clone of val2, then adds the result.
			newVal.AddBy(val2 * _minus);
			return newVal;
		}

		public static ValueRangeBase<K> operator *(ValueRangeBase<K> val1, decimal? val2) 
		{ 
			ValueRangeBase<K> newVal = val1.Clone(true);
			newVal.MultiplyBy(val2);
			return newVal;
		}

		public static ValueRangeBase<K> operator *(ValueRangeBase<K> val1, ValueRangeBase<K> val2) 
		{
			ValueRangeBase<K> newVal = val1.Clone(true);
			newVal.MultiplyBy(val2);
			return newVal;
		}

		public static ValueRangeBase<K>  operator /(ValueRangeBase<K> val1, decimal? val2) 
		{
			ValueRangeBase<K> newVal = val1.Clone(true);
			newVal.DivideBy(val2);
			return newVal;
		}

		public static ValueRangeBase<K> operator /(ValueRangeBase<K> val1, ValueRangeBase<K> val2) 
		{
			ValueRangeBase<K> newVal = val1.Clone(true);
			newVal.DivideBy(val2);
			return newVal;
		}
		#endregion
		
		/// <summary>
		/// Uses the current Trace indent as the indent.
		/// </summary>
		public override string ToString() 
		{
			return ToString(Trace.IndentLevel * Trace.IndentSize);
		}

		public virtual string ToString(int indent)
		{
			return ToString(indent, false);
		}

		/// <summary>
		/// Writes one line per entry in the form [key]=value. A null value prints as an empty
		/// string unless skipNull drops it. The indent is capped at 100 spaces. The first printed
		/// line is shortened by the Trace indent, again capped at the indent, and later lines get
		/// the full indent. For example, indent 8 with a Trace indent of 4 gives 4 spaces on the
		/// first line and 8 on the rest.
		/// </summary>
		public virtual string ToString(int indent, bool skipNull)
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			string space = new String(' ', 100);

			int loopOver = Math.Min(100, indent);
			int perfix = Trace.IndentLevel * Trace.IndentSize;

			if (perfix > loopOver) 
			{
				perfix = loopOver; 
			}

			foreach (K key in Indexes())
			{
				if (this[key] != null || !skipNull)
				{
					builder.AppendLine(space.Substring(0, loopOver - perfix) + "[" + key.ToString() + "]=" + this[key].ToString());
					perfix = 0;
				}
			}

			return builder.ToString();
		}
	}
	
}
