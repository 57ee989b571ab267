using System.Xml.Linq;
using System.Xml.Serialization;
using Velroren.AvocetVM.Calculation;
using Velroren.AvocetVM.Portable.Media;
using Velroren.AvocetVM.Utilities;
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;

 

namespace Velroren.AvocetVM.ItemCore
{
    ///--------------------------------------------------------------------
    /// <summary>
    ///  Represents information about a column that should be plotted 
    ///  in a graph 
    /// </summary>
    ///--------------------------------------------------------------------
    [Serializable]
    [DataContract]
    public class GraphColumnInfo : IXmlCloneable<GraphColumnInfo>
    {
        ///--------------------------------------------------------------------
        /// <summary>
        /// When a new GraphInfoColumn is constructed, the ColumnOrdinal is initialized to -1
        /// to indicate that it is not yet assigned.  Sometimes, one GraphInfoColumn is a child
        /// of another GraphInfoColumn.  For instance, when graphing via an arbitrary expression,
        /// (GroupCollection.Team.Total Depth * 2), there will really be two columns, and child
        /// column [Total Depth] will be an inner column of the expression column.
        /// </summary>
        ///--------------------------------------------------------------------
        public GraphColumnInfo()
        {
            // An ordinal of -1 marks the column as not yet placed in a dataset; it is not
            // serialized, so deserialized instances also start here.
            ColumnOrdinal = -1;
        }
        /// <summary>
        /// When set, reference-transaction colours are not applied to this column; it has no XML or
        /// data-contract attribute, so only cloning carries it.
        /// </summary>
        public bool IgnoreReferenceTransactionsColors = false;
        /// <summary>
        /// The axis key is the resolved axis name, falling back to ColumnName when that resolves to
        /// an empty string.
        /// </summary>
        public string GetAxisKey()
        {
            string axisKey = AxisNameResolved;
            // AxisNameResolved already falls back to ColumnName on null or empty, so this check
            // only matters when ColumnName itself is empty.
            if (axisKey==string.Empty)
            {
                axisKey = ColumnName;
            }

            return axisKey;
        }
        /// <summary>
        /// Returns null for a null source instead of throwing, so callers can clone optional
        /// settings without a check.
        /// </summary>
        public static GraphColumnInfo DeepClone(GraphColumnInfo other)
        {
            GraphColumnInfo clone = null;
            if (other != null)
            {
                clone = other.XmlClone(true);
            }
            return clone;
        }
        /// <summary>
        /// A deep clone gets its own copy of the ColumnExtensions elements; a shallow one shares
        /// them. Legend and Conversion are always shared by reference with the source.
        /// </summary>
        public GraphColumnInfo XmlClone(bool deep)
        {
            // ViewModel is not in this list, so a clone gets its default (null), not the source's
            // value.
            var clone = new GraphColumnInfo()
            {
                AxisName = AxisName,
                ColumnName = ColumnName,
                ColumnOrdinal = ColumnOrdinal,
                Conversion = Conversion,
                DataContext = DataContext,
                DisplayName = DisplayName,
                LineColor = LineColor,
                OutlineColor = OutlineColor,
                MarkerSize = MarkerSize,
                MarkerType = MarkerType,
                MaxClipValue = MaxClipValue,
                MaxScaleValue = MaxScaleValue,
                MinScaleValue = MinScaleValue,
                PlotType = PlotType,
                ScaleAlign = ScaleAlign,
                ScaleType = ScaleType,
                ShowAxisLine = ShowAxisLine,
                ShowGridlines = ShowGridlines,
                ShowLegend = ShowLegend,
                ShowAxisLabel = ShowAxisLabel,
                IsInverted = IsInverted,
                IsAnimated = IsAnimated,
                ColumnOrder = ColumnOrder,
                ColumnExtensions = (deep && this.ColumnExtensions != null) ? new ColumnExtensions(this.ColumnExtensions.Select(element => new XElement(element))) : this.ColumnExtensions,
                Legend = Legend,
                ReferenceKey = ReferenceKey, 
                ReferencedDataExist = ReferencedDataExist,
                IgnoreReferenceTransactionsColors = IgnoreReferenceTransactionsColors,
                TrendLineType = TrendLineType,
            TrendLineColor = TrendLineColor,
            TrendLinePeriod = TrendLinePeriod
            };

         
            return clone;
        }
       




