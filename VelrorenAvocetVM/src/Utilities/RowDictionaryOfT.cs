using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace Velroren.AvocetVM.Utilities
{
    /// <summary>
    /// Helper class for fetching rows from very large DataTables.  The constructor creates a dictionary of rows which is fetched by a specific column value
	/// for faster access later.
    /// </summary>
    public partial class RowDictionary<T> where T : struct
    {
        private int _ordinal;
        private DataTable _table;
        private Dictionary<T?, List<DataRow>> _lookup = null;

		private RowDictionary()
        {
        }


		/// <summary>
		/// In case you already have a column ordinal
		/// </summary>
		/// <param name="table"></param>
		/// <param name="ordinal"></param>
        public RowDictionary(DataTable table, int ordinal)
        {
			_Initialize(table, ordinal);
		}


		/// <summary>
		/// Builds the dictionary for fetching rows with this column value
		/// </summary>
		/// <param name="table"></param>
		/// <param name="columnName"></param>
        public RowDictionary(DataTable table, string columnName)
        {
			int ordinal = table.Columns[columnName].Ordinal;
			_Initialize(table, ordinal);
		}


		/// <summary>
		/// Builds the dictionary, by storing keys with a list of one or more rows that have that key
		/// </summary>
		/// <param name="table"></param>
		/// <param name="ordinal"></param>
		private void _Initialize(DataTable table, int ordinal)
		{
			if (table == null)
				throw new ArgumentNullException("table");

			_ordinal = ordinal;
			_table = table;
			_lookup = new Dictionary<T?, List<DataRow>>(_table.Rows.Count);
			foreach (DataRow row in table.Rows)
			{
				_AddRow(row);
			}
		}


		public DataTable SourceTable
		{
			get { return _table; }
		}


		public void AddRow(DataRow row)
		{
			_AddRow(row);
		}


		public ICollection<T?> Keys
		{
			get { return _lookup.Keys; }
		}

		public ICollection<List<DataRow>> Values
		{
			get { return _lookup.Values; }
		}

		public bool ContainsKey(T? key)
		{
			return _lookup.ContainsKey(key);
		}



		/// <summary>
		/// Returns list if rows if they exist for the given key, empty list if they don't
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public List<DataRow> this[T? key]
		{
			get
			{
				List<DataRow> rows = null;
				if (!_lookup.TryGetValue(key, out rows))
				{
					rows = new List<DataRow>();
				}

				return rows;
			}
		}

		/// <summary>
		/// Files the row under its value in the key column. Deleted rows and rows whose key is
		/// null are not filed.
		/// </summary>
		private void _AddRow(DataRow row)
		{
			if (row.RowState != DataRowState.Deleted && !row.IsNull(_ordinal))
			{
				T? key = (T)row[_ordinal];
				List<DataRow> rows;
				if (_lookup.TryGetValue(key, out rows) == false)
				{
					rows = new List<DataRow>();
					_lookup.Add(key, rows);
				}
				rows.Add(row);
			}
		}
	}
}
