/*
 * Groups the rows of a DataTable by a string key built from chosen column ordinals, so rows can be
 * found by key without scanning the table. Each key maps to a list of rows in the order they were
 * added. Construction indexes every row present at that point, and AddRow indexes rows added
 * later. Changes to key columns after indexing are not picked up. Deleted rows are skipped unless
 * includeDeletedRows is set.
 */
using System.Collections.Generic;
using Velroren.AvocetVM.Utilities;
using System.Data;


namespace Velroren.AvocetVM.Utilities
{
    public class RowDictionary
    {
        private int[] _ordinals;
        private DataTable _table;
        private Dictionary<string, List<DataRow>> _lookup;
        private bool _includeDeletedRows;
        private bool _intraSecond;

        private RowDictionary()
        {
        }

        public RowDictionary(DataTable table, params int[] ordinals)
        {
            _Initialize(table, ordinals, false, false);
        }

        public RowDictionary(DataTable table, bool intraSecond, int[] ordinals)
        {
            _Initialize(table, ordinals, false, intraSecond);
        }

        public RowDictionary(DataTable table, int[] ordinals, bool includeDeletedRows)
        {
            _Initialize(table, ordinals, includeDeletedRows, false);
        }

        public RowDictionary(DataTable table, string[] columnNames)
        {
            // Column names are turned into ordinals once, here; the index keeps only the ordinals.
            int[] ordinals = DataSetUtils.GetOrdinals(table, columnNames);
            _Initialize(table, ordinals, false, false);
        }

        public RowDictionary(DataTable table, string[] columnNames, bool includeDeletedRows)
        {
            int[] ordinals = DataSetUtils.GetOrdinals(table, columnNames);
            _Initialize(table, ordinals, includeDeletedRows, false);
        }

        private void _Initialize(DataTable table, int[] ordinals, bool includeDeletedRows, bool intraSecond = false)
        {
            if (table == null)
            {
                throw new System.ArgumentNullException("table");
            }
            if (ordinals == null)
            {
                throw new System.ArgumentNullException("ordinals");
            }
            // An empty ordinals array is rejected, so every key is built from at least one column.
            if (ordinals.Length == 0)
            {
                throw new System.ArgumentOutOfRangeException("ordinals must have at least one column ordinal.");
            }

            _ordinals = ordinals;
            _table = table;
            _includeDeletedRows = includeDeletedRows;
            _intraSecond = intraSecond;

            // The initial capacity is the row count at construction time; it is only a hint for
            // the dictionary size.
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
            if (_includeDeletedRows || row.RowState != DataRowState.Deleted)
            {
                // The row version is chosen per row by DataSetUtils.GetRowVersion, and the key is
                // built from that version's values.
                DataRowVersion version = DataSetUtils.GetRowVersion(row);
                // Example: ordinals {0, 2} with values 5 and "x" give key "5|x". Rows with equal
                // values share one list.
                string key = MiscUtils.GetKey(row, version, _ordinals, _intraSecond);
                List<DataRow> rows;
                if (_lookup.TryGetValue(key, out rows) == false)
                {
                    rows = new List<DataRow>();
                    _lookup.Add(key, rows);
                }
                rows.Add(row);
            }
        }

        /// <summary>
        /// Removes the key and its whole list of rows, not one row.
        /// </summary>
        public bool Remove(string key)
        {
            return _lookup.Remove(key);
        }

        public ICollection<string> Keys
        {
            // Live view of the dictionary keys, so calling AddRow or Remove while enumerating it
            // makes the enumerator throw InvalidOperationException.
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
        /// Never returns null. A missing key gives a new empty list that is not stored, so adding
        /// to it does not change the dictionary.
        /// </summary>
        public List<DataRow> this[string key]
        {
            get { return _GetRows(key); }
        }

        private List<DataRow> _GetRows(string key)
        {
            List<DataRow> ret = null;
            if (_lookup.TryGetValue(key, out ret) == false)
            {
                ret = new List<DataRow>();
            }

            return ret;
        }

        public DataRow GetFirstRow(string key)
        {
            DataRow ret = null;
            List<DataRow> rows = _GetRows(key);
            if (rows.Count > 0)
            {
                ret = rows[0];
            }
            return ret;
        }

        public DataTable SourceTable
        {
            get { return _table; }
        }

        /// <summary>
        /// Unlike the indexer, a missing key returns false and sets rows to null.
        /// </summary>
        public bool TryGetValue(string key, out List<DataRow> rows)
        {
            return _lookup.TryGetValue(key, out rows);
        }
    }
}
