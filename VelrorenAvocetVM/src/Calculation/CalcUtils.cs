using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.Config;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Data.ColRef;

// ReSharper disable once CheckNamespace
namespace Velroren.AvocetVM.Calculation
{
	public static class CalcUtils
	{

		#region Parsing and Validation

		/// <summary>
		/// Converts a string possibly containing scientific notation to a decimal.
		/// </summary>
		/// <param name="raw"></param>
		/// <returns></returns>
		/// <remarks>Exponential numbers outside the range of a decimal will result in an OverflowException</remarks>
		public static decimal ParseExtended(string raw)
		{
			decimal result = new decimal();
			Match exponentialMatch = _exponentExp.Match(raw);

			if (exponentialMatch.Success)
			{
				// Group 3 holds digits only; the sign lives in group 2 and is applied just below,
				// so "1E-3" gives exponent 3 and then -3.
				double exponent = double.Parse(exponentialMatch.Groups[3].Value);
				{
					if (exponentialMatch.Groups[2].Value == "-")
					{
						exponent = exponent * -1;
					}
				}

				// When no digits precede E (e.g. "E3"), the coefficient defaults to 1, giving
				// 1000.
				decimal coefficient = decimal.One;

				if (!string.IsNullOrEmpty(exponentialMatch.Groups[1].Value)) {
					// The coefficient is parsed with invariant-culture NumberStyles.Any rules, matching
					// the regex, which only recognises '.' as the decimal separator.
					coefficient = decimal.Parse(exponentialMatch.Groups[1].Value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture);
				}

				// Math.Pow promotes the computation to doubles using 64-bit floating-point arithmetic
				result = (decimal)Math.Pow(10, exponent) * coefficient;
			}
			else
			{
				// Plain numbers go straight to decimal.Parse, which throws FormatException on text
				// that is not a number and ArgumentNullException on null; note that
				// _exponentExp.Match(null) above throws first.
				result = decimal.Parse(raw, System.Globalization.NumberStyles.Any);
			}

			return result;
		}

		/// <summary>
		/// Clamps a fraction to the range 0..1, e.g. 1.2 becomes 1 and -0.1 becomes 0. A null input
		/// stays null because both lifted comparisons are false.
		/// </summary>
		public static decimal? GetValidPercentageFraction(decimal? d)
		{
			decimal? retVal = d;
			if (retVal > decimal.One)
			{
				retVal = decimal.One;
			}
			else if (retVal < decimal.Zero)
			{
			    retVal = decimal.Zero;
			}
			return retVal;
		}
		#endregion

		#region Rounding

		/// <summary>
		/// Dereferences d.Value, so a null argument throws InvalidOperationException despite the
		/// nullable signature.
		/// </summary>
		public static decimal? Round(decimal? d, int decimals)
		{
			return MathUtils.Round(d.Value, decimals, MathUtils.MidpointRounding.AwayFromZero);
		}

        /// <summary>
        /// Splits a single value into multiple values based on a list of fractional split factors.
        /// </summary>
        /// <param name="totalValue"></param>
        /// <param name="splitFactors"></param>
        /// <param name="scale"></param>
        /// <returns></returns>
        /// <remarks>
        /// If the total value is null then all of the values returned will be null; a null split factor yields a null value.
        /// Result length = len(splitFactors).
        /// Sum of results = totalValue.
        /// </remarks>
        /// <example>
        /// Suppose you want to split 100.0 as follows: 10%, 30%, 60% to two decimals.
        /// Calling this method with (100.0, new decimal?[] { 0.1M, 0.3M, 0.6M }, def) will yield (10.0, 30.0, 60.0).
        /// Now suppose you want a 4th split added, e.g., 100.0 split: 10%, 30%, 60%, 5% to two decimals.
        /// Calling this method with (100.0, new decimal?[] { 0.10M, 0.30M, 0.60M, 0.05M }, def) will yield (10.0, 30.0, 60.0, 0.0),
        /// since 0.05 rounds to 0.0.
        /// Note however, that the correct behavior for this situation is to return the values (9.5, 28.5, 57, 5).
        /// </example>
        public static List<decimal?> SplitEquals(decimal? totalValue, List<decimal?> splitFactors, ItemPropertyDef scale)
        {
            // The public two-argument form always uses ProgressiveRounding.
            return _SplitEqualsCore(totalValue, splitFactors, scale, SplitEqualsCalculationMethod.ProgressiveRounding);
        }

        public enum SplitEqualsCalculationMethod
        {
           /// <summary>
           /// The split factors are sequentially multiplied by the totalValue, and then rounded.   After each sequential value of 
           /// the totalValue is sequentially "split", then the next splitFactor is divided by the amount "remaining".  We divide
           /// by the amount remaining because we will have previously round the successive results of the split calculation.
           /// If made by the hand with pencil and paper, this is how you would calculate.  
           /// </summary>
            ProgressiveRounding,

            /// <summary>
            /// The split factors are multiplied by the totalValue, rounded and then any difference is absorbed by the first result.
            /// </summary>
            AdjustFirst,

            /// <summary>
            /// The split factors are multiplied by the totalValue, rounded and then any difference is absorbed by the last result.
            /// </summary>
            AdjustLast
        }

        /// <summary>
        /// Splits a single value into multiple values based on a list of fractional split factors using a specified split algorithm.
        /// </summary>
        /// <param name="totalValue"></param>
        /// <param name="splitFactors"></param>
        /// <param name="scale"></param>
        /// <param name="calculationMethod"></param>
        /// <remarks>
        /// For additional remarks, see the other overload of SplitEquals
        /// </remarks>
        public static List<decimal?> SplitEquals(decimal? totalValue, List<decimal?> splitFactors, ItemPropertyDef scale, SplitEqualsCalculationMethod calculationMethod)
        {
            return _SplitEqualsCore(totalValue, splitFactors, scale, calculationMethod);
        }

