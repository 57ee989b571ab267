/*
 * Runs the AGA8 gross calculation for a gas meter reading and writes the resulting densities and
 * compressibility factors back into the reading row. The calc method is chosen from the item's gas
 * density measurement code. Base conditions come from meter properties, with a fallback to
 * standard conditions, and flowing conditions come from the reading. Units are taken from the
 * analysis, meter and reading definitions, and the calc, input and output objects are reused
 * across calls.
 */
using System.Data;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class MeterReadAGA8GrossCalcWrapper : IAnalysisPlusCalcWrapper
    {
        private MtrReadColRef _readColRef;
        private GasAnalysisColRef _analysisColRef;
        private AGA8GrossCalc _calc;
        private AGA8GrossCalcInput _input;
        private AGA8GrossCalcOutput _output;
        private MtrReadDef _readDef;
        private GasMeterDef _meterDef = new GasMeterDef();
        private GasAnalysisDef _analysisDef = new GasAnalysisDef();

        public MeterReadAGA8GrossCalcWrapper(string transactionType, MtrReadColRef readColRef, GasAnalysisColRef analysisColRef)
        {
            // The reading definition depends on the transaction type, and the flowing input units
            // and the density output units come from it.
            _readDef = new MtrReadDef(transactionType);
            _calc = new AGA8GrossCalc();
            _readColRef = readColRef;
            _analysisColRef = analysisColRef;
            _input = new AGA8GrossCalcInput(_calc, _analysisDef.Density.Uom, _analysisDef.VolHeat.Uom, _analysisDef.Pressure.Uom, _analysisDef.Temperature.Uom, _meterDef.MtrPress.Uom, _meterDef.MtrTemp.Uom, _readDef.Press.Uom, _readDef.Temp.Uom, _meterDef.StdPress.Uom, _meterDef.StdTemp.Uom);
            // Base density uses the MtrGasDens unit, flowing density FlwGasDens and standard
            // density GasDens. All compressibilities use "Euc".
            _output = new AGA8GrossCalcOutput(_calc, "Euc", _readDef.MtrGasDens.Uom, "Euc", _readDef.FlwGasDens.Uom, "Euc", _readDef.GasDens.Uom);
        }

        public CalcResultInfo Calculate(Item item, System.DateTime asOfDate, DataRow readRow, DataRow analysisRow, ComponentFractionDictionary componentFractions)
        {
            // If the code is neither of the two matched below, or there is none, the method stays
            // Unspecified, and the input's Validate then adds an invalid-method error.
            AGA8GrossCalcMethod agaCalcMethod = AGA8GrossCalcMethod.Unspecified;
            string gasDensMeas = item.GetPropertyCodeListValue(_meterDef.GasDensM.Name, asOfDate, null);
            switch (gasDensMeas)
            {
                case "AGA8-GRS-N2":
                    agaCalcMethod = AGA8GrossCalcMethod.N2FracAndCO2FracAndRelativeDensity;
                    break;
                case "AGA8-GRS-HV":
                    agaCalcMethod = AGA8GrossCalcMethod.HeatingValueAndCO2FracAndRelativeDensity;
                    break;
            }

            // ref 1
            // SPE, 23454, see the example on page 20
            // AGA 8 2nd edition Section 1 Chapter 9, page 56
            // ISO 12213-2:2006(E), ISO 12213-3:2006(E), Section 2.3.6
            decimal? basePress = item.GetPropertyDecimal(_meterDef.MtrPress.Name, asOfDate);
            decimal? baseTemp = item.GetPropertyDecimal(_meterDef.MtrTemp.Name, asOfDate);

            // Example: with no meter pressure set, base pressure falls back to the meter's
            // standard pressure, so base and standard conditions coincide for that value.
            if (!basePress.HasValue)
                basePress = item.GetPropertyDecimal(_meterDef.StdPress.Name, asOfDate);

            if (!baseTemp.HasValue)
                baseTemp = item.GetPropertyDecimal(_meterDef.StdTemp.Name, asOfDate);

            // A cell that is not a decimal becomes null through the as cast.
            decimal? flowPress = readRow[(int)_readColRef.press] as decimal?;
            
            // For an orifice meter tapped downstream, the differential pressure is converted to
            // the reading's pressure unit and decimals and then added to the static pressure; for
            // example, 100 plus a converted differential of 2.5 gives 102.5. The else belongs to
            // the inner if, so a missing pressure or differential nulls flowPress only for such
            // meters, and Validate reports it as a missing flowing pressure.
            if (item.GetPropertyCodeListValue(_meterDef.Type.Name, asOfDate, "None") == "ORIFICE" && item.GetPropertyCodeListValue(_meterDef.TapLoc.Name, asOfDate, "None") == "DOWN")
                if (flowPress.HasValue && readRow[(int)_readColRef.diff_press] is decimal)
                    flowPress += UnitConverterCache.Convert(_readDef.DiffPress.Uom, _readDef.Press.Uom, (decimal)readRow[(int)_readColRef.diff_press], _readDef.Press.Decimals);
                else
                    flowPress = null;

            // Standard conditions are read from the meter again here, separately from the fallback
            // used for base conditions above.
            _input.SetValues(asOfDate, agaCalcMethod, analysisRow[(int)_analysisColRef.density] as decimal?, analysisRow[(int)_analysisColRef.vol_heat] as decimal?, analysisRow[(int)_analysisColRef.pressure] as decimal?, analysisRow[(int)_analysisColRef.temperature] as decimal?, basePress, baseTemp, flowPress, readRow[(int)_readColRef.temp] as decimal?, item.GetPropertyDecimal(_meterDef.StdPress.Name, asOfDate), item.GetPropertyDecimal(_meterDef.StdTemp.Name, asOfDate), componentFractions);

            _calc.Calculate(_input, _output);

            // Results are written only on a valid run. Standard compressibility goes to zfactor
            // and base density to mtr_gas_dens; base compressibility is not written.
            if (_output.Info.IsValid)
            {
                CalcUtils.TrySetValue(readRow, (int)_readColRef.mtr_gas_dens, _readDef.MtrGasDens, _output.BaseDensity);
                CalcUtils.TrySetValue(readRow, (int)_readColRef.flw_gas_dens, _readDef.FlwGasDens, _output.FlowingDensity);
                CalcUtils.TrySetValue(readRow, (int)_readColRef.gas_dens, _readDef.GasDens, _output.StandardDensity);
                CalcUtils.TrySetValue(readRow, (int)_readColRef.zfactor, _readDef.Zfactor, _output.StandardCompressibility);
                CalcUtils.TrySetValue(readRow, (int)_readColRef.flw_zfactor, _readDef.FlwZfactor, _output.FlowingCompressibility);
            }

            return _output.Info;
        }
    }
}