        ///--------------------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the GraphInfoColumn class
        /// </summary>
        /// <param name="columnName"></param>
        /// <param name="displayName"></param>
        ///--------------------------------------------------------------------
        public GraphColumnInfo(string columnName, string displayName)
        {
            ColumnOrdinal = -1;
            // Every optional setting is passed as null so each Resolved property falls back to its
            // default, and the line colour starts as Empty.
            _Initialize(columnName, displayName, null, null, null, Velroren.AvocetVM.Media.ColorTranslator.Empty, null, null, null, null, null, null, null, null, null,null);
        }

        ///--------------------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the GraphInfoColumn class
        /// </summary>
        /// <param name="columnName"></param>
        /// <param name="displayName"></param>
        /// <param name="axisName"></param>
        /// <param name="lineColor"></param>
        /// <param name="scaleType"></param>
        /// <param name="scaleAlign"></param>
        /// <param name="plotType"></param>
        ///--------------------------------------------------------------------
        public GraphColumnInfo(string columnName, string displayName, string axisName, Color lineColor, GraphScaleType scaleType, GraphScaleAlign scaleAlign, GraphPlotType plotType)
        {
            ColumnOrdinal = -1;
            _Initialize(columnName, displayName, axisName, null, null, lineColor, scaleType, scaleAlign, plotType, null, null, null, null, null, null,null);
        }

        ///--------------------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the GraphInfoColumn class
        /// </summary>
        /// <param name="columnName"></param>
        /// <param name="displayName"></param>
        /// <param name="axisName"></param>
        /// <param name="lineColor"></param>
        /// <param name="scaleType"></param>
        /// <param name="scaleAlign"></param>
        /// <param name="plotType"></param>
        ///--------------------------------------------------------------------
        public GraphColumnInfo(string columnName, string displayName, string axisName, Color lineColor, GraphScaleType scaleType,
                                GraphScaleAlign scaleAlign, GraphPlotType plotType, int dataContext)
        {
            ColumnOrdinal = -1;
            _Initialize(columnName, displayName, axisName, null, null, lineColor, scaleType, scaleAlign, plotType, null, null, null, null, null, null,
                dataContext);
        }




        /// <summary>
        /// The single place where constructors set state; it also resets Conversion to null and
        /// turns animation on.
        /// </summary>
        private void _Initialize(string columnName, string displayName, string axisName, decimal? minScaleValue, decimal? maxScaleValue, Color lineColor, GraphScaleType? scaleType, GraphScaleAlign? scaleAlign, GraphPlotType? plotType, GraphMarkerType? markerType, int? markerSize, decimal? maxClipValue, bool? showAxisLine, bool? showGridlines, bool? showLegend, int? dataContext)
        {
            ColumnName = columnName;
            DisplayName = displayName;
            AxisName = axisName;
            ScaleType = scaleType;
            LineColor = lineColor;
            ScaleAlign = scaleAlign;
            PlotType = plotType;
            MarkerType = markerType;
            MarkerSize = markerSize;
            MinScaleValue = minScaleValue;
            MaxScaleValue = maxScaleValue;
            Conversion = null;
            MaxClipValue = maxClipValue;
            ShowAxisLine = showAxisLine;
            ShowGridlines = showGridlines;
            ShowLegend = showLegend;
            DataContext = dataContext;
            // Only the non-default constructors turn animation on; the parameterless one used by
            // serializers leaves it false.
            IsAnimated = true;
        }

 /// <summary>
 /// The trend line type is kept as free text, not an enum, so any stored value round-trips
 /// unchanged.
 /// </summary>
 [DataMember]
        public string TrendLineType { get; set; }
        [DataMember]
        public int TrendLinePeriod { get; set; }

        [XmlIgnore]
        public Color TrendLineColor { get; set; }

        /// <summary>
        /// The colour travels as its string form, and the setter parses it back with
        /// GetColorFromName, so the two must stay inverse operations.
        /// </summary>
        [DataMember]
        public string TrendLineColorName
        {
            get { return TrendLineColor.ToString(); }
            set { TrendLineColor = MiscUtils.GetColorFromName(value); }
        }
 
        [DataMember]
        public string ReferenceKey { get; set; }

        [DataMember]
        public bool? ReferencedDataExist { get; set; }

        /// <summary>
        /// Nullable values are written through a string twin so that an unset value can be left out
        /// of XML attributes rather than written as zero.
        /// </summary>
        [XmlIgnore]
        public decimal? ColumnOrder { get; set; }

        // For serialization only.
        [XmlAttribute(AttributeName = "ColumnOrder")]
        [DataMember]
        public string ColumnOrderForXml
        {
            get { return TypeConvertUtils.ToDecimalStringForXml(ColumnOrder); }
            set { ColumnOrder = TypeConvertUtils.ToNullableDecimalFromXml(value); }
        }

