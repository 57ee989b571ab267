/*
 * A one-way value converter that capitalises the first letter of every word in a string and
 * lowercases the rest. Values that are not strings are returned unchanged.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Velroren.AvocetVM.Client.Mobile.Utilities;

namespace Velroren.AvocetVM.Client.Utilities
{
    public class CapitalizeFirstLetterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var stringVal = value as string;
            if (stringVal != null)
                return Regex.Replace(stringVal, @"\w+", m =>
                {
                    var x = m.Value;
                    // Each \w+ run is rewritten independently, so any non-word character starts a
                    // new word. For example, "o'NEIL mcDONALD" becomes "O'Neil Mcdonald". The
                    // culture argument is not used.
                    return char.ToUpper(x[0]) + x.Substring(1, x.Length - 1).ToLower();
                });
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Always throws, so this converter works only in the source-to-target direction.
            throw new NotSupportedException();
        }
    }
}
