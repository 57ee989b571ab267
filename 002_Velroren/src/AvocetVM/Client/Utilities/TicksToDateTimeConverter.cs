using System;
using System.Globalization;
using Velroren.AvocetVM.Client.Mobile.Utilities;

namespace Velroren.AvocetVM.Client.Utilities
{
	/// <summary>
	/// Shows a tick count (as chart axes hold dates) as date text in the given format, and reads
	/// such text back into ticks. Null or unreadable values give null.
	/// </summary>
	public class TicksToDateTimeConverter : IValueConverter
	{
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

			var ticks = System.Convert.ToInt64(value, CultureInfo.InvariantCulture);
			return new DateTime(ticks).ToString(_dateFormat, culture ?? CultureInfo.CurrentCulture);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			DateTime date;
			if (value is string text && DateTime.TryParseExact(text, _dateFormat, culture ?? CultureInfo.CurrentCulture, DateTimeStyles.None, out date))
			{
				return date.Ticks;
			}
			return null;
		}
	}
}