        [XmlIgnore]
        public decimal? MaxClipValue { get; set; }

        // For serialization only.
        [XmlAttribute(AttributeName = "MaxClipValue")]
        [DataMember]
        public string MaxClipValueForXml
        {
            get { return TypeConvertUtils.ToDecimalStringForXml(MaxClipValue); }
            set { MaxClipValue = TypeConvertUtils.ToNullableDecimalFromXml(value); }
        }

        [XmlIgnore]
        public int? DataContext { get; set; }

        // For serialization only.
        [XmlAttribute(AttributeName = "DataContext")]
        [DataMember]
        public string DataContextForXml
        {
            get { return TypeConvertUtils.ToString(DataContext); }
            set { DataContext = TypeConvertUtils.ToNullableInt(value); }
        }
        /// <summary>
        /// An unset DataContext reads as 0 here.
        /// </summary>
        [XmlIgnore]
        public int DataContextResolved
        {
            get
            {
                return DataContext.GetValueOrDefault();
            }
        }


        ///--------------------------------------------------------------------
        /// <summary>
        /// Gets or sets a reference to the conversion that should be used to convert
        /// a raw value to a converted value in Avocet's internal units
        /// </summary>
        ///--------------------------------------------------------------------
        [XmlIgnore]
        public UnitConversion Conversion { get; set; }

        ///--------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the name of the column that should be plotted
        /// </summary>
        ///--------------------------------------------------------------------
        [XmlAttribute()]
        [DataMember]
        public string ColumnName { get; set; }

        ///--------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the ordinal position of the column within a dataset 
        /// or table
        /// </summary>
        ///--------------------------------------------------------------------
        [XmlIgnore]
        public int ColumnOrdinal { get; set; }


        ///--------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the display name of the column
        /// </summary>
        ///--------------------------------------------------------------------
        [XmlAttribute()]
        [DataMember]
        public string DisplayName { get; set; }

   
        ///--------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the axis name that should be used for the column
        /// </summary>
        ///--------------------------------------------------------------------
        [XmlAttribute()]
        [DataMember]
        public string AxisName { get; set; }

        /// <summary>
        /// The axis name includes the target unit id of any conversion, so the same axis name with
        /// different units gives separate axes; for example "Depth" with a unit id "m" becomes
        /// "Depthm".
        /// </summary>
        [XmlIgnore]
        public string AxisNameResolved
        {
            get
            {
                string axisName = AxisName;
                if (Conversion != null)
                {
                    // If AxisName is null this yields just the unit id, which is non-empty, so the
                    // ColumnName fallback below is skipped.
                    axisName = axisName + Conversion.To.Id;

                }
                // ColumnName is the fallback when neither an axis name nor a conversion gives a
                // name.
                if (String.IsNullOrEmpty(axisName))
                {
                    axisName = ColumnName;
                }
                return axisName;
            }
        }

        ///--------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the type of graph axis that should be created for
        /// the column
        /// </summary>
        ///--------------------------------------------------------------------
        [XmlIgnore]
        public GraphScaleType? ScaleType { get; set; }
        [XmlIgnore]
        public GraphScaleType ScaleTypeResolved
        {
            get { return ScaleType.GetValueOrDefault(); }
        }
        // For serialization only.
        [XmlAttribute(AttributeName = "ScaleType")]
        [DataMember]
        public string ScaleTypeForXml
        {
            get { return MiscUtils.GetEnumString(ScaleType); }
            set { ScaleType = MiscUtils.GetEnumValue<GraphScaleType>(value); }
        }
        ///--------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the color of the line that should be plotted in
        /// the graph
        /// </summary>
        ///--------------------------------------------------------------------
        [XmlIgnore]
        public Color LineColor { get; set; }

        // For serialization only.
        [XmlAttribute()]
        [DataMember]
        public string LineColorName
        {
            get
            {
                return LineColor.ToString();
            }
            set
            {
                LineColor = MiscUtils.GetColorFromName(value);
            }
        }


        ///--------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the outline color for items that should be plotted in
        /// the graph
        /// </summary>
        ///--------------------------------------------------------------------
        [XmlIgnore]
        public Color OutlineColor { get; set; }

        // For serialization only.
        [XmlAttribute()]
        [DataMember]
        public string OutlineColorName
        {
            get
            {
                return OutlineColor.ToString();
            }
            set
            {
                OutlineColor = MiscUtils.GetColorFromName(value);
            }
        }

