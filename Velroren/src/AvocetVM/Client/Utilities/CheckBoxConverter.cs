/*
 * Converts bound values to nullable booleans through ToNullableBool. In the reverse direction it
 * turns them into the strings "True" or "False", and into null when ToNullableBool yields null.
 */
using System;
using System.Globalization;
using Velroren.AvocetVM.Client.Mobile.Utilities;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Client.Utilities
{
    public class CheckBoxConverter : IValueConverter
    {
        private static CheckBoxConverter _converter;

        public static CheckBoxConverter Converter
        {
            // Created on first access and reused on every later read.
            get { return _converter ?? (_converter = new CheckBoxConverter()); }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Uses the same ToNullableBool conversion as ConvertBack, so both directions read
            // values by the same rules.
            return value.ToNullableBool();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var nullable = value.ToNullableBool();
            string result = null;
            // true maps to Boolean.TrueString ("True"), false maps to Boolean.FalseString
            // ("False"), and null stays a null string.
            if (nullable == true)
                result = System.Boolean.TrueString;
            else if (nullable == false)
                result = System.Boolean.FalseString;
            return result;
        }
    }
}
