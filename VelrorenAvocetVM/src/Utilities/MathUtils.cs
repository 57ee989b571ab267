using System;
using System.Globalization;
using System.Linq;

namespace Velroren.AvocetVM.Utilities
{
    /// <summary>
    /// Nullable overloads return null for a null input, except Pow; see there. Inside this class,
    /// MidpointRounding means the nested enum, not System.MidpointRounding.
    /// </summary>
    public class MathUtils
    {
        /// <summary>
        /// Useful when doing a mathematical number conversations where the
        /// result could be actual resolution numbers dropped from the converted
        /// number.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static decimal? FullPrecision(decimal? value)
        {
            decimal? result = null;
            if (value.HasValue)
            {
                // Zero is assigned the 28-place literal directly. Other values are multiplied by a
                // 1 carrying 28 decimal places, so the product keeps as many trailing zeros as
                // decimal's 28-29 significant digits allow. For example, 1.5 becomes
                // 1.5000000000000000000000000000.
                if (value.Value == 0.0M)
                {
                    result = 0.0000000000000000000000000000M;
                }
                else
                {
                    // Force full precision number.
                    result = value * 1.0000000000000000000000000000M;
                }
            }
            return result;
        }

        /// <summary>
        /// Raises a number to a specified power
        /// </summary>
        /// <param name="x">The number to raise</param>
        /// <param name="y">A number that specifies a power</param>
        /// <returns></returns>
        public static double? Pow(double? x, double? y)
        {
            // A null base returns null, but a null exponent returns the base unchanged rather than
            // null.
            if ((!x.HasValue) || (!y.HasValue))
            {
                return x;
            }

            return Math.Pow(x.Value, y.Value);
        }

