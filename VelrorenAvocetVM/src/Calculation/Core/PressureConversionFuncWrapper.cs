/*
 * Adapts the pressure conversion to meter-reading rows. Each wrapper reads the meter's read method
 * and settings from an item as of a date, picks the row column that matches the method, runs
 * PressureConversionCalc, and writes the result back into the row. The static wrapper handles
 * static pressure with an atmospheric offset and a unit conversion. The differential wrapper
 * handles differential pressure with neither.
 */
using System;
using System.Text;

using System.Data;

using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using Velroren.AvocetVM.Data.ColRef;

namespace Velroren.AvocetVM.Calculation.Core
{
    /// <summary>
    /// The calc, input and output are created once in the constructor and reused by every Calculate
    /// call on this instance, so each call overwrites the previous input and output.
    /// </summary>
    public class StaticPressureConversionCalcWrapper : ICalcWrapper
    {
        private MtrReadColRef _colRef;

        private PressureConversionCalc _calc;
        private PressureConversionCalcInput _input;
        private PressureConversionCalcOutput _output;

        private GasMeterDef _gasMeterDef = new GasMeterDef();
        private MtrReadDef _mtrReadDef;

        public StaticPressureConversionCalcWrapper(string transactionType, MtrReadColRef colRef)
        {
            // Create Definitions
            _mtrReadDef = new MtrReadDef(transactionType);

            // Setup the calc
            _calc = new PressureConversionCalc();
            _input = new PressureConversionCalcInput();
            _output = new PressureConversionCalcOutput();
            _colRef = colRef;
        }

        /// <summary>
        /// Atmospheric pressure falls back to the item's standard-pressure property when no
        /// atmospheric value is set. The result is converted from the StatRange unit to the unit of
        /// MtrReadDef.Press before TrySetValue writes it to the press column.
        /// </summary>
        public CalcResultInfo Calculate(Item item, DateTime asOfDate, DataRow row)
        {
            // A meter with no read-method code gets NONE, which no case in the calc handles, so no
            // pressure is produced.
            string sMethod = item.GetPropertyCodeListValue(_gasMeterDef.PressReadM.Name, asOfDate, "NONE");
            // LINEAR_PCT reads the percent column, and every other method reads the root column.
            // The as cast yields null when the cell holds no decimal, for example DBNull, and the
            // calc then leaves Pressure unset.
            decimal? press = (sMethod == "LINEAR_PCT" ? row[(int)_colRef.stat_pct] : row[(int)_colRef.stat_root]) as decimal?;

            // Inputs
            _input.SetValues
            (
                press,
                item.GetPropertyDecimal(_gasMeterDef.StatMin.Name, asOfDate, 0.0m),
                item.GetPropertyDecimal(_gasMeterDef.StatRange.Name, asOfDate),
                item.GetPropertyDecimal(_gasMeterDef.AtmPress.Name, asOfDate, item.GetPropertyDecimal(_gasMeterDef.StdPress.Name, asOfDate)),
                item.GetPropertyDecimal(_gasMeterDef.Scale.Name, asOfDate),
                sMethod
            );

            // Calculate
            _calc.Calculate(_input, _output);

            // Column Refs
            CalcUtils.TrySetValue(row, (int)_colRef.press, _mtrReadDef.Press, UnitConverterCache.Convert(_gasMeterDef.StatRange.Uom, _mtrReadDef.Press.Uom, _output.Pressure));

            // This is the shared output's Info object, so the next call on this wrapper changes
            // it.
            return _output.Info;
        }
    }

    public class DiffPressureConversionCalcWrapper : ICalcWrapper
    {
        private MtrReadColRef _colRef;

        private PressureConversionCalc _calc;
        private PressureConversionCalcInput _input;
        private PressureConversionCalcOutput _output;

        private GasMeterDef _gasMeterDef = new GasMeterDef();
        private MtrReadDef _mtrReadDef;

        public DiffPressureConversionCalcWrapper(string transactionType, MtrReadColRef colRef)
        {
            // Create Definitions
            _mtrReadDef = new MtrReadDef(transactionType);

            // Setup the calc
            _calc = new PressureConversionCalc();
            _input = new PressureConversionCalcInput();
            _output = new PressureConversionCalcOutput();
            _colRef = colRef;
        }

        /// <summary>
        /// Mirrors the static wrapper but uses the differential columns and limits. It passes 0 as
        /// atmospheric pressure, so gauge methods add nothing, and it writes the result to
        /// diff_press without a unit conversion.
        /// </summary>
        public CalcResultInfo Calculate(Item item, DateTime asOfDate, DataRow row)
        {
            string sMethod = item.GetPropertyCodeListValue(_gasMeterDef.PressReadM.Name, asOfDate, "NONE");
            decimal? press = (sMethod == "LINEAR_PCT" ? row[(int)_colRef.diff_pct] : row[(int)_colRef.diff_root]) as decimal?;

            // Inputs
            _input.SetValues
            (
                press,
                item.GetPropertyDecimal(_gasMeterDef.DiffMin.Name, asOfDate, 0.0m),
                item.GetPropertyDecimal(_gasMeterDef.DiffRange.Name, asOfDate),
                0.0m,
                item.GetPropertyDecimal(_gasMeterDef.Scale.Name, asOfDate),
                sMethod
            );

            // Calculate
            _calc.Calculate(_input, _output);

            // Column Refs
            CalcUtils.TrySetValue(row, (int)_colRef.diff_press, _mtrReadDef.DiffPress, _output.Pressure);

            return _output.Info;
        }
    }
}
