using Velroren.AvocetVM.Client.Mobile.Utilities;
using Velroren.AvocetVM.Client.Utilities;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Client.Resources;
using Velroren.AvocetVM.Utilities;


namespace Velroren.AvocetVM.Client.Utilities
{
    /// <summary>
    /// Each subclass fixes one logical date format from TimeSeriesGraphInfo, so it can be created
    /// with no arguments wherever only a parameterless constructor can be used.
    /// </summary>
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

    /// <summary>
    /// Uses the combined short date and short time format, for values where both the day and the
    /// time of day matter.
    /// </summary>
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
}
