using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Velroren.AvocetVM.UI;
using Wintellect.PowerCollections;


using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Config;
using Velroren.AvocetVM.ItemCore;


namespace Velroren.AvocetVM.Utilities
{
	/// <summary>
	/// Used to apply standard datetime formatting across the application
	/// </summary>
	public static class DateUtils
	{
		//
		// The correct way to parse and display ER dates/times is:
		// 
		//   -- For viewing/editing fields, use either GlobalFullDateString or
		//		LocalFullDateString.
		//   -- For storing, remote calls, etc., use GlobalFullDateString.
		//   -- Parse using regular DateTime.Parse.
		//
		// Using a single code sequence to parse and display dates is required to
		// ensure that they don't drift over repeated edits/saves.
		//

		#region Public Members

		public static DateTime TruncateSubSeconds(DateTime dt)
		{
			// Drops milliseconds and sub-millisecond ticks; the resulting Kind is Unspecified.
			return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second);
		}

		/// <summary>
		/// Combine date field from one DateTime with the time from another DateTime
		/// </summary>
		/// <param name="datePart"></param>
		/// <param name="timePart"></param>
		/// <returns></returns>
		public static DateTime Combine(DateTime datePart, DateTime timePart)
		{
			// The result keeps datePart's Kind.
			return datePart.Date + timePart.TimeOfDay;
		}

		public static DateTime? GetMinimum(params DateTime?[] dateTimes)
		{
			// Nulls are effectively skipped: a comparison with null is false, so a later null
			// never replaces a value. The result is null for an empty array or when every entry is
			// null.
			DateTime? minimum = null;

			for (int i = 0; i < dateTimes.Length; ++i)
			{
				if (minimum == null || dateTimes[i] < minimum)
				{
					minimum = dateTimes[i];
				}
			}
			return minimum;
		}

		public static DateTime? GetMaximum(params DateTime?[] dateTimes)
		{
			// Same null handling as GetMinimum.
			DateTime? maximum = null;

			for (int i = 0; i < dateTimes.Length; ++i)
			{
				if (maximum == null || dateTimes[i] > maximum)
				{
					maximum = dateTimes[i];
				}
			}
			return maximum;
		}

		private static DateTime _ResolveDateTime(string datePart, string timePart)
		{
			// With DateTimeType "UTC" the parsed value is adjusted to UTC. Otherwise it keeps
			// DateTime.Parse's default handling.
			if (ConfigCache.GetDateTimeType(DataConfig.AppId) == "UTC")
			{
				return DateTime.Parse(datePart + " " + timePart, null, System.Globalization.DateTimeStyles.AdjustToUniversal);
			}
			else
			{
				return DateTime.Parse(datePart + " " + timePart);
			}
		}

		private static DateTime _ResolveDateTime(DateTime datePart, string timePart)
		{
			if (ConfigCache.GetDateTimeType(DataConfig.AppId) == "UTC")
			{
				// The date is written with DateFormat.Day and parsed back, so that format must be
				// one DateTime.Parse reads under the current culture.
				return DateTime.Parse(datePart.ToString(DateFormat.Day) + " " + timePart, null, System.Globalization.DateTimeStyles.AdjustToUniversal);
			}
			else
			{
				return DateTime.Parse(datePart.ToString(DateFormat.Day) + " " + timePart);
			}
		}

		/// <summary>
		///  Resolves the datetime with parameters with respect to different
		///  datatype. No need of convert datatype to string in the presentation layer
		/// </summary>
		/// <param name="datePart"></param>
		/// <param name="timePart"></param>
		/// <returns></returns>
		public static DateTime ResolveDateTime(object datePart, object timePart)
		{
			// GetType throws NullReferenceException on a null argument. Only the exact type pairs
			// below are accepted; any other combination throws.
			Type pdt = datePart.GetType();
			Type ptt = timePart.GetType();

			if (pdt == typeof(DateTime) && ptt == typeof(string))
			{
				return _ResolveDateTime((DateTime)datePart, timePart as string);
			}
			else if (pdt == typeof(string) && ptt == typeof(string))
			{
				return _ResolveDateTime(datePart as string, timePart as string);
			}
			else
			{
				// Unhandled type for DateTime conversion
				throw new Exception(string.Format(
					"datePart or timePart is of an unhandled type for DateTime conversion.  " +
					"datePartType=" + pdt.Name + ".  " +
					"timePartType=" + ptt.Name + ".  ",
					new object[] { }));
			}
		}

		public static DateTime ResolveDateTime(object input)
		{
			Type pdt = input.GetType();

			if (pdt == typeof(DateTime))
			{
				if (ConfigCache.GetDateTimeType(DataConfig.AppId) == "UTC")
				{
					// In UTC mode a DateTime value is converted with ToUniversalTime, which treats
					// Unspecified and Local values as local time.
					return ((DateTime)input).ToUniversalTime();
				}
				else
				{
					return (DateTime)input;
				}
			}
			else if (pdt == typeof(string))
			{
				if (ConfigCache.GetDateTimeType(DataConfig.AppId) == "UTC")
				{
					return DateTime.Parse((string)input, null, System.Globalization.DateTimeStyles.AdjustToUniversal);
				}
				else
				{
					return DateTime.Parse((string)input);
				}
			}
			else
			{
				// Unhandled type for DateTime conversion
				throw new Exception(string.Format(
					"Input is of an unhandled type for DateTime conversion.  " +
					"Type=" + pdt.Name + ".",
					new object[] { }));
			}
		}

