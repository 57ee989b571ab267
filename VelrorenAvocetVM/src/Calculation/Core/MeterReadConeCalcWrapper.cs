/*
 * Runs the cone calculation for one meter-read row. Meter properties come from the item as of the
 * given date; pressure, differential pressure, temperature and density come from the row; the
 * results are written back into the row. The constructor builds one ConeCalc with its input and
 * output, using source and target units from the gas meter and meter read definitions, and reuses
 * them on every call.
 */
using System;
using Velroren.AvocetVM.Balancing;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using Velroren.AvocetVM.Utilities;
using System.Data;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class MeterReadConeCalcWrapper : ICalcWrapper
    {
        #region Fields
        private ConeCalc _calc;
        private ConeCalcInput _input;
        private ConeCalcOutput _output;

        private MtrReadColRef _meterReadColRef;

        // Domain Definition
        private MtrReadDef _mtrReadDef;
        private GasMeterDef _gasMeterDef = new GasMeterDef();
        /// <summary>
        /// This value is passed to the input on every call instead of being read from the item.
        /// </summary>
        private readonly decimal coneIsentropicExponent = 1.307M; // [Cone Calc] Isentropic Exponent is a constant value = 1.307

        #endregion

        #region Construct / Disposal
        public MeterReadConeCalcWrapper(UnitSystem unitSystem, string transactionType, bool doRounding, MtrReadColRef meterReadColRef)
        {
            // The meter read definition is built from the transaction type. Its Uom values become
            // the source units of the input and the unit of the mass rate output.
            _mtrReadDef = new MtrReadDef(transactionType);
            _calc = new ConeCalc(unitSystem, doRounding);

            _input = new ConeCalcInput(_calc, _gasMeterDef.PlateSize.Uom, _gasMeterDef.PipeSize.Uom, _gasMeterDef.PlateMeasTemp.Uom, _gasMeterDef.PipeMeasTemp.Uom, _mtrReadDef.Press.Uom, _mtrReadDef.DiffPress.Uom, _mtrReadDef.Temp.Uom, _mtrReadDef.FlwGasDens.Uom);
            _output = new ConeCalcOutput(_calc, _mtrReadDef.MassRate.Uom);

            _meterReadColRef = meterReadColRef;
        }
        #endregion Construct / Disposal

        /// <summary>
        /// This method wraps a the cone calc for meter reading item.
        /// </summary>
        /// <param name="item">meter item</param>
        /// <param name="asOfDate">as of date is specified</param>
        /// <param name="row">datarow of the item to calculate</param>
        /// <returns></returns>
        public CalcResultInfo Calculate(Item item, DateTime asOfDate, DataRow row)
        {
            // Arguments are positional, so their order must match ConeCalcInput.SetValues; the
            // literal true is passed where other arguments are read from the item. Row cells are
            // read with as decimal?, so DBNull, or a boxed value of another numeric type, arrives
            // as null.
            this._input.SetValues(
                asOfDate,
                item.GetPropertyCodeListValue(_gasMeterDef.Type.Name, asOfDate, null),
                item.GetPropertyCodeListValue(_gasMeterDef.PlateMat.Name, asOfDate, null),
                item.GetPropertyCodeListValue(_gasMeterDef.PipeMat.Name, asOfDate, null),
                true,
                item.GetPropertyDecimal(_gasMeterDef.PlateSize.Name, asOfDate),
                item.GetPropertyDecimal(_gasMeterDef.PipeSize.Name, asOfDate),
                item.GetPropertyDecimal(_gasMeterDef.PlateMeasTemp.Name, asOfDate),
                item.GetPropertyDecimal(_gasMeterDef.PipeMeasTemp.Name, asOfDate),
                row[(int)_meterReadColRef.press] as decimal?,
                row[(int)_meterReadColRef.diff_press] as decimal?,
                row[(int)_meterReadColRef.temp] as decimal?,
                row[(int)_meterReadColRef.flw_gas_dens] as decimal?,
                item.GetPropertyDecimal(_gasMeterDef.CoeffOfDisch.Name, asOfDate),
                coneIsentropicExponent);

            this._calc.Calculate(_input, _output);

            // Row cells are written only for a valid result. Otherwise the row keeps its previous
            // mass rate and thermal expansion factor, and the caller gets the warnings or errors
            // in Info.
            if (_output.Info.IsValid)
            {
                //Update Meter Reading
                CalcUtils.TrySetValue(row, (int)_meterReadColRef.mass_rate, _mtrReadDef.MassRate, this._output.MassFlowRate);
                CalcUtils.TrySetValue(row, (int)_meterReadColRef.thermal_exp_f, _mtrReadDef.ThermalExpF, this._output.ThermalExpansionFactor);
            }

            return this._output.Info;
        }
    }
}
