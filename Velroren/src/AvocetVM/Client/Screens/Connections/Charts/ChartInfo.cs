/*
 * Keeps per-series time-series rows for charts fed from DataTables, and creates a graph definition
 * the first time each series appears. UpdateChart scans a table into per-key row lists with
 * GetGridRows. Then, under a lock on the shared chart dictionary, it either creates a ChartInfo
 * and asks the callback for one chart per key, or merges the rows into the existing ChartInfo and
 * adds charts only for new keys. A chart marked Terminated is removed at its next update instead
 * of being fed. Default column styles are cached per key and unit of measure within each
 * ChartInfo.
 */
#region Using Directives
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Velroren.AvocetVM.Client.Utilities;
using Velroren.AvocetVM.Framework;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Portable;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.Utilities;
#endregion

namespace Velroren.AvocetVM.Client.Screens.Connections.Charts
{
    public class ChartInfo
    {
        /// <summary>
        /// Index for the next random color. It increases each time a new default column style is
        /// created, so the series of one chart get successive color indices.
        /// </summary>
        internal int ColorIndex;
        /// <summary>
        /// Rows per series key. Each RowsCollection is the same object handed to the chart
        /// callback, so later merges change the rows that object already holds.
        /// </summary>
        internal readonly Dictionary<string, RowsCollection> RowsDict;
        /// <summary>
        /// Column styles keyed first by series key, then by unit, with a null unit stored as an
        /// empty string.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, GraphColumnInfo>> _columnsCache = new Dictionary<string, Dictionary<string, GraphColumnInfo>>();
        /// <summary>
        /// Once this is set, the next UpdateChart for this id removes the entry from the dictionary
        /// and returns without adding rows or calling back.
        /// </summary>
        public bool Terminated;

        /// <summary>
        /// Each list is sorted by date inside RowsCollection. Keys are taken as they are.
        /// </summary>
        internal ChartInfo(Dictionary<string, List<GridRowViewModel>> gridRows)
        {
            RowsDict = new Dictionary<string, RowsCollection>(gridRows.Count);
            foreach (var kvPair in gridRows)
            {
                RowsDict.Add(kvPair.Key, new RowsCollection(kvPair.Value));
            }
        }

        /// <summary>
        /// On a cache hit this returns an XmlClone of the stored style. On a miss it creates a
        /// Value1 line column on a linear left scale with the next color, clears ScaleAlign, stores
        /// it, and returns that same stored instance.
        /// </summary>
        private GraphColumnInfo GetColumnCached(string key, string uom)
        {
            if (uom == null) uom = string.Empty;
            Dictionary<string, GraphColumnInfo> keyCache;
            if (!_columnsCache.TryGetValue(key, out keyCache))
            {
                _columnsCache[key] = keyCache = new Dictionary<string, GraphColumnInfo>();
            }
            GraphColumnInfo resultColumn;
            if (keyCache.TryGetValue(uom, out resultColumn))
            {
                resultColumn = resultColumn.XmlClone(true);
            }
            else
            {
                keyCache[uom] = resultColumn = new GraphColumnInfo("Value1"
                                                                   , key
                                                                   , uom
                                                                   , ColorUtil.GetRandomColor(ColorIndex++)
                                                                   , GraphScaleType.Linear
                                                                   , GraphScaleAlign.Left
                                                                   , GraphPlotType.Line
                                                                ) {ScaleAlign = null};
            }
            return resultColumn;
        }

        /// <summary>
        /// The unit comes from uoms and falls back to X when the map or the key is missing. A
        /// column from columnLookup is cloned and retargeted: Value1 data, the key as display name,
        /// the unit as axis. Without one, the cached default style is used. The definition plots
        /// that column against Date as a time series with date-time formatting.
        /// </summary>
        internal GraphDefinition CreateGraphDef(string key, Dictionary<string, string> uoms, Func<string, GraphColumnInfo> columnLookup)
        {
            string uom;
            if (uoms == null || !uoms.TryGetValue(key, out uom)) uom = "X";
            GraphColumnInfo column = null;
            if (columnLookup != null)
            {
                column = columnLookup(key);
            }
            if (column == null)
            {
                column = GetColumnCached(key, uom);
            }
            else
            {
                column = column.XmlClone(true);
                column.DisplayName = key;
                column.ColumnName = "Value1";
                column.AxisName = uom;
            }
            return new GraphDefinition("Date", null, new[] {column}) {GraphTypeStr = "TimeSeries", TimeSeriesGraphInfo = {DateFormat = LogicalDateFormat.DateTime}};
        }

        /// <summary>
        /// Existing keys merge the new rows into their collection, and new keys get a collection
        /// and a chart through the callback. For example, with A stored and A and B incoming, A's
        /// rows are merged and one chart is created for B.
        /// </summary>
        internal void AddDict(Dictionary<string, List<GridRowViewModel>> gridRows
                              , Dictionary<string, string> uoms
                              , Action<string, IEnumerable, GraphDefinition> createChartCallback
                              , Func<string, GraphColumnInfo> columnLookup)
        {
            foreach (var kvPair in gridRows)
            {
                RowsCollection rowsCollection;
                if (RowsDict.TryGetValue(kvPair.Key, out rowsCollection))
                {
                    rowsCollection.AddArray(kvPair.Value);
                }
                else
                {
                    RowsDict.Add(kvPair.Key, new RowsCollection(kvPair.Value));
                    var graphDef = CreateGraphDef(kvPair.Key, uoms, columnLookup);
                    createChartCallback(kvPair.Key, RowsDict[kvPair.Key], graphDef);
                }
            }
        }

