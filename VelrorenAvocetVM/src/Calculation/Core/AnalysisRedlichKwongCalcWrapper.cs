/*
 * Computes gas density and compressibility for an analysis from pressure, temperature and
 * component fractions. The calc reads a shared input object and fills a shared output object, and
 * the results come back through out parameters. The input converts pressure and temperature from
 * the analysis units into the calc's units. The output converts density back into the analysis
 * density unit.
 */
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using System;
using System.Data;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class AnalysisRedlichKwongCalcWrapper
    {
        private RedlichKwongCalc _calc;
        private RedlichKwongCalcInput _input;
        private RedlichKwongCalcOutput _output;
        private GasAnalysisDef _anaDef;
        private GasAnalysisColRef _colRef;
        
        public AnalysisRedlichKwongCalcWrapper(GasAnalysisColRef colRef)
        {
            _anaDef = new GasAnalysisDef();

            _colRef = colRef;

            _calc = new RedlichKwongCalc();
            _input = new RedlichKwongCalcInput(_calc, _anaDef.Pressure.Uom, _anaDef.Temperature.Uom);
            _output = new RedlichKwongCalcOutput(_calc, _anaDef.Density.Uom);
        }

        /// <summary>
        /// Both out values stay null unless the run is valid. Each call overwrites the shared input
        /// and output, so only the latest call's results can be read from them.
        /// </summary>
        public CalcResultInfo Calculate(Item item, DateTime asOfDate, DataRow row, decimal? atPress, decimal? atTemp, DataRow analysisRow, ComponentFractionDictionary componentFractions, out decimal? atDensity, out decimal? atCompressibility)
        {
            _input.SetValues(asOfDate, atPress, atTemp, componentFractions);
            atDensity = null;
            atCompressibility = null;

            _calc.Calculate(_input, _output);

            if (_output.Info.IsValid)
            {
                atCompressibility = _output.CompressibilityFactor;
                atDensity = _output.Density;
            }

            return _output.Info;
        }
    }
}
