using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using Velroren.AvocetVM.UI;

namespace Velroren.AvocetVM.Utilities
{
	public class DataTableBindingAdapter : ObservableObject
	{
		private static readonly Dictionary<Type, Func<object, object, bool>> _globalComparisonLookup;

		private static readonly Func<object, object, bool> _defaultComparison;

		private readonly Dictionary<DataRow, DataRowBindingAdapter> _rowLookup = new Dictionary<DataRow, DataRowBindingAdapter>();

		private DataRow _currentRow;

		private DataTable _table;

		private readonly Dictionary<string, Func<object, object, bool>>  _nameComparisonLookup = new Dictionary<string, Func<object, object, bool>>();

		private readonly Dictionary<int, Func<object, object, bool>>     _ordinalComparisonLookup = new Dictionary<int, Func<object, object, bool>>();

		private readonly List<DataRow> _hiddenRowsGroupInputForm = new List<DataRow>();

		private bool _raiseEventsForAllRows;

		private DataRowBindingAdapter _currentRowBindingAdapter;

		private ObservableCollection<DataRowBindingAdapter> _rowBindingAdapters;

		static DataTableBindingAdapter ()
		{
			_globalComparisonLookup = new Dictionary<Type, Func<object, object, bool>>();

			// Strings and decimals compare through conversion, so a boxed value and its text form
			// can match without a type change triggering a write.
			_globalComparisonLookup[typeof(string)] = (left, right) => (TypeConvertUtils.ToString(left) == TypeConvertUtils.ToString(right));
			_globalComparisonLookup[typeof(decimal)] = (left, right) => (TypeConvertUtils.ToNullableDecimal(left) == TypeConvertUtils.ToNullableDecimal(right));
			// A null or DBNull on one side only counts as different, and two missing dates count
			// as equal, so clearing an already empty date cell writes nothing.
			_globalComparisonLookup[typeof(DateTime)] = (left, right) =>
			{
				DateTime? leftDate = TypeConvertUtils.ToNullableDateTime(left);
				DateTime? rightDate = TypeConvertUtils.ToNullableDateTime(right);

				if (leftDate.HasValue != rightDate.HasValue)
				{
					return false;
				}

				if (!leftDate.HasValue)
				{
					return true;
				}
				return (leftDate.GetValueOrDefault() == rightDate.GetValueOrDefault());
			};

			// Any type without an entry uses Object.Equals, which treats a boxed int and a boxed
			// long holding the same number as unequal.
			_defaultComparison = (left, right) => (object.Equals(left, right));
		}

		private void ClearRowLookupDictionary()
		{
			if (_rowLookup == null)
			{
				return;
			}
			_rowLookup.Clear();
		}

		protected void Dispose(bool isDisposing = true)
		{
			if (isDisposing == true)
			{
				_currentRowBindingAdapter = null;

				ClearRowLookupDictionary();
				// Passing null detaches the table events and clears the comparison maps.
				_SetDataTable(null);
			}
		}

		public bool RaiseEventsForAllRows
		{
			get
			{
				return _raiseEventsForAllRows;
			}
			set
			{
				if (_raiseEventsForAllRows != value)
				{
					_raiseEventsForAllRows = value;
					RaisePropertyChanged("RaiseEventsForAllRows");
				}
			}
		}

		public DataTable Table
		{
			get
			{
				return _table;
			}
			set
			{
				_SetDataTable(value);
			}
		}

		public DataRow CurrentRow
		{
			get
			{
				return _currentRow;
			}
			set
			{
				_SetCurrentRow(value);
			}
		}

		public List<DataRow> HiddenRowsGroupInputForm
		{
			get
			{
				return _hiddenRowsGroupInputForm;
			}
		}

		private void _SetCurrentRow(DataRow value)
		{
			if (_currentRow != value)
			{
				_currentRow = value;
				RaisePropertyChanged("CurrentRow");
			}

			// Runs even when the row is unchanged, so a row whose adapter was added to the lookup
			// later still gets resolved.
			_ResolveCurrentRowBindingAdapter();
		}

		private void _ResolveCurrentRowBindingAdapter()
		{
			DataRowBindingAdapter currentRowBA = null;

			if (_currentRow != null)
			{
				_rowLookup.TryGetValue(_currentRow, out currentRowBA);
			}

			if (_currentRowBindingAdapter != currentRowBA)
			{
				_currentRowBindingAdapter = currentRowBA;
				RaisePropertyChanged("CurrentRowBindingAdapter");
			}
		}

		public void ApplyErrorDescriptors(IEnumerable<RowErrorDescriptor> descriptors)
		{
			foreach (RowErrorDescriptor descriptor in descriptors)
			{
				DataRowBindingAdapter rowBA;
				// Descriptors for rows without a lookup entry are skipped.
				if (_rowLookup.TryGetValue(descriptor.Row, out rowBA) != true)
				{
					continue;
				}

				rowBA.ApplyErrorDescriptor(descriptor);
			}
		}

		public DataRowBindingAdapter CurrentRowBindingAdapter
		{
			get
			{
				return _currentRowBindingAdapter;
			}
		}

		/// <summary>
		/// Returns false when the column has no registered comparison, so callers treat the value
		/// as changed and write it.
		/// </summary>
		public bool AreEqualValues(string columnName, object left, object right)
		{
			bool equal = false;

			Func<object, object, bool> compareBy;
			if (_nameComparisonLookup.TryGetValue(columnName, out compareBy))
			{
				equal = compareBy(left, right);
			}

			return equal;
		}

