/*
 * Holds the settings for a time-series graph: date column, source table, filter column, grouping
 * filter, change interval and an optional logical date format. The properties are serialized both
 * as XML attributes and as data-contract members. The nullable date format goes through a string
 * proxy property for XML. GetDateFormatInfo turns a LogicalDateFormat into a .NET date/time
 * pattern, taking a per-application override from ConfigCache when one is set and otherwise the
 * current culture's pattern. GetLabelFormat wraps that pattern in a "{item:...}" label template,
 * and Create copies an instance field by field.
 */
using Velroren.AvocetVM.Utilities;
using System;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Config;

namespace Velroren.AvocetVM.ItemCore
{
    ///--------------------------------------------------------------------
    /// <summary>
    ///  Represents information about time series graph
    /// </summary>
    ///--------------------------------------------------------------------
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class TimeSeriesGraphInfo
    {
        // Defaults to null.
        private string _dateColumnName;
        // Defaults to null.
        private string _dataViewDataTable;
        // Defaults to null.
        private string _dataViewFilterColumn;
        // Defaults to null.
        private GroupingInfo _dataViewGroupInfo;
        // Defaults to null.
        private string _changeInterval;
        // Defaults to null.
        private LogicalDateFormat? _dateFormat;

        /// <summary>
        /// Leaves every field null. Create starts from this constructor and then fills the fields
        /// in its object initializer.
        /// </summary>
        public TimeSeriesGraphInfo()
        {
        }

        /// <summary>
        /// Any exception from the configuration lookup is swallowed and becomes null.
        /// GetDateFormatInfo treats null like an empty override and falls back to the culture
        /// pattern, so a config failure never stops a graph from formatting dates.
        /// </summary>
        private static string GetDefaultTimeFormatOverrideSafe() {
            try {
                return ConfigCache.GetDefaultTimeFormatOverride(DataConfig.AppId);
            } catch {
                return null;
            }
        }
        /// <summary>
        /// Same swallow-to-null behaviour, but for the combined date-and-time override that only
        /// ShortDateAndShortTime reads.
        /// </summary>
        private static string GetDefaultDateTimeFormatOverrideSafe() {
            try {
                return ConfigCache.GetDefaultDateTimeFormatOverride(DataConfig.AppId);
            } catch {
                return null;
            }
        }
        /// <summary>
        /// Same swallow-to-null behaviour for the date-only override that the default branch of
        /// GetDateFormatInfo reads.
        /// </summary>
        private static string GetDefaultDateFormatOverrideSafe() {
            try {
                return ConfigCache.GetDefaultDateFormatOverride(DataConfig.AppId);
            } catch {
                return null;
            }
        }

        /// <summary>
        /// DateFormatResolved turns an unset DateFormat into the enum's zero value, so this
        /// overload never has to handle null.
        /// </summary>
        public string GetDateFormatInfo()
        {
            return GetDateFormatInfo(DateFormatResolved);
        }
        /// <summary>
        /// Can return null or empty when no override is set and DateTimeFormatInfo.CurrentInfo is
        /// null, so callers must cope with a missing pattern.
        /// </summary>
        public static string GetDateFormatInfo(LogicalDateFormat dateFormat)
        {
            string ret = null;
            switch (dateFormat)
            {
                case LogicalDateFormat.LongTime:
                    ret = GetDefaultTimeFormatOverrideSafe();
                    // An empty override means the culture's long time pattern is used as is. A
                    // non-empty override is kept unchanged unless it is exactly "12" or "24",
                    // which are read as a clock style rather than a pattern.
                    if (string.IsNullOrEmpty(ret) && System.Globalization.DateTimeFormatInfo.CurrentInfo != null)
                    {
                        ret = System.Globalization.DateTimeFormatInfo.CurrentInfo.LongTimePattern;
                    }
                    else if (System.Globalization.DateTimeFormatInfo.CurrentInfo != null)
                    {
                        // For "12", 24-hour hour specifiers become 12-hour ones, designators are
                        // stripped, and " tt" is appended, so the pattern "HH:mm:ss" becomes
                        // "hh:mm:ss tt".
                        if (ret == "12")
                        {
                            ret = System.Globalization.DateTimeFormatInfo.CurrentInfo.LongTimePattern.Replace("H", "h").Replace("t", "") + " tt";
                        }
                        else if (ret == "24")
                        {
                            // For "24", 12-hour hour specifiers become 24-hour ones and every "t"
                            // is removed, so the pattern "hh:mm:ss" becomes "HH:mm:ss".
                            ret = System.Globalization.DateTimeFormatInfo.CurrentInfo.LongTimePattern.Replace("h", "H").Replace("t", "");
                        }

                    }
                    break;
                // Reads the same time override as LongTime, so one "12"/"24" setting controls both
                // time formats. The conversion here is applied to the short time pattern instead.
                case LogicalDateFormat.ShortTime:
                    ret = GetDefaultTimeFormatOverrideSafe();
                    if (string.IsNullOrEmpty(ret) && System.Globalization.DateTimeFormatInfo.CurrentInfo != null)
                    {
                        ret = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortTimePattern;
                    }
                    else if (System.Globalization.DateTimeFormatInfo.CurrentInfo != null)
                    {
                        if (ret == "12")
                        {
                            ret = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortTimePattern.Replace("H", "h").Replace("t", "") + " tt";
                        }
                        else if (ret == "24")
                        {
                            ret = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortTimePattern.Replace("h", "H").Replace("t", "");
                        }
                    }
                    break;
                // Uses the separate date-time override, and no "12"/"24" conversion is applied
                // here. With no override, the short date and short time patterns are joined with
                // one space.
                case LogicalDateFormat.ShortDateAndShortTime:
                    ret = GetDefaultDateTimeFormatOverrideSafe();
                    if (string.IsNullOrEmpty(ret) && System.Globalization.DateTimeFormatInfo.CurrentInfo != null)
                    {
                        ret = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern + " " + System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortTimePattern;
                    }
                    break;
                // Every other LogicalDateFormat value, including the zero value from an unset
                // DateFormat, ends up here. Each uses the date-only override or the culture's
                // short date pattern.
                default:
                    ret = GetDefaultDateFormatOverrideSafe();
                    if (string.IsNullOrEmpty(ret) && System.Globalization.DateTimeFormatInfo.CurrentInfo != null)
                    {
                        ret = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
                    }
                    break;

            }
            return ret;
        }
        /// <summary>
        /// Builds a label template around the pattern with no validation. For example, "MM/dd"
        /// gives "item:MM/dd" from string.Format, which is then wrapped to "{item:MM/dd}". A null
        /// formatInfo gives "{item:}".
        /// </summary>
        public static string GetLabelFormat(string formatInfo)
        {
            return "{" + string.Format("item:{0}", formatInfo) + "}";
        }
        ///--------------------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the TimeSeriesGraphInfo class
        /// </summary>
        ///--------------------------------------------------------------------
        public TimeSeriesGraphInfo(string dateColumnName, string changeInterval)
        {
            // The data table, filter column, group info and date format stay null until set
            // through their properties.
            _dateColumnName = dateColumnName;
            _changeInterval = changeInterval;
        }

        /// <summary>
        /// Returns null for null input. The strings and the nullable date format are copied by
        /// value. DataViewGroupInfo is copied by reference, so changes made through either
        /// instance's GroupingInfo object are seen by both.
        /// </summary>
        public static TimeSeriesGraphInfo Create(TimeSeriesGraphInfo other)
        {
            TimeSeriesGraphInfo clone = null;
            if (other != null)
            {
                clone = new TimeSeriesGraphInfo()
                {
                    _changeInterval = other._changeInterval,
                    _dataViewDataTable = other._dataViewDataTable,
                    _dataViewFilterColumn = other._dataViewFilterColumn,
                    _dataViewGroupInfo = other._dataViewGroupInfo,
                    _dateColumnName = other._dateColumnName,
                    _dateFormat = other._dateFormat
                };
            }
            return clone;
        }

        ///--------------------------------------------------------------------
        /// <summary>
        /// Gets the name of the column that contains the date/time value from
        /// for the graph.
        /// </summary>
        ///--------------------------------------------------------------------
        [System.Xml.Serialization.XmlAttribute()]
        [System.Runtime.Serialization.DataMember]
        public string DateColumnName
        {
            get { return _dateColumnName; }
            set { _dateColumnName = value; }
        }


        ///--------------------------------------------------------------------
        /// <summary>
        /// Gets the name of the data table that the graph is driven off of.
        /// </summary>
        ///--------------------------------------------------------------------
        [System.Xml.Serialization.XmlAttribute()]
        [System.Runtime.Serialization.DataMember]
        public string DataViewDataTable
        {
            get { return _dataViewDataTable; }
            set { _dataViewDataTable = value; }
        }

        ///--------------------------------------------------------------------
        /// <summary>
        /// Gets the string used to filter the data view, if any.
        /// This only applies if the Graph contains within a DataBinder
        /// that encloses a DataGrid.
        /// </summary>
        ///--------------------------------------------------------------------
        [System.Xml.Serialization.XmlAttribute()]
        [System.Runtime.Serialization.DataMember]
        public string DataViewFilterColumn
        {
            get { return _dataViewFilterColumn; }
            set { _dataViewFilterColumn = value; }
        }

        ///--------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the group filter that should be applied to the data view
        /// </summary>
        ///--------------------------------------------------------------------
        [System.Runtime.Serialization.DataMember]
        public GroupingInfo DataViewGroupInfo
        {
            // Unlike the string properties, this one has no XmlAttribute. XmlSerializer therefore
            // writes it as a child element holding the GroupingInfo's own attributes.
            get { return _dataViewGroupInfo; }
            set { _dataViewGroupInfo = value; }
        }

        ///--------------------------------------------------------------------
        /// <summary>
        /// Gets the interval on which the graph will plot data.  Examples
        /// include "Monthly," "Yearly," "1/2 year," and "Individual change"
        /// </summary>
        ///--------------------------------------------------------------------
        [System.Xml.Serialization.XmlAttribute()]
        [System.Runtime.Serialization.DataMember]
        public string ChangeInterval
        {
            get { return _changeInterval; }
            set { _changeInterval = value; }
        }

        ///--------------------------------------------------------------------
        /// <summary>
        /// The format in which the date/time value should be diplayed.
        /// </summary>
        ///--------------------------------------------------------------------
        [System.Xml.Serialization.XmlIgnore]
        public LogicalDateFormat? DateFormat
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _dateFormat; }
            [System.Diagnostics.DebuggerStepThrough]
            set { _dateFormat = value; }
        }
        /// <summary>
        /// An unset DateFormat resolves to the enum's zero value. Use DateFormat instead when "not
        /// set" must be told apart from that value.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public LogicalDateFormat DateFormatResolved
        {
            get { return _dateFormat.GetValueOrDefault(); }
        }
        // For serialization only.
        [System.Xml.Serialization.XmlAttribute(AttributeName = "DateFormat")]
        [System.Runtime.Serialization.DataMember]
        public string DateFormatForXml
        {
            // XmlSerializer cannot write a nullable enum as an attribute, so the value travels as
            // a string. The MiscUtils helpers convert it in both directions, and the backing field
            // is used directly.
            get { return MiscUtils.GetEnumString(_dateFormat); }
            set { _dateFormat = MiscUtils.GetEnumValue<LogicalDateFormat>(value); }
        }
    }
}
