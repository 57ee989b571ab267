using System;
using System.Globalization;
using Velroren.AvocetVM.Client.Mobile.Utilities;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Client.Utilities
{
	/// <summary>
	/// Binds a stored UTC date time to an input as local time, and turns the entered local time
	/// back into UTC. Values that are not date times give null.
	/// </summary>
	public class UTCToLocalDateTimeConverter : IValueConverter
	{
		static UTCToLocalDateTimeConverter _converter;
		public static UTCToLocalDateTimeConverter Converter
		{
			get
			{
				if (_converter == null)
				{
					_converter = new UTCToLocalDateTimeConverter();
				}
				return _converter;
			}
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			DateTime? utc = TypeConvertUtils.ToNullableDateTime(value);
			if (!utc.HasValue)
			{
				return null;
			}
			return DateTime.SpecifyKind(utc.Value, DateTimeKind.Utc).ToLocalTime();
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			DateTime? local = TypeConvertUtils.ToNullableDateTime(value);
			if (!local.HasValue)
			{
				return null;
			}
			return DateTime.SpecifyKind(local.Value, DateTimeKind.Local).ToUniversalTime();
		}
	}
}
