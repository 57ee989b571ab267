using System;
using System.Data;
using Velroren.AvocetVM.UI;

namespace Velroren.AvocetVM.Utilities
{
	public class DataRowBindingAdapter : ObservableObject
	{
		private DataTableBindingAdapter _tableAdapter;

		private DataRow _row;

		private DataRowBindingAdapter()
		{
		}

		/// <summary>
		/// Both arguments are required; the table adapter supplies the per-column comparisons the
		/// setters use.
		/// </summary>
		public DataRowBindingAdapter(DataTableBindingAdapter tableAdapter, DataRow row)
		{
			if (row == null)
			{
				throw new ArgumentNullException("row");
			}

			if (tableAdapter == null)
			{
				throw new ArgumentNullException("tableAdapter");
			}

			_tableAdapter = tableAdapter;
			_row = row;
		}

		public DataTableBindingAdapter TableAdapter
		{
			get
			{
				return _tableAdapter;
			}
		}

		public object this[int columnIndex]
		{
			get
			{
				// A deleted row throws when its current values are read, so the getter returns
				// null instead.
				if (_row == null || _row.RowState == DataRowState.Deleted)
				{
					return null;
				}

				return _row[columnIndex];
			}
			set
			{
				// A write happens only when the table adapter reports a difference, so setting the
				// same value does not raise ColumnChanged or alter the row state.
				if (_tableAdapter != null && _row != null && _row.RowState != DataRowState.Deleted && _tableAdapter.AreEqualValues(columnIndex, _row[columnIndex], value) == false)
				{
					// The value is converted with ToDbFriendly before it is stored in the row.
					_row[columnIndex] = TypeConvertUtils.ToDbFriendly(value);
				}
			}
		}

		public object this[string columnName]
		{
			get
			{
				if (_row == null || _row.RowState == DataRowState.Deleted)
				{
					return null;
				}

				return _row[columnName];
			}
			set
			{
				if (_tableAdapter != null && _row != null && _row.RowState != DataRowState.Deleted && _tableAdapter.AreEqualValues(columnName, _row[columnName], value) == false)
				{
					_row[columnName] = TypeConvertUtils.ToDbFriendly(value);
				}
			}
		}

		public DataRow Row
		{
			get
			{
				return _row;
			}
		}

		public void ApplyErrorDescriptor(RowErrorDescriptor descriptor, bool raisePropertyChanged = true)
		{
			string propertyName = string.Format("[{0}]", _row.Table.Columns[descriptor.Ordinal].ColumnName);
		}

		protected void Dispose(bool isDisposing = true)
		{
			_tableAdapter = null;
		}
	}
}
