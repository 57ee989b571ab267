/*
 * Two-way value conversion contract: Convert and ConvertBack each take a target Type, a free-form
 * parameter and a culture.
 */
using System;

namespace Velroren.AvocetVM.Client.Mobile.Utilities
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture);

        object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture);
    }
}
