using System;
using System.Globalization;
using Velroren.AvocetVM.Client.Mobile.Utilities;

namespace Velroren.AvocetVM.Client.Utilities
{
	/// <summary>
	/// Hands the value on unchanged in both directions, for text inputs that need no conversion.
	/// </summary>
	public class PassThroughConverter : IValueConverter
	{
		static PassThroughConverter _converter;
		public static PassThroughConverter Converter
		{
			get
			{
				if (_converter == null)
				{
					_converter = new PassThroughConverter();
				}
				return _converter;
			}
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value;
		}
	}
}
