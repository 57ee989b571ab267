/*
 * Derives a row's gross quantity from cumulative readings: the current cumulative minus the
 * previous one, adjusted for a reset value in the row and a rollover amount from the item's
 * properties. The Calculate overloads take the previous cumulative either from an earlier row's
 * cumulative column or from this row's open column. They pass it, with the row's timestamp, to
 * _CalculateCore, which writes the gross column through CalcUtils.TrySetValue. Problems become
 * errors on the returned CalcResultInfo, and ValuesChanged reports whether the row was modified.
 */
using Velroren.AvocetVM.Calculation.Core;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Resources;
using System;
using System.Data;

namespace Velroren.AvocetVM.Calculation
{
    public class CumulativeCalculator
    {
        /// <summary>
        /// Decides whether _Calculate runs at all; the shown constructors set only Method or
        /// Always.
        /// </summary>
        private enum CalcStyle
        {
            Boolean,
            Method,
            Always
        }

        private string _grossColumn;
        private string _openColumn;
        private string _cumulativeColumn;
        private string _resetColumn;
        private string _datetimeColumn;
        private Item _item;
        private string _rolloverPropertyName;
        private string _rolloverUomPropertyName;
        private string _cumulativeMethodPropertyName;
        private ItemPropertyDef _grossPropDef;
        private CalcStyle _calcStyle;


        private CumulativeCalculator() { }

        /// <summary>
        /// Item whose properties supply the rollover amount, its unit and the cumulative method;
        /// when null, _CalculateCore uses a rollover of zero.
        /// </summary>
        public Item CumItem
        {
            get { return _item; }
            set
            {
                if (!object.ReferenceEquals(_item, value))
                {
                    _item = value;
                }
            }
        }

        public CumulativeCalculator(
            string grossColumn,
            string cumulativeColumn,
            string resetColumn,
            string datetimeColumn,
            Item item,
            string rolloverPropertyName,
            string rolloverUomPropertyName,
            string cumulativeMethodPropertyName,
            ItemPropertyDef grossPropDef)
            : this(grossColumn, null, cumulativeColumn, resetColumn, datetimeColumn, item, rolloverPropertyName, rolloverUomPropertyName, cumulativeMethodPropertyName, grossPropDef)
        {
        }

        public CumulativeCalculator(
            string grossColumn,
            string cumulativeColumn,
            string resetColumn,
            string datetimeColumn,
            Item item,
            string rolloverPropertyName,
            string rolloverUomPropertyName,
            ItemPropertyDef grossPropDef)
            : this(grossColumn, null, cumulativeColumn, resetColumn, datetimeColumn, item, rolloverPropertyName, rolloverUomPropertyName, null, grossPropDef)
        {
        }

        /// <summary>
        /// Only this overload stores an open column, which Calculate(DataRow) reads as the previous
        /// cumulative; closeColumn becomes the cumulative column.
        /// </summary>
        public CumulativeCalculator(
            string grossColumn,
            string openColumn,
            string closeColumn,
            string resetColumn,
            string datetimeColumn,
            Item item,
            string rolloverPropertyName,
            string rolloverUomPropertyName,
            ItemPropertyDef grossPropDef)
            : this(grossColumn, openColumn, closeColumn, resetColumn, datetimeColumn, item, rolloverPropertyName, rolloverUomPropertyName, null, grossPropDef)
        {
        }

        private CumulativeCalculator(
            string grossColumn,
            string openColumn,
            string cumulativeColumn,
            string resetColumn,
            string datetimeColumn,
            Item item,
            string rolloverPropertyName,
            string rolloverUomPropertyName,
            string cumulativeMethodPropertyName,
            ItemPropertyDef grossPropDef)
        {
            _grossColumn = grossColumn;
            _openColumn = openColumn;
            _cumulativeColumn = cumulativeColumn;
            _resetColumn = resetColumn;
            _datetimeColumn = datetimeColumn;
            _item = item;
            _rolloverPropertyName = rolloverPropertyName;
            _rolloverUomPropertyName = rolloverUomPropertyName;
            _cumulativeMethodPropertyName = cumulativeMethodPropertyName;
            // A null or empty method property name means gross is always calculated; otherwise the
            // item's method property decides per row.
            if (string.IsNullOrEmpty(_cumulativeMethodPropertyName))
            {
                _calcStyle = CumulativeCalculator.CalcStyle.Always;
            }
            else
            {
                _calcStyle = CumulativeCalculator.CalcStyle.Method;
            }
            _grossPropDef = grossPropDef;
        }

        public CalcResultInfo Calculate(DataRow row, DataRow previousRow, string columnName)
        {
            CalcResultInfo info = new CalcResultInfo();
            _Calculate(info, row, previousRow);
            return info;
        }

        public CalcResultInfo Calculate(DataRow row, DataRow previousRow)
        {
            CalcResultInfo info = new CalcResultInfo();
            _Calculate(info, row, previousRow);
            return info;
        }

        /// <summary>
        /// Uses the row's own open column as the previous cumulative, so gross spans open to
        /// cumulative within one row; the timestamp must hold a DateTime or the cast throws.
        /// </summary>
        public CalcResultInfo Calculate(DataRow row)
        {
            DateTime asOf = (DateTime)row[_datetimeColumn];
            decimal? cumulative = row[_openColumn] as decimal?;
            CalcResultInfo info = new CalcResultInfo();
            _CalculateCore(info, row, cumulative, asOf);
            return info;
        }

