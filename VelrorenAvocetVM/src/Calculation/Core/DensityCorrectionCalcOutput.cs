/*
 * Holds the corrected density and converts it from the calc's DensityUom to the unit requested in
 * the constructor at the moment it is assigned. This is the reverse of the conversion in
 * DensityCorrectionCalcInput, so readers of Density get the requested unit.
 */
using System;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class DensityCorrectionCalcOutput : CalcOutputBase
    {
        #region Constructors
        public DensityCorrectionCalcOutput(DensityCorrectionCalc calc, string densityUom)
        {
            _Initialize(calc, densityUom);
        }
        #endregion

        #region Private Methods
        private void _Initialize(DensityCorrectionCalc calc, string densityUom)
        {
            _calc = calc;
            _densityUom = densityUom;
        }
        #endregion

        #region Public Methods
        protected override void ClearValuesInternal()
        {
            _density = null;
        }
        #endregion

        #region Public Properties

        private decimal? _density
        {
            get { return _densityCore; }
            // Calculate assigns a base-unit number here. The stored and returned value is already
            // in _densityUom, and a null passes through the same conversion call.
            set { _densityCore = UnitConverterCache.Convert(_calc.DensityUom, _densityUom, AsOfDateInternal, value); }
        }
        public decimal? Density { get { return _density; } set { _density = value; } }

        #endregion

        #region Private Fields

        private DensityCorrectionCalc _calc;

        private decimal? _densityCore;
        private string _densityUom;

        #endregion
    }
}
