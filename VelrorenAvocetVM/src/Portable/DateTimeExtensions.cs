/*
 * Formats dates and times with the "d" and "t" standard patterns of the current culture, returning
 * short date and short time strings.
 */
using System;
using System.Globalization;

namespace Velroren.AvocetVM.Portable
{
	public static class DateTimeExtensions
	{
		public static string ToShortDateString(this DateTime thisDateTime)
		{
			return thisDateTime.ToString("d", DateTimeFormatInfo.CurrentInfo);
		}

		public static string ToShortTimeString(this DateTime thisDateTime)
		{
			return thisDateTime.ToString("t", DateTimeFormatInfo.CurrentInfo);
		}
	}
}
