/*
 * Carries the equation-of-state results. Density is converted from the calc's density unit into
 * the unit given at construction when it is stored, and the compressibility factor is kept as
 * given.
 */
using System;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class RedlichKwongCalcOutput : CalcOutputBase
    {
        private RedlichKwongCalc _calc;
        private decimal? _compressibilityFactor;
        private decimal? _densityCore;
        private string _densityUom;

        public RedlichKwongCalcOutput(RedlichKwongCalc calc, string densityUom)
        {
            _Initialize(calc, densityUom);
        }

        private void _Initialize(RedlichKwongCalc calc, string densityUom)
        {
            _calc = calc;
            _densityUom = densityUom;
        }

        protected override void ClearValuesInternal()
        {
            _density = null;
            _compressibilityFactor = null;
        }

        public decimal? CompressibilityFactor
        {
            get
            {
                return _compressibilityFactor;
            }
            set
            {
                _compressibilityFactor = value;
            }
        }

        /// <summary>
        /// The conversion uses AsOfDateInternal, so the output's date must be set before density is
        /// assigned.
        /// </summary>
        private decimal? _density
        {
            get
            {
                return _densityCore;
            }
            set
            {
                _densityCore = UnitConverterCache.Convert(_calc.DensityUom, _densityUom, AsOfDateInternal, value);
            }
        }

        /// <summary>
        /// The calc assigns density in its own unit and readers get it in the constructor's unit,
        /// so a value read here and assigned back is converted again.
        /// </summary>
        public decimal? Density
        {
            get
            {
                return _density;
            }
            set
            {
                _density = value;
            }
        }
    }
}
