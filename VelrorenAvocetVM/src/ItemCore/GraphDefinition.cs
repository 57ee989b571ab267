/*
 * Describes a graph for XML and data contract serialization. It holds the graph type as a string
 * and the x column either as a numeric column or as a time series date column. The y columns are
 * split between GraphColumns and ExtGraphColumns by whether each one is an
 * ExtendedGraphColumnInfo. Nullable flags and the null style are exposed through string
 * properties, so they can be written as XML attributes and left out when unset. A lookup keyed by
 * column name covers both lists; it is rebuilt on demand and kept in step by the indexer and
 * RemoveColumn.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Diagnostics;

using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.ItemCore
{
    [Serializable]
    [DataContract]
    public class GraphDefinition
    {
        /// <summary>
        /// The name lookup over GraphColumns and ExtGraphColumns. _EnsureDictionaryResolved fills
        /// it with Add, so column names must be unique across both lists taken together.
        /// </summary>
        private readonly Dictionary<string, GraphColumnInfo> _columnInfoLookup = new Dictionary<string, GraphColumnInfo>();

        // CAN'T CHANGE DATA CONTRACT NAMES FOR TYPES SERIALIZED TO JSON AND/OR XML....

        [XmlAttribute("XColumnName")]
        [DataMember]
        public string XColumnNameForXml;

        /// <summary>
        /// Copies by serializing to a string with XUtils and reading the string back. The copy
        /// holds only what that round trip writes and reads.
        /// </summary>
        public static GraphDefinition DeepClone(GraphDefinition gd)
        {
            return XUtils.Deserialize<GraphDefinition>(XUtils.SerializeToString(gd));
        }

        /// <summary>
        /// Both column lists start empty, so the lookup and the loops over them find lists and not
        /// null.
        /// </summary>
        public GraphDefinition()
        {
            this.GraphColumns = new List<GraphColumnInfo>();
            this.ExtGraphColumns = new List<ExtendedGraphColumnInfo>();
        }

        // Note, this is used for Serialization/Deserialization XML/JSON.
        // Also, this is used in Avocet so do not make changes without checking.
        public GraphDefinition(GraphDefinition other)
        {
            // HighLightedLineSize, UnHighLightedLineSize and ViewModel are not copied and keep
            // their defaults in the new definition.
            this.GraphColumns = new List<GraphColumnInfo>();
            this.ExtGraphColumns = new List<ExtendedGraphColumnInfo>();

            this.GraphTypeStr = other.GraphTypeStr;
            // The field is copied directly, so a null style stays null. The time series info, the
            // numeric x column and each column go through their own Create or DeepClone helpers
            // instead of being assigned.
            this._nullStyle = other._nullStyle;
            this.TimeSeriesGraphInfo = TimeSeriesGraphInfo.Create(other.TimeSeriesGraphInfo);
            this.DateXColumnBound = other.DateXColumnBound;
            this.NumericXColumn = GraphColumnInfo.DeepClone(other.NumericXColumn);
            foreach (GraphColumnInfo gci in other.GraphColumns)
            {
                this.GraphColumns.Add(GraphColumnInfo.DeepClone(gci));
            }
            foreach (ExtendedGraphColumnInfo extgci in other.ExtGraphColumns)
            {
                this.ExtGraphColumns.Add(ExtendedGraphColumnInfo.Create(extgci));
            }
            this.Id = other.Id;
            this.IgnoreXAxisMinMaxUpdate = other.IgnoreXAxisMinMaxUpdate;
            this.XColumnNameForXml = other.XColumnNameForXml;
            this.IsUserDefault = other.IsUserDefault;
            this._name = other._name;
            this.NameResourceId = other.NameResourceId;
            this.IsTitleVisible = other.IsTitleVisible;
            this.SortDataPoints = other.SortDataPoints;
            this.IsErrorMarkersVisible = other.IsErrorMarkersVisible;
            // These three flags do not stay null in the copy: a missing HideDataPointTracker
            // becomes false, and a missing AdjustLayout or IsEnabled becomes true. The copy's
            // string properties therefore write them. SortDataPoints, IsTitleVisible and
            // IsErrorMarkersVisible keep null.
            this.HideDataPointTracker = other.HideDataPointTracker ?? false;
            this.AdjustLayout = other.AdjustLayout ?? true;
            this.IsEnabled = other.IsEnabled ?? true;
        }

        /// <summary>
        /// Clones the GraphDefinition
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public static GraphDefinition Create(GraphDefinition other)
        {
            // A null argument gives null, where the copy constructor would fail reading the other
            // definition's members.
            GraphDefinition gd = null;
            if (other !=null)
            {
                gd = new GraphDefinition(other);
            }
            return gd;
        }


        public GraphDefinition(string graphTypeStr)
        {
            this.GraphColumns = new List<GraphColumnInfo>();
            this.ExtGraphColumns = new List<ExtendedGraphColumnInfo>();
            this.GraphTypeStr = graphTypeStr;
        }

        /// <summary>
        /// Builds an XYSeries graph. Each y column that is an ExtendedGraphColumnInfo, or a
        /// subclass of it, goes to ExtGraphColumns; every other column goes to GraphColumns.
        /// </summary>
        public GraphDefinition(GraphColumnInfo xColumn, IEnumerable<GraphColumnInfo> yColumnInfos)
        {
            this.GraphColumns = new List<GraphColumnInfo>();
            this.ExtGraphColumns = new List<ExtendedGraphColumnInfo>();
            this.GraphTypeStr = "XYSeries";
            this.NumericXColumn = xColumn;
            foreach (GraphColumnInfo gci in yColumnInfos)
            {
                if (gci is ExtendedGraphColumnInfo)
                {
                    this.ExtGraphColumns.Add((gci as ExtendedGraphColumnInfo));
                    continue;
                }
                this.GraphColumns.Add(gci);
            }
        }

        /// <summary>
        /// Builds a TimeSeries graph whose x column is the given date column, and splits the
        /// columns as the XY constructor does. columnInfos must not be null.
        /// </summary>
        public GraphDefinition(string dateColumnName, string changeInterval, IEnumerable<GraphColumnInfo> columnInfos)
        {
            this.GraphColumns = new List<GraphColumnInfo>();
            this.ExtGraphColumns = new List<ExtendedGraphColumnInfo>();
            this.GraphTypeStr = "TimeSeries";
            this.TimeSeriesGraphInfo = new TimeSeriesGraphInfo(dateColumnName, changeInterval);
            foreach (GraphColumnInfo gci in columnInfos)
            {
                if (gci is ExtendedGraphColumnInfo)
                {
                    this.ExtGraphColumns.Add((gci as ExtendedGraphColumnInfo));
                    continue;
                }
                this.GraphColumns.Add(gci);
            }
        }

        /// <summary>
        /// Both overloads pass the columns through MiscUtils.ToSafeEnumerable. They then build a
        /// TimeSeries definition with no date column and no change interval set.
        /// </summary>
        public static GraphDefinition CreateTimeSeries(params GraphColumnInfo[] columnInfos)
        {
            return _CreateTimeSeries(MiscUtils.ToSafeEnumerable(columnInfos));
        }

        public static GraphDefinition CreateTimeSeries(IEnumerable<GraphColumnInfo> columnInfos)
        {
            return _CreateTimeSeries(MiscUtils.ToSafeEnumerable(columnInfos));
        }

        private static GraphDefinition _CreateTimeSeries(IEnumerable<GraphColumnInfo> columnInfos)
        {
            return new GraphDefinition(null, null, columnInfos);
        }

        /// <summary>
        /// Graph display properties
        /// </summary>
        ///
        [XmlIgnore]
        public double? HighLightedLineSize { get; set; }
        [XmlIgnore]
        public double? UnHighLightedLineSize { get; set; }

        /// <summary>
        /// Null means no style was chosen. NullStyleResolved reads null as AsZero, and
        /// NullStyleForXml converts the field to and from its enum string.
        /// </summary>
        private GraphNullStyle? _nullStyle;
        [XmlIgnore]
        public GraphNullStyle? NullStyle
        {
            [DebuggerStepThrough]
            get
            {
                return _nullStyle;
            }
            [DebuggerStepThrough]
            set
            {
                _nullStyle = value;
            }
        }
        [XmlIgnore]
        public GraphNullStyle NullStyleResolved
        {
            get
            {
                return _nullStyle ?? GraphNullStyle.AsZero;
            }
        }

        [XmlAttribute("NullStyle")]
        [DataMember]
        public string NullStyleForXml
        {
            get
            {
                // MiscUtils does the conversion between the enum and its string in both
                // directions.
                return MiscUtils.GetEnumString(_nullStyle);
            }
            set
            {
                _nullStyle = MiscUtils.GetEnumValue<GraphNullStyle>(value);
            }
        }

        /// <summary>
        /// Unlike the other constructors, this one tests whether a column's runtime type name is
        /// exactly ExtendedGraphColumnInfo. A subclass of that type therefore goes to GraphColumns
        /// here, and the indexer and RemoveColumn use the same test.
        /// </summary>
        public GraphDefinition(string dateColumnName, string changeInterval, GraphDefinition.GraphNullStyle nullStyle, IEnumerable<GraphColumnInfo> columnInfos)
        {
            this.GraphColumns = new List<GraphColumnInfo>();
            this.ExtGraphColumns = new List<ExtendedGraphColumnInfo>();
            this._nullStyle = nullStyle;
            this.GraphTypeStr = "TimeSeries";
            this.TimeSeriesGraphInfo = new TimeSeriesGraphInfo(dateColumnName, changeInterval);
            foreach (GraphColumnInfo gci in columnInfos)
            {
                if (gci.GetType().Name.Equals("ExtendedGraphColumnInfo"))
                {
                    this.ExtGraphColumns.Add((gci as ExtendedGraphColumnInfo));
                    continue;
                }
                this.GraphColumns.Add(gci);
            }
        }

        /// <summary>
        /// The graph type decides the x column. XY, vertical XY and category graphs use the numeric
        /// x column, and TimeSeries uses the date column; each gives an empty string when that
        /// column is missing. Any other type, null included, tries the stored XML name, then the
        /// numeric column, then the date column. The setter only writes the stored name, so for the
        /// named types the getter ignores what was set.
        /// </summary>
        [XmlIgnore]
        public string XColumnName
        {
            get
            {
                string xColumnName = string.Empty;
                switch (this.GraphTypeStr)
                {
                    case "XYSeries":
                    case "XYSeriesVertical":
                    case "CategorySeries":
                        xColumnName = this.NumericXColumn != null ? this.NumericXColumn.ColumnName : string.Empty;
                        break;
                    case "TimeSeries":
                            xColumnName = this.TimeSeriesGraphInfo != null ? this.TimeSeriesGraphInfo.DateColumnName : string.Empty;
                        break;
                    default:
                        // Unspecified
                        xColumnName = this.XColumnNameForXml;
                        if (string.IsNullOrEmpty(xColumnName) && this.NumericXColumn != null) xColumnName = this.NumericXColumn.ColumnName;
                        if (string.IsNullOrEmpty(xColumnName) && this.TimeSeriesGraphInfo != null) xColumnName = this.TimeSeriesGraphInfo.DateColumnName;
                        break;
                }
                return xColumnName;
            }
            set
            {
                this.XColumnNameForXml = value;
            }
        }

        /// <summary>
        /// Indexer for y columns by column name
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        [XmlIgnore]
        public GraphColumnInfo this[string columnName]
        {
            get
            {
                // A name that is not present gives null. A null columnName throws from the
                // dictionary.
                _EnsureDictionaryResolved();
                GraphColumnInfo gci;
                this._columnInfoLookup.TryGetValue(columnName, out gci);
                return gci;
            }
            set
            {
                // Setting null does nothing, and the index name is ignored because value's own
                // ColumnName is the key. A column already stored under that name is removed from
                // its list, so each name maps to one column. For example, setting an extended
                // column named Temp over a plain Temp moves it from GraphColumns to
                // ExtGraphColumns.
                if (value != null)
                {
                    _EnsureDictionaryResolved();
                    GraphColumnInfo oldInfo;
                    if (this._columnInfoLookup.TryGetValue(value.ColumnName, out oldInfo))
                    {
                       
                       // The old entry is removed from the list that matches its own type.
                       if (oldInfo.GetType().Name.Equals("ExtendedGraphColumnInfo"))
                       {
                            ExtGraphColumns.Remove(oldInfo as ExtendedGraphColumnInfo);
                        
                        }
                        else
                        {
                            GraphColumns.Remove(oldInfo);
                        }
                    }
                     if (value.GetType().Name.Equals("ExtendedGraphColumnInfo"))
                        {
                            this.ExtGraphColumns.Add((value as ExtendedGraphColumnInfo));
                        
                        }
                     else
                     {
                            this.GraphColumns.Add(value);
                     }


                    // This writes the lookup directly after both lists were changed, so the next
                    // count check sees the new totals.
                    this._columnInfoLookup[value.ColumnName] = value;
                }
            }
        }

        public bool ContainsColumn(string columnName)
        {
            _EnsureDictionaryResolved();
            return this._columnInfoLookup.ContainsKey(columnName);
        }

        /// <summary>
        /// Returns false when the name is not in the lookup. Otherwise the column is taken out of
        /// the list that matches its runtime type name and out of the lookup, and the result is
        /// whether the lookup removal succeeded.
        /// </summary>
        public bool RemoveColumn(string columnName)
        {
            bool removed = false;
            _EnsureDictionaryResolved();
            GraphColumnInfo gci;
            if (this._columnInfoLookup.TryGetValue(columnName, out gci))
            {

                if (gci.GetType().Name.Equals("ExtendedGraphColumnInfo"))
                {
                    this.ExtGraphColumns.Remove(gci as ExtendedGraphColumnInfo);

                }
                else
                {
                    this.GraphColumns.Remove(gci);
                }
                removed = this._columnInfoLookup.Remove(columnName);
            }

            return removed;
        }

        private void _EnsureDictionaryResolved()
        {
            // The lookup is rebuilt unless its count equals the count of each list. With columns
            // in both lists, for example 2 plain and 1 extended, the lookup holds 3, which differs
            // from both counts, so it is rebuilt on every call.
            if (this._columnInfoLookup.Count != this.GraphColumns.Count || this._columnInfoLookup.Count != this.ExtGraphColumns.Count)
            {
                this._columnInfoLookup.Clear();
                foreach (GraphColumnInfo info in this.GraphColumns)
                {
                    // Add throws ArgumentException when two columns share a name, within one list
                    // or across both.
                    this._columnInfoLookup.Add(info.ColumnName, info);
                }
                foreach (ExtendedGraphColumnInfo extInfo in this.ExtGraphColumns)
                {
                    this._columnInfoLookup.Add(extInfo.ColumnName, extInfo);
                }
            }
        }

        [XmlIgnore]
        public DateBound? DateXColumnBound { get; set; }

        [DataMember]
        public GraphColumnInfo NumericXColumn { get; set; }

        // the following properties needed usage in serialization scenarios.

        [XmlIgnore]
        [Obsolete]  // old & obsolete solution.
        public GraphType GraphType
        {
            get
            {
                // A missing or unknown type string reads as GraphType.Unspecified. The setter
                // stores the enum's string form, so this property and GraphTypeStr share
                // _graphTypeStr.
                GraphType? gt = MiscUtils.GetEnumValue<GraphType>(this._graphTypeStr);
                if (gt != null)
                {
                    return gt.Value;
                }
                else
                {
                    return GraphType.Unspecified;
                }
            }
            set
            {
                GraphType? gt = value;
                this._graphTypeStr = MiscUtils.GetEnumString(gt);
            }
        }

        string _graphTypeStr;

        /// <summary>
        /// Written under the name GraphType in both formats. XColumnName switches on this string.
        /// </summary>
        [DataMember(Name = "GraphType")]
        [XmlElement("GraphType")]
        public string GraphTypeStr
        {  // needed for serialization purposes, New GraphTypeStr  is backwards compatable with the obsolete GraphType
            get
            {
                return this._graphTypeStr;
            }
            set
            {
                this._graphTypeStr = value;
            }
        }

        [DataMember]
        public TimeSeriesGraphInfo TimeSeriesGraphInfo { get; set; }

        [DataMember]
        public bool IgnoreXAxisMinMaxUpdate { get; set; }

        /// <summary>
        /// Assigning a new list leaves the name lookup stale until the count check in
        /// _EnsureDictionaryResolved sees a difference.
        /// </summary>
        [DataMember]
        public List<GraphColumnInfo> GraphColumns { get; set; }
        [DataMember]
        public List<ExtendedGraphColumnInfo> ExtGraphColumns { get; set; }

        [XmlAttribute]
        [DataMember]
        public string Id { get; set; }

        [XmlIgnore]
        public bool? SortDataPoints { get; set; }
        [XmlAttribute("SortDataPoints")]
        [DataMember]
        public string SortDataPointsString
        {
            get
            {
                // Null when SortDataPoints is unset, which keeps the attribute out of XML. A set
                // value is written by bool.ToString as True or False and read back through
                // TypeConvertUtils.ToNullableBool. The AdjustLayout, IsEnabled,
                // HideDataPointTracker, IsTitleVisible and IsErrorMarkersVisible strings follow
                // the same pattern.
                string value = null;

                if (this.SortDataPoints != null)
                {
                    value = this.SortDataPoints.Value.ToString();
                }
                return value;
            }
            set
            {
                this.SortDataPoints = TypeConvertUtils.ToNullableBool(value);
            }
        }

        [XmlIgnore]
        public bool? AdjustLayout { get; set; }
        [XmlAttribute("AdjustLayout")]
        [DataMember]
        public string AdjustLayoutString
        {
            get
            {
                string stringValue = null;

                if (this.AdjustLayout != null)
                {
                    stringValue = this.AdjustLayout.Value.ToString();
                }
                return stringValue;
            }
            set
            {
                this.AdjustLayout = TypeConvertUtils.ToNullableBool(value);
            }
        }

        [XmlIgnore]
        public bool? IsEnabled { get; set; }
        [XmlAttribute("IsEnabled")]
        [DataMember]
        public string IsEnabledString
        {
            get
            {
                string stringValue = null;

                if (this.IsEnabled != null)
                {
                    stringValue = this.IsEnabled.Value.ToString();
                }
                return stringValue;
            }
            set
            {
                this.IsEnabled = TypeConvertUtils.ToNullableBool(value);
            }
        }

        [XmlIgnore]
        public bool? HideDataPointTracker { get; set; }
        [XmlAttribute("HideDataPointTracker")]
        [DataMember]
        public string HideDataPointTrackerString
        {
            get
            {
                string ht = null;

                if (this.HideDataPointTracker != null)
                {
                    ht = this.HideDataPointTracker.Value.ToString();
                }
                return ht;
            }
            set
            {
                this.HideDataPointTracker = TypeConvertUtils.ToNullableBool(value);
            }
        }

        [XmlIgnore]
        public bool? IsTitleVisible { get; set; }

        [XmlAttribute("IsTitleVisible")]
        [DataMember]
        public string IsTitleVisibleString
        {
            get
            {
                string itv = null;

                if (this.IsTitleVisible != null)
                {
                    itv = this.IsTitleVisible.Value.ToString();
                }
                return itv;
            }
            set
            {
                this.IsTitleVisible = TypeConvertUtils.ToNullableBool(value);
            }
        }


        [XmlIgnore]
        public bool? IsErrorMarkersVisible { get; set; }

        [XmlAttribute("IsErrorMarkersVisible")]
        [DataMember]
        public string IsErrorMarkersVisibleString
        {
            get
            {
                string stringValue = null;

                if (this.IsErrorMarkersVisible != null)
                {
                    stringValue = this.IsErrorMarkersVisible.Value.ToString();
                }
                return stringValue;
            }
            set
            {
                this.IsErrorMarkersVisible = TypeConvertUtils.ToNullableBool(value);
            }
        }


        private bool _isUserDefault;

        [XmlIgnore]
        public bool IsUserDefault
        {
            get
            {
                return this._isUserDefault;
            }
            set
            {
                this._isUserDefault = value;
            }
        }

        /// <summary>
        /// IsUserDefault is a plain bool, so its string is always written. Convert.ToBoolean reads
        /// a null string as false and throws FormatException for text other than true or false, in
        /// any letter case.
        /// </summary>
        [XmlAttribute("IsUserDefault")]
        [DataMember]
        public string IsUserDefaultString
        {
            get
            {
                return this._isUserDefault.ToString();
            }
            set
            {
                this._isUserDefault = Convert.ToBoolean(value);
            }
        }

        private string _name;
        [XmlAttribute]
        [DataMember]
        public string Name
        {
            [DebuggerStepThrough]
            get
            {
                // When NameResourceId is set, the name comes from ResMgr, with the stored name
                // passed along. Serializers read this getter, so they write the resolved text,
                // while the copy constructor copies _name itself.
                string result = this._name;
                if (!string.IsNullOrEmpty(this.NameResourceId))
                {
                    result = ResMgr.GetString(this.NameResourceId, this._name);
                }
                return result;
            }
            set
            {
                this._name = value;
            }
        }

        [DataMember]
        [XmlAttribute]
        public string NameResourceId { get; set; }

        /// <summary>
        /// Neither serializer writes it, and the copy constructor does not copy it.
        /// </summary>
        [XmlIgnore]
        // This is a backdoor field to help in the design 
        // of the its wayward cousin of Silverlight.
        public object ViewModel { get; set; }

        #region Nested types

        [Serializable]
        public enum GraphNullStyle
        {
            /// <summary>
            /// NullStyleResolved returns AsZero when no style is set.
            /// </summary>
            AsZero,
            DoNotPlot,
            Interpolate,
        }

        #endregion
    }
}
