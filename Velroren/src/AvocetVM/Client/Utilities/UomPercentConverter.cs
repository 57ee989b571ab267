using System;
using System.Globalization;
using Velroren.AvocetVM.Client.Mobile.Utilities;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Client.Utilities
{
    /// <summary>
    /// A converter that can be used in a data binding to convert between
    /// a data-ready value of 0.255 into a user-friendly value of 25.5%. This
    /// converter can be used on either a Entry control or a Label control.
    /// </summary>
    public class UomPercentConverter : IValueConverter
    {
        // A private static converter object for use in convenience methods.
        private static UomPercentConverter _converter;

        /// <summary>
        /// Gets a singleton instance of the PercentConverter.
        /// </summary>
        public static UomPercentConverter Converter
        {
            get
            {
                // Created lazily on first access; there is no locking, so two threads reading at
                // once may each build an instance, which is harmless because the converter holds
                // no state.
                if (_converter == null)
                {
                    _converter = new UomPercentConverter();
                }

                return _converter;
            }
        }

        #region IValueConverter Members

        /// <summary>
        /// Converts a data value into a user-friendly value.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="targetType">The type of the conversion target.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">Not used.</param>
        /// <returns>The value converted to a value from 0 to 100.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            const int multiplier = 100;

            // A null value is checked after the conversion call, so only a non-null input is
            // scaled; null passes through as a null decimal. For example, 0.255 becomes 25.5.
            decimal? nullableDecimal = value.ToNullableDecimal();
            if (value != null)
                nullableDecimal = nullableDecimal * multiplier;

            return nullableDecimal;
        }

        /// <summary>
        /// Converts a user-friendly value back into a data value.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="targetType">The type of the conversion target.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">Not used.</param>
        /// <returns>The user-friendly value converted to a decimal value.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            const int multiplier = 100;

            // The reverse of Convert: 25.5 becomes 0.255. Decimal division keeps the fraction
            // exact, and null is returned unchanged.
            decimal? nullableDecimal = value.ToNullableDecimal();
            if (value != null)
                nullableDecimal = nullableDecimal / multiplier;

            return nullableDecimal;
        }
        #endregion // IValueConverter Members
    }
}
