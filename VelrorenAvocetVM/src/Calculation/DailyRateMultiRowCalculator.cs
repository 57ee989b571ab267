/*
 * Converts between a quantity column and a daily-rate column of a DataRow, in both directions,
 * according to an interval code fixed at construction. Calculate(row, durationSeconds) derives the
 * rate from an explicit duration. Calculate(row, nextRow) derives the rate from the quantity, and
 * CalculateVolume(row, nextRow) derives the quantity from the rate. Both use either the time gap
 * to the next row (EVENT, FIXED, STATIC) or a fixed or calendar day count for the interval (HOUR,
 * DAY, WEEK, MONTH, QUARTER, YEAR). Each writes through CalcUtils and ORs into the returned
 * CalcResultInfo whether a value changed. A null row or an unrecognised interval code returns a
 * result with nothing written.
 */
using System;
using System.Data;
using Velroren.AvocetVM.Calculation.Core;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Calculation
{
    public class DailyRateMultiRowCalculator
    {
        private DbColRef _datetimeColRef = default(DbColRef);
        private DbColRef _quantityColRef = default(DbColRef);
        private DbColRef _rateColRef = default(DbColRef);

        private ItemPropertyDef _quantityDef = default(ItemPropertyDef);
        private ItemPropertyDef _rateDef = default(ItemPropertyDef);

        /// <summary>
        /// Compared case-sensitively against uppercase literals; any other code makes both row-pair
        /// methods write nothing.
        /// </summary>
        private string _changeInterval = default(string);

        public DbColRef QuantityColRef
        {
            get { return _quantityColRef; }
        }
        public DbColRef RateColRef
        {
            get { return _rateColRef; }
        }

        private DailyRateMultiRowCalculator()
        {
        }

        public DailyRateMultiRowCalculator(DbColRef datetimeColRef, DbColRef quantityColRef, ItemPropertyDef quantityDef, DbColRef rateColRef, ItemPropertyDef rateDef, string changeInterval)
        {
            _datetimeColRef = datetimeColRef;
            _quantityColRef = quantityColRef;
            _quantityDef = quantityDef;
            _rateColRef = rateColRef;
            _rateDef = rateDef;
            _changeInterval = changeInterval;
        }

        /// <summary>
        /// The rate is the quantity divided by the duration in days. For example, 43200 seconds is
        /// 0.5 days, so a quantity of 10 gives a rate of 20. A null duration sets the rate to null.
        /// </summary>
        public CalcResultInfo Calculate(DataRow row, decimal? durationSeconds)
        {
            CalcResultInfo resultInfo = new CalcResultInfo();

            if (row != null)
            {
                if (durationSeconds.HasValue)
                {
                    decimal divisor = durationSeconds.Value / ((decimal)(60 * 60 * 24));
                    decimal? calculatedValue = row[_quantityColRef].ToNullableDecimal();
                    // If the duration is zero the divisor is zero, and the rate is set to 0, not
                    // null, with no warning.
                    decimal? setValue = new decimal?(0);

                    if (divisor != decimal.Zero)
                    {
                        // A null quantity gives a null rate through lifted division.
                        setValue = calculatedValue / divisor;
                    }

                    resultInfo.ValuesChanged |= CalcUtils.TrySetValue(row, _rateColRef, _rateDef, setValue);
                }
                else
                {
                    resultInfo.ValuesChanged |= CalcUtils.TrySetNull(row, _rateColRef);
                }
            }

            return resultInfo;
        }

        public CalcResultInfo Calculate(DataRow row, DataRow nextRow)
        {
            CalcResultInfo resultInfo = new CalcResultInfo();

            if (row != null)
            {
                switch (_changeInterval)
                {
                    case "EVENT":
                    case "FIXED":
                    case "STATIC":

                        // With no next row, or with either timestamp null, nothing is written and
                        // the rate keeps its previous value.
                        if (nextRow != null)
                        {
                            DateTime? currentRowDatetime = row[_datetimeColRef].ToNullableDateTime();
                            DateTime? nextRowDateTime = nextRow[_datetimeColRef].ToNullableDateTime();

                            if (currentRowDatetime.HasValue && nextRowDateTime.HasValue)
                            {
                                TimeSpan timeSpan = nextRowDateTime.Value.Subtract(currentRowDatetime.Value);
                                // For example, rows 36 hours apart give 1.5 days, so a quantity of
                                // 30 gives a rate of 20. If the next row is earlier, the gap and
                                // the rate are negative.
                                decimal? dayFrac = timeSpan.TotalDays.ToNullableDecimal();

                                decimal? factorValue = row[_quantityColRef].ToNullableDecimal();

                                if (dayFrac != new decimal(0))
                                {
                                    decimal? calcedValue = factorValue / dayFrac;

                                    resultInfo.ValuesChanged |= CalcUtils.TrySetValue(row, _rateColRef, _rateDef, calcedValue);
                                }
                                else
                                {
                                    // A zero gap yields a warning and a null rate instead of a
                                    // division by zero.
                                    resultInfo.AddWarning(new CalcWarning(ResMgr.GetStringFormat("CalcWarning.DailyRateMultiRowCalc.ZeroDayFrac", "No time elapsed between the current data point and the next. Could not calculate {0} accurately.", "daily rate")));

                                    resultInfo.ValuesChanged |= CalcUtils.TrySetNull(row, _rateColRef);
                                }
                            }
                        }

                        break;

                    case "HOUR":

                        // The quantity is treated as an hourly figure, so 2 per hour becomes a
                        // rate of 48 per day.
                        decimal? quantityValueForHour = row[_quantityColRef].ToNullableDecimal();
                        decimal hoursInDays = new decimal(24);
                        decimal? hourlyCalculatedValue = quantityValueForHour * hoursInDays;

                        resultInfo.ValuesChanged |= CalcUtils.TrySetValue(row, _rateColRef, _rateDef, hourlyCalculatedValue);

                        break;
                    case "DAY":
                        // The quantity is already a daily figure and is copied unchanged into the
                        // rate column.
                        resultInfo.ValuesChanged |= CalcUtils.TryCopyValue(row, _quantityColRef, _rateColRef, _rateDef);

                        break;

                    case "WEEK":

                        // Reuses the variable declared in the HOUR case, because switch sections
                        // share one scope. For example, a weekly 14 becomes a rate of 2.
                        quantityValueForHour = row[_quantityColRef].ToNullableDecimal();
                        decimal daysInWeek = new decimal(7);
                        decimal? weeklyValue = quantityValueForHour / daysInWeek;

                        resultInfo.ValuesChanged |= CalcUtils.TrySetValue(row, _rateColRef, _rateDef, weeklyValue);

                        break;

                    case "MONTH":
                    case "QUARTER":
                    case "YEAR":
                        // MONTH, QUARTER and YEAR need the row's own timestamp; without one
                        // nothing is written.
                        DateTime? dateTime = row[_datetimeColRef].ToNullableDateTime();

                        if (dateTime.HasValue)
                        {
                            decimal? quantityValue = row[_quantityColRef].ToNullableDecimal();
                            int daysDivisor = 0;

                            if (_changeInterval == "MONTH")
                            {
                                daysDivisor = DateUtils.DaysInMonth(dateTime.Value);
                            }
                            else if (_changeInterval == "QUARTER")
                            {
                                DateTime month = new DateTime();
                                DateTime quarter = new DateTime();
                                month = dateTime.Value;

                                // Moves to the first day of the row's month and sums that month's
                                // days with the next two. The quarter is therefore counted from
                                // the row's month, not from a calendar quarter: a row dated 15
                                // February sums February, March and April.
                                quarter = month.AddDays(-1 * dateTime.Value.Day + 1);
                                daysDivisor = DateUtils.DaysInMonth(quarter);

                                quarter = quarter.AddMonths(1);
                                daysDivisor += DateUtils.DaysInMonth(quarter);

                                quarter = quarter.AddMonths(1);
                                daysDivisor += DateUtils.DaysInMonth(quarter);
                            }
                            else // Year
                            {
                                daysDivisor = DateUtils.DaysInYear(dateTime.Value);
                            }

                            // A non-positive day count sets the rate to null instead of dividing.
                            if (daysDivisor > 0)
                            {
                                // For example, a quantity of 310 over 31 days gives a rate of 10.
                                decimal? calcedValue = quantityValue / daysDivisor;

                                resultInfo.ValuesChanged |= CalcUtils.TrySetValue(row, _rateColRef, _rateDef, calcedValue);
                            }
                            else
                            {
                                resultInfo.ValuesChanged |= CalcUtils.TrySetNull(row, _rateColRef);
                            }
                        }
                        break;

                    default:

                        break;
                }
            }

            return resultInfo;
        }

        /// <summary>
        /// The inverse of Calculate(row, nextRow): it reads the rate column, multiplies where
        /// Calculate divides and divides where it multiplies, and writes the quantity column using
        /// _quantityDef.
        /// </summary>
        public CalcResultInfo CalculateVolume(DataRow row, DataRow nextRow)
        {
            CalcResultInfo resultInfo = new CalcResultInfo();

            if (row != null)
            {
                switch (_changeInterval)
                {
                    case "EVENT":
                    case "FIXED":
                    case "STATIC":

                        if (nextRow != null)
                        {
                            DateTime? currentRowDatetime = row[_datetimeColRef].ToNullableDateTime();
                            DateTime? nextRowDateTime = nextRow[_datetimeColRef].ToNullableDateTime();

                            if (currentRowDatetime.HasValue && nextRowDateTime.HasValue)
                            {
                                TimeSpan timeSpan = nextRowDateTime.Value.Subtract(currentRowDatetime.Value);

                                decimal? dayFrac = timeSpan.TotalDays.ToNullableDecimal();

                                decimal? rateValue = row[_rateColRef].ToNullableDecimal();

                                if (dayFrac != new decimal(0))
                                {
                                    // For example, a rate of 20 over a 1.5-day gap gives a
                                    // quantity of 30.
                                    decimal? calcedValue = rateValue * dayFrac;

                                    resultInfo.ValuesChanged |= CalcUtils.TrySetValue(row, _quantityColRef, _quantityDef, calcedValue);
                                }
                                else
                                {
                                    // Same zero-gap rule as for the rate, but the warning names
                                    // daily volume and the quantity is set to null.
                                    resultInfo.AddWarning(new CalcWarning(ResMgr.GetStringFormat("CalcWarning.DailyRateMultiRowCalc.ZeroDayFrac", "No time elapsed between the current data point and the next. Could not calculate {0} accurately.", "daily volume")));

                                    resultInfo.ValuesChanged |= CalcUtils.TrySetNull(row, _quantityColRef);
                                }
                            }
                        }

                        break;

                    case "HOUR":

                        decimal? rateValueForHour = row[_rateColRef].ToNullableDecimal();
                        decimal hoursInDays = new decimal(24);
                        // For example, a rate of 48 per day becomes 2 per hour.
                        decimal? hourlyCalculatedValue = rateValueForHour / hoursInDays;

                        resultInfo.ValuesChanged |= CalcUtils.TrySetValue(row, _quantityColRef, _quantityDef, hourlyCalculatedValue);

                        break;
                    case "DAY":
                        // The rate is copied unchanged into the quantity column.
                        resultInfo.ValuesChanged |= CalcUtils.TryCopyValue(row, _rateColRef, _quantityColRef, _quantityDef);

                        break;

                    case "WEEK":

                        rateValueForHour = row[_rateColRef].ToNullableDecimal();
                        decimal daysInWeek = new decimal(7);
                        // For example, a rate of 2 per day becomes a weekly quantity of 14.
                        decimal? weeklyValue = rateValueForHour * daysInWeek;

                        resultInfo.ValuesChanged |= CalcUtils.TrySetValue(row, _quantityColRef, _quantityDef, weeklyValue);

                        break;

                    case "MONTH":
                    case "QUARTER":
                    case "YEAR":
                        DateTime? dateTime = row[_datetimeColRef].ToNullableDateTime();

                        if (dateTime.HasValue)
                        {
                            decimal? rateValue = row[_rateColRef].ToNullableDecimal();
                            int daysDivisor = 0;

                            if (_changeInterval == "MONTH")
                            {
                                daysDivisor = DateUtils.DaysInMonth(dateTime.Value);
                            }
                            else if (_changeInterval == "QUARTER")
                            {
                                DateTime month = new DateTime();
                                DateTime quarter = new DateTime();
                                month = dateTime.Value;

                                // Uses the same three-month window as Calculate, starting from the
                                // row's month.
                                quarter = month.AddDays(-1 * dateTime.Value.Day + 1);
                                daysDivisor = DateUtils.DaysInMonth(quarter);

                                quarter = quarter.AddMonths(1);
                                daysDivisor += DateUtils.DaysInMonth(quarter);

                                quarter = quarter.AddMonths(1);
                                daysDivisor += DateUtils.DaysInMonth(quarter);
                            }
                            else // Year
                            {
                                daysDivisor = DateUtils.DaysInYear(dateTime.Value);
                            }

                            if (daysDivisor > 0)
                            {
                                // For example, a rate of 10 over 31 days gives a quantity of 310.
                                decimal? calcedValue = rateValue * daysDivisor;

                                resultInfo.ValuesChanged |= CalcUtils.TrySetValue(row, _quantityColRef, _quantityDef, calcedValue);
                            }
                            else
                            {
                                resultInfo.ValuesChanged |= CalcUtils.TrySetNull(row, _quantityColRef);
                            }
                        }
                        break;

                    default:

                        break;
                }
            }

            return resultInfo;
        }

    }
}
