using System;

namespace Velroren.AvocetVM.Utilities
{
    public static class DateTimeExtensions 
    {
        /// <summary>
        /// returns a string from DateTime in a format suitable for transport over WCF.
        /// As of this writing, transferring objects such as xDateTime over WCF is complex,
        /// so we will just stream DataTime objects as strings and reconstitute it on the other side
        /// Use the "s" qualifier instead of "o" because "o" qualifier is not recognized on the other side.  The result of "s" is
        /// like "2012-06-19T16:07:39.3735"
        /// The result of "o" is "2012-06-19T16:07:39.3735005-05:00"
        /// The result of "u" is "2012-06-19 21:07:39Z"
        /// We use "s" here because it is cross-platform
        /// </summary>
        public static string ToTransferFormat(this DateTime d)
        {
            // The "s" pattern stops at whole seconds, so the seven-digit fraction is appended to
            // keep full tick precision; e.g. 16:07:39 plus 0.3735005 s gives
            // "2012-06-19T16:07:39.3735005". No offset or kind is written, so the receiver cannot
            // tell local time from UTC.
            return d.ToString("s") + d.ToString(".fffffff");
        }

        /// <summary>
        /// True IFF the DateTime? falls between the start date (inclusive) and the end date (exclusive)
        /// </summary>
        /// <returns><c>true</c> if is within the specified dateTime to toCheck
        /// , <c>false</c> otherwise.</returns>
        /// <param name="asOf">datetime to check.</param>
        /// <param name="startDate">starting date of the range.</param>
        /// <param name="endDate">ending date of the range.</param>
        public static bool IsInRange(
            this DateTime? asOf,
            DateTime? startDate,
            DateTime? endDate)
        {
            // Any missing value, including the date being checked, yields false rather than
            // throwing.
            return endDate.HasValue
                && startDate.HasValue
                && asOf.HasValue
                && IsInRange(asOf.Value, startDate.Value, endDate.Value);
        }

        /// <summary>
        /// True IFF the DateTime? falls between the start date (inclusive) and the end date (exclusive)
        /// </summary>
        /// <returns><c>true</c> if is within the specified dateTime to toCheck
        /// , <c>false</c> otherwise.</returns>
        /// <param name="asOf">datetime to check.</param>
        /// <param name="startDate">starting date of the range.</param>
        /// <param name="endDate">ending date of the range.</param>
        public static bool IsInRange(
            this DateTime asOf,
            DateTime? startDate,
            DateTime? endDate)
        {
            // An open-ended range (either bound null) is treated as not containing the date, not
            // as unbounded.
            return endDate.HasValue
                && startDate.HasValue
                && IsInRange(asOf, startDate.Value, endDate.Value);
        }


        /// <summary>
        /// True IFF the DateTime falls between the start date (inclusive) and the end date (exclusive)
        /// </summary>
        /// <returns><c>true</c> if this instance is within the specified dateTime to toCheck
        /// <param name="asOf">datetime to check</param>
        /// / <returns><c>false</c> otherwise.</returns>
        /// <param name="startDate">starting date of the range.</param>
        /// <param name="endDate">ending date of the range.</param>
        public static bool IsInRange(
            this DateTime asOf
            , DateTime startDate, DateTime endDate)
        {
            // Half-open range: a date equal to endDate is excluded, so back-to-back ranges never
            // both match. Kind is not compared, so local and UTC values are compared by raw ticks.
            return (asOf < endDate && asOf >= startDate);
        }
        
        public static Int64 ToMillisecondsSince1970(this DateTime dateTime)
        {
            DateTime d1970 = new DateTime(1970, 01, 01, 0, 0, 0, DateTimeKind.Utc);

            // Unspecified-kind values are treated as local by ToUniversalTime. The fraction of a
            // millisecond is dropped by the cast, toward zero, so dates before 1970 round up.
            return (Int64)(dateTime.ToUniversalTime() - d1970).TotalMilliseconds;
        }
        public static DateTime Truncate(this DateTime dateTime, TimeSpan timeSpan)
        {
            // A zero span would divide by zero in the modulo below, so the value is returned
            // unchanged.
            if (timeSpan == TimeSpan.Zero) return dateTime; // Or could throw an ArgumentException
            // The extremes are returned as is so sentinel values survive.
            if (dateTime == DateTime.MinValue || dateTime == DateTime.MaxValue) return dateTime;
            // Rounds down to a multiple of the span counted from year 1, e.g. 10:37:25 truncated
            // to 15 minutes gives 10:30:00. Kind is kept by AddTicks.
            return dateTime.AddTicks(-(dateTime.Ticks % timeSpan.Ticks));
        }



    }
}
