/*
 * Converts between .NET DateTime values and Android/Java time, formatting with the device locale
 * and the user's date and 12/24-hour settings, and turning dates into epoch milliseconds and back.
 */
using System;
using Android.Content;
using Android.Text.Format;

namespace Android.Utilities
{
  public static class AndroidDateUtils
  {
    public static string GetToolbarDate(this DateTime date, Context context)
    {
      var dateFormat = DateFormat.GetDateFormat(context);
      var calendar = Java.Util.Calendar.GetInstance(Java.Util.TimeZone.Default, context.Resources.Configuration.Locale);
      // Java Calendar months are zero-based, so March (3) is passed as 2; the time of day stays
      // whatever GetInstance captured.
      calendar.Set(date.Year, date.Month - 1, date.Day);
      return dateFormat.Format(calendar.Time);
    }

    public static string GetTime(long millis, Context context)
    {
      return DateUtils.FormatDateTime(context, millis, FormatStyleFlags.ShowTime);
    }

    public static long GetTotalMilliseconds(DateTime date, int daysToAdd)
    {
      DateTime dateTime1 = new DateTime(1970, 1, 1);
      DateTime universalTime = DateTime.UtcNow;
      DateTime localTime = DateTime.Now;
      TimeSpan time = universalTime - localTime;
      // Treats the shifted date as local wall time, takes its milliseconds since 1970 and adds the
      // UTC-minus-local offset plus 1; at UTC+2 the offset is -7,200,000 ms.
      return (long)(DateTime.SpecifyKind(date.AddDays(daysToAdd), DateTimeKind.Local) - dateTime1).TotalMilliseconds
             + (long)time.TotalMilliseconds + 1;
    }

    public static bool Is24HourFormat(Context context)
    {
      return DateFormat.Is24HourFormat(context);
    }

    public static DateTime FromUnixTime(long unixTimeMillis)
    {
      var start = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
      return start.AddMilliseconds(unixTimeMillis);
    }
  }
}