        /// <summary>
        /// Raises a number to a specified power
        /// </summary>
        /// <param name="x">The number to raise</param>
        /// <param name="y">A number that specifies a power</param>
        /// <returns></returns>
        public static decimal? Pow(decimal? x, decimal? y)
        {
            if ((!x.HasValue) || (!y.HasValue))
            {
                return x;
            }

            // The power is computed as a double. A NaN or infinite result, such as a negative base
            // with a fractional exponent, makes Convert.ToDecimal throw OverflowException.
            return Convert.ToDecimal(Math.Pow(Convert.ToDouble(x.Value, CultureInfo.InvariantCulture), Convert.ToDouble(y.Value, CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Log base 10
        /// </summary>
        /// <param name="d">A number</param>
        /// <returns></returns>
        public static double? Log10(double? d)
        {
            if (!d.HasValue)
            {
                return d;
            }

            return Math.Log10(d.Value);
        }

        /// <summary>
        /// Log base 10
        /// </summary>
        /// <param name="d">A number</param>
        /// <returns></returns>
        public static decimal? Log10(decimal? d)
        {
            if (!d.HasValue)
            {
                return d;
            }

            // Log10 of zero is negative infinity and of a negative number is NaN, and neither fits
            // in a decimal. The double result is therefore passed to ToNullableDecimalSafe with
            // null as its second argument.
            return TypeConvertUtils.ToNullableDecimalSafe(Math.Log10(Convert.ToDouble(d.Value, CultureInfo.InvariantCulture)), null);
        }

        /// <summary>
        /// Log e
        /// </summary>
        /// <param name="d">A number</param>
        /// <returns></returns>
        public static double? Log(double? d)
        {
            if (!d.HasValue)
            {
                return d;
            }

            return Math.Log(d.Value);
        }
        
        /// <summary>
        /// e raised to a power
        /// </summary>
        /// <param name="d">A number</param>
        /// <returns></returns>
        public static double? Exp(double? d)
        {
            if (!d.HasValue)
            {
                return d;
            }

            return Math.Exp(d.Value);
        }

        /// <summary>
        /// Rounds a value
        /// </summary>
        /// <param name="value">The value</param>
        /// <param name="decimals">The number of decimals</param>
        /// <param name="mode">The midpoint rounding mode</param>
        /// <returns></returns>
        public static decimal? Round(decimal? value, int decimals, MidpointRounding mode = MidpointRounding.AwayFromZero)
        {
            decimal? result = null;
            if (value.HasValue)
            {
                decimal d = value.Value;
                // ToEven uses the default banker's rounding of Math.Round, so 2.345 to 2 places
                // gives 2.34.
                if (mode == MidpointRounding.ToEven)
                {
                    result = Math.Round(d, decimals);
                }
                else
                {
                    // The magnitude is rounded and the sign applied afterwards, so negatives round
                    // away from zero too. For -2.345 to 2 places: factor 100, 234.5 + 0.5 = 235,
                    // floor 235, times -1 and divided by 100 gives -2.35. Zero has sign 0 and
                    // gives 0.
                    int sign = Math.Sign(d);
                    decimal factor = Convert.ToDecimal(Math.Pow(10, decimals), CultureInfo.InvariantCulture);
                    // why use decimal.Parse?
                    // this this would produced a rounding error for values around Decimal.MinValue or Decimal.MaxValue
                    // the added 0.5 causes an addiditional overflow, wheras the difference between 0.5 and Decimal.Parse("0.5") is
                    // insignificant even for decimal values this small or large - but decimal.Parse("0.5") is safe because
                    // it cannot overflow
                    var nodata = Math.Abs(d) * factor + decimal.Parse("0.5", CultureInfo.InvariantCulture);
                    var temp = Math.Floor(nodata);
                    result = sign * temp;
                    result /= factor;
                }
            }
            return result;
        }

        /// <summary>
        /// Rounds a value
        /// </summary>
        /// <param name="d">A number</param>
        /// <param name="decimals">The number of decimals</param>
        /// <param name="mode">The midpoint rounding mode</param>
        /// <returns></returns>
        public static double Round(double d, int decimals, MidpointRounding mode = MidpointRounding.AwayFromZero)
        {
            // Same scheme as the decimal overload. Round(-1.25, 1) gives -1.3 here, while ToEven
            // gives -1.2.
            if (mode == MidpointRounding.ToEven)
            {
                return Math.Round(d, decimals);
            }
            else
            {
                int sign = Math.Sign(d);
                double factor = Convert.ToDouble(Math.Pow(10, decimals), CultureInfo.InvariantCulture);
                var temp = Convert.ToDouble(Math.Floor(Convert.ToDouble(Math.Abs(d) * factor + 0.5d, CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
                return sign * temp / factor;
            }
        }

        /// <summary>
        /// The smallest integer greater or equal to a decimal value
        /// </summary>
        /// <param name="d">A number</param>
        /// <returns></returns>
        public static decimal? Ceiling(decimal? d)
        {
            if (!d.HasValue)
            {
                return d;
            }

            // Rounds toward positive infinity: 2.1 gives 3 and -2.1 gives -2.
            return Math.Ceiling(d.Value);
        }

        /// <summary>
        /// The smallest integer greater or equal to a decimal value
        /// </summary>
        /// <param name="d">A number</param>
        /// <returns></returns>
        public static decimal Ceiling(decimal d)
        {
            return Math.Ceiling(d);
        }

        /// <summary>
        /// The largest integer less than or equal to a decimal value
        /// </summary>
        /// <param name="d">A number</param>
        /// <returns></returns>
        public static decimal Floor(decimal d)
        {
            return Math.Floor(d);
        }

        /// <summary>
        /// The largest integer less than or equal to a decimal value
        /// </summary>
        /// <param name="d">A number</param>
        /// <returns></returns>
        public static decimal? Floor(decimal? d)
        {
            if (!d.HasValue)
            {
                return d;
            }

            return Math.Floor(d.Value);
        }

        /// <summary>
        /// Truncate a decimal value
        /// </summary>
        /// <param name="d">A number</param>
        /// <returns></returns>
        public static decimal? Truncate(decimal? d)
        {
            // A null value fails both comparisons and reaches the HasValue check, so it returns
            // null. Positive values floor and negative values ceil, both toward zero: 2.7 gives 2
            // and -2.7 gives -2.
            if (d > 0)
            {
                return Floor(d);
            }

            if (d < 0)
            {
                return Ceiling(d);
            }

            if (!d.HasValue)
            {
                return d;
            }

            return 0;
        }

        /// <summary>
        /// Truncate a decimal value
        /// </summary>
        /// <param name="d">A number</param>
        /// <returns></returns>
        public static decimal Truncate(decimal d)
        {
            if (d > 0)
            {
                return Floor(d);
            }

            if (d < 0)
            {
                return Ceiling(d);
            }

            return 0;
        }

        /// <summary>
        /// Truncate a double value
        /// </summary>
        /// <param name="d">A number</param>
        /// <returns></returns>
        public static double Truncate(double d)
        {
            // NaN fails both comparisons and returns 0, as do 0.0 and -0.0.
            if (d > 0)
            {
                return Math.Floor(d);
            }

            if (d < 0)
            {
                return Math.Ceiling(d);
            }

            return 0;
        }

        /// <summary>
        /// Specifies how mathematical rounding methods should process a number that is midway between two numbers
        /// </summary>
        public enum MidpointRounding
        {
            /// <summary>
            /// When a number is halfway between two others, it is rounded toward the nearest even number.
            /// </summary>
            ToEven,

            /// <summary>
            /// Away from zero - When a number is halfway between two others, it is rounded toward the nearest number that
            /// is away from zero.
            /// </summary>
            AwayFromZero
        }
    }
}