        ///--------------------------------------------------------------------
        /// <summary>
        /// Gets or sets whether the axis should be displayed on the left,
        /// right or middle of the covering graph window
        /// </summary>
        ///--------------------------------------------------------------------
        [XmlIgnore]
        public GraphScaleAlign? ScaleAlign { get; set; }
        [XmlIgnore]
        public GraphScaleAlign ScaleAlignResolved
        {
            get { return ScaleAlign.GetValueOrDefault(); }
        }
        // For serialization only.
        [XmlAttribute(AttributeName = "ScaleAlign")]
        [DataMember]
        public string ScaleAlignForXml
        {
            get { return MiscUtils.GetEnumString(ScaleAlign); }
            set { ScaleAlign = MiscUtils.GetEnumValue<GraphScaleAlign>(value); }
        }


        ///--------------------------------------------------------------------
        /// <summary>
        /// Gets or sets how to plot the column in the graph
        /// </summary>
        ///--------------------------------------------------------------------
        [XmlIgnore]
        public GraphPlotType? PlotType { get; set; }
        [XmlIgnore]
        public bool IsAnimated { get; set; }
        [XmlIgnore]
        public bool IsInverted { get; set; }

        [XmlIgnore]
        public GraphPlotType PlotTypeResolved
        {
            get
            {
                return PlotType.GetValueOrDefault();
            }
        }
        // For serialization only.
        [XmlAttribute(AttributeName = "PlotType")]
        [DataMember]
        public string PlotTypeForXml
        {
            get { return MiscUtils.GetEnumString(PlotType); }
            set { PlotType = MiscUtils.GetEnumValue<GraphPlotType>(value); }
        }


        ///--------------------------------------------------------------------
        /// <summary>
        /// Gets or sets how to plot markers in the graph for this column 
        /// (if applicable)
        /// </summary>
        ///--------------------------------------------------------------------
        [XmlIgnore]
        public GraphMarkerType? MarkerType { get; set; }
        [XmlIgnore]
        public GraphMarkerType MarkerTypeResolved
        {
            get { return MarkerType.GetValueOrDefault(); }
        }
        // For serialization only.
        [XmlAttribute(AttributeName = "MarkerType")]
        [DataMember]
        public string MarkerTypeForXml
        {
            get { return MiscUtils.GetEnumString(MarkerType); }
            set { MarkerType = MiscUtils.GetEnumValue<GraphMarkerType>(value); }
        }

        ///--------------------------------------------------------------------
        /// <summary>
        /// Gets or sets how large you wish markers to be (where plot style
        /// increments it regardless)
        /// </summary>
        ///--------------------------------------------------------------------
        [XmlIgnore]
        public int? MarkerSize { get; set; }

        /// <summary>
        /// An explicit MarkerSize always wins; otherwise scatter plots get markers of size 4 and
        /// every other plot type, including an unset one, gets size 1.
        /// </summary>
        [XmlIgnore]
        public int MarkerSizeResolved
        {
            get
            {
                var markerSize = MarkerSize;
                if (!markerSize.HasValue)
                {
                    // A null PlotType matches no case and falls through to the default size.
                    var type = PlotType;
                    switch (type)
                    {
                        case GraphPlotType.ScatterMarkersAndLine:
                        case GraphPlotType.ScatterMarkers:
                            markerSize = 4;
                            break;
                        default:                            
                            markerSize = 1;
                            break;
                    }
                }
                return markerSize.Value;
            }
        }

        // For serialization only.
        [XmlAttribute(AttributeName = "MarkerSize")]
        [DataMember]
        public string MarkerSizeForXml
        {
            get { return TypeConvertUtils.ToString(MarkerSize); }
            set { MarkerSize = TypeConvertUtils.ToNullableInt(value); }
        }

        ///--------------------------------------------------------------------
        /// <summary>
        /// Gets the minimum scale value that should be set for the value
        /// axis to which the column is charted
        /// </summary>
        ///--------------------------------------------------------------------
        [XmlIgnore]
        public decimal? MinScaleValue { get; set; }

        // For serialization only.
        [XmlAttribute(AttributeName = "MinScaleValue")]
        [DataMember]
        public string MinScaleValueForXml
        {
            get { return TypeConvertUtils.ToDecimalStringForXml(MinScaleValue); }
            set { MinScaleValue = TypeConvertUtils.ToNullableDecimalFromXml(value); }
        }

        ///--------------------------------------------------------------------
        /// <summary>
        /// Gets the maximum scale value that should be set for the value
        /// axis to which the column is charted
        /// </summary>
        ///--------------------------------------------------------------------
        [XmlIgnore]
        public decimal? MaxScaleValue { get; set; }

