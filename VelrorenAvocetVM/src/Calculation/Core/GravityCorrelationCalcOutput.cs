/*
 * Output of the gravity correlation: it holds the computed compressibility factor, which
 * ClearValues nulls and Calculate writes only when validation passed, so a null factor after a run
 * means the calculation did not proceed.
 */
namespace Velroren.AvocetVM.Calculation.Core
{
    public class GravityCorrelationCalcOutput : CalcOutputBase
    {
        #region Fields

        private decimal? _compressibilityFactor;
        private GravityCorrelationCalc _calc;

        #endregion


        #region Constructors

        public GravityCorrelationCalcOutput(GravityCorrelationCalc calc)
        {
            _Initialize(calc);
        }

        private void _Initialize(GravityCorrelationCalc calc)
        {
            _calc = calc;
        }
        #endregion
        #region Properties

        public decimal? CompressibilityFactor
        {
            get { return _compressibilityFactor; }
            set { _compressibilityFactor = value; }
        }
        #endregion

        #region Overrides
        #region CalcOutputBase Overrides

        protected override void ClearValuesInternal()
        {
            // Called by the base ClearValues after the messages are emptied.
            _compressibilityFactor = null;
        }

        #endregion
        #endregion

    }
}
