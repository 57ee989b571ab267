/*
 * Connects stored meter-reading data to the ISO 5167 calculation. For one metering item it reads
 * configuration properties as of a date, takes measured values from a meter-read row and viscosity
 * from an optional gas-analysis row, runs ISO5167FlowRateCalc, and writes the mass rate back into
 * the row. The constructor builds one calc, input and output and fixes every unit from the meter,
 * meter-read and gas-analysis definitions. Repeated Calculate calls reuse these objects, and each
 * call replaces the previous inputs.
 */
using System;
using System.Data;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class ISO5167FlowRateCalcWrapper : IAnalysisCalcWrapper
    {
        ISO5167FlowRateCalc _calc;
        ISO5167FlowRateCalcInput _input;
        ISO5167FlowRateCalcOutput _output;
        MtrReadColRef _meterReadColRef;
        GasAnalysisColRef _analysisColRef;

        MtrReadDef _mtrReadDef;

        GasMeterDef _gasMeterDef = new GasMeterDef();
        GasAnalysisDef _gasAnalysisDef = new GasAnalysisDef();


        /// <summary>
        /// transactionType selects the meter-read definition whose units apply to the measured
        /// inputs and to the mass and volume rate outputs. The column references map row fields to
        /// indexes.
        /// </summary>
        public ISO5167FlowRateCalcWrapper(string transactionType, MtrReadColRef meterReadColRef, GasAnalysisColRef analysisColRef)
        {
            _mtrReadDef = new MtrReadDef(transactionType);

            _calc = new ISO5167FlowRateCalc();
            _input = new ISO5167FlowRateCalcInput(_calc, _gasMeterDef.StdTemp.Uom,
                    _mtrReadDef.Temp.Uom, _mtrReadDef.Press.Uom, _mtrReadDef.DiffPress.Uom, _mtrReadDef.FlwGasDens.Uom,
                    _gasMeterDef.PlateSize.Uom, _gasMeterDef.PlateMeasTemp.Uom, _gasMeterDef.PlateThermalExpansionCoefficient.Uom,
                    _gasMeterDef.PipeSize.Uom, _gasMeterDef.PipeMeasTemp.Uom, _gasMeterDef.PipeThermalExpansionCoefficient.Uom,
                    _gasAnalysisDef.Viscosity.Uom);

            _output = new ISO5167FlowRateCalcOutput(_calc, _mtrReadDef.MassRate.Uom, _mtrReadDef.GasVolRate.Uom);

            _meterReadColRef = meterReadColRef;
            _analysisColRef = analysisColRef;
        }

        public CalcResultInfo Calculate(Item item, DateTime asOfDate, DataRow row, DataRow analysis)
        {
            // The as decimal? casts give null for DBNull or non-decimal cells, which Validate
            // reports as missing inputs instead of throwing. A null analysis row leaves viscosity
            // null. The isentropic exponent is passed as null, tolerance as null so the 1E-9
            // default applies, and fluid type is fixed to GAS.
            _input.SetValues(asOfDate,
                item.GetPropertyDecimal(_gasMeterDef.StdTemp.Name, asOfDate),
                row[(int)_meterReadColRef.temp] as decimal?,
                row[(int)_meterReadColRef.press] as decimal?,
                row[(int)_meterReadColRef.diff_press] as decimal?,
                row[(int)_meterReadColRef.flw_gas_dens] as decimal?,
                item.GetPropertyCodeListValue(_gasMeterDef.PlateMat.Name, asOfDate),
                item.GetPropertyDecimal(_gasMeterDef.PlateSize.Name, asOfDate),
                item.GetPropertyDecimal(_gasMeterDef.PlateMeasTemp.Name, asOfDate),
                item.GetPropertyDecimal(_gasMeterDef.PlateThermalExpansionCoefficient.Name, asOfDate),
                item.GetPropertyCodeListValue(_gasMeterDef.PipeMat.Name, asOfDate),
                item.GetPropertyDecimal(_gasMeterDef.PipeSize.Name, asOfDate),
                item.GetPropertyDecimal(_gasMeterDef.PipeMeasTemp.Name, asOfDate),
                item.GetPropertyDecimal(_gasMeterDef.PipeThermalExpansionCoefficient.Name, asOfDate),
                item.GetPropertyCodeListValue(_gasMeterDef.TapType.Name, asOfDate),
                item.GetPropertyCodeListValue(_gasMeterDef.TapLoc.Name, asOfDate),
                (analysis != null) ? analysis[(int)_analysisColRef.viscosity] as decimal? : null,
                null,           // isentropic exponent
                "GAS",   // fluid gas
                null    // tolerance
            );

            _calc.Calculate(_input, _output);

            // Only the mass rate is written back into the row, and only when the result info is
            // valid. FlowingVolRate is never copied into the row.
            if (_output.Info.IsValid)
            {
                CalcUtils.TrySetValue(row, (int)_meterReadColRef.mass_rate, _mtrReadDef.MassRate, _output.MassRate);
            }

            return _output.Info;
        }
    }
}
