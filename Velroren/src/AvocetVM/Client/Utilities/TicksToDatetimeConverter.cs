/*
 * Turns tick counts into date text for data binding, and parses such text back into ticks. Four
 * subclasses each take their format from TimeSeriesGraphInfo.GetDateFormatInfo for one
 * LogicalDateFormat, so they can be created without arguments. The base class keeps that one
 * format and uses it in both directions. Text typed back must therefore match the shown format
 * exactly.
 */
using System;
using System.Globalization;
using Velroren.AvocetVM.Client.Mobile.Utilities;
using Velroren.AvocetVM.Client.Utilities;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Client.Resources;
using Velroren.AvocetVM.Utilities;


namespace Velroren.AvocetVM.Client.Utilities
{
    public class ShortDate_TicksToDateTimeConverter : TicksToDateTimeConverter
    {
        public ShortDate_TicksToDateTimeConverter() : base(TimeSeriesGraphInfo.GetDateFormatInfo(LogicalDateFormat.ShortDate))
        {
        }
    }
    public class LongTime_TicksToDateTimeConverter : TicksToDateTimeConverter
    {
        public LongTime_TicksToDateTimeConverter() : base(TimeSeriesGraphInfo.GetDateFormatInfo(LogicalDateFormat.LongTime))
        {
        }
    }

    public class ShortDateAndShortTime_TicksToDateTimeConverter : TicksToDateTimeConverter
    {
        public ShortDateAndShortTime_TicksToDateTimeConverter() : base(TimeSeriesGraphInfo.GetDateFormatInfo(LogicalDateFormat.ShortDateTime))
        {
        }
    }

    public class ShortTime_TicksToDateTimeConverter : TicksToDateTimeConverter
    {
        public ShortTime_TicksToDateTimeConverter() : base(TimeSeriesGraphInfo.GetDateFormatInfo(LogicalDateFormat.ShortTime))
        {
        }
    }

    /// <summary>
    /// Shows a tick count (as chart axes hold dates) as date text in the given format, and reads
    /// such text back into ticks. Null gives null, and so does text that does not parse.
    /// </summary>
    public class TicksToDateTimeConverter : IValueConverter
    {
        /// <summary>
        /// Used for formatting and for exact parsing, so a round trip works only when both sides
        /// also use the same culture.
        /// </summary>
        private readonly string _dateFormat;

        public TicksToDateTimeConverter(string dateFormat)
        {
            _dateFormat = dateFormat;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || value is DBNull)
            {
                return null;
            }

            // Convert.ToInt64 accepts boxed numbers and numeric strings; a value it cannot convert
            // throws instead of giving null.
            var ticks = System.Convert.ToInt64(value, CultureInfo.InvariantCulture);
            // Ticks are 100-nanosecond intervals, so 864000000000 ticks is exactly one day after
            // DateTime.MinValue. The binding culture supplies names and separators, and the
            // current culture is used when none is given.
            return new DateTime(ticks).ToString(_dateFormat, culture ?? CultureInfo.CurrentCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime date;
            // TryParseExact with DateTimeStyles.None needs the whole text to fit _dateFormat. A
            // non-string value or a mismatch falls through to null rather than throwing.
            if (value is string text && DateTime.TryParseExact(text, _dateFormat, culture ?? CultureInfo.CurrentCulture, DateTimeStyles.None, out date))
            {
                return date.Ticks;
            }
            return null;
        }
    }
}
