using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.ItemCore
{
    #region DatedObject
    [Serializable]
	[DataContract]
		public class DatedObject : ICloneable
		{
			private object  _value;
			private bool	_isNew;
			private DateTime? _originalStart;
			private DateTime? _originalEnd;
			private object _originalValue = null;
			private string  _rowId = null;
			private string  _version = null;

			private string  _type = null;
			private string  _property = null;
			private string  _appDataType = null;

			#region Serialization properties
			[DataMember(Order = 1)]
			[XmlElement(Order = 1)]
			public string Type
			{
				get { return _type; }
				set { _type = value; }
			}

			[DataMember(Order = 2)]
			[XmlElement(Order = 2)]
			public string Property
			{
				get { return _property; }
				set { _property = value; }
			}

			[DataMember(Order = 3)]
			[XmlElement(Order = 3)]
			public string AppDataType
			{
				get { return _appDataType; }
				set { _appDataType = value; }
			}
			#endregion

			public DatedObject()
			{
			}

			/// <summary>
			/// Used for rows that already exist. The originals equal the current values and the
			/// object is not new, so Status starts as Unchanged.
			/// </summary>
			public DatedObject(DateTime start, DateTime end, ItemPropertyDef propDef, object value, string rowId, string version)
			{
				_ConstructorInitialize(start, start, end, end, propDef, value, value, rowId, version, false);
			}

			/// <summary>
			/// Used for a new row. Fresh row and version ids are generated, and the originals for
			/// start and end stay null.
			/// </summary>
			public DatedObject(DateTime start, DateTime end, ItemPropertyDef propDef, object value)
			{
				string newVersion = MiscUtils.NewId();
				string newRowId = MiscUtils.NewId();
				_ConstructorInitialize(start, null, end, null, propDef, value, value, newRowId, newVersion, true);
			}

			public DatedObject(DateTime start, DateTime end, string type, string property, string appDataType, object value)
			{
				string newVersion = MiscUtils.NewId();
				string newRowId = MiscUtils.NewId();
				_ConstructorInitialize(start, null, end, null, type, property, appDataType, value, value, newRowId, newVersion, true);
			}

			private void _ConstructorInitialize(DateTime start, DateTime? originalStart, DateTime end, DateTime? originalEnd, ItemPropertyDef propDef, object value, object originalValue, string rowId, string version, bool isNew)
			{
                // The range is half-open and must not be empty. A start equal to the end is
                // rejected as well.
                if (start >= end)
                {
                    throw new AppLogicException("End time " + end.ToString() + " of DatedObject is before start time " + start.ToString());
                }

				_start = start;
				_originalStart = originalStart;

				_end = end;
				_originalEnd = originalEnd;

				_type = propDef.Type;
				_property = propDef.Name;
				// AppDataType is taken from propDef.Type, the same field as Type.
				_appDataType = propDef.Type;

				// The value is converted according to AppDataType, so the type fields must be set
				// first, as they are above.
				_value = TypeConvertUtils.ToAvocetType(value, AppDataType);

				_originalValue = TypeConvertUtils.ToAvocetType(originalValue, AppDataType);
				_rowId = rowId;
				_version = version;
				_isNew = isNew;
			}

			private void _ConstructorInitialize(DateTime start, DateTime? originalStart, DateTime end, DateTime? originalEnd, string type, string property, string appDataType, object value, object originalValue, string rowId, string version, bool isNew)
			{
                if (start >= end)
                {
                    throw new AppLogicException("End time " + end.ToString() + " of DatedObject is before start time " + start.ToString());
                }

				_start = start;
				_originalStart = originalStart;

				_end = end;
				_originalEnd = originalEnd;

				_type = type;
				_property = property;
				_appDataType = appDataType;

				_value = TypeConvertUtils.ToAvocetType(value, AppDataType);

				_originalValue = TypeConvertUtils.ToAvocetType(originalValue, AppDataType);
				_rowId = rowId;
				_version = version;
				_isNew = isNew;
			}


			[DataMember(Order = 10)]
			[XmlElement(Order = 10)]
			public string Version
			{
				get { return _version; }
				set { _version = value; }
			}

			[DataMember(Order = 4)]
			[XmlElement(Order = 4)]
			public string RowId
			{
				get { return _rowId; }
				set { _rowId = value; }
			}

			#region Value - like property

			[XmlIgnore]
			public string ValueType
			{
				get
				{
					return _value.GetType().ToString();
				}
			}

			[XmlIgnore]
			[Obsolete]
			public DateTime StartDatetime
			{
				get {return Start;}
				set {Start = value;}
			}

			private DateTime _start = ItemDates.Start;

			[DataMember(Order = 8)]
			[XmlElement(Order = 8)]
			public DateTime Start
			{
				get { return _start; }
				set
				{
					// The setters check against the other bound as it currently stands. To move a
					// range later, for example from 0-10 to 20-30, set End before Start; setting
					// Start to 20 first would throw.
					if(value >= _end)
					{
						throw new Exception("Cannot set start time, start time " + value + "for DatedObject must be before end time " + _end);
					}
					else
						_start = value;
				}
			}

			[XmlIgnore]
			public DateTime? OriginalStartDatetime
			{
				get {return OriginalStart;}
				set {OriginalStart = value;}
			}

			[DataMember(Order = 5)]
			[XmlElement(Order = 5)]
			public DateTime? OriginalStart
			{
				get { return _originalStart; }
				set { _originalStart = value; }
			}

			[XmlIgnore]
			public DateTime? OriginalEndDateTime
			{
				get {return OriginalEnd;}
				set {OriginalEnd = value;}
			}

			[DataMember(Order = 6)]
			[XmlElement(Order = 6)]
			public DateTime? OriginalEnd
			{
				get { return _originalEnd; }
				set { _originalEnd = value; }
			}

			[XmlIgnore]
			public string Name
			{
				get
				{

					return _start.ToString();
				}
			}

			[XmlIgnore]
			[Obsolete]
			public DateTime EndDatetime
			{
				get {return End;}
				set {End = value;}
			}

			private DateTime _end = ItemDates.End;

			[DataMember(Order = 7)]
			[XmlElement(Order = 7)]
			public DateTime End
			{
				get { return _end; }
				set
				{
					if(value <= _start)
					{
						throw new Exception("Cannot set end time, start time " + _start + "for DatedObject must be before end time " + value);
					}
					else
						_end = value;
				}
			}

			public override string ToString()
			{
				return Value.ToString();
			}

			[DataMember(Order = 9)]
			[XmlElement(Order = 9)]
			public object OriginalValue
			{
				get { return _originalValue; }
				set { _originalValue = value; }
			}

            /// <summary>
            /// Value carries the highest order, so AppDataType (order 3) is read before Value
            /// during deserialization, and the setter's conversion can use it.
            /// </summary>
            [DataMember(Order = 11)]
            [XmlElement(Order = 11)]
            public object Value
			{
				get { return _value; }
				// Every assignment is converted by AppDataType, so the stored value can differ in
				// type from what was assigned.
				set { _value = TypeConvertUtils.ToAvocetType(value, AppDataType); }
			}

			#endregion
			[XmlIgnore]
			public object DbValue
			{
				get
				{
					// A null value maps to DBNull.Value.
					object db_val = DBNull.Value;

					if (_value != null)
					{
						switch (AppDataType)
						{
							case "CODE":
								db_val = _value as string;
								break;

							case "BOOL":
								// BOOL is stored as the text form of the bool ("True" or "False").
								db_val = ((bool)_value).ToString();
								break;

							case "INT":
								// INT is stored as a decimal.
								db_val = Convert.ToDecimal(_value);
								break;

							case "DATETIME":
							case "DURATION":
							case "NUMBER":
							case "CURRENCY":
							case "PERCENT":
                                db_val = _value;
                                break;                                

							default:
								db_val = _value;
								break;
						}
					}

					return db_val;
				}
			}
            [XmlIgnore]
			public ObjectStatus Status
			{
				get
				{
					// A new object reports New even if its range or value has since changed.
					// Otherwise, any difference in start, end or value from the stored originals
					// gives PropertyModified.
					if(_isNew)
						return ObjectStatus.New; 
					else if(_originalEnd != _end 
                            || _originalStart != _start 
                            || !_IsEqualValue(_originalValue, _value, AppDataType))
						return ObjectStatus.PropertyModified; 
					else
						return ObjectStatus.Unchanged;
				}
			}

			[XmlIgnore]
			public bool HasValueChanged
			{
				get{return !_IsEqualValue(_originalValue, _value, AppDataType);}
			}

			[XmlIgnore]
			public bool HasStartChanged
			{
				get{return !(_originalStart == _start);}
			}

			[XmlIgnore]
			public bool HasEndChanged
			{
				get{return !(_originalEnd == _end);}
			}

            private DateTime _lastUpdateDate = DateTime.MinValue;
            public DateTime LastUpdateDate
            {
                get { return _lastUpdateDate; }
                set { _lastUpdateDate = value; }
            }

			/// <summary>
			/// Makes the current state the new baseline: Status becomes Unchanged and the
			/// Has...Changed flags become false.
			/// </summary>
			public void Reset()
			{
				_originalStart = _start;
				_originalEnd = _end;
				_originalValue = _value;
				_isNew = false;
			}

            /// <remarks>The compression is strictly an in-place compression</remarks>
            public static void Compress(List<DatedObject> datedObjects)
            {
                if (datedObjects != null)
                {
                    int i = 0;

                    while(i < (datedObjects.Count-1))
                    {
                        DatedObject cur = datedObjects[i];
                        DatedObject next = datedObjects[i + 1];

                        // The list must already be sorted by Start. Pairs that touch or overlap
                        // and hold equal values merge into the first item. Example: [0-10 "X",
                        // 10-20 "X", 20-30 "Y"] becomes [0-20 "X", 20-30 "Y"]. The End setter
                        // throws if next.End is not after cur.Start.
                        if ((cur.End >= next.Start) && (_IsEqualValue(cur._value, next._value, cur.AppDataType)))
                        {
                            if (next.End > cur.End)
                                cur.End = next.End;
                            datedObjects.Remove(next);

                            // Note that in-place compression is performed. If we remove
                            // an item, then dont increment i, but repeat the exercise
                            // from the modified pair of cur and next objects
                        }
                        else
                        {
                            ++i;
                        }
                    }
                }
            }


            private static bool AreEqual(object val1, object val2)
            {
                if (val1 == null && val2 == null)
                    return true;
                else if (val1 == null || val2 == null)
                    return false;
                else
                    return val1.Equals(val2);
            }

            private static bool _IsEqualValue(object left, object right, string propAppDataType)
            {
                bool retval = false;

                // Values are compared through an "as" cast to the type expected for the
                // AppDataType. A value of any other runtime type reads as null. Any AppDataType
                // not listed here compares as unequal, so such values never merge in Compress and
                // always show as PropertyModified.
                switch (propAppDataType)
                {
                    
                    case "INT":
                        retval = AreEqual(left, right); /* Type = int */
                        break;

                    case "NUMBER":
                    case "PERCENT":
                    case "CURRENCY":
                    case "DURATION":
                    {
                        decimal? left_val = left as decimal?;
                        decimal? right_val = right as decimal?;
                
                        retval = (left_val == right_val);
                        break;
                    }
                    case "DATETIME":
                    case "DATE":
                    {
                        DateTime? left_val = left as DateTime?;
                        DateTime? right_val = right as DateTime?;

                        retval = (left_val == right_val);
                        break;
                    }
                    case "GUID":
                    case "BLOB_ID":
                    case "ITEM":
                    case "TEXT":
                    case "TYPE_REF":
                    case "PROP_REF":
                    case "PASSWORD":
                    {
                        string left_val = left as string;
                        string right_val = right as string;

                        retval = (left_val == right_val);
                        break;
                    }
                    case "BOOL":
                    {
                        bool? left_val = left as bool?;
                        bool? right_val = right as bool?;

                        retval = (left_val == right_val);
                        break;
                    }
                    case "CODE":
                    {
                        string left_val = left as string;
                        string right_val = right as string;

                        retval = (left_val == right_val);
                        break;
                    }
                }

                return retval;
            }
            
            public enum EquivalenceComparison
            {
                StartEndPropValue
            };

            /// <summary>
            /// Two objects are equivalent when they match on start, end, type, property, and value
            /// under this object's AppDataType. Row id and version are ignored.
            /// </summary>
            public bool IsEquivalent(EquivalenceComparison comparison, DatedObject other)
            {
                bool retval = false;

                // for the time being, only one kind of comparison is supported.
                // so this switch statement is largely redundant. But it has been
                // nevertheless left for when we introduce different comparison types.
                switch (comparison)
                {
                    case EquivalenceComparison.StartEndPropValue:
                    {
                        if (_start == other._start && _end == other._end 
                            && _type == other._type && _property == other._property 
                            && _IsEqualValue(_value, other._value, AppDataType))
                        {
                            retval = true;
                        }
                        break;
                    }
                    default:
                    {
                        throw new Exception
                            (string.Format("Enumeration value not found: {0}", comparison));
                    }
                }

                return retval;
            }

            /// <summary>
            /// The copy is new and gets fresh row and version ids. OriginalValue is left null, so
            /// HasValueChanged is true whenever the value is not null. The value object itself is
            /// shared, not copied.
            /// </summary>
            public DatedObject Duplicate()
            {
                DatedObject newDatedObject = new DatedObject();
                newDatedObject._start = _start;
                newDatedObject._end = _end;
                newDatedObject._value = _value;

                newDatedObject._originalStart = _originalStart;
                newDatedObject._originalEnd = _originalEnd;
                newDatedObject._originalValue = null;

                newDatedObject._isNew = true;
                newDatedObject._rowId = MiscUtils.NewId();
                newDatedObject._version = MiscUtils.NewId();

                newDatedObject._type = _type;
                newDatedObject._property = _property;
                newDatedObject._appDataType = _appDataType;

                return newDatedObject;
            }

            public object Clone()
            {
                DatedObject clone = new DatedObject();

                // Keeps the same row id, version and New flag. Because it goes through
                // _ConstructorInitialize, the range is checked and both values are converted
                // again.
                clone._ConstructorInitialize(_start, _originalStart, _end, _originalEnd, _type, _property, _appDataType, _value, _originalValue, _rowId, _version, _isNew);

                return clone;
            }

            public static int StartComparison(DatedObject a, DatedObject b)
            {
                int retval = 0;

                // A null reference sorts before any object; otherwise objects are ordered by Start
                // only.
                if (Object.ReferenceEquals(a, b))
                {
                    retval = 0;
                }
                else if (a == null && b == null)
                {
                    retval = 0;
                }
                else if (a == null && b != null)
                {
                    retval = -1;
                }
                else if (a != null && b == null)
                {
                    retval = 1;
                }
                else
                {
                    retval = DateTime.Compare(a._start, b._start);
                }

                return retval;
            }
		}


	#endregion

    #region DateBoundValueCollection


    	/// <summary>
		/// Summary description for DatedObjectCollections
		/// </summary>
		public class DateBoundValueCollection<T> : System.Collections.Generic.IEnumerable<DateBoundValue<T>>
		{
            /// <summary>
            /// Values removed through Remove or dropped by RemoveOverlap are kept here so callers
            /// can read them back through DeletedValues. Nothing in this class ever clears this
            /// list.
            /// </summary>
            protected List<DateBoundValue<T>> deletedList = new List<DateBoundValue<T>>();
            protected List<DateBoundValue<T>> _list = new List<DateBoundValue<T>>();
		
			/// <summary>
			/// Returns the value at a supplied time, or null if the
			/// supplied time is not valid for any stored values
			/// </summary>
			/// <param name="when">The time to find the value at</param>
			/// <returns>null, or the value at the requested time</returns>
			public DateBoundValue<T> ValueAt(DateTime when)
			{
				int i = IndexOfActive(when);
				if (i < 0) return null;
				return _list[i];
			}
			
			/// <summary>
			/// Gets the previous value in the collection to that at the
			/// supplied time - if there is no previous this method will 
			/// return null
			/// </summary>
			/// <param name="when">A time to calculate previous from</param>
			/// <returns>null, or the previous value in the collection</returns>
			public DateBoundValue<T> PreviousValue(DateTime when)
			{
				int i = IndexOfPrevious(when);
				if (i < 0) return null;
				return _list[i];
			}

			/// <summary>
			/// Gets the next value in the collection to that at the
			/// supplied time - if there is no next this method will 
			/// return null
			/// </summary>
			/// <param name="when">A time to calculate next from</param>
			/// <returns>null, or the next value in the collection</returns>
			public DateBoundValue<T> NextValue(DateTime when)
			{
				int i = IndexOfNext(when);
				if (i < 0) return null;
				return _list[i];
			}

			/// <summary>
			/// Alters an existing value OR adds a new value to this collection.
			/// </summary>
            /// <param name="val">The DateBoundValue to use as the new value.</param>
            /// <remarks>DateBoundValue has a Start and End properties which 
            /// dictate where in the collection the new value is to be added.
            /// </remarks>
			public void SetValue(DateBoundValue<T> val)
			{
				// test for identical date ranges
                DateBoundValue<T> v = ValueAt(val.Start);
				// When the same start already exists with the same end, or with both ends past
				// ItemDates.End, the value is replaced in place and no re-slicing is done.
				if (v != null && v.Start == val.Start
					&& (v.End == val.End 
					    || (v.End > ItemDates.End && val.End > ItemDates.End)))
				{
					if(!EqualityComparer<T>.Default.Equals(v.Value, val.Value))
						v.Value = val.Value;
				}
				else
				{
                    // Any other range is sliced into the series, and the overlaps left behind are
                    // then cleaned up.
                    AddAndFix(val);                    
                    RemoveOverlap();
				}
			}

			/// <summary>
			/// Removes a datebound value in the list based on the 
			/// supplied index
			/// </summary>
			/// <param name="index">Index of the value to remove</param>
			public void Remove(int index)
			{
				DateBoundValue<T> val = _list[index];
				deletedList.Add(val);
				_list.RemoveAt(index);
			}

            /// <summary>
            /// Remove the datebound value from the collection
            /// </summary>
            /// <param name="atTime">The time at which to find the value that we want to remove</param>
			public void Remove(DateTime atTime)
			{
				int i = IndexOfActive(atTime);
				if (i >= 0)
				{
					Remove(i);
				}
			}

			/// <summary>
			/// Matches with List.IndexOf, so the default equality of DateBoundValue applies. Throws
			/// if the value is not found.
			/// </summary>
			public void Remove(DateBoundValue<T> val)
			{
				int i = _list.IndexOf(val);
				if (i < 0) 
					throw new Exception("DatedObjectCollection does not contain value " + val.Value.ToString() + " at " + val.Start + " cannot delete");
                Remove(i);
			}

            
			/// <summary>
			/// Gets an array of all the change times in the
			/// date bound value collection
			/// </summary>
			/// <returns>An array of change times</returns>
			public DateTime[] GetChangeTimes()
			{
				List<DateTime> times = new List<DateTime>();
				// Start times come out in list order, with duplicate starts listed once.
				foreach(DateBoundValue<T> v in _list)
				{
					if (!times.Contains(v.Start))
					{
						times.Add(v.Start);
					}
				}
				DateTime[] tarray = new DateTime[times.Count];
				times.CopyTo(tarray);
				return tarray;
			}

            public void FixDates()
            {
                RemoveOverlap();
            }

            /// <summary>
            /// Add a given value to the collection and fix up any overlaps
            /// </summary>
            /// <remarks>The code here should kick in only on the PR edit
            /// screen. The rest of the modifications to the value series
            /// rely on the FixDates() method.
            /// </remarks>
            public int AddAndFix(DateBoundValue<T> val)
            {
                int i = -1;

                // Find out where exactly this new value is going to reside
                // in the value collection. 
                //
                // - If "Duration", then it is replaced onto the series of 
                //   values, sliced and diced across the new value. This is 
                //   handled by the IndexOfNext() call.
                //
                //   OR
                //
                // - If "Rate", then it is inserted into the collection 
                //   of existing values. This is handled by the 
                //   IndexOfPrevious() call

                int prevIndx = IndexOfPrevious(val.Start);
                // Worked example. Take [A 0-10, B 10-20] and add C 5-8. prevIndx = 0, nextIndx =
                // IndexOfNext(8) = 1 and indx = -1, so ii = 0. That equals prevIndx, so the
                // trimming steps are skipped. The prevIndx branch then splits A around C, giving
                // [A 0-5, C 5-8, A 8-10, B 10-20].
                int nextIndx = IndexOfNext(val.End);
                int indx = IndexOf(val.Start);
                // ii starts at the last value that begins at or before val.End. That value may
                // stick out past val.End, in which case its start is pushed to val.End. Otherwise
                // ii moves one past it, so the removal loop below can cover it.
                var ii = nextIndx - 1;
                if (ii < 0 && indx > 0 && this[indx].End > val.End)
                    ii = indx;
                if (ii >= 0 && ii != prevIndx)
                {
                    if (this[ii].End > val.End)
                        this[ii].Start = val.End;
                    else
                        ++ii;
                }

                if (ii < 0)
                    ii = _list.Count;

                // Walks backwards so that Remove(x) never shifts an index still to be visited.
                // Only values lying wholly inside val's range are dropped, and each one is
                // recorded in deletedList.
                for (int x = (ii - 1); x > prevIndx; --x)
                {
                    if (this[x].End <= val.End)
                        Remove(x);
                }

                // 
                // Handle all the cases ..
                //
                if (prevIndx < 0) // all entries are after val (or list is empty)
                {
                    if (indx >= 0 && this.Count > 0) // 
                    {
                        this[indx].Start = val.End;
                    }
                    // There is no previous value so this value is being inserted
                    // at the head of the list. The indices of all other values will
                    // be pushed down by one index.
                    _list.Insert(0, val);
                    i = 0;
                }
                if (prevIndx >= 0)
                {

                    // val sits strictly inside the previous value. The previous value is split
                    // into a head ending at val.Start and a new tail from val.End carrying the
                    // same value, so three entries replace one.
                    if (val.End < this._list[prevIndx].End)
                    {
                        DateBoundValue<T> postVal = new DateBoundValue<T>(val.End, this._list[prevIndx].End, this._list[prevIndx].Value);

                        this._list[prevIndx].End = val.Start; // Fix the start of the value
                        this._list.Insert(prevIndx + 1, val); // Insert the new value
                        this._list.Insert(prevIndx + 2, postVal);
                        i = prevIndx + 1;
                    }
                    else
                    {
                        // val runs past the end of the previous value, so only the previous
                        // value's end is cut back to val.Start.
                        if (val.Start < this._list[prevIndx].End)
                        {
                            this._list[prevIndx].End = val.Start; // Fix the start of the value
                        }
                        this._list.Insert(prevIndx + 1, val); // Insert the new value
                        i = prevIndx + 1;
                    }
                }


                // Returns the index at which val now sits, or -1 if neither branch inserted it.
                return i;
            }

            /// <summary>
            /// Add a value to the end of the collection, regardless 
            /// of ordering
            /// </summary>
			public int Add(DateBoundValue<T> val)
			{	
				// Does not keep the order or remove overlaps. Call FixDates afterwards if the rest
				// of the class relies on sorted, non-overlapping values.
				_list.Add(val);
				return _list.Count - 1;
			}

            #region public properties
            public DateBoundValue<T> this[int index]
            {
                get { return _list[index]; }
            }

            public IEnumerable<DateBoundValue<T>> Values
            {
                get { return _list; }
            }

            public int Count
            {
                get { return _list.Count; }
            }
            #endregion
			// if any index is before the supplied
			// time, it returns the index
			// returns -1 when no value is active
            public int IndexOfActive(DateTime atTime)
            {
                int indx = -1;
                // Assumes the list is sorted by Start. The result is the last value whose Start is
                // at or before atTime.
                foreach (DateBoundValue<T> vals in _list)
                {
                    if (vals.Start > atTime)
                        break;
                    indx++;
                }

                // Returns -1 when atTime is before the first value. When that value has already
                // ended by atTime, it returns -2 if atTime falls in a gap before a later value,
                // and -3 if atTime is past the last value.
                if (indx < 0) return indx;
                if (_list[indx].End <= atTime)
                {
                    if (indx < _list.Count - 1)
                        return -2;
                    else
                        return -3;
                }

                return indx;
            }

			/// <summary>
			/// Returns the index of the last value starting strictly before atTime, or -1 if there
			/// is none. An empty list gives -1.
			/// </summary>
			public int IndexOfPrevious(DateTime atTime)
			{
				int i = -1;

				foreach(DateBoundValue<T> dv in _list)
				{
					if (dv.Start >= atTime)
						return i;
					i++;
				}

				return i;
			}

			/// <summary>
			/// Returns the index of the first value starting strictly after atTime, or -1 if there
			/// is none.
			/// </summary>
			public int IndexOfNext(DateTime atTime)
			{
				int i = 0;

				foreach(DateBoundValue<T> dv in _list)
				{
					if (dv.Start > atTime)
						return i;
					i++;
				}
                return -1;
            }

			/// <summary>
			/// Gets a list of values that have been marked
			/// as deleted from this collection.
			/// </summary>
            public List<DateBoundValue<T>> DeletedValues()
			{
				return deletedList;
			}

            

            /// <remarks>Private method for internal use only</remarks>
            private int IndexOf(DateTime atTime)
            {
                // Returns the index of a value starting exactly at atTime. It stops early at the
                // first later start, which relies on the list being sorted.
                int i = 0;

                foreach (DateBoundValue<T> dv in _list)
                {
                    if (dv.Start == atTime)
                        return i;
                    if (dv.Start > atTime)
                    {
                        return -1;
                    }
                    i++;
                }

                return -1;
            }

            /// <summary>
            /// As far as DateBoundValues are concerned, ... get rid of gaps and overlaps between consecutive
            /// values by "stretching" (if GAP and valid, i.e Start &lt; End) or "truncating" (if OVERLAP) 
            /// preceding value .. assumes that the list has been built by repeatedly inserting the value
            /// </summary>
            /// <remarks>Private method for internal use only</remarks>
            private void RemoveOverlap()
            {
                if (_list.Count <= 0) return;

                // The list must already be ordered by Start. In each step, cur is the value being
                // kept and next is compared against it.
                DateBoundValue<T> cur = _list[0];
                List<int> toRemove = new List<int>();
                int removeIndex = 0;

                // Iterate through from the 2nd item to remove
                // overlapping values
                for (int i = 1; i < _list.Count; ++i)
                {
                    // 'cur' here signifies the value currently being kept
                    // and 'next' is the value that will be processed next
                    DateBoundValue<T> next = _list[i];

                    // Get rid of overlap by truncating the end
                    // of the current value
                    if (cur.End >= ItemDates.End) // This condition is only true when all dates are default
                        cur.End = next.Start;

                    if (next.Start > cur.End)
                    {
                        // GAP
                        // reset 'cur' since we want to process the next value in the 
                        // next iteration. And then update removeIndex
                        cur = next;
                        removeIndex = i;
                        continue;
                    }
                    else
                    {
                        // Equal neighbours merge into next, which takes over cur's start and the
                        // later of the two ends. cur is the one recorded as deleted, so the later
                        // object survives.
                        if (EqualityComparer<T>.Default.Equals(next.Value, cur.Value))
                        {
                            // If two consecutive values are equal, merge them:
                            // the only thing that should change is the end date.
                            next.Start = cur.Start;

                            if (next.End < cur.End)
                            {
                                next.End = cur.End;
                            }

                            deletedList.Add(cur);
                            toRemove.Add(removeIndex);

                            // Replace the current value with the next to walk
                            // down the chain, as we have arbitrarily decided to maintain
                            // the second value in our collection, i.e. cur replaced by next
                            // (used for next iteration)
                            cur = next;
                        }
                        else if (next.End <= cur.End)
                        {
                            // DUPLICATE
                            deletedList.Add(next);
                            toRemove.Add(i);
                            continue;
                        }
                        else
                        {
                            // OVERLAP
                            next.Start = cur.End;

                            cur = next;
                        }
                        
                        removeIndex = i;
                    }
                }

                // After having removed the overlapping values, remove the
                //  values that are marked for deletion from the collection.
                //
                // In other words, for each index in "toRemove," remove the 
                //  associated value in the collection. A merged value's index can
                //  be queued after a later duplicate's, so the indexes are sorted first.
                toRemove.Sort();
                for (int i = toRemove.Count - 1; i >= 0; --i)
                {
                    _list.RemoveAt(toRemove[i]);
                }
            }


            #region IEnumerable Members

            public System.Collections.IEnumerator GetEnumerator()
            {
                return _list.GetEnumerator();
            }

            #endregion

            #region IEnumerable<DatedObject> Members

            IEnumerator<DateBoundValue<T>> IEnumerable<DateBoundValue<T>>.GetEnumerator()
            {
                return _list.GetEnumerator();
            }

            #endregion
        }

	#endregion

    [Serializable]
    [DataContract]
    public class ScreenPluginsContainer : IXmlCloneable<ScreenPluginsContainer>
    {
        public static XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, System.Version formatVersion, bool isSerializing)
        {
            xao = PluginMenuDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);

            return xao;
        }

        private List<PluginMenuDef> _pluginMenuDefs = new List<PluginMenuDef>();

       	[XmlIgnore]
		public List<PluginMenuDef> PluginMenuDefs
		{
			get { return _pluginMenuDefs; }
			set {_pluginMenuDefs = MiscUtils.ToList(value);}
		}

        [XmlElement("PluginMenu", typeof(PluginMenuDef))]
        public PluginMenuDef[] PluginMenuDefsForXml
        {
            get
            {
                // Returning null for an empty list means the serializer writes no PluginMenu
                // elements at all.
                if(_pluginMenuDefs.Count <= 0)
                    return null;
                else
                    return _pluginMenuDefs.ToArray();
            }
            set { _pluginMenuDefs = MiscUtils.ToList(value); }
        }

        public ScreenPluginsContainer XmlClone(bool deep)
        {
            ScreenPluginsContainer clone = new ScreenPluginsContainer();
            clone.PluginMenuDefs = DeepCloneableUtils.GetXmlClones(_pluginMenuDefs, deep).ToList();

            return clone;
        }
    }
    
    [Serializable]
    [DataContract]
    public class PluginMenuDef : IXmlCloneable<PluginMenuDef>
    {
        public static XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, System.Version formatVersion, bool isSerializing)
        {
            Type pluginMenuDefType = typeof(PluginMenuDef);

            xao = InvokePluginDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);

            // Both capitalisations of the element name and of the attribute names are registered,
            // so either spelling is accepted.
            XUtils.AppendTypeAttributeOverride(xao, pluginMenuDefType, "PluginMenu");
            XUtils.AppendTypeAttributeOverride(xao, pluginMenuDefType, "pluginMenu");

            XUtils.AppendAttributeAttributeOverride(xao, pluginMenuDefType, "Id", "id");
            XUtils.AppendAttributeAttributeOverride(xao, pluginMenuDefType, "Text", "text");
            XUtils.AppendAttributeAttributeOverride(xao, pluginMenuDefType, "ResourceId", "resourceId");

            return xao;
        }

        private List<InvokePluginDef> _pluginDefs = new List<InvokePluginDef>();

        string _id;
        string _resourceId;
        string _text;
        string _toolTab;
        string _toolTabText;
        string _toolTabResourceId;

        [DataMember]
        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        [DataMember]
        public string ResourceId
        {
            get { return _resourceId; }
            set { _resourceId = value; }
        }
        
        [DataMember]
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        [DataMember]
        public string ToolTab
        {
            get { return _toolTab; }
            set { _toolTab = value; }
        }

        [DataMember]
        public string ToolTabText
        {
            get { return _toolTabText; }
            set { _toolTabText = value; }
        }

        [DataMember]
        public string ToolTabResourceId
        {
            get { return _toolTabResourceId; }
            set { _toolTabResourceId = value; }
        }

        [XmlIgnore]
		public List<InvokePluginDef> PluginDefs
		{
			get { return _pluginDefs; }
			set { _pluginDefs = MiscUtils.ToList(value); }
		}

        [XmlElement("invokePlugin", typeof(InvokePluginDef))]
        public InvokePluginDef[] PluginDefsForXml
        {
            get
            {
                // An empty list returns null, so no invokePlugin elements are written.
                if(_pluginDefs.Count <= 0)
                    return null;
                else
                    return _pluginDefs.ToArray();
            }
            set { _pluginDefs = MiscUtils.ToList(value); }
        }

        public PluginMenuDef XmlClone(bool deep)
        {
            PluginMenuDef clone = new PluginMenuDef();

            // Only Id, ResourceId, Text and the plugin list are carried into the clone; the
            // ToolTab fields stay null.
            clone.Id = _id;
            clone.ResourceId = _resourceId;
            clone.Text = _text;

            clone.PluginDefs = DeepCloneableUtils.GetXmlClones(_pluginDefs, deep).ToList();

            return clone;
        }
    }

    [Serializable]
    [DataContract]
    public class InvokePluginContainer
    {
       	[XmlIgnore]
		public List<InvokePluginDef> PluginDefs
		{
			get { return _pluginDefs; }
			set {_pluginDefs = MiscUtils.ToList(value);}
		}

        [XmlElement("invokePlugin", typeof(InvokePluginDef))]
        public InvokePluginDef[] PluginDefsForXml
        {
            get
            {
                if(_pluginDefs.Count <= 0)
                    return null;
                else
                    return _pluginDefs.ToArray();
            }
            set { _pluginDefs = MiscUtils.ToList(value); }
        }

        private List<InvokePluginDef> _pluginDefs = new List<InvokePluginDef>();
    };
}
