/*
 * Runs the same equation of state twice for each meter reading row and writes density and
 * compressibility into the row for each run. The first run uses the flowing conditions read from
 * the row, and the second uses the meter's own pressure and temperature. For orifice meters tapped
 * downstream, the differential pressure is added to the flowing pressure first. One input and one
 * output object serve both runs, so the first run's status is copied before the second starts. If
 * the flowing run fails, its status is returned instead of the second run's.
 */
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using System;
using System.Data;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class MeterReadRedlichKwongCalcWrapper : IComponentCalcWrapper
    {
        private MtrReadColRef _colRef;
        private RedlichKwongCalc _calc;
        private RedlichKwongCalcInput _input;
        private RedlichKwongCalcOutput _output;
        private MtrReadDef _mtrReadDef;
        private GasMeterDef _gasMeterDef = new GasMeterDef();

        public MeterReadRedlichKwongCalcWrapper(string transactionType, MtrReadColRef colRef)
        {
            _mtrReadDef = new MtrReadDef(transactionType);

            _calc = new RedlichKwongCalc();
            _input = new RedlichKwongCalcInput(_calc, _mtrReadDef.Press.Uom, _mtrReadDef.Temp.Uom);
            _output = new RedlichKwongCalcOutput(_calc, _mtrReadDef.FlwGasDens.Uom);

            _colRef = colRef;
        }

        public CalcResultInfo Calculate(Item item, DateTime asOfDate, DataRow row, ComponentFractionDictionary componentFractions)
        {
            // atmospheric pressure + diff press is used for flow calc
            decimal? pressure = row[(int)_colRef.press] as decimal?;

            // Only orifice meters with a downstream tap adjust the pressure; any other type or tap
            // location uses the row's pressure as read.
            if (item.GetPropertyCodeListValue(_gasMeterDef.Type.Name, asOfDate, "None") == "ORIFICE"
                && item.GetPropertyCodeListValue(_gasMeterDef.TapLoc.Name, asOfDate, "None") == "DOWN")
            {
                // Differential pressure is converted into the pressure column's unit and rounded
                // to its decimals before the two are added, so 100 plus a converted 2.5 gives
                // 102.5. If either value is missing, pressure becomes null instead of falling back
                // to the unadjusted reading.
                if (pressure.HasValue && row[(int)_colRef.diff_press] is decimal)
                {
                    decimal? pressureConvert = pressure;
                    decimal? diffPressConvert = UnitConverterCache.Convert(_mtrReadDef.DiffPress.Uom, _mtrReadDef.Press.Uom, (decimal)row[(int)_colRef.diff_press], _mtrReadDef.Press.Decimals);
                    pressure = pressureConvert + diffPressConvert;
                }
                else
                {
                    pressure = null;
                }
            }

            _input.SetValues(asOfDate, pressure, row[(int)_colRef.temp] as decimal?, componentFractions);
            _calc.Calculate(_input, _output);
            // A copy, because the second Calculate clears the output's Info in place.
            CalcResultInfo flowingInfo = new CalcResultInfo();
            flowingInfo.Append(_output.Info);

            // Flowing columns are written only after a valid run, so a failed run leaves them
            // unchanged.
            if (_output.Info.IsValid)
            {
                CalcUtils.TrySetValue(row, (int)_colRef.flw_gas_dens, _mtrReadDef.FlwGasDens, _output.Density);
                CalcUtils.TrySetValue(row, (int)_colRef.flw_zfactor, _mtrReadDef.FlwZfactor, _output.CompressibilityFactor);
            }

            decimal? mtrPress = item.GetPropertyDecimal(_gasMeterDef.MtrPress.Name, asOfDate); ;
            decimal? mtrTemp = item.GetPropertyDecimal(_gasMeterDef.MtrTemp.Name, asOfDate);

            // Meter pressure and meter temperature each fall back, independently of each other, to
            // the standard value when the meter property has no value for the date.
            mtrPress = (mtrPress.HasValue) ? mtrPress : item.GetPropertyDecimal(_gasMeterDef.StdPress.Name, asOfDate);
            mtrTemp = (mtrTemp.HasValue) ? mtrTemp : item.GetPropertyDecimal(_gasMeterDef.StdTemp.Name, asOfDate);
            // Reuses the same input and output objects; the second Calculate replaces the first
            // run's Info, so the flowing result is kept and returned when it is not valid.
            _input.SetValues(asOfDate, mtrPress, mtrTemp, componentFractions);            
            _calc.Calculate(_input, _output);

            if (_output.Info.IsValid)
            {
                CalcUtils.TrySetValue(row, (int)_colRef.gas_dens, _mtrReadDef.GasDens, _output.Density);
                CalcUtils.TrySetValue(row, (int)_colRef.zfactor, _mtrReadDef.Zfactor, _output.CompressibilityFactor);
            }

            return flowingInfo.IsValid ? _output.Info : flowingInfo;
        }
    }
}
