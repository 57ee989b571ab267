/*
 * Indexes a DataTable's rows by a composite key built from chosen columns, keeping each key's rows
 * in a SortedList ordered by start date, so repeated date lookups don't rescan the table.
 * Construction records the key ordinals, the start and end date ordinals and two SQLOperator
 * values. It then loads every non-deleted row and picks one of four comparison delegates from the
 * operator pair. Evaluate applies that delegate to each row under a key, while SearchActive
 * binary-searches start dates for a single moment. Rows added to the table later are indexed only
 * through AddRow or Reinitialize.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Velroren.AvocetVM.Data;

namespace Velroren.AvocetVM.Utilities
{
    /// <summary>
    /// Serves the purpose of avoiding repeated opening of MemberTables or TransactionSheetUOMTables
    /// Since in this strtucture the only access is with columnname as the key, we might not need much functions for sorting and all. 
    /// Advantage comes only in case of repeated checking of the columns, since the columns need to be extracted only once
    /// </summary>
    
    public class ItemDateRangeRowDictionary
    {
        /// <summary>
        /// Carries the query handed to the comparison delegates; the delegates read only its
        /// StartDate and EndDate.
        /// </summary>
        public class RowData
        {
            public string Key { get; set; }
            public DateTime StartDate { get; set; }
            public DateTime EndDate { get; set; }
            public int[] Ordinals { get; set; }
            public int StartDateOrd { get; set; }
            public int EndDateOrd { get; set; }
        }

        public DataTable Table { get; set; }
        public int[] Ordinals { get; set; }
        public int StartDateOrd { get; set; }
        public int EndDateOrd { get; set; }
        public SQLOperator StartSQLCompare { get; set; }
        public SQLOperator EndSQLCompare { get; set; }

        /// <summary>
        /// One instance is overwritten by every Evaluate call, so concurrent Evaluate calls on the
        /// same object share it.
        /// </summary>
        private RowData rowData = new RowData();

        /// <summary>
        /// Set once in _Initialize and used by every Evaluate call; the parameterless constructor
        /// leaves it unset.
        /// </summary>
        private Func<RowData, RowInfo, bool> expToExec;

        // as in sql ri.StartDate >= rd.StartDate and ri.EndDate < rd.EndDate
        private Func<RowData, RowInfo, bool> expLessThanOrEqualAndGreaterThanOnStartDate =
           (rd, ri) => rd.StartDate <= ri.StartDate && rd.EndDate > ri.EndDate;

        // as in sql ri.StartDate < rd.StartDate and ri.EndDate >= rd.EndDate
        private Func<RowData, RowInfo, bool> expLessThanAndGreaterThanOrEqual =
            (rd, ri) => ri.StartDate < rd.StartDate && ri.EndDate >= rd.EndDate;
        // as in sql ri.StartDate < rd.EndDate and ri.EndDate > rd.StartDate
        private Func<RowData, RowInfo, bool> expLessThanAndGreaterThan =
            (rd, ri) => ri.StartDate < rd.EndDate && ri.EndDate > rd.StartDate;

        // as in sql ri.StartDate < rd.EndDate and ri.EndDate >= rd.StartDate
        private Func<RowData, RowInfo, bool> expLessThanOrEqualAndLessThanOrEqual =
            (rd, ri) => ri.StartDate < rd.EndDate && ri.EndDate >= rd.StartDate;

        /// <summary>
        /// Maps each composite key to its rows sorted by start date; a key appears only after a row
        /// carrying it has been added.
        /// </summary>
        private Dictionary<string, SortedList<DateTime, RowInfo>> _dict = new Dictionary<string, SortedList<DateTime, RowInfo>>();

        //Constructors
        public ItemDateRangeRowDictionary()
        {
        }

        public ItemDateRangeRowDictionary(DataTable table, string[] columnNames, string startDateColName, string endDateColName, SQLOperator startSQLCompare, SQLOperator endSQLCompare)
        {
            int[] ordinals = DataSetUtils.GetOrdinals(table, columnNames);
            _Initialize(table, ordinals, table.Columns[startDateColName].Ordinal, table.Columns[endDateColName].Ordinal, startSQLCompare, endSQLCompare);
        }

        public ItemDateRangeRowDictionary(DataTable table, int[] ordinals, int startDateCol, int endDateCol, SQLOperator startSQLCompare, SQLOperator endSQLCompare)
        {
            _Initialize(table, ordinals, startDateCol, endDateCol, startSQLCompare, endSQLCompare);
        }

        void _Initialize(DataTable table, int[] ordinals, int startDateOrd, int endDateOrd, SQLOperator startSQLCompare, SQLOperator endSQLCompare)
        {
            Table = table;
            Ordinals = ordinals;
            StartDateOrd = startDateOrd;
            EndDateOrd = endDateOrd;
            StartSQLCompare = startSQLCompare;
            EndSQLCompare = endSQLCompare;
            _Initialize();
        }

        void _Initialize()
        {
            // Reinitialize replaces _dict before this runs. Without that, rows already indexed
            // would be added again and SortedList.Add would throw on their repeated start dates.
            foreach (DataRow row in Table.Rows)
            {
                _AddRow(row);
            }

            // Set method for evaluate
            if (StartSQLCompare == SQLOperator.LessThanOrEqual && EndSQLCompare == SQLOperator.GreaterThan && StartDateOrd == EndDateOrd)
            {
                // Accepted only when the start and end ordinals are the same column, so each row
                // has a single date. A row matches when startDate <= its date < endDate. For
                // example, with a query from 1 March to 1 April, a row dated 10 March matches but
                // one dated 1 April does not.
                expToExec = expLessThanOrEqualAndGreaterThanOnStartDate;
            }
            else if (StartSQLCompare == SQLOperator.LessThan && EndSQLCompare == SQLOperator.GreaterThanOrEqual)
            {
                expToExec = expLessThanAndGreaterThanOrEqual;
            }
            else if (StartSQLCompare == SQLOperator.LessThan && EndSQLCompare == SQLOperator.GreaterThan)
            {
                // This is an overlap test. A row spanning 1 to 31 January matches a query from 15
                // January to 1 March, because 1 Jan < 1 Mar and 31 Jan > 15 Jan. A row that only
                // touches the query at an end point does not match.
                expToExec = expLessThanAndGreaterThan;
            }
            else if (StartSQLCompare == SQLOperator.LessThanOrEqual && EndSQLCompare == SQLOperator.LessThanOrEqual)
            {
                // The end comparison is >= here, so a row ending exactly on the query's start date
                // still matches.
                expToExec = expLessThanOrEqualAndLessThanOrEqual;
            }
            else
            {
                // Any other pair is rejected while the object is built, including LessThanOrEqual
                // with GreaterThan over two distinct date columns.
                throw new Exception("Unhandled comparison combination");
            }
        }

        public void Reinitialize()
        {
            // Re-reading Table from an empty dictionary picks up rows added directly to the table
            // and drops rows deleted since the last build.
            _dict = new Dictionary<string, SortedList<DateTime, RowInfo>>();
            _Initialize();
        }

        public System.Data.DataRow NewRow()
        {
            DataRow row = null;
            if (Table != null)
            {
                // The row goes into Table but not into the index. After its key and date columns
                // are filled, pass it to AddRow, or lookups won't see it until Reinitialize.
                // Returns null when no table was set.
                row = Table.NewRow();
                Table.Rows.Add(row);
            }
            return row;
        }

        public RowInfo AddRow(DataRow row)
        {
            return _AddRow(row);
        }

        RowInfo _AddRow(DataRow row)
        {
            RowInfo rtnValue = null;
            // Deleted rows, and rows whose key comes back null or empty, are skipped and give a
            // null result.
            if (row.RowState != System.Data.DataRowState.Deleted)
            {
                string key = MiscUtils.GetKey(row, Ordinals);
                if (!string.IsNullOrEmpty(key))
                {
                    SortedList<DateTime, RowInfo> list = null;
                    if (!_dict.TryGetValue(key, out list))
                    {
                        list = new SortedList<DateTime, RowInfo>();
                        _dict.Add(key, list);
                    }
                    // Both date cells are cast straight to DateTime, so a DBNull start or end date
                    // throws.
                    rtnValue = new RowInfo() { StartDate = (DateTime)row[StartDateOrd], EndDate = (DateTime)row[EndDateOrd], Row = row };
                    // The start date is the sort key, so a second row with the same key and start
                    // date makes SortedList.Add throw.
                    list.Add((DateTime)row[StartDateOrd], rtnValue);
                }
            }

            return rtnValue;
        }

        public bool Remove(string key, DateTime atTime)
        {
            // For an unknown key, _SortedValues supplies an empty list, so the result is false.
            // Only the index entry goes; the DataRow stays in Table.
            SortedList<DateTime, RowInfo> list = _SortedValues(key);
            return list.Remove(atTime);
        }

        public bool ContainsKey(string key, DateTime atTime)
        {
            SortedList<DateTime, RowInfo> list = _SortedValues(key);
            return list.ContainsKey(atTime);
        }

        public RowInfo this[string key, DateTime atTime]
        {
            get
            {
                return GetRow(key, atTime);
            }
        }

        public RowInfo GetRow(string key, DateTime atTime)
        {
            SortedList<DateTime, RowInfo> list = _SortedValues(key);
            // Needs an exact start-date match, unlike SearchActive; an unknown key or a missing
            // date gives null.
            if (list.ContainsKey(atTime))
                return _SortedValues(key)[atTime];
            return null;
        }

        public IList<RowInfo> Evaluate(string key, DateTime startDate, DateTime endDate)
        {
            // An unknown key gives an empty list. Otherwise every row under the key is tested, and
            // matches come back in start-date order.
            List<RowInfo> matchingRows = new List<RowInfo>();

            rowData.Key = key; 
            rowData.StartDate = startDate;
            rowData.EndDate = endDate;
            rowData.Ordinals = Ordinals;
            rowData.StartDateOrd = StartDateOrd;
            rowData.EndDateOrd = EndDateOrd;
            SortedList<DateTime, RowInfo> list = null;
            if (_dict.TryGetValue(key, out list))
            {
                foreach (KeyValuePair<DateTime, RowInfo> pair in list)
                {
                    if (expToExec(rowData, pair.Value))
                        matchingRows.Add(pair.Value);
                }
            }

            return matchingRows;
        }

        /// <summary>
        /// The fuction can be optimized to avoid multiple gets, but this is more generic
        /// </summary>
        /// <param name="key">Key - has to have the same length as Ordinals</param>
        /// <param name="when">DateTime that shold match StartDate - EndDate</param>
        /// <returns>The row active at the given time, or null</returns>
        public RowInfo SearchActive(string key, DateTime when)
        {
            RowInfo match = null;

            SortedList<DateTime, RowInfo> list = null;
            if (_dict.TryGetValue(key, out list))
            {
                int index = -1;
                var keyArr = new DateTime[list.Keys.Count];
                list.Keys.CopyTo(keyArr, 0);
                if (keyArr != null && keyArr.Length > 0)
                {
                    // BinarySearch returns the index of an exact match, or the complement of the
                    // first larger start. A miss becomes the latest start before when. With starts
                    // of 1 Jan, 1 Feb and 1 Mar, a when of 15 Feb returns ~2, which gives index 1,
                    // the 1 Feb row. A time after every start gives the last row, and one before
                    // every start gives -1 and no match. EndDate is never checked.
                    index = Array.BinarySearch(keyArr, when);
                    if (index < 0 && ~index == keyArr.Length)
                    {
                        index = keyArr.Length - 1;
                    }
                    else if(index < 0)
                    {
                        index = ~index - 1;
                    }
                }
                if (index >= 0 && index < keyArr.Length)
                {
                    match = list[keyArr[index]];
                }
            }

            return match;
        }

        public IList<DateTime> Keys(string key)
        {
            IList<DateTime> rtn = new List<DateTime>();
            SortedList<DateTime, RowInfo> list = null;
            if (_dict.TryGetValue(key, out list))
            {
                // Returns a copy of the start dates, so changing the result leaves the index
                // alone.
                var keyArr = new DateTime[list.Keys.Count];
                list.Keys.CopyTo(keyArr, 0);
                rtn = new List<DateTime>(keyArr);
            }
            return rtn;
        }

        public IList<RowInfo> Values(string key)
        {
            IList<RowInfo> rtn = new List<RowInfo>();
            SortedList<DateTime, RowInfo> list = null;
            if (_dict.TryGetValue(key, out list))
            {
                // Unlike Keys, this hands back the sorted list's own Values collection, in
                // start-date order.
                rtn = list.Values;
            }
            return rtn;
        }

        // Utility functions
        private SortedList<DateTime, RowInfo> _SortedValues(string key)
        {
            SortedList<DateTime, RowInfo> list = null;
            if (!_dict.TryGetValue(key, out list))
            {
                // The empty list is not stored in _dict, so reading an unknown key never creates
                // an entry.
                list = new SortedList<DateTime, RowInfo>();
            }
            return list;
        }
    }
}
