/*
 * Holds the AGA8 gross results and converts each one, as it is assigned, from the calc's units
 * into the units the caller named at construction. Compressibilities are taken to arrive as "Euc"
 * and densities as the calc's density unit. Reading a property returns the already converted
 * value, so consumers see their own units.
 */
namespace Velroren.AvocetVM.Calculation.Core
{
    public class AGA8GrossCalcOutput : CalcOutputBase
    {
        /// <summary>
        /// Supplies the density unit that assigned densities are converted from.
        /// </summary>
        private AGA8GrossCalc _calc;
        private decimal? _flowingCompressibilityCore;
        private string _flowingCompressibilityUom;
        private decimal? _flowingDensityCore;
        private string _flowingDensityUom;
        private decimal? _standardCompressibilityCore;
        private string _standardCompressibilityUom;
        private decimal? _standardDensityCore;
        private string _standardDensityUom;
        private decimal? _baseCompressibilityCore;
        private string _baseCompressibilityUom;
        private decimal? _baseDensityCore;
        private string _baseDensityUom;

        public AGA8GrossCalcOutput(AGA8GrossCalc calc, string baseCompressibilityUom, string baseDensityUom, string flowingCompressibilityUom, string flowingDensityUom, string standardCompressibilityUom, string standardDensityUom)
        {
            _Initialize(calc, baseCompressibilityUom, baseDensityUom, flowingCompressibilityUom, flowingDensityUom, standardCompressibilityUom, standardDensityUom);
        }

        /// <summary>
        /// Base, flowing and standard conditions each get their own compressibility and density
        /// unit, so one output object can feed columns that use different units.
        /// </summary>
        private void _Initialize(AGA8GrossCalc calc, string baseCompressibilityUom, string baseDensityUom, string flowingCompressibilityUom, string flowingDensityUom, string standardCompressibilityUom, string standardDensityUom)
        {
            _calc = calc;
            _baseCompressibilityUom = baseCompressibilityUom;
            _baseDensityUom = baseDensityUom;
            _flowingCompressibilityUom = flowingCompressibilityUom;
            _flowingDensityUom = flowingDensityUom;
            _standardCompressibilityUom = standardCompressibilityUom;
            _standardDensityUom = standardDensityUom;
        }

        /// <summary>
        /// Nulls every result through the converting setters, so figures from an earlier run are
        /// not read back.
        /// </summary>
        protected override void ClearValuesInternal()
        {
            _baseCompressibility = null;
            _baseDensity = null;
            _flowingCompressibility = null;
            _flowingDensity = null;
            _standardCompressibility = null;
            _standardDensity = null;
        }

        #region "private" output

        /// <summary>
        /// These setters convert in the opposite direction to the input class: from the calc's unit
        /// into the caller's, as of AsOfDateInternal. Whatever assigns them must therefore supply
        /// calc-unit values. Each compressibility is converted from "Euc".
        /// </summary>
        private decimal? _flowingCompressibility { get { return _flowingCompressibilityCore; } set { decimal? conv = UnitConverterCache.Convert("Euc", _flowingCompressibilityUom, this.AsOfDateInternal, value); _flowingCompressibilityCore = conv; } }
        /// <summary>
        /// Each density is converted from _calc.DensityUom.
        /// </summary>
        private decimal? _flowingDensity { get { return _flowingDensityCore; } set { decimal? conv = UnitConverterCache.Convert(_calc.DensityUom, _flowingDensityUom, this.AsOfDateInternal, value); _flowingDensityCore = conv; } }
        private decimal? _standardCompressibility { get { return _standardCompressibilityCore; } set { decimal? conv = UnitConverterCache.Convert("Euc", _standardCompressibilityUom, this.AsOfDateInternal, value); _standardCompressibilityCore = conv; } }
        private decimal? _standardDensity { get { return _standardDensityCore; } set { decimal? conv = UnitConverterCache.Convert(_calc.DensityUom, _standardDensityUom, this.AsOfDateInternal, value); _standardDensityCore = conv; } }
        private decimal? _baseCompressibility { get { return _baseCompressibilityCore; } set { decimal? conv = UnitConverterCache.Convert("Euc", _baseCompressibilityUom, this.AsOfDateInternal, value); _baseCompressibilityCore = conv; } }
        private decimal? _baseDensity { get { return _baseDensityCore; } set { decimal? conv = UnitConverterCache.Convert(_calc.DensityUom, _baseDensityUom, this.AsOfDateInternal, value); _baseDensityCore = conv; } }

        #endregion

        /// <summary>
        /// The public setters also convert, so assigning a value that is already in the caller's
        /// unit converts it a second time.
        /// </summary>
        public decimal? FlowingCompressibility { get { return _flowingCompressibility; } set { _flowingCompressibility = value; } }
        public decimal? FlowingDensity { get { return _flowingDensity; } set { _flowingDensity = value; } }
        public decimal? StandardCompressibility { get { return _standardCompressibility; } set { _standardCompressibility = value; } }
        public decimal? StandardDensity { get { return _standardDensity; } set { _standardDensity = value; } }
        public decimal? BaseCompressibility { get { return _baseCompressibility; } set { _baseCompressibility = value; } }
        public decimal? BaseDensity { get { return _baseDensity; } set { _baseDensity = value; } }
    }
}
