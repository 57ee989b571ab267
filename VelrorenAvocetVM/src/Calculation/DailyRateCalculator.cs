/*
 * Keeps a row's quantity, daily rate and duration consistent, where duration is held in seconds
 * and rate is quantity per day, so quantity = rate × duration / seconds in a day. The caller names
 * the column to recompute by its ordinal, and Calculate derives it from the other two and writes
 * it through CalcUtils, reporting whether the row changed.
 */
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Utilities;
using System;
using System.Data;

namespace Velroren.AvocetVM.Calculation
{
    public class DailyRateCalculator
    {
        /// <summary>
        /// Column ordinals are cast from these references; each column's ItemPropertyDef is passed
        /// to CalcUtils.TrySetValue when that column is written.
        /// </summary>
        DbColRef _datetimeColRef;
        DbColRef _quantityColRef;
        string _quantityUom;
        ItemPropertyDef _quantityScale;
        DbColRef _rateColRef;
        string _rateUom;
        ItemPropertyDef _rateScale;
        DbColRef _durationColRef;
        string _durationUom;
        ItemPropertyDef _durationScale;

        public DbColRef QuantityColRef
        {
            get { return _quantityColRef; }
        }
        public DbColRef RateColRef
        {
            get { return _rateColRef; }
        }
        public DbColRef DurationColRef
        {
            get { return _durationColRef; }
        }

        private DailyRateCalculator() { }

        public DailyRateCalculator(
            DbColRef datetimeColRef,
            DbColRef quantityColRef, ItemPropertyDef quantityDef,
            DbColRef rateColRef, ItemPropertyDef rateDef,
            DbColRef durationColRef, ItemPropertyDef durationDef
            )
        {
            // Each unit is read from its definition here, so none of the three definitions may be
            // null.
            this._Initialize(datetimeColRef, quantityColRef, quantityDef.Uom, quantityDef, rateColRef, rateDef.Uom, rateDef, durationColRef, durationDef.Uom, durationDef);
        }

        private void _Initialize(DbColRef datetimeColRef,
            DbColRef quantityColRef, string quantityUom, ItemPropertyDef quantityScale,
            DbColRef rateColRef, string rateUom, ItemPropertyDef rateScale,
            DbColRef durationColRef, string durationUom, ItemPropertyDef durationScale)
        {
            _datetimeColRef = datetimeColRef;
            _quantityColRef = quantityColRef;
            _quantityUom = quantityUom;
            _quantityScale = quantityScale;
            _rateColRef = rateColRef;
            _rateUom = rateUom;
            _rateScale = rateScale;
            _durationColRef = durationColRef;
            _durationUom = durationUom;
            _durationScale = durationScale;
        }

        /// <summary>
        /// Calculate a non-triggering value from other values in the row.
        /// Sets the calculated column to null when its divisor is zero.
        /// </summary>
        public bool Calculate(DataRow row, int ordinalToCalculate)
        {
            // calculate any column from the two other columns

            bool valuesChanged = false;

            // seconds are stored in decimal data type fields
            DateTime? dailyShift = row[(int)_datetimeColRef] as DateTime?;

            // An ordinal matching none of the three columns falls through every branch, leaving
            // the row unchanged and returning false.
            if (ordinalToCalculate == (int)this._quantityColRef)
            {
                // calc qty from rate, duration
                decimal? rate = row[(int)this._rateColRef] as decimal?;
                decimal? dur = row[(int)this._durationColRef] as decimal?;
                decimal day = DateUtils.SecondsInDay();

                // If SecondsInDay gives 86400, rate 100 per day over 43200 seconds is 0.5 days and
                // a quantity of 50; a null rate or duration yields a null quantity.
                var durDays = dur / day;
                var rateDay = rate * durDays;
                valuesChanged |= CalcUtils.TrySetValue(row, (int)this._quantityColRef, this._quantityScale, rateDay);
            }
            else if (ordinalToCalculate == (int)this._durationColRef)
            {
                // calc duration from quantity, rate
                decimal? qty = row[(int)this._quantityColRef] as decimal?;
                decimal? rate = row[(int)this._rateColRef] as decimal?;
                // A null rate also passes this test, since a lifted comparison with null is not
                // equal to zero, and the division then writes a null duration.
                if (rate != 0)
                {
                    // With 86400 seconds per day, quantity 50 at rate 100 is 0.5 days, stored as
                    // 43200 seconds.
                    decimal? durDays = qty / rate;
                    decimal day = DateUtils.SecondsInDay();
                    var durSeconds = durDays * day;
                    valuesChanged |= CalcUtils.TrySetValue(row, (int)this._durationColRef, this._durationScale, durSeconds);
                }
                else
                {
                    valuesChanged |= CalcUtils.TrySetNull(row, (int)this._durationColRef);
                }
            }
            else if (ordinalToCalculate == (int)this._rateColRef)
            {
                // calc rate from quantity, duration
                decimal? qty = TypeConvertUtils.ToNullableDecimal(row[(int)this._quantityColRef]);
                // These values are converted with TypeConvertUtils rather than the as cast used in
                // the other two branches.
                decimal? dur = TypeConvertUtils.ToNullableDecimal(row[(int)this._durationColRef]);
                decimal day = DateUtils.SecondsInDay();
                var durDays = dur / day;
                // A null duration passes this check and produces a null rate. With 86400 seconds
                // per day, quantity 50 over 43200 seconds gives 50 / 0.5 = 100 per day.
                if (durDays != 0)
                {
                    var rate = qty / durDays;
                    valuesChanged |= CalcUtils.TrySetValue(row, (int)this._rateColRef, this._rateScale, rate);
                }
                else
                {
                    valuesChanged |= CalcUtils.TrySetNull(row, (int)this._rateColRef);
                }
            }

            return valuesChanged;
        }
    }
}