        private void _Calculate(CalcResultInfo info, DataRow row, DataRow previousRow)
        {
            bool shouldCalculate = true;
            DateTime asOf = (DateTime)row[_datetimeColumn];
            switch (_calcStyle)
            {
                case CalcStyle.Boolean:
                    shouldCalculate = true;
                    break;
                case CalcStyle.Method:
                    // Gross is written only when the method code list value at the row time is
                    // exactly CALC; otherwise the row and the returned info stay untouched.
                    if (_item.GetPropertyCodeListValue(_cumulativeMethodPropertyName, asOf, null) == "CALC")
                    {
                        shouldCalculate = true;
                    }
                    else
                    {
                        shouldCalculate = false;
                    }
                    break;
                case CalcStyle.Always:
                    shouldCalculate = true;
                    break;
            }

            if (shouldCalculate)
            {
                decimal? prevCumulative = null;
                // Without a previous row the previous cumulative stays null, and the core treats
                // the row as a first reading.
                if (previousRow != null)
                {
                    prevCumulative = previousRow[_cumulativeColumn] as decimal?;
                }
                _CalculateCore(info, row, prevCumulative, asOf);
            }
        }

        private void _CalculateCore(CalcResultInfo info, DataRow row, decimal? previousCumulative, DateTime asOf)
        {
            decimal? cumulative = row[_cumulativeColumn] as decimal?;
            decimal? reset = row[_resetColumn] as decimal?;
            decimal? gross = row[_grossColumn] as decimal?;
            decimal rolloverAmt = 0M;

            // Rollover stays zero when there is no item, and a zero or negative rollover disables
            // every rollover branch below.
            if (this._item != null)
            {
                rolloverAmt = _item.GetPropertyDec(_rolloverPropertyName, asOf, 0);
                if (!string.IsNullOrEmpty(_rolloverUomPropertyName))
                {
                    string rolloverUom = _item.GetPropertyCodeListValue(_rolloverUomPropertyName, asOf, null);
                    if (!string.IsNullOrEmpty(rolloverUom))
                    {
                        // Converts the rollover into the gross property's unit; a null conversion
                        // becomes zero, which turns rollover handling off.
                        decimal? rolloverAmtCnvrt = UnitConverterCache.Convert(rolloverUom, _grossPropDef.Uom, rolloverAmt);
                        rolloverAmt = rolloverAmtCnvrt.GetValueOrDefault();
                    }
                }
            }
            // A reading above the rollover cannot be reconciled, so each offending value adds an
            // error and gross is cleared; null readings compare false and never trigger this.
            if (rolloverAmt > 0 && ((cumulative > rolloverAmt) || previousCumulative > rolloverAmt))
            {
                if (cumulative > rolloverAmt)
                {
                    info.AddError(new CalcError(ResMgr.GetString("CalcWarning.InvalidCumulativeAmount", "Cumulative value is greater than the rollover amount.")));
                }
                if (previousCumulative > rolloverAmt)
                {
                    info.AddError(new CalcError(ResMgr.GetString("CalcWarning.InvalidPreviousCumulativeAmount", "Previous cumulative value is greater than the rollover amount.")));
                }
                gross = null;
            }
            else if (!previousCumulative.HasValue)
            {
                // First reading: the existing gross is kept and any reset is added, e.g. gross 40
                // with reset 10 gives 50; a null gross stays null.
                if (reset.HasValue)
                {
                    gross = gross + reset;
                }
            }
            else
            {
                // A reset value or a falling cumulative means the meter wrapped or restarted, so
                // plain subtraction would give a wrong gross.
                if ((reset != null || cumulative < previousCumulative))
                {
                    // Rollover wins unless a positive reset no larger than the rollover is
                    // present, e.g. rollover 1000, previous 950, current 30 gives 30 + (1000 -
                    // 950) = 80.
                    if (rolloverAmt > 0 && !(reset != null && reset > 0 && rolloverAmt >= reset))
                    {
                        gross = cumulative + (rolloverAmt - previousCumulative);
                    }
                    else if (reset != null && reset >= previousCumulative)
                    {
                        // The meter restarted after reaching the reset value, e.g. reset 500,
                        // previous 450, current 20 gives 20 + (500 - 450) = 70.
                        gross = cumulative + (reset - previousCumulative);
                    }
                    else
                    {
                        // A reset below the previous cumulative, or a drop with neither usable
                        // rollover nor reset, is reported and leaves gross null.
                        info.AddError(new CalcError(ResMgr.GetString("CalcWarning.CumDecreasingValue", "Cumulative value decreasing without rollover or reset")));
                        gross = null;
                    }
                }
                else
                {
                    // Previous 100 and current 130 give a gross of 30; a null current reading
                    // gives a null gross.
                    gross = cumulative - previousCumulative;
                }

            }

            // Every path ends here, writing the possibly null gross; the changed flag is ORed in
            // so earlier flags are kept.
            info.ValuesChanged |= CalcUtils.TrySetValue(row, _grossColumn, _grossPropDef, gross);
        }
    }
}