        /// <summary>
        /// Core method for splitting values
        /// </summary>
        /// <param name="totalValue"></param>
        /// <param name="splitFactors"></param>
        /// <param name="scale"></param>
        /// <param name="calculationMethod"></param>
        /// <returns></returns>
        /// <remarks>
        /// If the total value is null then all of the values returned will be null; a null split factor yields a null value.
        /// Result length = len(splitFactors).
        /// Sum of results = totalValue.
        /// </remarks>
        /// <example>
        /// Suppose you want to split 100.0 as follows: 10%, 30%, 60% to two decimals.
        /// Calling this method with (100.0, new decimal?[] { 0.1M, 0.3M, 0.6M }, def) will yield (10.0, 30.0, 60.0).
        /// Now suppose you want a 4th split added, e.g., 100.0 split: 10%, 30%, 60%, 5% to two decimals.
        /// Calling this method with (100.0, new decimal?[] { 0.10M, 0.30M, 0.60M, 0.05M }, def) using the ProgressiveRounding split method
        /// will yield (10.0, 30.0, 60.0, 0.0), since 0.05 rounds to 0.0.
        /// Note however, that the correct behavior for this situation is to return the values (9.5, 28.5, 57, 5).
        /// </example>
        private static List<decimal?> _SplitEqualsCore(decimal? totalValue, List<decimal?> splitFactors, ItemPropertyDef scale, SplitEqualsCalculationMethod calculationMethod)
        {
            List<decimal?> result = null;
            // A null total yields a list of nulls of the same length as splitFactors; an empty
            // factor list gives an empty list.
            if (!totalValue.HasValue)
            {
                // quick exit on null total value
                result = new List<decimal?>(splitFactors.Count);
                for (var i = 0; i < splitFactors.Count; i++) {
                    result.Add(null);
                }
            }
            else
            {
                // check for null values
                bool splitFactorsHaveValues = true;
                // A single null factor sends the whole split down the unadjusted path below, so
                // the results are no longer forced to sum to the total.
                foreach (decimal? d in splitFactors)
                {
                    if (!d.HasValue)
                    {
                        splitFactorsHaveValues = false;
                        // quick exit
                        break;
                    }
                }

                if (splitFactorsHaveValues)
                {
                    // The total is rounded to the target scale first, so the adjusting algorithms
                    // reconcile against the rounded total rather than the raw one.
                    decimal roundedTotal = Math.Round(totalValue.Value, scale.Decimals, MidpointRounding.AwayFromZero);
                    switch (calculationMethod)
                    {
                        case SplitEqualsCalculationMethod.AdjustFirst:
                            result = _SplitAdjustFirst(roundedTotal, splitFactors, scale.Decimals);
                            break;
                        case SplitEqualsCalculationMethod.AdjustLast:
                            result = _SplitAdjustLast(roundedTotal, splitFactors, scale.Decimals);
                            break;
                        default:
                            result = _SplitProgressiveRounding(roundedTotal, splitFactors, scale.Decimals);
                            break;
                    }
                }
                else
                {
                    // Without reconciliation each value is just factor*total rounded, and a null
                    // factor yields null in its position; the sum of results may differ from the
                    // total.
                    result = new List<decimal?>(splitFactors.Count);
                    // In this case we just multiply the splitFactor*totalValue and then round.
                    foreach (decimal? factor in splitFactors)
                    {
                        decimal? value = null;
                        if (factor.HasValue)
                        {
                            value = Math.Round(factor.Value * totalValue.Value, scale.Decimals, MidpointRounding.AwayFromZero);
                        }
                        result.Add(value);
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Splits a single value into multiple values based on a list of fractional split factors The difference, if any, is absorbed by the last element.
        /// </summary>
        /// <remarks>
        /// For remarks see  SplitEquals
        /// </remarks>
        private static List<decimal?> _SplitAdjustLast(decimal? totalValue, IList<decimal?> splitFactors, int scale)
        {
            List<decimal?> result = new List<decimal?>(splitFactors.Count);

            // do the split, and compute the total at the same time
            decimal total = default(decimal);
            foreach (decimal? factor in splitFactors)
            {
                // totalValue.Value and factor.Value are safe here only because _SplitEqualsCore
                // has already checked for null total and null factors.
                decimal splitFactorValue = totalValue.Value * factor.Value;
                splitFactorValue = Math.Round(splitFactorValue, scale, MidpointRounding.AwayFromZero);
                result.Add(splitFactorValue);
                total += splitFactorValue;
            }

            // Example at two decimals: 10 split 1/3,1/3,1/3 rounds to 3.33 each, sum 9.99, so 0.01
            // is added to the last element, giving 3.34.
            if (total != totalValue)
            {
                decimal error = totalValue.Value - total;
                // absorb in last
                result[result.Count - 1] = result[result.Count - 1] + error;
            }
            return result;
        }

        /// <summary>
        /// Splits a single value into multiple values based on a list of fractional split factors The difference, if any, is absorbed by the first element.
        /// </summary>
        /// <remarks>
        /// For remarks see  SplitEquals
        /// </remarks>
        private static List<decimal?> _SplitAdjustFirst(decimal? totalValue, IList<decimal?> splitFactors, int scale)
        {
            List<decimal?> result = new List<decimal?>(splitFactors.Count);

            // do the split, and compute the total at the same time
            decimal total = default(decimal);
            foreach (decimal? factor in splitFactors)
            {
                decimal splitFactorValue = totalValue.Value * factor.Value;
                splitFactorValue = Math.Round(splitFactorValue, scale, MidpointRounding.AwayFromZero);
                result.Add(splitFactorValue);
                total += splitFactorValue;
            }

            // Same reconciliation as _SplitAdjustLast but the rounding error goes to element 0;
            // for 10 split in thirds that gives 3.34, 3.33, 3.33.
            if (total != totalValue)
            {
                decimal error = totalValue.Value - total;
                // absorb in first
                result[0] = result[0] + error;
            }
            return result;
        }

        /// <summary>
        /// Splits a single value into multiple values based on a list of fractional split factors using a progressive rounding algorithm.
        /// </summary>
        /// <remarks>
        /// For remarks see  SplitEquals
        /// </remarks> 
        private static List<decimal?> _SplitProgressiveRounding(decimal? totalValue, IList<decimal?> splitFactors, int scale)
        {
            List<decimal?> result = new List<decimal?>(splitFactors.Count);

            // splitValue tracks the amount not yet assigned and factorTotal the share of factors
            // not yet used, so each factor is rescaled against what remains.
            decimal splitValue = totalValue.Value;
            decimal factorTotal = decimal.One;
            foreach (decimal? factor in splitFactors)
            {
                decimal splitFactorValue = splitValue;
                // Once the factors are used up (factorTotal 0), the whole remainder goes to the
                // current element instead of dividing by zero.
                if (factorTotal != decimal.Zero)
                {
                    // Example: 10 with thirds at two decimals gives 3.33, then
                    // 6.67*(0.333../0.666..)=3.335 which rounds to 3.34, then 3.33 remains; the
                    // sum is exactly 10 when the factors add up to 1.
                    splitFactorValue = splitValue * (factor.Value / factorTotal);
                }
                splitFactorValue = Math.Round(splitFactorValue, scale, MidpointRounding.AwayFromZero);
                result.Add(splitFactorValue);
                // Subtracting the raw factor while the remainder subtracts the rounded value is
                // what carries each rounding error forward into later elements.
                factorTotal -= factor.Value;
                splitValue -= splitFactorValue;
            }

            return result;
        }

        #endregion

        #region TrySetValue

        //
        //  The ordinal is the index of the column in the row
        //  The column is the index of the column in the table
        //  DbColRef has an Index property which references the ordinal
        //  DbColRefDomain has an Index property which references the column
        //  DataRow has collated properties, those with an Int argument reference the ordinal
        //  DataRow has collated properties, those with a String argument reference the column name
        //

        public static bool TrySetValue(DataRow row, string column, string newValue)
        {
			bool result = false;
			// we wind up doing the check twice because of how Row.Set methods work; i.e. to convert value uncritically
			if (row[column] as string != newValue)
			{
				// A null value is stored as DBNull, which is the DataRow representation of a
				// missing value.
				if (newValue != null)
					row[column] = newValue;
				else
					row[column] = DBNull.Value;
				// The return value is true only when the row was actually written, so callers can
				// detect changes.
				result = true;
			}
          return result;
        }

        public static bool TrySetValue(DataRow row, int columnOrdinal, string newValue)
        {
			bool result = false;
			// we wind up doing the check twice because of how Row.Set methods work; i.e. to convert value uncritically
			if (row[columnOrdinal] as string != newValue)
			{
				if (newValue != null)
					row[columnOrdinal] = newValue;
				else
					row[columnOrdinal] = DBNull.Value;
				result = true;
			}
			return result;
        }

		//
		// Overloads for a DateTime nullable
		//
		public static bool TrySetValue(DataRow row, int columnOrdinal, DateTime? newValue)
		{
			bool result = false;
			// we wind up doing the check twice because of how Row.Set methods work; i.e. to convert value uncritically
			DateTime? value = row[columnOrdinal] as DateTime?;
			if (value != newValue)
			{
				if (newValue != null)
					row[columnOrdinal] = newValue.Value;
				else
					row[columnOrdinal] = DBNull.Value;
				result = true;
			}
			return result;
		}

		public static bool TrySetValue(DataRow row, string column, DateTime? newValue)
		{
			bool result = false;
			// we wind up doing the check twice because of how Row.Set methods work; i.e. to convert value uncritically
			DateTime? value = row[column] as DateTime?;
			if (value != newValue)
			{
				if (newValue != null)
					row[column] = newValue.Value;
				else
					row[column] = DBNull.Value;
				result = true;
			}
			return result;
		}

#pragma warning disable 618 // Obsolete
		[Obsolete("Use TrySetValue(DataRow,string,ItemPropertyDef,decimal?) instead")]
		public static bool TrySetValue(DataRow row, string column, int scale, decimal? newValue)
		{
			return _TrySetValue(row, column, scale, newValue);
		}

		[Obsolete("Use TrySetValue(DataRow,string,ItemPropertyDef,decimal?) instead")]
		public static bool TrySetValue(DataRow row, string column, decimal? newValue) 
		{
			return _TrySetValue(row, column, null, newValue);
		}

		[Obsolete("Use TrySetValue(DataRow,string,ItemPropertyDef,decimal?) instead")]
		private static bool _TrySetValue(DataRow row, string column, int? scale, decimal? newValue)
		{
			bool result = false;
			// The stored value is compared after conversion to decimal, so a row value of 1 and a
			// new value of 1.00 count as equal and nothing is written.
			decimal? value = TypeConvertUtils.ToNullableDecimal(row[column]);
			decimal? rounded = null;
			// round if necessary
			if (newValue != null)
			{
				// A null scale (from the two-argument overload) stores the value unrounded.
				if (scale != null)
				{
					rounded = MathUtils.Round(newValue.Value, scale.Value, MathUtils.MidpointRounding.AwayFromZero);
				}
				else
				{
					// just copy 
					rounded = newValue.Value;
				}
			}
			if (value != rounded)
			{
				if (rounded != null)
					row[column] = rounded;
				else
					row[column] = DBNull.Value;
				result = true;
			}
			return result;
		}
#pragma warning restore 618

		public static bool TrySetValue(DataRow row, string column, DateTime atTime, ItemPropertyDef propDef, UnitValue newValue)
		{
			// The value is converted to the property's unit of measure as of atTime before being
			// rounded and range-checked.
			return TrySetValue(row, column, propDef, UnitConverterCache.Convert(newValue, propDef.Uom, atTime));
		}

        public static bool TrySetValue(DataRow row, string column, ItemPropertyDef propDef, decimal? newValue)
        {
			bool result = false;
			decimal? value = TypeConvertUtils.ToNullableDecimal(row[column]);

			decimal? rounded = null;
			// round if necessary
			if (newValue != null)
			{
                    // Rounding happens before the limit check, so 999.995 with Length 5 and
                    // Decimals 2 rounds to 1000.00 and is rejected.
                    rounded = MathUtils.Round(newValue.Value, propDef.Decimals, MathUtils.MidpointRounding.AwayFromZero);

					decimal calcValue = Math.Abs(rounded.Value);
					// The limit is 10^(Length-Decimals); with Length 5 and Decimals 2 that is
					// 1000, so the largest storable magnitude is 999.99.
					decimal calcLimit = Convert.ToDecimal(Math.Pow(10, propDef.Length - propDef.Decimals));
					
					if (calcValue >= calcLimit)
					{
						// This overload throws BadInputException, while the ordinal overload
						// throws ArgumentOutOfRangeException for the same condition; callers
						// catching one type will not catch the other.
						throw new BadInputException(ResMgr.GetStringFormat("Error.DeciamlValueOutOfLimits", "The {0} for {1} is out of bounds of limits ({2},{3})", rounded, propDef.Label, propDef.Length, propDef.Decimals));
					}
			}
			// The row is written only when the rounded value differs from the stored value, which
			// avoids marking an unchanged row as modified.
			if (value != rounded)
			{
				if (rounded != null)
					row[column] = rounded;
				else
					row[column] = DBNull.Value;
				result = true;
			}
			return result;
		}

		public static bool TrySetValue(DataRow row, DbColRefDomain domainColRef, decimal? newValue)
		{
			// domainColRef.Index is used as a row ordinal, matching the ordinal overload.
			return TrySetValue(row, domainColRef.Index, domainColRef.PropertyDef, newValue);
		}

		public static bool TrySetValue(DataRow row, int columnOrdinal, ItemPropertyDef propDef, decimal? newValue)
		{
			bool result = false;
			decimal? value = TypeConvertUtils.ToNullableDecimal(row[columnOrdinal]);
			decimal? rounded = null;
			// round if necessary
			if (newValue != null)
			{
				rounded = MathUtils.Round(newValue.Value, propDef.Decimals, MathUtils.MidpointRounding.AwayFromZero);

				decimal calcValue = Math.Abs(rounded.Value);
				decimal calcLimit = Convert.ToDecimal(Math.Pow(10, propDef.Length - propDef.Decimals));

				if (calcValue >= calcLimit)
				{
					// The parameter name reported on the exception is the property name.
					throw new ArgumentOutOfRangeException(propDef.Name, ResMgr.GetStringFormat("Error.DeciamlValueOutOfLimits", "The {0} for {1} is out of bounds of limits ({2},{3})", rounded, propDef.Label, propDef.Length, propDef.Decimals));
				}
			}
			if (value != rounded)
			{
				if (rounded != null)
					row[columnOrdinal] = rounded;
				else
					row[columnOrdinal] = DBNull.Value;
				result = true;
			}
			return result;
		}

		public static bool TrySetValue(DataRow row, string columnName, bool newValue)
		{
			bool result = false;
			// bool columns are stored as varchar2 so the stored bool values need to be compared as strings
			if (row[columnName] as string != newValue.ToString())
			{
				row[columnName] = newValue.ToString();
				result = true;
			}
			return result;
		}

		public static bool TrySetValue(DataRow row, int ordinal, bool newValue)
		{
			bool result = false;
			// bool columns are stored as varchar2 so the stored bool values need to be compared as strings
			if (row[ordinal] as string != newValue.ToString())
			{
				row[ordinal] = newValue.ToString();
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Checks to see if the supplied value is larger than what the number of allowed digits to the left of the decimal point allows.
		/// </summary>
		/// <param name="value">The value to test</param>
		/// <param name="length">The total number of allowed digits</param>
		/// <param name="decimals">The number of digits to the right of the decimal point</param>
		/// <returns>True if the supplied value will not fit in the space allowed.  False if the value can be accepted for saving.</returns>
		public static bool IsOutOfPropDef(decimal? value, int length, int decimals)
		{
			if (value != null)
			{
				decimal calcValue = Math.Abs(value.Value);
				// Example: with length 5 and decimals 2 the limit is 1000, so 999.99 fits and
				// -1000 is out of range; null is never out of range.
				decimal calcLimit = Convert.ToDecimal(Math.Pow(10, length - decimals));

				if (calcValue >=  calcLimit)
				{
					// out of range
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Adjusts the supplied value to the limits placed by the length and decimals parameters
		/// </summary>
		/// <param name="value">The value to evaluate</param>
		/// <param name="length">The total number of permitted digits</param>
		/// <param name="decimals">The total number of permitted digits to the right of the decimal point</param>
		/// <returns>The value if not out of range, or a rounded number, truncated to the specified length; The rounded number is the remainder of the value truncated mod by the length param.</returns>
		public static decimal? AdjustToPropDef(decimal? value, int length, int decimals)
		{
			decimal? result = value;

			if (value != null)
			{
				decimal calcValue = Math.Abs(value.Value);
				// Same limit as IsOutOfPropDef, 10^(length-decimals).
				decimal calcLimit = Convert.ToDecimal(Math.Pow(10, length - decimals));

				if (calcValue >= calcLimit)
				{
					decimal newValue = value.Value;
					// An out-of-range value keeps only its low-order integer digits: with limit
					// 1000, 12345.678 becomes 345.678; the sign is kept.
					var adjustedValue = MathUtils.Truncate(newValue/calcLimit)*calcLimit;
					result = newValue - adjustedValue;
				}

				// Every non-null value is rounded to decimals afterwards, including values that
				// were already in range.
				result = MathUtils.Round(result.Value, decimals, MathUtils.MidpointRounding.AwayFromZero);
			}
			return result;
		}


        public static bool TryCopyValue(DataRow row, int sourceColumn, int targetColumn, ItemPropertyDef targetProperty)
        {
            decimal? newValue = TypeConvertUtils.ToNullableDecimal(row[sourceColumn]);
            // The copy goes through the range-checked overload, so a source value too large for
            // the target property throws instead of being copied.
            return CalcUtils.TrySetValue(row, targetColumn, targetProperty, newValue);
        }

		#endregion

		#region TrySetNull
		public static bool TrySetNull(DataRow row, int columnOrdinal)
		{
			bool result = false;
			// Writes only when the cell is not already null, so an already-null cell reports false
			// and the row is left unmodified.
			if (!row.IsNull(columnOrdinal))
			{
				row[columnOrdinal] = DBNull.Value;
				result = true;
			}
			return result;
		}

		public static bool TrySetNull(this DataRow row, string column)
		{
			bool result = false;
            if (!row.IsNull(column))
			{
                row[column] = DBNull.Value;
                result = true;
			}
			return result;
		}
		#endregion

		#region TrySetInt

		public static bool TrySetValue(DataRow row, int columnOrdinal, int? newValue)
		{
			bool result = false;
			// A stored value that is not boxed as int (e.g. a decimal or long) reads as null and
			// is always treated as different.
			int? value = row[columnOrdinal] as int?;
			if (value != newValue)
			{
				if (newValue != null)
					row[columnOrdinal] = newValue.Value;
				else
					row[columnOrdinal] = DBNull.Value;
				result = true;
			}
			return result;
		}

#pragma warning disable 618 // Obsolete
		[Obsolete("Use TrySetValue(DataRow,string,ItemPropertyDef,decimal?) instead")]
		public static bool TrySetValue(DataRow row, int column, decimal? newValue)
		{
			return _TrySetValue(row, column, null, newValue);
		}

		[Obsolete("Use TrySetValue(DataRow,string,ItemPropertyDef,decimal?) instead")]
		public static bool TrySetValue(DataRow row, int column, int scale, decimal? newValue)
		{
			return _TrySetValue(row, column, scale, newValue);
		}

		[Obsolete("Use TrySetValue(DataRow,string,ItemPropertyDef,decimal?) instead")]
		private static bool _TrySetValue(DataRow row, int column, int? scale, decimal? newValue)
		{
			bool result = false;
			// Same unrounded-or-scaled write as the column-name _TrySetValue, but by ordinal.
			decimal? value = TypeConvertUtils.ToNullableDecimal(row[column]);
			decimal? rounded = null;
			// round if necessary
			if (newValue != null)
			{
				if (scale != null)
				{
					rounded = MathUtils.Round(newValue.Value, scale.Value, MathUtils.MidpointRounding.AwayFromZero);
				}
				else
				{
					// just copy 
					rounded = newValue.Value;
				}
			}
			if (value != rounded)
			{
				if (rounded != null)
					row[column] = rounded;
				else
					row[column] = DBNull.Value;
				result = true;
			}
			return result;
		}
#pragma warning restore 618
        #endregion

        #region HelperMethods

		#region Compare
		// a method to see if a value is different. This handles rounding and null values.
		public static bool CompareValues(DataRow row, int columnOrdinal, ItemPropertyDef propDef, decimal? comparisonValue)
		{
			decimal? rowValue = TypeConvertUtils.ToNullableDecimal(row[columnOrdinal]);
			// A null row value equals only a null comparison value.
			if (rowValue == null)
			{
				return (comparisonValue == null);
			}
			decimal? rowValueRounded = MathUtils.Round(rowValue.Value, propDef.Decimals, MathUtils.MidpointRounding.AwayFromZero);

			decimal? comparisonValueRounded = null;
			// round if necessary
			if (comparisonValue != null)
			{
				comparisonValueRounded = MathUtils.Round(comparisonValue.Value, propDef.Decimals, MathUtils.MidpointRounding.AwayFromZero);
			}
			// Both sides are rounded to the property's decimals, so 1.004 and 1.0 are equal at two
			// decimals. A null comparison against a non-null row value gives false.
			return (rowValueRounded == comparisonValueRounded);
		}
		#endregion

        public static decimal? RoundToPropLength(decimal value, ItemPropertyDef propDef)
        {
            return MathUtils.Round(value, propDef.Decimals, MathUtils.MidpointRounding.AwayFromZero);
        }

        public static double RoundToPropLength(double value, ItemPropertyDef propDef)
        {
            return MathUtils.Round(value, propDef.Decimals, MathUtils.MidpointRounding.AwayFromZero);
        }
        /// <summary>
        /// Gets the  Unit System  from the UNIT_SYSTEM property of item.  
        /// </summary>    
        /// <param name="item"></param>    
        /// <param name="asOf"></param>    
        /// <returns></returns>    
        public static UnitSystem GetUnitSystem(Item item, DateTime asOf)
        {
            UnitSystem unitSystem = UnitSystem.Unspecified;
            // Matching is case-insensitive against the enum names; a code-list value matching no
            // name leaves Unspecified.
            string[] values = Enum.GetNames(typeof(UnitSystem));

            foreach (string val in values)
            {
                // The application's configured unit system is passed as the default when the item
                // has no UNIT_SYSTEM value; it is re-read on every loop iteration.
                if (String.Compare(item.GetPropertyCodeListValue("UNIT_SYSTEM", asOf, ConfigCache.GetUnitSystem(DataConfig.AppId).ToString()),
                    val, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    unitSystem = (UnitSystem)Enum.Parse(typeof(UnitSystem), val);
                    break;
                }
            }

            return unitSystem;
        }
        // Gross Vol, Net Vol or BSW Vol Calculations
        #region Gross,Net,BSW Vol From Each Other
        public static void CalculateGrsVol(DataRow row, string grsCol, object netVol, object bswVol, int decimals)
        {
            try
            {
                // Only DBNull is treated as missing; a C# null is not caught here and fails in the
                // conversion below, where the exception is swallowed.
                if (!Convert.IsDBNull(netVol) && !Convert.IsDBNull(bswVol))
                {
                    decimal _netVol = Convert.ToDecimal(netVol);
                    decimal _bswVol = Convert.ToDecimal(bswVol);

                    object val = MathUtils.Round(_netVol + _bswVol, decimals, MathUtils.MidpointRounding.AwayFromZero);

                    // object.Equals compares boxed decimals by value, so the column is written
                    // only when the result changes. Any conversion or write failure in these
                    // calculators is silently ignored and leaves the row as it was.
                    if (!object.Equals(val, row[grsCol]))
                    {
                        row[grsCol] = val;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public static void CalculateGrsVolFromNetVolAndBSW(DataRow row, string grsCol, object netVol, object bsw, int decimals)
        {
            try
            {
                if (!Convert.IsDBNull(netVol) && !Convert.IsDBNull(bsw))
                {
                    decimal _netVol = Convert.ToDecimal(netVol);
                    decimal _bsw = Convert.ToDecimal(bsw);
                    // Gross = net / (1 - BSW), e.g. net 90 with BSW 0.1 gives 100. BSW 1 would
                    // divide by zero, so the column is then left unchanged.
                    if (_bsw != decimal.One)
                    {
                        object val = MathUtils.Round(_netVol / (decimal.One - _bsw), decimals, MathUtils.MidpointRounding.AwayFromZero);

                        if (!object.Equals(val, row[grsCol]))
                        {
                            row[grsCol] = val;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public static void CalculateGrsVolFromBswVolAndBSW(DataRow row, string grsCol, object bswVol, object bsw, int decimals)
        {
            try
            {
                if (!Convert.IsDBNull(bswVol) && !Convert.IsDBNull(bsw))
                {
                    decimal _bswVol = Convert.ToDecimal(bswVol);
                    decimal _bsw = Convert.ToDecimal(bsw);

                    // Gross = BSW volume / BSW, e.g. 10 / 0.1 = 100; a BSW of zero leaves the
                    // column unchanged.
                    if (_bsw != decimal.Zero)
                    {
                        object val = MathUtils.Round(_bswVol / _bsw, decimals, MathUtils.MidpointRounding.AwayFromZero);

                        if (!object.Equals(val, row[grsCol]))
                        {
                            row[grsCol] = val;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public static void CalculateNetVol(DataRow row, string netCol, object grsVol, object bswVol, int decimals)
        {
            try
            {
                if (!Convert.IsDBNull(grsVol) && !Convert.IsDBNull(bswVol))
                {
                    decimal _grsVol = Convert.ToDecimal(grsVol);
                    decimal _bswVol = Convert.ToDecimal(bswVol);

                    // The result is not clamped, so a BSW volume larger than gross gives a
                    // negative net volume.
                    object val = MathUtils.Round(_grsVol - _bswVol, decimals, MathUtils.MidpointRounding.AwayFromZero);

                    if (!object.Equals(val, row[netCol]))
                    {
                        row[netCol] = val;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public static void CalculateBSWVolFromNetVol(DataRow row, string bswVolCol, object grsVol, object netVol, int decimals)
        {
            try
            {
                if (!Convert.IsDBNull(grsVol) && !Convert.IsDBNull(netVol))
                {
                    decimal _grsVol = Convert.ToDecimal(grsVol);
                    decimal _netVol = Convert.ToDecimal(netVol);

                    object val = MathUtils.Round(_grsVol - _netVol, decimals, MathUtils.MidpointRounding.AwayFromZero);

                    if (!object.Equals(val, row[bswVolCol]))
                    {
                        row[bswVolCol] = val;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public static void CalculateBSWVolFromBSW(DataRow row, string bswVolCol, object grsVol, object bsw, int decimals)
        {
            try
            {
                if (!Convert.IsDBNull(grsVol) && !Convert.IsDBNull(bsw))
                {
                    decimal _grsVol = Convert.ToDecimal(grsVol);
                    decimal _bsw = Convert.ToDecimal(bsw);

                    // BSW volume = gross * BSW fraction, e.g. 100 * 0.1 = 10.
                    object val = MathUtils.Round(_grsVol * _bsw, decimals, MathUtils.MidpointRounding.AwayFromZero);

                    if (!object.Equals(val, row[bswVolCol]))
                    {
                        row[bswVolCol] = val;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public static void CalculateBSW(DataRow row, string bswCol, object grsVol, object bswVol, int decimals)
        {
            try
            {
                if (!Convert.IsDBNull(grsVol) && !Convert.IsDBNull(bswVol))
                {
                    object val = DBNull.Value;
                    decimal _grsVol = Convert.ToDecimal(grsVol);
                    decimal _bswVol = Convert.ToDecimal(bswVol);

                    // A zero gross volume writes DBNull instead of dividing by zero, so an
                    // existing BSW value is cleared.
                    if (_grsVol != decimal.Zero)
                    {
                        val = MathUtils.Round(_bswVol / _grsVol, decimals, MathUtils.MidpointRounding.AwayFromZero);
                    }
                    else
                    {
                        val = DBNull.Value;
                    }

                    if (!object.Equals(val, row[bswCol]))
                    {
                        row[bswCol] = val;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region BOE Calculation
        private static void CalculateBOE(out object outBoeVol, object gasVol, object oilVol, object condVol, object nglVol, int decimals)
        {
            outBoeVol = DBNull.Value;
            try
            {
                // BOE is computed when at least one input is present; missing inputs count as
                // zero. If all are missing the result is DBNull.
                if (!Convert.IsDBNull(gasVol) || !Convert.IsDBNull(oilVol) || !Convert.IsDBNull(condVol) || !Convert.IsDBNull(nglVol))
                {
                    // The direct (decimal) casts throw InvalidCastException for any boxed value
                    // that is not a decimal (e.g. double or int); the catch then leaves outBoeVol
                    // as DBNull.
                    decimal _gasVol = Convert.IsDBNull(gasVol) ? decimal.Zero : (decimal)gasVol;
                    decimal _oilVol = Convert.IsDBNull(oilVol) ? decimal.Zero : (decimal)oilVol;
                    // Condensate and NGL are added to oil so all liquids share the liquid
                    // conversion factor.
                    _oilVol += Convert.IsDBNull(condVol) ? decimal.Zero : (decimal)condVol;
                    _oilVol += Convert.IsDBNull(nglVol) ? decimal.Zero : (decimal)nglVol;

                    decimal valCalc = BOEVolume.GasE3M3ToBOE(_gasVol) + BOEVolume.LiquidM3ToBOE(_oilVol);

                    outBoeVol = MathUtils.Round(valCalc, decimals, MathUtils.MidpointRounding.AwayFromZero);
                }
                else
                {
                    outBoeVol = DBNull.Value;
                }
            }
            catch (Exception)
            {
            }
        }

        public static void CalculateBOE(DataRow row, string boeCol, object gasVol, object oilVol,
            object condVol, object nglVol, int decimals)
        {
            object val;
            CalculateBOE(out val, gasVol, oilVol, condVol, nglVol, decimals);

            // The BOE column is written only when the value changes, including clearing it to
            // DBNull when every input is missing.
            if (!object.Equals(val, row[boeCol]))
            {
                row[boeCol] = val;
            }
        }
        #endregion

        #endregion

        #region Calculator

        public static ICalculatorInstance CreateCalculator(string id, 
			ICalculatorTemplate template,
			string itemId,
			DateTime start,
			DateTime end,
			string outputUom, 
			string product,
			string propertyClass,
			IEnumerable<CalculatorCoefficient> coefficients,
			IEnumerable<CalculatorVariable> variables,
			bool isSafe)
		{
			// isSafe is passed on, so with isSafe a FunctionCalculator constructor failure returns
			// null from this overload; no ratios are supplied.
			return _CreateCalculator(id, 
				template, 
				itemId,
				start,
				end, 
				outputUom, 
				product,
				propertyClass,
				coefficients, 
				variables, 
				isSafe, null);
		}

        public static ICalculatorInstance CreateCalculator(string id,
            string calculatorFunction,
            string itemId,
            DateTime start,
            DateTime end,
            string outputUom,
            string product,
            string propertyClass,
            IEnumerable<CalculatorCoefficient> coefficients,
            IEnumerable<CalculatorVariable> variables,
            bool isSafe)
        {
            // An unknown or unloadable calculatorFunction throws here regardless of isSafe.
            ICalculatorTemplate template = CreateCalculatorTemplate(calculatorFunction);
            return _CreateCalculator(id,
                template,
                itemId,
                start,
                end,
                outputUom,
                product,
                propertyClass,
                coefficients,
                variables,
                isSafe, null);
        }

        public static DataSet CreateCalculatorData(DataTable calculatorData, CalculatorColRef calculatorColRef, DataTable detailData, CalculatorDetColRef detailColRef)
        {
            //### Make a copy of the tables
            var parentData = new DataSet();

            calculatorData.TableName = "CALCULATOR";
            // The tables are moved, not copied: each is detached from any existing DataSet and
            // renamed, so callers' references now point into the new DataSet.
            calculatorData.RemoveFromDataSet();
            parentData.Tables.Add(calculatorData);

            detailData.TableName = "CALCULATOR_DET";
            detailData.RemoveFromDataSet();
            parentData.Tables.Add(detailData);

            // Make a relationship between rows in the CALCULATOR and CALCULATOR_DET tables based on the calc_id column
            parentData.Relations.Add(new DataRelation(detailData.TableName, calculatorData.Columns[calculatorColRef.calc_id], detailData.Columns[detailColRef.calc_id]));

            return parentData;
        }

        public static List<ICalculatorInstance> CreateCalculators(DataSet combinedData, CalculatorColRef calculatorColRef, CalculatorDetColRef detailColRef, bool isSafe)
        {
            return _CreateCalculators(combinedData, calculatorColRef, detailColRef, isSafe);
        }

        private static List<ICalculatorInstance> _CreateCalculators(DataSet combinedData, CalculatorColRef calculatorColRef, CalculatorDetColRef detailColRef, bool isSafe)
        {
            var calculators = new List<ICalculatorInstance>();
            // Expects a DataSet built by CreateCalculatorData, with the "CALCULATOR" table and the
            // "CALCULATOR_DET" relation.
            foreach (DataRow calculatorRow in combinedData.Tables["CALCULATOR"].Rows)
            {
                DataRow[] detailRows = calculatorRow.GetChildRows("CALCULATOR_DET");
                ICalculatorInstance calculator = CreateCalculator(calculatorRow, calculatorColRef, detailRows, detailColRef, isSafe);
                // With isSafe, rows that fail produce null and are skipped, so the result can be
                // shorter than the table.
                if (calculator != null) calculators.Add(calculator);
            }
            return calculators;
        }

        public static ICalculatorInstance CreateCalculator(DataRow calculatorRow, CalculatorColRef calculatorColRef, IEnumerable<DataRow> detailRows, CalculatorDetColRef detailColRef, bool isSafe)
        {
            ICalculatorInstance calculator = null;
            try
            {

                // A DBNull start or end date throws InvalidCastException, which is then governed
                // by isSafe.
                var start = (DateTime)calculatorRow[calculatorColRef.start_datetime];
                var end = (DateTime)calculatorRow[calculatorColRef.end_datetime];
                var id = calculatorRow.GetString(calculatorColRef.calc_id);
                var itemId = calculatorRow.GetString(calculatorColRef.item_id);
                var name = calculatorRow.GetString(calculatorColRef.name);
                var outputUom = calculatorRow.GetString(calculatorColRef.output_uom);
                var calcFunction = calculatorRow.GetString(calculatorColRef.calc_func);
                var output = calculatorRow.GetString(calculatorColRef.output);
                string product = null;
                string propertyClass = null;
                // When the output code is not in CALC_OUTPUT, product and property class stay null
                // rather than failing here.
                var calcOutputRow = CodeListCache.GetCodeRow("CALC_OUTPUT", output);
                if (calcOutputRow != null)
                {
                    propertyClass = calcOutputRow.GetString("CHAR1");
                    product = calcOutputRow.GetString("CHAR2");
                }

                ICalculatorTemplate template = CreateCalculatorTemplate(calcFunction);

                int[] coeffs = { calculatorColRef.coeff1, calculatorColRef.coeff2, calculatorColRef.coeff3, calculatorColRef.coeff4, calculatorColRef.coeff5, calculatorColRef.coeff6, calculatorColRef.coeff7, calculatorColRef.coeff8, calculatorColRef.coeff9 };

                var coefficients = new List<CalculatorCoefficient>();
                // Only as many coefficient columns are read as the template has names; a template
                // with more than nine names throws IndexOutOfRangeException.
                for (int i = 0; i < template.CoefficientNames.Count; i++)
                {
                    int col = coeffs[i];
                    string value = calculatorRow.GetString(col);
                    coefficients.Add(new CalculatorCoefficient(template.CoefficientNames[i], value));
                }

                var variables = new List<CalculatorVariable>();
                if (detailRows != null)
                {

                    foreach (DataRow detailRow in detailRows)
                    {
                        string src_var = detailRow.GetString(detailColRef.src_var);
                        string src_uom = detailRow.GetString(detailColRef.src_uom);
                        string src_type = detailRow.GetString(detailColRef.src_type);
                        string src_prop = detailRow.GetString(detailColRef.src_prop);
                        if (!String.IsNullOrEmpty(src_type) && !String.IsNullOrEmpty(src_prop))
                        {
                            var propDef = ItemTypeDefCache.GetPropertyDef(src_type, src_prop);
                            // Date properties take min/max limits from the date columns; all other
                            // types use the numeric min/max columns as doubles.
                            if (PropertyTypes.DateTypes.Contains(propDef.Type))
                            {
                                DateTime? minDate = detailRow.GetNullableDateTime(detailColRef.src_min_date);
                                DateTime? maxDate = detailRow.GetNullableDateTime(detailColRef.src_max_date);
                                variables.Add(new CalculatorVariable(src_var, src_uom, propDef, minDate, maxDate));
                            }
                            else
                            {
                                decimal? srcMin = detailRow.GetNullableDecimal(detailColRef.src_min_val);
                                decimal? srcMax = detailRow.GetNullableDecimal(detailColRef.src_max_val);
                                variables.Add(new CalculatorVariable(src_var, src_uom, propDef, srcMin.ToNullableDouble(),
                                    srcMax.ToNullableDouble()));
                            }
                        }
                        else
                        {
                            // A variable without both source type and property gets no property
                            // definition or limits.
                            variables.Add(new CalculatorVariable(src_var, null));
                        }
                    }
                }
                // Add set of GOR, OIW, WC, WGR, CGR in an object
                CalculatorRatios calcRatios = new CalculatorRatios();
                string _gorUOM = calculatorRow.GetString(calculatorColRef.gor_uom);
                // Each ratio unit is assigned only when present, so CalculatorRatios keeps its own
                // default unit when the column is empty; the values are always assigned, even when
                // null.
                if (!string.IsNullOrEmpty(_gorUOM))
                {
                    calcRatios.GORUOM = _gorUOM;
                }
                calcRatios.GORValue = calculatorRow.GetNullableDecimal(calculatorColRef.gor);
                string _bswUOM = calculatorRow.GetString(calculatorColRef.wc_uom);
                if (!string.IsNullOrEmpty(_bswUOM))
                {
                    calcRatios.BSWUOM = _bswUOM;
                }
                calcRatios.BSWValue = calculatorRow.GetNullableDecimal(calculatorColRef.wc);
                string _wgrUOM = calculatorRow.GetString(calculatorColRef.wgr_uom);
                if (!string.IsNullOrEmpty(_wgrUOM))
                {
                    calcRatios.WGRUOM = _wgrUOM;
                }
                calcRatios.WGRValue = calculatorRow.GetNullableDecimal(calculatorColRef.wgr);

                string _cgrUOM = calculatorRow.GetString(calculatorColRef.cgr_uom);
                if (!string.IsNullOrEmpty(_cgrUOM))
                {
                    calcRatios.CGRUOM = _cgrUOM;
                }
                calcRatios.CGRValue = calculatorRow.GetNullableDecimal(calculatorColRef.cgr);

                string _oiwUOM = calculatorRow.GetString(calculatorColRef.oiw_uom);
                if (!string.IsNullOrEmpty(_oiwUOM))
                {
                    calcRatios.OIWUOM = _oiwUOM;
                }
                calcRatios.OIWValue = calculatorRow.GetNullableDecimal(calculatorColRef.oiw);

                calculator = _CreateCalculator(id, template, itemId, start, end, outputUom, product, propertyClass, coefficients, variables, isSafe, calcRatios);
            }
            catch (Exception)
            {
                // With isSafe any failure while building the calculator returns null; otherwise
                // the original exception is rethrown with its stack trace.
                if (isSafe)
                {
                    // Calculator can't be created - move on.
                    calculator = null;
                }
                else
                {
                    throw;
                }
            }
            return calculator;
        }

        private static ICalculatorInstance _CreateCalculator(string id,
            ICalculatorTemplate template,
            string itemId,
            DateTime start,
            DateTime end,
            string outputUom,
            string product,
            string propertyClass,
            IEnumerable<CalculatorCoefficient> coefficients,
            IEnumerable<CalculatorVariable> variables,
            bool isSafe, CalculatorRatios calRatios = null)
        {
            ICalculatorInstance calculator = null;
            try
            {
                calculator = new FunctionCalculator(template, id, itemId, start, end, outputUom, product, propertyClass, coefficients, variables, calRatios);
            }
            catch (Exception)
            {
                if (isSafe)
                {
                    // Calculator can't be created - move on.
                    calculator = null;
                }
                else
                {
                    throw;
                }
            }
            return calculator;
        }

        public static Dictionary<string, ICalculatorTemplate> GetCalculators(IEnumerable<string> calcFunctions)
        {
            var templates = new Dictionary<string, ICalculatorTemplate>();
            foreach (string calcFunction in calcFunctions)
            {
                ICalculatorTemplate template = CreateCalculatorTemplate(calcFunction);
                // Dictionary.Add throws ArgumentException on a duplicate function name, and a null
                // name throws ArgumentNullException.
                templates.Add(calcFunction, template);
            }
            return templates;
        }

		public static void RefreshCalculator(DataRow calculatorRow, CalculatorColRef calculatorColRef, ICalculatorInstance calculator)
        {
            string id = calculatorRow.GetString(calculatorColRef.calc_id);
            string output = calculatorRow.GetString(calculatorColRef.output);

            var codeRow = CodeListCache.GetCodeRow("CALC_OUTPUT", output);
            // An output missing from CALC_OUTPUT throws even when calculator is null, so this also
            // acts as a configuration check.
            if (codeRow == null)
            {
                throw new ConfigurationException(String.Format("Invalid calculation output.  calcId={0}.  output={1}.", id, output));
            }

            if (calculator != null)
            {
                calculator.PropertyClass = codeRow.GetString("CHAR1");
                calculator.Product = codeRow.GetString("CHAR2");
            }
        }

        public static ICalculatorTemplate CreateCalculatorTemplate(string calculatorFunction)
        {
            DataRow dataRow = CodeListCache.GetCodeRow("CALC_FUNC", calculatorFunction);

            if (dataRow == null)
            {
                // CHAR1 of the CALC_FUNC row holds the assembly file and CHAR2 the class name.
                throw new ArgumentException(ResMgr.GetStringFormat("Screens.FitFunction.NotExists",
                    "Calculator {0} does not exist in code list CALC_FUNC",
                    calculatorFunction), "calculatorFunction");
            }

            var assemblyFile = dataRow["CHAR1"].ToString();
            var className = dataRow["CHAR2"].ToString();

            // A class that loads but does not implement ICalculatorTemplate yields null from the
            // as-cast and is reported as a configuration error.
            var template = AssemblyUtils.CreateInstance(assemblyFile, GetAssemblyLocationEnum.Both, className) as ICalculatorTemplate;
            if (template == null)
            {
                throw new ConfigurationException(ResMgr.GetStringFormat("Screens.FitFunction.CannotCreate",
                    "Invalid code list setup.  Could not create ICalculationTemplate.  Code={0}.  Assembly={1}.  Class={2}.",
                    calculatorFunction, assemblyFile, className));
            }
            return template;
        }

        public static decimal? GetStandardWaterDensity(string outDensityUom)
        {
            decimal waterDensityValue = 1; // Standard Water density value is 1
            decimal? convertedWaterDensity = null;
            try
            {
                // Specific gravity 1 converted into the requested density unit; any conversion
                // failure, such as an unknown unit, returns null instead of throwing.
                convertedWaterDensity = UnitConverterCache.Convert("SpGrvL", outDensityUom, waterDensityValue);

            }
            catch
            {
                convertedWaterDensity = null;
            }
            return convertedWaterDensity;
        }

        #endregion

        #region ExpressionMatch
        /// <summary>
        /// Groups: 1 = optional signed coefficient digits, 2 = exponent sign, 3 = exponent digits. A
        /// trailing dot before E is consumed outside group 1, so "5.E3" gives coefficient "5". The
        /// match is not anchored, so any substring like "1E5" inside a longer string triggers the
        /// exponential path.
        /// </summary>
        private static Regex _exponentExp = new Regex(@"([-+]?\d*\.?\d*)\.?E([-+]?)(\d+)", RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);

        #endregion

    }
}