		public static DateTime ResolveDateTime(object input, DateTimeFormatInfo format)
		{
			Type pdt = input.GetType();

			if (pdt == typeof(DateTime))
			{
				if (ConfigCache.GetDateTimeType(DataConfig.AppId) == "UTC")
				{
					return ((DateTime)input).ToUniversalTime();
				}
				else
				{
					return (DateTime)input;
				}
			}
			else if (pdt == typeof(string))
			{
				// These flags allow extra whitespace in the input, but otherwise the input must
				// match FullDateTimePattern exactly.
				DateTimeStyles styles = DateTimeStyles.AllowWhiteSpaces | DateTimeStyles.AllowInnerWhite | DateTimeStyles.AllowLeadingWhite;
				if (ConfigCache.GetDateTimeType(DataConfig.AppId) == "UTC")
				{
					styles |= DateTimeStyles.AdjustToUniversal;
				}
				// ParseExact throws FormatException when the input does not match the format's
				// FullDateTimePattern.
				return DateTime.ParseExact((string)input, format.FullDateTimePattern,
					format, styles);
			}
			else
			{
				// Unhandled type for DateTime conversion
				throw new Exception(string.Format(
					"Input is of an unhandled type for DateTime conversion.  " +
					"Type=" + pdt.Name + ".",
					new object[] { }));
			}
		}

		public static DateTime? ResolveUTCDateTime(object input)
		{
			Type pdt = input == null ? null : input.GetType();
			DateTime? dt = null;

			if (pdt == typeof(DateTime) && input!=null)
			{
				dt = (DateTime)input;
				// The conversion is always applied here, whatever the configured DateTimeType. Any
				// non-DateTime input returns null.
				return dt.Value.ToUniversalTime();
			}
			else
			{
				return dt;				
			}
		}

		public static string GlobalFullDateString(DateTime dt)
		{
			return dt.ToString(DateFormat.GlobalFull);
		}

		public static string LocalFullDateString(DateTime dt)
		{
			return dt.ToString(DateFormat.LocalFull);
		}

		public static string GlobalDateString(DateTime dt)
		{
			return dt.ToString(DateFormat.GlobalShort);
		}

		public static string LocalDateString(DateTime dt)
		{
			return dt.ToString(DateFormat.LocalShort);
		}

		public static string LexicographicalString(DateTime dt)
		{
			return dt.ToString(DateFormat.Lexicographical);
		}

		public static string DatatableDateTime(DateTime dt)
		{
			return dt.ToString(DateFormat.DatatableDateTime);
		}

		public static string DatatableDateTimeTrim(DateTime dt)
		{
			return dt.ToString(DateFormat.DataTableDateTimeTrim);
		}

		public static string ToShortestString(DateTime dt)
		{
			// Values at exactly midnight print as a date only.
			if (dt == dt.Date)
			{
				return dt.ToShortDateString();
			}
			else
			{
				return dt.ToShortDateString() + " " + dt.ToShortTimeString();
			}
		}

		public static string DayString(DateTime dt)
		{
			return dt.ToString(DateFormat.Day);
		}




		/// <summary>
		/// Returns beginning of year.
		/// </summary>
		/// <param name="dt">Input DateTime.</param>
		/// <returns></returns>
		public static DateTime BeginningOfYear(DateTime dt)
		{
			return new DateTime(dt.Year, 1, 1);
		}

		/// <summary>
		/// Returns beginning of month.
		/// </summary>
		/// <param name="dt">Input DateTime.</param>
		/// <returns></returns>
		public static DateTime BeginningOfMonth(this DateTime dt)
		{
			return new DateTime(dt.Year, dt.Month, 1);
		}

		/// <summary>
		/// Returns the beginning of quater.
		/// </summary>
		/// <param name="dt">Input DateTime.</param>
		/// <returns></returns>
		public static DateTime BeginningOfQuarter(DateTime dt)
		{
			// Month 10/11/12 => October 1
			if (dt.Month > 9)
			{
				return new DateTime(dt.Year, 10, 1);
			}
				// Month 7/8/9 => July 1
			else if (dt.Month > 6)
			{
				return new DateTime(dt.Year, 7, 1);
			}
				// Month 4/5/6 => April 1
			else if (dt.Month > 3)
			{
				return new DateTime(dt.Year, 4, 1);
			}
				// Month 1/2/3 => January 1
			else
			{
				return new DateTime(dt.Year, 1, 1);
			}
		}

		/// <summary>
		/// Returns the beginning of week.
		/// </summary>
		/// <param name="dt">Input DateTime.</param>
		/// <returns></returns>
		public static DateTime BeginningOfWeek(DateTime dt)
		{
			DayOfWeek firstDayOfWeek = FirstDayOfWeek();

			// DayOfWeek runs Sunday=0 to Saturday=6. A later weekday steps back to firstDayOfWeek.
			// Example: Wednesday(3) with Monday(1) first adds -2 days.
			if (dt.DayOfWeek > firstDayOfWeek)
			{
				dt = dt.AddDays(firstDayOfWeek - dt.DayOfWeek);
			}

			// An earlier weekday wraps into the previous week. Example: Sunday(0) with Monday(1)
			// first adds -7+1-0 = -6 days, giving the prior Monday.
			if (dt.DayOfWeek < firstDayOfWeek)
			{
				dt = dt.AddDays(-7 + firstDayOfWeek - dt.DayOfWeek);
			}

			// Drops the time of day; the resulting Kind is Unspecified.
			dt = new DateTime(dt.Year, dt.Month, dt.Day);

			return dt;
		}

