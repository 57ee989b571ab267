/*
 * Corrects a gas density from one pressure, temperature and compressibility state to another. The
 * constructor fixes the base units for the chosen unit system. The input and output objects read
 * TempUom, PressUom and DensityUom to convert to and from those units, so the formula only sees
 * base-unit numbers. Calculate clears the output, validates the input into the output's result
 * info, and computes only when that info is valid.
 */
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Calculation.Core
{
    /// <summary>
    /// Calc
    /// </summary>
    public class DensityCorrectionCalc : ICalc<DensityCorrectionCalcInput, DensityCorrectionCalcOutput>
    {
        private UnitSystem _unitSystem;
        private string _tempUom;
        private string _pressUom;
        private string _densityUom;

        #region Constructors
        /// <summary>
        /// Any UnitSystem other than Imperial or Metric throws, so every constructed instance has
        /// all three units set.
        /// </summary>
        public DensityCorrectionCalc(UnitSystem unitSystem)
        {
            _unitSystem = unitSystem;
            switch (_unitSystem)
            {
                case UnitSystem.Imperial:
                    _tempUom = "degR";              // Rankine
                    _pressUom = "psi";              // psi
                    _densityUom = "lbm/ft3";        // lbs/ft3
                    break;
                case UnitSystem.Metric:
                    _tempUom = "K";                 // Kelvin
                    _pressUom = "Pa";               // Pascal
                    _densityUom = "kg/m3";          // kg/m3
                    break;
                default:
                    throw new CalculationException(ResMgr.GetStringFormat(
                        "Calc.InvalidUnitSystem",
                        "Invalid UnitSystem specified: {0}.",
                        _unitSystem.ToString()
                    ));
            }
        }
        #endregion

        public string TempUom { get { return _tempUom; } }
        public string PressUom { get { return _pressUom; } }
        public string DensityUom { get { return _densityUom; } }

        #region Public Methods
        public void Calculate(DensityCorrectionCalcInput input, DensityCorrectionCalcOutput output)
        {
            output.ClearValues();
            output.AsOfDate = input.AsOfDate;

            // Validate Input
            input.Validate(output.Info);
            if (output.Info.IsValid)
            {
                // Density scales with P/(Z·T). For density 2, pressure 100 to 200, temperature 300
                // to 600 and both Z factors 1, the result is 2 × 2 × 0.5 × 1 = 2. A null operand
                // makes the lifted decimal? result null.
                output.Density = input.Density * (input.PressTo / input.PressFrom) * (input.TempFrom / input.TempTo) * (input.ZfactorFrom / input.ZfactorTo);
            }
        }
        #endregion
    }
}
