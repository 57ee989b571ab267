/*
 * Carries the two factors produced by the pressure correction calculator. Calculate assigns both
 * only when no error was found. ClearValuesInternal resets both to null, so a reused output holds
 * no factors from an earlier calculation.
 */
using Velroren.AvocetVM.ItemCore.DomainDefs;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Resources;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class PressureCorrectionCalcOutput : CalcOutputBase
    {
        #region Member Variables
        private ISO9770PressureCompressibilityFactorCalc _calc;

        private decimal? _compCorrFactor;
        private decimal? _volCorrFactor;
        #endregion

        #region Constructors
        public PressureCorrectionCalcOutput(ISO9770PressureCompressibilityFactorCalc calc)
        {
            _calc = calc;
        }
        #endregion

        #region Properties
        public decimal? CompressibilityCorrectionFactor
        {
            get
            {
                return _compCorrFactor;
            }
            set
            {
                _compCorrFactor = value;
            }
        }

        /// <summary>
        /// Multiplier for the flowed volume; the meter ticket wrappers read its Value only after
        /// checking that Info is valid.
        /// </summary>
        public decimal? VolumeCorrectionFactor
        {
            get
            {
                return _volCorrFactor;
            }
            set
            {
                _volCorrFactor = value;
            }
        }
        #endregion

        #region CalcOutputBase implementation
        /// <summary>
        /// Clears the factor fields.
        /// </summary>
        protected override void ClearValuesInternal()
        {
            _compCorrFactor = null;
            _volCorrFactor = null;
        }
        #endregion
    }
}
