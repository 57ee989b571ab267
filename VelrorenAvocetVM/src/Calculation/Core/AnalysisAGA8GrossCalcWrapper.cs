/*
 * Runs the AGA8 gross calculation for a gas analysis row. It takes density, heating value and the
 * analysis pressure and temperature from the row, and a flowing pressure and temperature from the
 * caller. Input and output units all come from the gas analysis definition, and the calc, input
 * and output objects are built once and reused by each Calculate call.
 */
using System.Data;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class AnalysisAGA8GrossCalcWrapper
    {
        private GasAnalysisColRef _analysisColRef;
        private AGA8GrossCalc _calc;
        private AGA8GrossCalcInput _input;
        private AGA8GrossCalcOutput _output;
        /// <summary>
        /// Unit source for every input and output built in the constructor.
        /// </summary>
        private GasAnalysisDef _analysisDef = new GasAnalysisDef();

        public AnalysisAGA8GrossCalcWrapper(GasAnalysisColRef analysisColRef)
        {
            _calc = new AGA8GrossCalc();
            _analysisColRef = analysisColRef;
            _input = new AGA8GrossCalcInput(_calc, _analysisDef.Density.Uom, _analysisDef.VolHeat.Uom, _analysisDef.Pressure.Uom, _analysisDef.Temperature.Uom, _analysisDef.Pressure.Uom, _analysisDef.Temperature.Uom, _analysisDef.Pressure.Uom, _analysisDef.Temperature.Uom, _analysisDef.Pressure.Uom, _analysisDef.Temperature.Uom);
            // Compressibilities come back in "Euc", and all three densities come back in the
            // analysis density unit.
            _output = new AGA8GrossCalcOutput(_calc, "Euc", _analysisDef.Density.Uom, "Euc", _analysisDef.Density.Uom, "Euc", _analysisDef.Density.Uom);
        }

        /// <summary>
        /// The analysis pressure and temperature are passed as the analysis, base and standard
        /// conditions alike, so only the flowing state differs from the analysis state. Row cells
        /// that are not decimals, such as DBNull, become null through the as cast and show up as
        /// missing-input warnings.
        /// </summary>
        public CalcResultInfo Calculate(Item item, System.DateTime asOfDate, AGA8GrossCalcMethod calcMethod, decimal? atPress, decimal? atTemp, DataRow analysisRow,
                                                ComponentFractionDictionary componentFractions, out decimal? atDensity, out decimal? atCompressibility)
        {
            // ref 1
            // SPE, 23454, see the example on page 20
            // AGA 8 2nd edition Section 1 Chapter 9, page 56
            // ISO 12213-2:2006(E), ISO 12213-3:2006(E), Section 2.3.6
            _input.SetValues(asOfDate, calcMethod, analysisRow[(int)_analysisColRef.density] as decimal?, analysisRow[(int)_analysisColRef.vol_heat] as decimal?, analysisRow[(int)_analysisColRef.pressure] as decimal?, analysisRow[(int)_analysisColRef.temperature] as decimal?, analysisRow[(int)_analysisColRef.pressure] as decimal?, analysisRow[(int)_analysisColRef.temperature] as decimal?, atPress, atTemp, analysisRow[(int)_analysisColRef.pressure] as decimal?, analysisRow[(int)_analysisColRef.temperature] as decimal?, componentFractions);

            // Cleared before calculating, so callers get null whenever the result is invalid.
            atDensity = null;
            atCompressibility = null;

            _calc.Calculate(_input, _output);

            // Only the flowing density and compressibility are handed back. The base and standard
            // results stay on the output object.
            if (_output.Info.IsValid)
            {
                atDensity = _output.FlowingDensity;
                atCompressibility = _output.FlowingCompressibility;
            }

            return _output.Info;
        }
    }
}