		public bool AreEqualValues(int ordinal, object left, object right)
		{
			bool equal = false;

			Func<object, object, bool> compareBy;
			if (_ordinalComparisonLookup.TryGetValue(ordinal, out compareBy))
			{
				equal = compareBy(left, right);
			}

			return equal;
		}

		private void _SetDataTable(DataTable table)
		{
			if (_table != table)
			{
				// Both comparison maps belong to the old table and are emptied before any new
				// columns are read, so a stale column name cannot keep its old comparison.
				_nameComparisonLookup.Clear();
				_ordinalComparisonLookup.Clear();

				if (_table != null)
				{
					ClearRowLookupDictionary();

					// Handlers are detached from the old table before the field is replaced, so
					// its later edits cannot reach this adapter.
					_table.TableNewRow -= this._table_TableNewRow;
					_table.RowDeleted -= this._table_RowDeleted;
					_table.ColumnChanged -= this._table_ColumnChanged;
				}

				_table = table;

				if (_table != null)
				{
					if (_rowBindingAdapters != null)
					{
						_rowBindingAdapters.Clear();
					}

					// A fresh collection replaces the old one, so views bound to the previous
					// instance must rebind through the RowBindingAdapters notification path.
					_rowBindingAdapters = new ObservableCollection<DataRowBindingAdapter>();

					foreach (DataColumn dataColumn in _table.Columns)
					{
						Func<object, object, bool> compareBy;
						// Comparisons are picked by the column's declared type once per table;
						// columns added later get no entry until the table is set again.
						if (_globalComparisonLookup.TryGetValue(dataColumn.DataType, out compareBy) != true)
						{
							compareBy = _defaultComparison;
						}

						_nameComparisonLookup[dataColumn.ColumnName] = compareBy;
						_ordinalComparisonLookup[dataColumn.Ordinal] = compareBy;
					}

					foreach (DataRow row in _table.Rows)
					{
						var rowBA = new DataRowBindingAdapter(this, row);

						_rowBindingAdapters.Add(rowBA);

						// Every row gets an adapter in the collection, but only rows DataSetUtils
						// reports as current enter the lookup, so events and error descriptors
						// ignore the others.
						if (DataSetUtils.IsCurrentRow(row) == true)
							_rowLookup[row] = rowBA;
					}

					_table.TableNewRow += this._table_TableNewRow;
					_table.RowDeleted += this._table_RowDeleted;
					_table.ColumnChanged += this._table_ColumnChanged;

					RaisePropertyChanged("RowBindingAdapters");
				}

				RaisePropertyChanged("Table");
			}
		}

		private void _table_Rows_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			if (e.OldItems != null)
			{
				foreach (DataRow dataRow in e.OldItems)
				{
					if (dataRow != null)
					{
						_rowLookup.Remove(dataRow);
					}
				}
			}
			if (e.NewItems != null)
			{
				foreach (DataRow dataRow in e.NewItems)
				{
					if (dataRow != null)
					{
						_rowLookup[dataRow] = new DataRowBindingAdapter(this, dataRow);
					}
				}
			}
		}

		private void _table_TableNewRow(object sender, DataTableNewRowEventArgs e)
		{
			if (e.Row != null)
			{
				// If the row already has an adapter, it is disposed before being replaced.
				if (_rowLookup.ContainsKey(e.Row) && _rowLookup[e.Row] != null)
				{
					var disposeable = _rowLookup[e.Row] as IDisposable;

					if (disposeable != null)
					{
						disposeable.Dispose();
					}
				}

				var rowBA = new DataRowBindingAdapter(this, e.Row);

				_rowLookup[e.Row] = rowBA;

				// New rows are added to both the lookup and the bound collection; deletion below
				// removes only the lookup entry.
				_rowBindingAdapters.Add(rowBA);
			}
		}

		private void _table_RowDeleted(object sender, DataRowChangeEventArgs e)
		{
			if (e.Row != null)
			{
				if (_rowLookup.ContainsKey(e.Row) && _rowLookup[e.Row] != null)
				{
					var disposeable = _rowLookup[e.Row] as IDisposable;

					if (disposeable != null)
					{
						disposeable.Dispose();
					}
				}

				_rowLookup.Remove(e.Row);
			}
		}

		private void _table_ColumnChanged(object sender, DataColumnChangeEventArgs e)
		{
			if (e.Row != null)
			{
				// Only the current row notifies unless RaiseEventsForAllRows is set, which limits
				// refreshes when many rows change.
				if (_raiseEventsForAllRows == true || ReferenceEquals(e.Row, _currentRow) == true)
				{
					DataRowBindingAdapter rowBA;
					if (_rowLookup.TryGetValue(e.Row, out rowBA) == true)
					{
						// "Item[]" tells bindings that every indexer value may have changed.
						rowBA.RaisePropertyChanged("Item[]");
					}
				}
			}
		}

		public ObservableCollection<DataRowBindingAdapter> RowBindingAdapters
		{
			get
			{
				// Before any table is set this returns a new empty collection on each call, so
				// changes made to it are not kept.
				return _rowBindingAdapters ?? new ObservableCollection<DataRowBindingAdapter>();
			}
		}
	}
}