        // For serialization only.
        [XmlAttribute(AttributeName = "MaxScaleValue")]
        [DataMember]
        public string MaxScaleValueForXml
        {
            get { return TypeConvertUtils.ToDecimalStringForXml(MaxScaleValue); }
            set { MaxScaleValue = TypeConvertUtils.ToNullableDecimalFromXml(value); }
        }

        ///--------------------------------------------------------------------
        /// <summary>
        /// Gets or sets a value that indicates whether gridlines should  
        /// be displayed in the graph for this column
        /// </summary>
        ///--------------------------------------------------------------------
        [XmlIgnore]
        public bool? ShowGridlines { get; set; }
        [XmlIgnore]
        public bool ShowGridlinesResolved
        {
            get { return ShowGridlines.GetValueOrDefault(); }
        }
        // For serialization only.
        [XmlAttribute(AttributeName = "ShowGridlines")]
        [DataMember]
        public string ShowGridlinesForXml
        {
            get { return TypeConvertUtils.ToString(ShowGridlines); }
            set { ShowGridlines = TypeConvertUtils.ToNullableBool(value); }
        }

        ///--------------------------------------------------------------------
        /// <summary>
        /// Gets or sets a value that indicates whether the axis line should 
        /// be displayed for the axis related to this column in the graph
        /// </summary>
        ///--------------------------------------------------------------------
        [XmlIgnore]
        public bool? ShowAxisLine { get; set; }
        /// <summary>
        /// Unlike gridlines, which default to off, the axis line, axis label and legend default to
        /// shown when unset.
        /// </summary>
        [XmlIgnore]
        public bool ShowAxisLineResolved
        {
            // Null counts as true; only an explicit false hides the axis line.
            get { return ShowAxisLine == null || (bool)ShowAxisLine; }
        }
        // For serialization only.
        [XmlAttribute(AttributeName = "ShowAxisLine")]
        [DataMember]
        public string ShowAxisLineForXml
        {
            get { return TypeConvertUtils.ToString(ShowAxisLine); }
            set { ShowAxisLine = TypeConvertUtils.ToNullableBool(value); }
        }

        ///--------------------------------------------------------------------
        /// <summary>
        /// Gets or sets a value that indicates whether the axis label should 
        /// be displayed for the axis related to this column in the graph
        /// </summary>
        ///--------------------------------------------------------------------
        [XmlIgnore]
        public bool? ShowAxisLabel { get; set; }
        [XmlIgnore]
        public bool ShowAxisLabelResolved
        {
            get { return ShowAxisLabel == null || (bool)ShowAxisLabel; }
        }
        // For serialization only.
        [XmlAttribute(AttributeName = "ShowAxisLabel")]
        [DataMember]
        public string ShowAxisLabelForXml
        {
            get { return TypeConvertUtils.ToString(ShowAxisLabel); }
            set { ShowAxisLabel = TypeConvertUtils.ToNullableBool(value); }
        }

        ///--------------------------------------------------------------------
        /// <summary>
        /// Gets or sets a value that indicates whether a legend should  
        /// be displayed in the graph for this column
        /// </summary>
        ///--------------------------------------------------------------------
        [XmlIgnore]
        public bool? ShowLegend { get; set; }
        [XmlIgnore]
        public bool ShowLegendResolved
        {
            get { return ShowLegend == null || (bool)ShowLegend; }
        }
        // For serialization only.
        [XmlAttribute(AttributeName = "ShowLegend")]
        [DataMember]
        public string ShowLegendForXml
        {
            get { return TypeConvertUtils.ToString(ShowLegend); }
            set { ShowLegend = TypeConvertUtils.ToNullableBool(value); }
        }

        /// <summary>
        /// Extensions are stored as raw XML elements keyed by their "id" attribute, so unknown
        /// settings survive a round trip.
        /// </summary>
        [XmlElement(ElementName = "Extensions")]
        [DataMember(Name = "Extensions")]
        public ColumnExtensions ColumnExtensions { get; set; }

        /// <summary>
        /// Typed as object, so XmlSerializer can only handle the concrete types it is told about.
        /// </summary>
        [XmlElement(ElementName = "Legend")]
        [DataMember(Name = "Legend")]
        public object Legend { get; set; }

        [XmlIgnore]
        public object ViewModel { get; set; }
    }

    /// <summary>
    /// A keyed XML element bag used for per-column extension settings.
    /// </summary>
    [Serializable]
    [XKeyAttribute("id")]
    public class ColumnExtensions : XElementCollection
    {
        public ColumnExtensions()
        {

        }

        public ColumnExtensions(IEnumerable<XElement> elements) : base(elements)
        {

        }
    }
}
