using System;
using System.Collections.Generic;
using System.Data;

namespace Velroren.AvocetVM.Utilities
{
    /// <summary>
    /// A read only Dictionary, that maps one row into intervals in as of dates
    /// </summary>
    public class DatedRowDictionary
    {
        #region Private Fields

        private int _startOrdinal;
        private int _endOrdinal;
        private SortedList<DateBound, DataRow> _lookup = new SortedList<DateBound, DataRow>();

        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// Initializes a new empty instance of the <see cref="DatedRowDictionary"/> class.
        /// </summary>
        public DatedRowDictionary() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DatedRowDictionary" /> class.
        /// </summary>
        /// <param name="startOrdinal">Start ordinal position of the column</param>
        /// <param name="endOrdinal">End ordinal position of the column</param>
        public DatedRowDictionary(int startOrdinal, int endOrdinal)
        {
            _Initialize(null, startOrdinal, endOrdinal);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DatedRowDictionary" /> class.
        /// </summary>
        /// <param name="table">Source table</param>
        /// <param name="startOrdinal">Start ordinal position of the column</param>
        /// <param name="endOrdinal">End ordinal position of the column</param>
        public DatedRowDictionary(DataTable table, int startOrdinal, int endOrdinal)
        {
            if (table == null)
            {
                throw new ArgumentNullException("table");
            }

            _Initialize(table, startOrdinal, endOrdinal);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DatedRowDictionary" /> class.
        /// </summary>
        /// <param name="table">Source table</param>
        /// <param name="startColumnName">The start Column Name</param>
        /// <param name="endColumnName">The end Column Name</param>
        public DatedRowDictionary(DataTable table, string startColumnName, string endColumnName)
        {
            if (table == null)
            {
                throw new ArgumentNullException("table");
            }

            int startOrdinal = table.Columns[startColumnName].Ordinal;
            int endOrdinal = table.Columns[endColumnName].Ordinal;

            _Initialize(table, startOrdinal, endOrdinal);
        }

        #endregion Constructors

        #region Public Methods

        public void Initialize(DataTable table, int startOrdinal, int endOrdinal)
        {
            if (table == null)
            {
                throw new ArgumentNullException("table");
            }

            _Initialize(table, startOrdinal, endOrdinal);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Ordinals of -1 are rejected; any other out-of-range ordinal only fails when a row is
        /// read.
        /// </summary>
        private void _Initialize(DataTable table, int startOrdinal, int endOrdinal)
        {
            if (startOrdinal == -1 || endOrdinal == -1)
            {
                throw new ArgumentOutOfRangeException("Both start and end ordinals should be valid.");
            }

            _startOrdinal = startOrdinal;
            _endOrdinal = endOrdinal;
            
            if (table != null)
            {
                // Replaces any earlier lookup, so calling Initialize again drops the rows added
                // before.
                _lookup = new SortedList<DateBound, DataRow>(table.Rows.Count, DateBound.GetComparer());

                foreach (DataRow row in table.Rows)
                {
                    _AddRow(row);
                }
            }
            else
            {
                _lookup = new SortedList<DateBound, DataRow>(DateBound.GetComparer());
            }
        }

        public void AddRow(DataRow row)
        {
            _AddRow(row);
        }

        private void _AddRow(DataRow row)
        {
            // Deleted rows are skipped because reading their values throws.
            if (row.RowState == DataRowState.Deleted)
            {
                return;
            }

            // Both date columns must hold DateTime; DBNull throws an InvalidCastException here.
            DateTime start = (DateTime)row[_startOrdinal];
            DateTime end = (DateTime)row[_endOrdinal];
            DateBound bound = new DateBound(start, end);

            // A second row with an equal interval key throws, as SortedList does not allow
            // duplicate keys.
            _lookup.Add(bound, row);
        }

        #endregion Private Methods

        #region Public Properties

        /// <summary>
        /// Returns null when no interval covers the date.
        /// </summary>
        public DataRow this[DateTime asOfDate]
        {
            get
            {
                DataRow result = null;

                DateBound key;
                if (_binarySearchHelper(_lookup.Keys, asOfDate, out key))
                {
                    _lookup.TryGetValue(key, out result);
                }

                return result;
            }
        }

        public bool Exists(DateTime asOfDate)
        {
            DateBound bound;
            return _binarySearchHelper(_lookup.Keys, asOfDate, out bound);
        }

        /// <summary>
        /// Binary search assumes the sorted intervals do not overlap; with overlaps a covering
        /// interval can be missed. Example: [1 Jan, 1 Feb) holds 15 Jan but not 1 Feb.
        /// </summary>
        private bool _binarySearchHelper(IList<DateBound> dates, DateTime findDate, out DateBound foundValue)
        {
            foundValue = default(DateBound);
            bool result = false;
            int start = 0;
            int end = dates.Count - 1;

            while (start <= end)
            {
                int mid = (end + start) / 2;
                DateBound dateItem = dates[mid];
                
                if (dateItem.Start <= findDate && dateItem.End > findDate)
                {
                    foundValue = dateItem;
                    result = true;
                    break;
                }
                else if (findDate < dateItem.Start)
                {
                    end = mid - 1;
                }
                else if (findDate >= dateItem.End)
                {
                    start = mid + 1;
                }
            }

            return result;
        }

        #endregion Public Properties
    }
}
