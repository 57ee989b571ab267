/*
 * Runs the gravity correlation for one meter-reading data row and writes the results back into
 * that row. The constructor fixes the source units from the meter-read definition for the
 * transaction type and from the AIR_DENSITY system constant. Calculate reads pressure, temperature
 * and gas density from the row, taking density from the gas analysis row when the row has none,
 * adjusts pressure for downstream orifice taps, loads and validates the input and, when valid,
 * runs the calc and stores two Z values. One input, output and message object is reused across
 * calls.
 */
using System.Data;
using Velroren.AvocetVM.Calculation.Core;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using Velroren.AvocetVM.Utilities;
using System;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class MeterReadGravityCorrelationCalcWrapper : IAnalysisCalcWrapper
    {
        #region Fields

        private MtrReadColRef _colRef;
        private GasAnalysisColRef _analysisColRef;
        private GravityCorrelationCalc _calc;
        private GravityCorrelationCalcInput _input;
        private GravityCorrelationCalcOutput _output;
        private MtrReadDef _mtrReadDef;

        private GasMeterDef _gasMeterDef = new GasMeterDef();
        #endregion

        #region Constructors
        public MeterReadGravityCorrelationCalcWrapper(string transactionType, MtrReadColRef colRef, GasAnalysisColRef analysisColRef)
        {
            string airDensityUom = string.Empty;

            // The air density unit is fixed here from the constant as of construction time; if the
            // constant is absent, kg/m3 is used.
            UnitValue airDensity = SystemConstantCache.GetUnitValue("AIR_DENSITY", DateTime.Now);

            _mtrReadDef = new MtrReadDef(transactionType);

            airDensityUom = (airDensity != null) ? airDensity.Uom : "kg/m3";

            _calc = new GravityCorrelationCalc();
            _input = new GravityCorrelationCalcInput(
                                                    _calc,
                                                    _mtrReadDef.Press.Uom,
                                                    _mtrReadDef.Temp.Uom,
                                                    _mtrReadDef.FlwGasDens.Uom,
                                                    airDensityUom
                                                    );
            _output = new GravityCorrelationCalcOutput(_calc);
            _colRef = colRef;
            _analysisColRef = analysisColRef;
        }
        #endregion
        #region Public Methods

        public CalcResultInfo Calculate(Item item, DateTime asOfDate, DataRow row, DataRow analysisRow)
        {
            // The as cast yields null for DBNull or any non-decimal cell, which later shows up as
            // a missing-pressure warning.
            decimal? pressure = row[(int)_colRef.press] as decimal?;
            decimal? flwGasDens = null;
            UnitValue airDensity;
            decimal? airDens;

            // Only orifice meters with a downstream tap get the differential added; any other
            // meter type or tap location leaves pressure as read.
            if ((item.GetPropertyCodeListValue(_gasMeterDef.Type.Name, asOfDate) == "ORIFICE") &&
               (item.GetPropertyCodeListValue(_gasMeterDef.TapLoc.Name, asOfDate) == "DOWN"))
            {
                // Downstream tap: add the differential pressure, converted to the pressure unit.
                if (pressure.HasValue && row[(int)_colRef.diff_press] != null && row[(int)_colRef.diff_press] != DBNull.Value)
                {
                    decimal? pressurediff = UnitConverterCache.Convert(this._mtrReadDef.DiffPress.Uom, this._mtrReadDef.Press.Uom, (decimal)row[(int)_colRef.diff_press], this._mtrReadDef.Press.Decimals);
                    pressure = pressure + pressurediff;
                }
                else
                {
                    // Without both readings the summed pressure can't be formed, so pressure is
                    // cleared and validation reports it missing.
                    pressure = null;
                }
            }

            flwGasDens = row.GetNullableDecimal((int)_colRef.flw_gas_dens);

            if ((flwGasDens == null) && (analysisRow != null))
            {
                flwGasDens = analysisRow.GetNullableDecimal((int)_analysisColRef.density);
            };
            
            airDensity = SystemConstantCache.GetUnitValue("AIR_DENSITY", asOfDate);

            // The value is looked up at the reading's date, falling back to 1.2250 when the
            // constant is absent.
            airDens = (airDensity != null) ? airDensity.Value : 1.2250m;

            _input.SetValues(
                        asOfDate,
                        pressure,
                        row.GetNullableDecimal((int)_colRef.temp),
                        flwGasDens,
                        airDens
                        );
            // Validate also runs inside Calculate; Info is cleared first so that messages from an
            // earlier reading through this wrapper do not block this one.
            _output.Info.Clear();
            _input.Validate(_output.Info);
            if (_output.Info.IsValid)
            {
                _calc.Calculate(_input, _output);
                //
                // Set values and uom on row
                //
                CalcUtils.TrySetValue(row, (int)_colRef.zfactor, _mtrReadDef.Zfactor, _output.CompressibilityFactor);
                // The flowing Z factor is always written as 1.0 whenever the calculation ran.
                CalcUtils.TrySetValue(row, (int)_colRef.flw_zfactor, _mtrReadDef.FlwZfactor, 1.0m);
            }

            // This is the same CalcResultInfo object on every call, so a caller keeping it sees it
            // cleared and refilled by the next Calculate.
            return _output.Info;
        }
        #endregion
    }
}
