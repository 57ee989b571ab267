/*
 * Carries the shell correction result: a nullable correction factor that ClearValuesInternal
 * resets to null and the calc fills when its inputs yield a value.
 */
namespace Velroren.AvocetVM.Calculation.Core
{
    public class APIShellTempCorrCalcOutput : CalcOutputBase
    {
        private decimal? _corrF;

        public APIShellTempCorrCalcOutput()
        {
            _Initialize();
        }

        private void _Initialize()
        {
            
        }

        protected override void ClearValuesInternal()
        {
            _corrF = null;
        }

        public decimal? CorrectionFactor
        {
            get { return _corrF; }
            set { _corrF = value;  }
        }
    }
}