        /// <summary>
        /// Latest timestamp across all series. With no series it returns ten years before now. An
        /// empty series contributes one day before now through RowsCollection.MaxDate.
        /// </summary>
        internal DateTime MaxDate
        {
            get
            {
                if (RowsDict.Count > 0)
                {
                return RowsDict.Values.Select(rows => rows.MaxDate).Max();
            }
                else
                {
                    return DateTime.Now.AddYears(-10);
                }
            }
        }

        /// <summary>
        /// Length of the longest series, or 0 when there are no series.
        /// </summary>
        internal int Count
        {
            get
            {
                if (RowsDict.Count > 0)
                {
                    return RowsDict.Values.Select(rows => rows.Count).Max();
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Calls repeatCallback with the newest date when any value column is marked DataAccess. It
        /// is not called when a terminated chart is removed. If the table yields no values for an
        /// existing chart, the chart's own MaxDate is passed instead of DateTime.MinValue.
        /// </summary>
        private static void UpdateChart(DataTable table
                                        , string uniqueId
                                        , Dictionary<string, ChartInfo> charts
                                        , Action clearChartCallback
                                        , Action<string, IEnumerable, GraphDefinition> createChartCallback
                                        , Action<DateTime> repeatCallback
                                        , Func<string, string[]> keyLookup
                                        , Func<string, GraphColumnInfo> columnLookup)
        {
            bool needRepeat = false;
            // Column 0 holds the date, so only value columns are checked for the mark. Exceptions
            // while reading a column's properties are swallowed, and that column counts as
            // unmarked.
            for (var i = 1; i < table.Columns.Count; ++i)
            {
                try
                {
                    if (((table.Columns[i].ExtendedProperties != null)) 
                        && ((table.Columns[i].ExtendedProperties).ContainsKey("DataAccessType") 
                        && ("DataAccess".Equals((table.Columns[i].ExtendedProperties)["DataAccessType"]))))
                    {
                        needRepeat = true;
                        break;
                    }
                }
                catch
                {
                }
            }
            DateTime maxDate;
            Dictionary<string, string> uoms;
            var gridRows = GetGridRows(table, out maxDate, out uoms, keyLookup);
            // Locks the dictionary's SyncRoot so that concurrent updates of the same dictionary
            // cannot interleave lookup, creation and removal.
            lock (((ICollection)charts).SyncRoot)
            {
                ChartInfo chart;
                if (charts.TryGetValue(uniqueId, out chart))
                {
                    if (chart.Terminated)
                    {
                        charts.Remove(uniqueId);
                        return;
                    }
                    else if (gridRows.Count > 0)
                    {
                        chart.AddDict(gridRows, uoms, createChartCallback, columnLookup);
                    }
                    else
                    {
                        maxDate = chart.MaxDate;
                    }
                }
                else
                {
                    // A new chart clears the display once, then creates one chart for each key
                    // that has values in this first table.
                    charts[uniqueId] = chart = new ChartInfo(gridRows);
                    clearChartCallback();
                    foreach (var gridRowKV in gridRows)
                    {
                        var graphDef = chart.CreateGraphDef(gridRowKV.Key, uoms, columnLookup);
                        createChartCallback(gridRowKV.Key, chart.RowsDict[gridRowKV.Key], graphDef);
                    }
                }
            }
            if (needRepeat && repeatCallback != null)
            {
                repeatCallback(maxDate);
            }
        }

        /// <summary>
        /// Column 0 of every row must hold a DateTime, because the cast throws otherwise. Columns 1
        /// and later are value series. When keyLookup is given, it maps a column name to a key and
        /// a unit, so several columns can share one key, and the first unit seen for a key wins.
        /// Cells that are null, DBNull or not parseable as a float are skipped, so a key with no
        /// values never appears. For example, a row dated t with cells "2.5" and DBNull adds one
        /// row (t, 2.5) under the first column's key only.
        /// </summary>
        private static Dictionary<string, List<GridRowViewModel>> GetGridRows(DataTable table, out DateTime maxDate, out Dictionary<string, string> uoms, Func<string, string[]> keyLookup)
        {
            var result = new Dictionary<string, List<GridRowViewModel>>(table.Columns.Count);
            maxDate = DateTime.MinValue;
            uoms = new Dictionary<string, string>();
            for (var i = 0; i < table.Rows.Count; ++i)
            {
                var rowDate = (DateTime)table.Rows[i][0];
                if (maxDate < rowDate)
                {
                    maxDate = rowDate;
                }
                for (var j = 1; j < table.Columns.Count; ++j)
                {
                    var keyName = table.Columns[j].ColumnName;
                    string key = keyName;
                    if (keyLookup != null)
                    {
                        var names = keyLookup(key);
                        key = names[0];
                        if (!uoms.ContainsKey(key))
                        {
                            uoms.Add(key, names[1]);
                        }
                    }
                    float? value = null;
                    try
                    {
                        var valueObj = table.Rows[i][keyName];
                        float floatValue;
                        if ((valueObj != null) 
                            && (!(valueObj is DBNull)) 
                            && (float.TryParse(valueObj.ToString(), out floatValue)))
                        {
                            value = floatValue;
                        }
                    }
                    catch
                    {
                    }
                    if (value != null)
                    {
                        List<GridRowViewModel> rows;
                        if (!result.TryGetValue(key, out rows))
                        {
                            result[key] = rows = new List<GridRowViewModel>(table.Rows.Count);
                        }
                        rows.Add(new GridRowViewModel(rowDate) {Value1 = value});
                    }
                }
            }
            return result;
        }
    }
}
