/*
 * Rescales gas quantities from one pressure, temperature and compressibility state to another. The
 * constructor fixes the base units for the chosen unit system. Calculate clears the output,
 * validates the input into the output's result info, and computes only when that info is valid.
 * Volume and heat value per volume are scaled by reciprocal factors, while energy is copied
 * unchanged.
 */
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Calculation.Core
{
    /// <summary>
    /// Calc
    /// </summary>
    public class GasConditionCalc : ICalc<GasConditionCalcInput, GasConditionCalcOutput>
    {
        private UnitSystem _unitSystem;
        private string _tempUom;
        private string _pressUom;
        private string _volumeUom;
        private string _energyUom;
        private string _heatValueUom;

        #region Constructors
        /// <summary>
        /// Any UnitSystem other than Imperial or Metric throws, so all five units are set on every
        /// constructed instance.
        /// </summary>
        public GasConditionCalc(UnitSystem unitSystem)
        {
            _unitSystem = unitSystem;
            switch (_unitSystem)
            {
                case UnitSystem.Imperial:
                    _tempUom = "degR";              // Rankine
                    _pressUom = "psia";             // psia
                    _volumeUom = "ft3";             // cubic feet
                    _energyUom = "MMBtu";           // MMBtu
                    _heatValueUom = "Btu/ft3";      // Btu/ft3  
                    break;
                case UnitSystem.Metric:
                    _tempUom = "K";
                    _pressUom = "Pa";
                    _volumeUom = "m3";
                    _energyUom = "MJ";
                    _heatValueUom = "J/m3";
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
        public string VolumeUom { get { return _volumeUom; } }
        public string EnergyUom { get { return _energyUom; } }
        public string HeatValueUom { get { return _heatValueUom; } }

        #region Public Methods
        public void Calculate(GasConditionCalcInput input, GasConditionCalcOutput output)
        {
            output.ClearValues();
            output.AsOfDate = input.AsOfDate;

            // Validate Input
            input.Validate(output.Info);
            if (output.Info.IsValid)
            {
                // Volume goes as Z·T/P: 1000 at pressure 100 to 200, with equal temperatures and
                // equal Z, gives 500. Heat value below uses the inverse factors, so 1000 becomes
                // 2000. Volume times heat value therefore stays the same, which matches the
                // unchanged Energy.
                output.Volume = input.Volume * (input.PressFrom / input.PressTo) * (input.TempTo / input.TempFrom) * (input.ZfactorTo / input.ZfactorFrom);
                output.Energy = input.Energy;
                output.HeatValue = input.HeatValue * (input.PressTo / input.PressFrom) * (input.TempFrom / input.TempTo) * (input.ZfactorFrom / input.ZfactorTo);
            }
        }
        #endregion
    }
}