		/// <summary>
		/// Beginning of previous interval for date
		/// </summary>
		/// <param name="dt"></param>
		/// <param name="changeInterval">Change interval</param>
		/// <returns></returns>
		public static DateTime BeginningOfPrevInterval(DateTime dt, string changeInterval)
		{
			// Intervals other than MONTH and DAY return the same day's midnight without stepping
			// back.
			if (changeInterval == "MONTH")
				return new DateTime(dt.Year, dt.Month, dt.Day).AddMonths(-1);
			else if (changeInterval == "DAY")
				return new DateTime(dt.Year, dt.Month, dt.Day).AddDays(-1);
			else
				return new DateTime(dt.Year, dt.Month, dt.Day);
		}

		/// <summary>
		/// Returns the beginning of today.
		/// </summary>
		/// <param name="dt">Input DateTime.</param>
		/// <returns></returns>
		public static DateTime BeginningOfDay(DateTime dt)
		{
			return new DateTime(dt.Year, dt.Month, dt.Day);
		}

		/// <summary>
		/// Returns the beginning of production day.
		/// </summary>
		/// <param name="dt">input date to calculate beginning of production day for</param>
		/// <returns></returns>
		public static DateTime BeginningOfProductionDay(DateTime dt)
		{
			// Adds the configured production-day start offset to midnight. Example: with a 06:00
			// offset, 6 Mar 15:00 gives 6 Mar 06:00.
			return new DateTime(dt.Year, dt.Month, dt.Day).Add(ConfigCache.GetProdDayStart(DataConfig.AppId));
		}
		/// <summary>
		/// Returns the beginning of hour.
		/// </summary>
		/// <param name="dt">Input DateTime.</param>
		/// <returns></returns>
		public static DateTime BeginningOfHour(DateTime dt)
		{
			return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, 0, 0);
		}

		/// <summary>
		/// Returns the beginning of change interval for dtInput.
		/// </summary>
		/// <param name="dtInput">Input DateTime.</param>
		/// <param name="changeInterval">Change interval.</param>
		/// <returns></returns>
		public static DateTime BeginningOfInterval(DateTime dtInput, string changeInterval)
		{
			DateTime dt = dtInput;

			switch (changeInterval)
			{
				case "HOUR":
					// FIXED and EVENT align like DAY. Any unlisted interval throws.
					dt = BeginningOfHour(dt);
					break;

				case "DAY":
				case "FIXED":
				case "EVENT":
					dt = BeginningOfDay(dt);
					break;

				case "WEEK":
					dt = BeginningOfWeek(dt);
					break;

				case "MONTH":
					dt = BeginningOfMonth(dt);
					break;

				case "QUARTER":
					dt = BeginningOfQuarter(dt);
					break;

				case "YEAR":
					dt = BeginningOfYear(dt);
					break;
				default:
					// Unhandled Change Interval Detected.
					throw new Exception(string.Format(
						"Unhandled change interval detected.",
						new object[] { }));
			}

			return dt;
		}


		/// <summary>
		/// Returns the beginning of previous change interval from dtInput.
		/// </summary>
		/// <param name="dtInput">Input DateTime.</param>
		/// <param name="changeInterval">Change interval.</param>
		/// <returns></returns>
		public static DateTime PreviousInterval(DateTime dtInput, string changeInterval)
		{
			DateTime dt = dtInput;

			switch (changeInterval)
			{
				case "HOUR":
					dt = BeginningOfHour(dt).AddHours(-1);
					break;

				case "DAY":
				case "FIXED":
				case "EVENT":
					dt = BeginningOfDay(dt).AddDays(-1);
					break;

				case "WEEK":
					dt = BeginningOfWeek(dt).AddDays(-7);
					break;

				case "MONTH":
					dt = BeginningOfMonth(dt).AddMonths(-1);
					break;

				case "QUARTER":
					dt = BeginningOfQuarter(dt).AddMonths(-3);
					break;

				case "YEAR":
					dt = BeginningOfYear(dt).AddYears(-1);
					break;
				default:
					// Unhandled Change Interval Detected.
					throw new Exception(string.Format(
						"Unhandled change interval detected.",
						new object[] { }));
			}

			return dt;
		}

		/// <summary>
		/// Returns the beginning of next change interval from dtInput.
		/// </summary>
		/// <param name="dtInput">Input DateTime.</param>
		/// <param name="changeInterval">Change interval.</param>
		/// <returns></returns>
		public static DateTime NextInterval(DateTime dtInput, string changeInterval)
		{
			DateTime dt = dtInput;

			switch (changeInterval)
			{
				case "HOUR":
					dt = BeginningOfHour(dt).AddHours(1);
					break;
				case "EVENT":
					// EVENT steps a whole day from the input itself, keeping its time of day,
					// unlike DAY which aligns to midnight first.
					dt = dt.AddDays(1);
					break;
				case "DAY":
				case "FIXED":
					dt = BeginningOfDay(dt).AddDays(1);
					break;

				case "WEEK":
					dt = BeginningOfWeek(dt).AddDays(7);
					break;

				case "MONTH":
					dt = BeginningOfMonth(dt).AddMonths(1);
					break;

				case "QUARTER":
					dt = BeginningOfQuarter(dt).AddMonths(3);
					break;

				case "YEAR":
					dt = BeginningOfYear(dt).AddYears(1);
					break;
				default:
					// Unhandled Change Interval Detected.
					throw new Exception(string.Format(
						"Unhandled change interval detected.",
						new object[] { }));
			}

			return dt;
		}

		/// <summary>
		/// Returns the end of change interval for dtInput.
		/// </summary>
		/// <param name="dtInput">Input DateTime.</param>
		/// <param name="changeInterval">Change interval.</param>
		/// <returns></returns>
		public static DateTime EndOfInterval(DateTime dtInput, string changeInterval)
		{
			DateTime dt = dtInput;

			// Only WEEK, MONTH, QUARTER and YEAR are supported; HOUR and DAY throw.
			switch (changeInterval)
			{
				case "WEEK":
					dt = EndOfWeek(dt);
					break;

				case "MONTH":
					dt = EndOfMonth(dt);
					break;

				case "QUARTER":
					dt = EndOfQuarter(dt);
					break;

				case "YEAR":
					dt = EndOfYear(dt);
					break;
				default:
					// Unhandled Change Interval Detected.
					throw new Exception(string.Format(
						"Unhandled change interval detected.",
						new object[] { }));
			}

			return dt;
		}

		public static DateTime AddIntervals(DateTime dtInput, string changeInterval, int addIntervals)
		{
			DateTime dt = dtInput;

			// No alignment is done, so the input's time and day carry over. FIXED and EVENT throw
			// here. Example: 31 Jan plus 1 MONTH gives the last day of February.
			switch (changeInterval)
			{
				case "HOUR":
					dt = dtInput.AddHours(addIntervals);
					break;
				case "DAY":
					dt = dtInput.AddDays(addIntervals);
					break;
				case "WEEK":
					dt = dtInput.AddDays(7 * addIntervals);
					break;

				case "MONTH":
					dt = dtInput.AddMonths(addIntervals);
					break;

				case "QUARTER":
					dt = dtInput.AddMonths(3 * addIntervals);
					break;

				case "YEAR":
					dt = dtInput.AddYears(addIntervals);
					break;
				default:
					// Unhandled Change Interval Detected.
					throw new Exception(string.Format(
						"Cannot add non-fixed intervals {0}",
						changeInterval));
			}

			return dt;
		}

		public static DayOfWeek FirstDayOfWeek()
		{
			// Matching is case-sensitive; any unrecognised value falls back to Sunday.
			string firstDayOfWeek = ConfigCache.GetUnknownParamSafe("firstDayOfWeek", "Sunday");
			switch (firstDayOfWeek)
			{
				case "Sunday":
					return DayOfWeek.Sunday;
				case "Monday":
					return DayOfWeek.Monday;
				case "Tuesday":
					return DayOfWeek.Tuesday;
				case "Wednesday":
					return DayOfWeek.Wednesday;
				case "Thursday":
					return DayOfWeek.Thursday;
				case "Friday":
					return DayOfWeek.Friday;
				case "Saturday":
					return DayOfWeek.Saturday;
				default :
					return DayOfWeek.Sunday;
			}
		}

		public static OrderedSet<DateBound> DivideIntoIntervals(DateTime startDate, DateTime endDate, string changeInterval)
		{
			OrderedSet<DateBound> dbList = new OrderedSet<DateBound>();

			// The first bound is aligned to its interval start, so it can begin before startDate.
			DateTime curDate = BeginningOfInterval(startDate, changeInterval);
			DateTime nextDate;

			// Stops once a bound reaches endDate, so the last bound can run past it. Example for
			// MONTH from 15 Jan to 10 Mar: Jan, Feb and Mar bounds, the last ending 1 Apr. If the
			// aligned start is not before endDate, the set is empty.
			while (curDate < endDate)
			{
				nextDate = NextInterval(curDate, changeInterval);

				dbList.Add(new DateBound(curDate, nextDate));

				curDate = nextDate;
			}

			return dbList;
		}

		/// <summary>
		/// Returns the default end date + time (based on the client config params) relative to startDatetime
		/// </summary>
		/// <param name="startDatetime"></param>
		/// <returns></returns>
		public static DateTime DefaultEndDatetime(DateTime startDatetime)
		{
			int years = 1;
			int months = 0;
			int days = 0;
			DateTime endDatetime = startDatetime;

			// int.Parse throws FormatException on a config value that is not a number.
			years = int.Parse(ConfigCache.GetUnknownParamSafe("endDatetimeInterval/years", "1"));
			months = int.Parse(ConfigCache.GetUnknownParamSafe("endDatetimeInterval/months", "0"));
			days = int.Parse(ConfigCache.GetUnknownParamSafe("endDatetimeInterval/days", "0"));

			// Years, then months, then days are applied in turn. Example: 31 Jan with 0 years, 1
			// month and 1 day gives 1 Mar in a non-leap year (28 Feb, then one more day).
			endDatetime = startDatetime.AddYears(years);
			endDatetime = endDatetime.AddMonths(months);
			endDatetime = endDatetime.AddDays(days);

			return endDatetime;
		}

		/// <summary>
		/// Returns the end of week.
		/// </summary>
		/// <param name="dt">Input DateTime.</param>
		/// <returns></returns>
		public static DateTime EndOfWeek(DateTime dt)
		{
			DayOfWeek firstDayOfWeek = FirstDayOfWeek();

			if (dt.DayOfWeek > firstDayOfWeek)
			{
				dt = dt.AddDays(firstDayOfWeek - dt.DayOfWeek);
			}

			if (dt.DayOfWeek < firstDayOfWeek)
			{
				dt = dt.AddDays(-7 + firstDayOfWeek - dt.DayOfWeek);
			}

			// The end of the week is the start date plus six days at midnight, not the last
			// instant of the week.
			dt = dt.AddDays(6);


			dt = new DateTime(dt.Year, dt.Month, dt.Day);

			return dt;

		}

		/// <summary>
		/// Returns end of month.
		/// </summary>
		/// <param name="dt">Input DateTime.</param>
		/// <returns></returns>
		public static DateTime EndOfMonth(DateTime dt)
		{
			DateTime dtBeginningOfMonth = new DateTime(dt.Year, dt.Month, 1);

			// Returns midnight of the last day. Example: any day in Feb 2024 gives 29 Feb 00:00,
			// because AddMonths and AddDays account for leap years.
			return dtBeginningOfMonth.AddMonths(1).AddDays(-1);
		}

		/// <summary>
		/// Returns the end of quarter.
		/// </summary>
		/// <param name="dt">Input DateTime;</param>
		/// <returns></returns>
		public static DateTime EndOfQuarter(DateTime dt)
		{
			DateTime dtBeginningOfQuarter = BeginningOfQuarter(dt);

			dtBeginningOfQuarter = dtBeginningOfQuarter.AddMonths(3);

			// Midnight of the last day of the quarter. Example: 5 Aug gives 30 Sep 00:00.
			return dtBeginningOfQuarter.AddDays(-1);
		}

		/// <summary>
		/// Returns end of year.
		/// </summary>
		/// <param name="dt">Input DateTime.</param>
		/// <returns></returns>
		public static DateTime EndOfYear(DateTime dt)
		{
			DateTime dtBeginningOfYear = new DateTime(dt.Year, 1, 1);

			return dtBeginningOfYear.AddYears(1).AddDays(-1);
		}

		/// <summary>
		/// Returns number of days in the month of input date
		/// </summary>
		/// <param name="dt"></param>
		/// <returns></returns>
		public static int DaysInMonth(DateTime dt)
		{
			DateTime dtBeginningOfMonth = BeginningOfMonth(dt);
			// Counts whole days from this month's first day to the next one's. Example: Feb 2023
			// gives 28.
			return dtBeginningOfMonth.AddMonths(1).Subtract(dtBeginningOfMonth).Days;
		}

		/// <summary>
		/// Returns total number of days in the given year
		/// </summary>
		/// <param name="dt"></param>
		/// <returns></returns>
		public static int DaysInYear(DateTime dt)
		{
			DateTime dtBeginningOfYear = BeginningOfYear(dt);

			// Gives 366 for leap years and 365 otherwise.
			return dtBeginningOfYear.AddYears(1).Subtract(dtBeginningOfYear).Days;
		}

		/// <summary>
		/// Takes any IEnumerable list of DateTimes and returns a string of grouped or single dates with dashes and commas
		/// </summary>
		/// <example>
		/// With input { "12/15/2008", "12/16/2008",  "12/18/2008" } and output would be
		///		"12/15/2008 - 12/16/2008, 12/18/2008"
		///		NOTE position of spaces in above example is important
		/// </example>
		/// <param name="days">List of days (as DateTime objects)</param>
		/// <returns></returns>
		public static string DayRangeString(ICollection days)
		{
			DateTime rangeStart = DateTime.MinValue;
			DateTime rangeEnd = DateTime.MinValue;
			StringBuilder ret = new StringBuilder();

			// Days are expected in ascending order. Each element is cast to DateTime, so any other
			// element type throws InvalidCastException. A day no more than one day after the
			// current range end extends that range. An empty collection gives "".
			foreach (DateTime day in days)
			{
				// If we're greater than one day forward in a date, assume it's in a new range
				if(day > rangeEnd.AddDays(1))
				{
					// MinValue marks that no range has been started yet, so nothing is written
					// before the first day.
					if(rangeStart != DateTime.MinValue)
					{
						if (ret.Length > 0)
						{
							ret.Append(", ");
						}
						if (rangeStart == rangeEnd)
						{
							ret.Append(rangeStart.ToShortDateString());
						}
						else
						{
							ret.Append(rangeStart.ToShortDateString() + " - " + rangeEnd.ToShortDateString());
						}

					}
					rangeStart = day;
					rangeEnd = day;
				}
				else
				{
					rangeEnd = day;
				}
			}

			// Flushes the final range, which the loop never writes.
			if (rangeStart != DateTime.MinValue)
			{
				if (ret.Length > 0)
				{
					ret.Append(", ");
				}
				if (rangeStart == rangeEnd)
				{
					ret.Append(rangeStart.ToShortDateString());
				}
				else
				{
					ret.Append(rangeStart.ToShortDateString() + " - " + rangeEnd.ToShortDateString());
				}
			}

			return ret.ToString();
		}

		// Number of seconds in 100 years for active downtime duration.
		public static decimal OpenDowntimeDuration
		{
			// Uses 365-day years with no leap days, giving 3,153,600,000 seconds.
			get { return 100m * 365 * 24 * 60 * 60; }
		}

		// Number of seconds in day.
		public static decimal SecondsInDay()
		{
			return (24 * 60 * 60);
		}

		public static int GetLeapMonth(Calendar cal, DateTime dateToAdd)
		{
			//Make sure we handle leap months correctly
			int year = cal.GetYear(dateToAdd);
			// Returns the 1-based index of the year's leap month for calendars that have one, and
			// 0 otherwise, as with the Gregorian calendar.
			for (int i = 1; i <= cal.GetMonthsInYear(year); i++)
			{
				if (cal.IsLeapMonth(year, i))
				{
					return i;
				}
			}
			return 0;
		}

		public static int GetMonthDifference(DateTime from, DateTime to)
		{
			// The inputs are swapped so the result is never negative.
			if (to < from)
			{
				DateTime tmp = from;
				from = to;
				to = tmp;
			}

			int yearDiff = to.Year - from.Year;
			int monthDiff = to.Month - from.Month;

			// Borrow a year when the later month number is smaller. Example: Nov 2023 to Feb 2024
			// gives yearDiff 1 and monthDiff -9, so 3 months. Days are ignored, so 31 Jan to 1 Feb
			// counts as 1.
			if (monthDiff < 0)
			{
				monthDiff += 12;
				yearDiff--;
			}

			return yearDiff * 12 + monthDiff;

		}

		public static decimal ProrateTimePeriod(DateTime startTime, DateTime endTime, DateTime startBoundary, DateTime endBoundary)
		{
			decimal factor = decimal.One;

			// A period lying wholly inside the boundaries returns 1 without any tick arithmetic.
			if (endTime > endBoundary || startTime < startBoundary)
			{
				DateTime tempEndTime = endTime;

				if (endTime >= ItemDates.End && startTime < endBoundary)
				{
					tempEndTime = endBoundary;
				}
				// Span of the whole period. The factor is the share of it that falls inside
				// startBoundary..endBoundary. Example: period 10:00-14:00 with boundaries
				// 12:00-18:00 gives total 4h, relevant 2h, factor 0.5. If the branch is taken with
				// endTime equal to startTime, totalTicks is 0 and the decimal division throws
				// DivideByZeroException.
				long totalTicks = tempEndTime.Ticks - startTime.Ticks;
				long relevantTicks = totalTicks;
				if (tempEndTime > endBoundary)
				{
					// Cut the part after endBoundary, then the part before startBoundary; each cut
					// applies only to the side that overhangs.
					relevantTicks = relevantTicks - (tempEndTime.Ticks - endBoundary.Ticks);
				}

				if (startTime < startBoundary)
				{
					relevantTicks = relevantTicks - (startBoundary.Ticks - startTime.Ticks);
				}
				factor = ((decimal)relevantTicks) / ((decimal)totalTicks);
			}
			return factor;
		}

		/// <summary>
		/// Returns the format string for the input LogicalDateFormat
		/// </summary>
		/// <param name="format"></param>
		/// <returns></returns>
		public static string GetFormatString (LogicalDateFormat format, CultureInfo ci=null)
		{
			string formatString;

			// A null culture falls back to the thread's current culture.
			CultureInfo cInfo = ci != null ? ci : ThreadUtils.CurrentCulture;

			switch (format)
			{
				case LogicalDateFormat.ShortDate:
					formatString = cInfo.DateTimeFormat.ShortDatePattern;
					break;

				case LogicalDateFormat.ShortDateAndShortTime:
					formatString = string.Format("{0} {1}", cInfo.DateTimeFormat.ShortDatePattern, cInfo.DateTimeFormat.ShortTimePattern);
					break;

				case LogicalDateFormat.LongTime:
					formatString = cInfo.DateTimeFormat.LongTimePattern;
					break;
				
				case LogicalDateFormat.ShortTime:
					formatString = cInfo.DateTimeFormat.ShortTimePattern;
					break;

				case LogicalDateFormat.MonthAndYear:
					// Taken from DateFormat, not from the culture.
					formatString = DateFormat.MonthAndYear;
					break;

				default:
					formatString = cInfo.DateTimeFormat.ShortDatePattern;
					break;
			}

			return formatString;
		}

		/// <summary>
		/// Returns true if the format string provided has a time component.
		/// </summary>
		/// <param name="formatString">The format to check</param>
		/// <returns></returns>
		public static bool FormatStringHasTimeComponent(string formatString)
		{
			bool retval;

			List<string> oneLetterTimeStrings = new List<string>()
			{
				"F",
				"f",
				"G",
				"g",
				"O",
				"o",
				"R",
				"r",
				"s",
				"t",
				"T",
				"u",
				"U"
			};
			
			List<string> multiLetterTimeStrings = new List<string>()
			{
				"f",
				"F",
				"h",
				"H",
				"K",
				"m",
				"s",
				"t",
				"z",
				":"
			};

			// A single character is taken as a standard format specifier. A longer string is taken
			// as a custom pattern and counts as having a time if it contains any time character.
			if (formatString.Length == 1)
			{
				retval = oneLetterTimeStrings.Any(formatString.Contains);
			}
			else
			{
				retval = multiLetterTimeStrings.Any(formatString.Contains);
			}
			
			return retval;
		}

		/// <summary>
		/// Returns true if the format string provided has a date component.
		/// </summary>
		/// <param name="formatString">The format to check</param>
		/// <returns></returns>
		public static bool FormatStringHasDateComponent(string formatString)
		{
			bool retval;

			List<string> singleLetterDateStrings = new List<string>()
			{
				"t",
				"T"
			};

			List<string> multiLetterDateStrings = new List<string>()
			{
				"d",
				"M",
				"y",
				"/"
			};
			
			if (formatString.Length == 1)
			{
				// For single-letter specifiers, everything except t/T counts as having a date.
				retval = !singleLetterDateStrings.Any(formatString.Contains);
			}
			else
			{
				retval = multiLetterDateStrings.Any(formatString.Contains);
			}

			return retval;
		}

		public static void GetProcessExecutionPeriod(DateTime navigationDate, string interval, bool isDefaultDateFromPrev, out DateTime executeFrom, out DateTime executeTo)
		{
			if (interval == "HOUR")
			{
				// For HOUR the period is the single hour starting at the production-day start.
				executeFrom = BeginningOfProductionDay(navigationDate);
				executeTo = NextInterval(executeFrom, interval);
			}
			else
			{
				// With isDefaultDateFromPrev, MONTH and DAY step back one interval first.
				// Otherwise the period starts at the navigation day's midnight.
				executeFrom = isDefaultDateFromPrev ? BeginningOfPrevInterval(navigationDate, interval) : BeginningOfDay(navigationDate);
				executeTo = NextInterval(executeFrom, interval);
			}
		}

		public static CultureInfo GetDateTimeFormatCultureInfo(UIStyle? uiStyle, string dateFormat, string timeFormat)
		{
			// Built as a new instance from the name, so the pattern changes below stay on this
			// object.
			CultureInfo currentCultureInfo = new CultureInfo(ThreadUtils.CurrentUICulture.Name);

			if (!string.IsNullOrWhiteSpace(dateFormat))
				currentCultureInfo.DateTimeFormat.ShortDatePattern = dateFormat;

			// we should NEVER have two-digit-years, unless we've run into some legacy config that says it's ok, so just fix it                                                                                                                                     
			switch (currentCultureInfo.DateTimeFormat.ShortDatePattern.ToCharArray().Count(c => c == 'y'))
			{
				case 1:
					currentCultureInfo.DateTimeFormat.ShortDatePattern = currentCultureInfo.DateTimeFormat.ShortDatePattern.Replace("y", "yyyy");
					break;
				case 2:
					currentCultureInfo.DateTimeFormat.ShortDatePattern = currentCultureInfo.DateTimeFormat.ShortDatePattern.Replace("yy", "yyyy");
					break;
				case 3:
					currentCultureInfo.DateTimeFormat.ShortDatePattern = currentCultureInfo.DateTimeFormat.ShortDatePattern.Replace("yyy", "yyyy");
					break;
			}

			//allow user override who gets 12-hour vs 24-hour
			bool? forceTime24 = null;
			// Values other than "12" or "24" leave this null, so the UI style alone picks the time
			// pattern.
			if (!string.IsNullOrWhiteSpace(timeFormat))
			{
				switch (timeFormat)
				{
					case "12":
						forceTime24 = false;
						break;
					case "24":
						forceTime24 = true;
						break;
				}
			}

			if (uiStyle != null)
			{
				switch (uiStyle)
				{
					case UIStyle.Default:
					case UIStyle.DurationAsNumeric:
					case UIStyle.Duration2DigitHour:
					case UIStyle.Duration3DigitHour:
					case UIStyle.Duration2DigitHourMin:
					case UIStyle.PercentageAsCheckbox:
					case UIStyle.CalendarMonthAndYear:
						break;
					case UIStyle.DateTimeAsLongDateTimeWithTZ:
					case UIStyle.DateTimeAsLongDateTime:
					case UIStyle.DateTimeAsLongTimeWithTZ:
					case UIStyle.DateTimeAsLongTime:
					case UIStyle.MultiControlDateTime:
					case UIStyle.MultiControlDateTimeWithTZ:
						// The long time pattern brings seconds into the short pattern; forcing
						// 24-hour swaps in HH with seconds.
						currentCultureInfo.DateTimeFormat.ShortTimePattern = currentCultureInfo.DateTimeFormat.LongTimePattern;
						if (forceTime24 == true)
						{
							currentCultureInfo.DateTimeFormat.ShortTimePattern = "HH" + GetTimeSeparator(currentCultureInfo) + "mm" + GetTimeSeparator(currentCultureInfo) + "ss";
						}
						break;
					case UIStyle.DateTimeAsTime24WithTZ:
					case UIStyle.DateTimeAsTime24:
					case UIStyle.MultiControlDateTime24HourWithTZ:
					case UIStyle.MultiControlDateTime24Hour:
						// 24-hour with seconds by default; a "12" override switches to h:mm:ss tt.
						currentCultureInfo.DateTimeFormat.ShortTimePattern = "HH" + GetTimeSeparator(currentCultureInfo) + "mm" + GetTimeSeparator(currentCultureInfo) + "ss";
						if (forceTime24 == false)
						{
							currentCultureInfo.DateTimeFormat.ShortTimePattern = "h" + GetTimeSeparator(currentCultureInfo) + "mm" + GetTimeSeparator(currentCultureInfo) + "ss tt";
						}
						break;
					case UIStyle.DateTimeAsShortTimeWithTZ:
					case UIStyle.DateTimeAsShortTime:
						// 12-hour without seconds by default; a "24" override switches to HH:mm.
						currentCultureInfo.DateTimeFormat.ShortTimePattern = "h" + GetTimeSeparator(currentCultureInfo) + "mm tt";
						if (forceTime24 == true)
						{
							currentCultureInfo.DateTimeFormat.ShortTimePattern = "HH" + GetTimeSeparator(currentCultureInfo) + "mm";
						}
						break;
				}
			}

			return currentCultureInfo;
		}
		public static string GetTimeSeparator(CultureInfo ci)
		{
			// Every culture name currently gets ":".
			switch (ci.Name)
			{
				default:
					return ":";
			}
		}

		/// <summary>
		/// Takes a total range DateBound, and a list of ranges that can be excluded
		/// Returns a list of ranges that can be considered
		/// </summary>
		/// <param name="totalRange"></param>
		/// <param name="excludeRanges"></param>
		/// <returns></returns>
		public static List<DateBound> SplitRange(DateBound totalRange, List<DateBound> excludeRanges)
		{
			List<DateBound> includeRanges = new List<DateBound>() { totalRange };
			foreach (var excludeRange in excludeRanges)
			{
				List<DateBound> newRanges = new List<DateBound>();
				foreach (var includeRange in includeRanges)
				{
					// Each exclude range cuts every current piece, keeping whatever lies before
					// and after it, so an exclude inside a piece splits it in two. Example: total
					// 1-10, exclude 4-6 gives 1-4 and 6-10. A piece fully covered adds nothing, so
					// the result can be empty.
					if (excludeRange.HasOverlap(includeRange))
					{
						if (excludeRange.Start > includeRange.Start)
						{
							newRanges.Add(new DateBound(includeRange.Start, excludeRange.Start));
						}
						if (excludeRange.End < includeRange.End)
						{
							newRanges.Add(new DateBound(excludeRange.End, includeRange.End));
						}
					}
					else // no overlap means we keep the range
					{
						newRanges.Add(includeRange);
					}
				}
				// Later exclude ranges work on the pieces left by earlier ones, not on the
				// original total range.
				includeRanges = newRanges;

			}
			return includeRanges;
		}
		/// <summary>
		/// Parses a date tag, optionally followed by a count or by a unit and a count,
		/// relative to the reference date (today if none is given).
		/// </summary>
		/// <param name="dateTag">DATETAGVALUE</param>
		/// <returns>Date</returns>
		public static DateTime ParseParamDate(string dateTag, DateTime? refDate = null)
		{
			DateTime datetimeValue = refDate ?? DateTime.Today;

			int num = 1;
			string unit = string.Empty;

			// Accepted forms are TAG, TAG:COUNT and TAG:UNIT:COUNT. Example: "DAY:3" is three days
			// before refDate, and "NOW:HOUR:2" is two hours before now. A count that is not a
			// number, or a tag with more than three parts, leaves the count at 1.
			string[] splittedTag = dateTag.Split(':');
			if (splittedTag.Length > 1)
			{
				dateTag = splittedTag[0];

				if (splittedTag.Length == 2 && !int.TryParse(splittedTag[1], out num))
				{
					//  DATETAG:NUMBER
					num = 1;
				}
				else if (splittedTag.Length > 2)
				{
					//  DATETAG:NUMTYPE:NUMBER
					unit = splittedTag[1];

					if (splittedTag.Length == 3 && !int.TryParse(splittedTag[2], out num))
					{
						num = 1;
					}
				}
			}


			switch (dateTag)
			{
				case "SECOND":
					// The count is subtracted, so a negative count moves the date forward.
					datetimeValue = datetimeValue.AddSeconds(-num);
					break;
				case "MINUTE":
					datetimeValue = datetimeValue.AddMinutes(-num);
					break;
				case "HOUR":
					datetimeValue = datetimeValue.AddHours(-num);
					break;
				case "DAY":
					datetimeValue = datetimeValue.AddDays(-num);
					break;
				case "YESTERDAY":
					datetimeValue = datetimeValue.AddDays(-1);
					break;
				case "MONTH":
					datetimeValue = datetimeValue.AddMonths(-num);
					break;
				case "MONTH_START":
					//Shift to the start of this month
					datetimeValue = datetimeValue.AddDays(-(datetimeValue.Day - 1));
					//Then shift back by the amount of months
					datetimeValue = datetimeValue.AddMonths(-num);
					break;
				case "LAST_MONTH":
					//Shift to the start of this month
					datetimeValue = datetimeValue.AddDays(-(datetimeValue.Day - 1));
					//Then look at last month
					datetimeValue = datetimeValue.AddMonths(-1);
					break;
				case "WEEK":
					datetimeValue = datetimeValue.AddDays(-7 * num);
					break;
				case "WEEK_START":
					//Shift to the start of this week
					datetimeValue = datetimeValue.AddDays(-(int)datetimeValue.DayOfWeek);
					//Then shift back by the amount of weeks
					datetimeValue = datetimeValue.AddDays(-7 * num);
					break;
				case "LAST_WEEK":
					//Shift to the start of this week
					datetimeValue = datetimeValue.AddDays(-(int)datetimeValue.DayOfWeek);
					//Then look at last week
					datetimeValue = datetimeValue.AddDays(-7);
					break;
				case "YEAR":
					datetimeValue = datetimeValue.AddYears(-num);
					break;
				case "YEAR_START":
					//Shift to the start of this year
					datetimeValue = datetimeValue.AddDays(-(datetimeValue.DayOfYear - 1));
					//Then shift back by the amount of years
					datetimeValue = datetimeValue.AddYears(-num);
					break;
				case "LAST_YEAR":
					//Shift to the start of this year
					datetimeValue = datetimeValue.AddDays(-(datetimeValue.DayOfYear - 1));
					//Then look at last year
					datetimeValue = datetimeValue.AddYears(-1);
					break;
				case "NOW":
					// NOW ignores refDate and starts from the current local time.
					datetimeValue = DateTime.Now;
					if (!string.IsNullOrEmpty(unit))
					{
						switch (unit)
						{
							case "SECOND":
								datetimeValue = datetimeValue.AddSeconds(-num);
								break;
							case "MINUTE":
								datetimeValue = datetimeValue.AddMinutes(-num);
								break;
							case "HOUR":
								datetimeValue = datetimeValue.AddHours(-num);
								break;
							case "DAY":
								datetimeValue = datetimeValue.AddDays(-num);
								break;
							case "MONTH":
								datetimeValue = datetimeValue.AddMonths(-num);
								break;
							case "WEEK":
								datetimeValue = datetimeValue.AddDays(-7 * num);
								break;
							case "YEAR":
								datetimeValue = datetimeValue.AddYears(-num);
								break;
						}
					}
					break;
				default:
					// An unknown tag returns the reference date unchanged.
					return datetimeValue;
			}
			return datetimeValue;
		}
		#endregion
	}
}
