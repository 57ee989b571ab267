/*
 * Groups the rows of a DataTable by the text of one column so that all rows with a given value can
 * be fetched without scanning the table; construction files every existing row, AddRow files later
 * ones, and the indexer reads the groups.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace Velroren.AvocetVM.Utilities
{
    /// <summary>
    /// Groups the rows of a table by the string value of one column
    /// </summary>
    public class StringRowDictionary
    {
        private int _ordinal;
        private DataTable _table;
        private Dictionary<string, List<DataRow>> _lookup = null;

		private StringRowDictionary()
        {
        }


        public StringRowDictionary(DataTable table, int ordinal)
        {
			_Initialize(table, ordinal);
		}

        public StringRowDictionary(DataTable table, string columnName)
        {
			int ordinal = table.Columns[columnName].Ordinal;
			_Initialize(table, ordinal);
		}


		private void _Initialize(DataTable table, int ordinal)
		{
			if (table == null)
				throw new ArgumentNullException("table");

			_ordinal = ordinal;
			_table = table;
			// Capacity is sized to the row count, which is the largest number of distinct keys
			// possible at construction.
			_lookup = new Dictionary<string, List<DataRow>>(_table.Rows.Count);
			foreach (DataRow row in table.Rows)
			{
				_AddRow(row);
			}
		}


		public void AddRow(DataRow row)
		{
			_AddRow(row);
		}


		private void _AddRow(DataRow row)
		{
			// Deleted rows are skipped, since reading a deleted row's current value throws.
			if (row.RowState != DataRowState.Deleted)
			{
				// Null and DBNull both convert to an empty string, so rows without a value all
				// share that one key.
				string val = Convert.ToString(row[_ordinal]);
				List<DataRow> rows;

				if (!_lookup.TryGetValue(val, out rows))
				{
					rows = new List<DataRow>();
					_lookup.Add(val, rows);
				}

				rows.Add(row);
			}
		}


		public ICollection<string> Keys
		{
			get { return _lookup.Keys; }
		}

		public ICollection<List<DataRow>> Values
		{
			get { return _lookup.Values; }
		}

		public bool ContainsKey(string key)
		{
			return _lookup.ContainsKey(key);
		}



		/// <summary>
		/// Returns list if rows if they exist for the given key, empty list if they don't
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public List<DataRow> this[string key]
		{
			get
			{
				List<DataRow> rows = null;
				if (!_lookup.TryGetValue(key, out rows))
				{
					// This empty list is not stored, so adding rows to it does not change the
					// lookup.
					rows = new List<DataRow>();
				}

				return rows;
			}
		}
	}
}
