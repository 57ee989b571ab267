using System;
using System.Collections;
using System.Collections.Generic;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.ItemCore
{
	/// <summary>
	/// The dated values of one property of an item or link, kept sorted by start and without
	/// overlaps. Values are clipped to the owner's span (ItemStartTime to ItemEndTime), which the
	/// owner moves when its own dates change.
	/// </summary>
	[Serializable]
	public class ItemProperty : IEnumerable<DatedObject>
	{
		private string _itemClass;
		private string _itemType;
		private string _itemId;
		private ItemPropertyDef _propertyDef;
		private DateTime _itemStartTime = ItemDates.Start;
		private DateTime _itemEndTime = ItemDates.End;
		private ObjectStatus _status = ObjectStatus.Unchanged;
		private List<DatedObject> _values = new List<DatedObject>();
		// Set when a stored (not new) value is dropped, so the property reports a change even
		// though every value left is unchanged.
		private bool _storedValueRemoved;

		public ItemProperty()
		{
		}

		/// <param name="itemClass">"ITEM" or "LINK"</param>
		public ItemProperty(string itemClass, string itemType, string itemId, ItemPropertyDef propertyDef, DateTime itemStartTime, DateTime itemEndTime, ObjectStatus status)
		{
			_itemClass = itemClass;
			_itemType = itemType;
			_itemId = itemId;
			_propertyDef = propertyDef;
			_itemStartTime = itemStartTime;
			_itemEndTime = itemEndTime;
			_status = status;
		}

		#region Public properties
		public string ItemClass
		{
			get { return _itemClass; }
		}

		public string ItemType
		{
			get { return _itemType; }
		}

		public string GetItemId()
		{
			return _itemId;
		}

		public ItemPropertyDef PropertyDefinition
		{
			get { return _propertyDef; }
		}

		public string PropertyName
		{
			get { return _propertyDef == null ? null : _propertyDef.Name; }
		}

		public List<DatedObject> ValueList
		{
			get { return _values; }
		}

		public IEnumerable<DatedObject> Values
		{
			get { return _values; }
		}

		public int Count
		{
			get { return _values.Count; }
		}

		public DatedObject this[int index]
		{
			get { return _values[index]; }
		}

		/// <summary>
		/// While the stored status is Unchanged, a changed, new or dropped value makes this report
		/// PropertyModified. Setting Unchanged makes the current values the new baseline.
		/// </summary>
		public ObjectStatus Status
		{
			get
			{
				if (_status == ObjectStatus.Unchanged
					&& (_storedValueRemoved || _values.Exists(v => v.Status != ObjectStatus.Unchanged)))
				{
					return ObjectStatus.PropertyModified;
				}
				return _status;
			}
			set
			{
				_status = value;
				if (value == ObjectStatus.Unchanged)
				{
					foreach (DatedObject val in _values)
					{
						val.Reset();
					}
					_storedValueRemoved = false;
				}
			}
		}

		/// <summary>
		/// Moving the start drops the values that end before it and cuts the ones that begin
		/// before it. A first value that began at the old start follows an earlier start.
		/// </summary>
		public DateTime ItemStartTime
		{
			get { return _itemStartTime; }
			set
			{
				DateTime oldStart = _itemStartTime;
				_itemStartTime = value;
				foreach (DatedObject val in _values.ToArray())
				{
					if (val.End <= value)
						_Remove(val);
					else if (val.Start < value)
						val.Start = value;
				}
				if (value < oldStart && _values.Count > 0 && _values[0].Start == oldStart)
				{
					_values[0].Start = value;
				}
			}
		}

		/// <summary>
		/// Moving the end drops the values that start after it and cuts the ones that end after
		/// it. A last value that ended at the old end follows a later end.
		/// </summary>
		public DateTime ItemEndTime
		{
			get { return _itemEndTime; }
			set
			{
				DateTime oldEnd = _itemEndTime;
				_itemEndTime = value;
				foreach (DatedObject val in _values.ToArray())
				{
					if (val.Start >= value)
						_Remove(val);
					else if (val.End > value)
						val.End = value;
				}
				if (value > oldEnd && _values.Count > 0 && _values[_values.Count - 1].End == oldEnd)
				{
					_values[_values.Count - 1].End = value;
				}
			}
		}
		#endregion

		#region Value access
		/// <summary>
		/// Returns the value whose span holds dt (start included, end excluded), or null.
		/// </summary>
		public DatedObject ValueAt(DateTime dt)
		{
			foreach (DatedObject val in _values)
			{
				if (val.Start <= dt && dt < val.End)
					return val;
			}
			return null;
		}

		/// <summary>
		/// True when any value overlaps the span start to end.
		/// </summary>
		public bool ContainsValue(DateTime start, DateTime end)
		{
			return _values.Exists(v => v.Start < end && v.End > start);
		}

		/// <summary>
		/// Adds a value in start order as it is, without cutting neighbours; used when loading.
		/// </summary>
		public void Add(DatedObject value)
		{
			int i = _values.Count;
			while (i > 0 && _values[i - 1].Start > value.Start)
				i--;
			_values.Insert(i, value);
		}
		#endregion

		#region Setting values
		public void SetPropertyValue(DateTime startDateTime, DateTime endDateTime, DateTime value)
		{
			SetValue(startDateTime, endDateTime, value);
		}

		public void SetPropertyValue(DateTime startDateTime, DateTime endDateTime, string value)
		{
			SetValue(startDateTime, endDateTime, value);
		}

		public void SetPropertyValue(DateTime startDateTime, DateTime endDateTime, int value)
		{
			SetValue(startDateTime, endDateTime, value);
		}

		public void SetPropertyValue(DateTime startDateTime, DateTime endDateTime, long value)
		{
			SetValue(startDateTime, endDateTime, value);
		}

		public void SetPropertyValue(DateTime startDateTime, DateTime endDateTime, decimal value)
		{
			SetValue(startDateTime, endDateTime, value);
		}

		public void SetPropertyValue(DateTime startDateTime, DateTime endDateTime, bool value)
		{
			SetValue(startDateTime, endDateTime, value);
		}

		/// <summary>
		/// Sets the value over start to end (clipped to the owner's span), overwriting whatever was
		/// there: values inside are dropped, values across a bound are cut, and a value around the
		/// whole span is split in two. A value with exactly that span keeps its row and only
		/// changes value.
		/// </summary>
		public void SetValue(DateTime start, DateTime end, object value)
		{
			if (start < _itemStartTime) start = _itemStartTime;
			if (end > _itemEndTime) end = _itemEndTime;
			if (start >= end) return;

			DatedObject same = _values.Find(v => v.Start == start && v.End == end);
			if (same != null)
			{
				same.Value = value;
				return;
			}

			foreach (DatedObject val in _values.ToArray())
			{
				if (val.Start >= end || val.End <= start)
					continue;
				if (val.Start >= start && val.End <= end)
				{
					_Remove(val);
				}
				else if (val.Start < start && val.End > end)
				{
					Add(new DatedObject(end, val.End, _propertyDef, val.Value));
					val.End = start;
				}
				else if (val.Start < start)
				{
					val.End = start;
				}
				else
				{
					val.Start = end;
				}
			}
			Add(new DatedObject(start, end, _propertyDef, value));
		}

		/// <summary>
		/// Sets the value from the given time to the owner's end, overwriting all later values.
		/// </summary>
		public void SetValueFrom(DateTime from, object value)
		{
			SetValue(from, _itemEndTime, value);
		}

		/// <summary>
		/// Changes the value from dt to the end of the value in force at dt, leaving later values
		/// alone. With no value in force, the new value runs to the next value or the owner's end.
		/// Returns false when nothing changed.
		/// </summary>
		public bool ChangeValueAt(DateTime dt, object value)
		{
			DatedObject current = ValueAt(dt);
			if (current == null)
			{
				DateTime end = _itemEndTime;
				foreach (DatedObject val in _values)
				{
					if (val.Start > dt)
					{
						end = val.Start;
						break;
					}
				}
				if (dt >= end)
					return false;
				Add(new DatedObject(dt, end, _propertyDef, value));
				return true;
			}

			if (Equals(current.Value, TypeConvertUtils.ToAvocetType(value, current.AppDataType)))
				return false;

			if (current.Start == dt)
			{
				current.Value = value;
			}
			else
			{
				DateTime oldEnd = current.End;
				current.End = dt;
				Add(new DatedObject(dt, oldEnd, _propertyDef, value));
			}
			return true;
		}

		public void CombineEqualValues()
		{
			CombineEqualValues(0);
		}

		/// <summary>
		/// Merges neighbouring values that hold equal values and lie at most gapHours apart into
		/// the earlier one, which then spans both.
		/// </summary>
		public void CombineEqualValues(int gapHours)
		{
			int i = 0;
			while (i < _values.Count - 1)
			{
				DatedObject cur = _values[i];
				DatedObject next = _values[i + 1];
				if (cur.End.AddHours(gapHours) >= next.Start && Equals(cur.Value, next.Value))
				{
					if (next.End > cur.End)
						cur.End = next.End;
					_Remove(next);
				}
				else
				{
					++i;
				}
			}
		}

		/// <summary>
		/// With changeValueDates false only the owner's end is stored; the values keep their
		/// dates.
		/// </summary>
		public void SetItemEndDate(DateTime endDate, bool changeValueDates)
		{
			if (changeValueDates)
				ItemEndTime = endDate;
			else
				_itemEndTime = endDate;
		}
		#endregion

		#region Copies
		/// <summary>
		/// A new property for another owner: it is New and its values are new rows.
		/// </summary>
		public ItemProperty Duplicate(string itemId)
		{
			ItemProperty copy = new ItemProperty(_itemClass, _itemType, itemId, _propertyDef, _itemStartTime, _itemEndTime, ObjectStatus.New);
			foreach (DatedObject val in _values)
			{
				copy._values.Add(val.Duplicate());
			}
			return copy;
		}

		/// <summary>
		/// The same stored property under the given id: status and value rows are kept.
		/// </summary>
		public ItemProperty Clone(string itemId)
		{
			ItemProperty copy = new ItemProperty(_itemClass, _itemType, itemId, _propertyDef, _itemStartTime, _itemEndTime, _status);
			foreach (DatedObject val in _values)
			{
				copy._values.Add((DatedObject)val.Clone());
			}
			copy._storedValueRemoved = _storedValueRemoved;
			return copy;
		}
		#endregion

		private void _Remove(DatedObject value)
		{
			_values.Remove(value);
			if (value.Status != ObjectStatus.New)
				_storedValueRemoved = true;
		}

		#region IEnumerable<DatedObject> Members
		public IEnumerator<DatedObject> GetEnumerator()
		{
			return _values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _values.GetEnumerator();
		}
		#endregion
	}
}
