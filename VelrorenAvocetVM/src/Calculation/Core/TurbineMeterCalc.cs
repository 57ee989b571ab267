/*
 * Computes an indicated volume from a pulse count and a pulse volume factor in fixed internal
 * units chosen by the unit system. Imperial uses hours, cubic feet and pulses per cubic foot;
 * metric uses seconds, cubic metres and pulses per cubic metre. Calculate clears the output,
 * copies the input date onto it and validates the input into the output's status. It sets the
 * volume only when that status is valid and the factor is non-zero.
 */
using Velroren.AvocetVM.Resources;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class TurbineMeterCalc : ICalc<TurbineMeterCalcInput, TurbineMeterCalcOutput>
    {
        private UnitSystem _unitSystem;
        private string _timeUom;
        private string _volumeUom;
        private string _kFactorUom;

        public string TimeUom
        {
            get { return _timeUom; }
        }

        public string VolumeUom
        {
            get { return _volumeUom; }
        }

        public string KFactorUom
        {
            get { return _kFactorUom; }
        }

        private TurbineMeterCalc() { }

        public TurbineMeterCalc(UnitSystem unitSystem)
        {
            _unitSystem = unitSystem;
            // Any unit system other than the two handled here throws, so the public constructor
            // never leaves the units unset.
            switch (_unitSystem)
            {
                case UnitSystem.Imperial:
                    _timeUom = "h";
                    _volumeUom = "ft3";
                    _kFactorUom = "1/ft3";
                    break;
                case UnitSystem.Metric:
                    _timeUom = "s";
                    _volumeUom = "m3";
                    _kFactorUom = "1/m3";
                    break;
                default:
                    throw new CalculationException(ResMgr.GetStringFormat("Calc.InvalidUnitSystem", "Invalid UnitSystem specified: {0}.", _unitSystem.ToString()));
            }
        }

        public void Calculate(TurbineMeterCalcInput input, TurbineMeterCalcOutput output)
        {
            output.ClearValues();
            output.AsOfDate = input.AsOfDate;

            int k = 1;

            input.Validate(output.Info);
            if (output.Info.IsValid)
            {
                decimal? volume;
                //ptocount
                decimal? pulseCount = input.PulseCount;
                //kadj
                decimal? kadj;
                // Volume is pulses divided by pulses per unit volume: 5000 pulses with a factor of
                // 250 1/m3 gives 5000 × (1/250) = 20 m3. A zero factor gives a warning and no
                // volume.
                if (input.KFactor != 0)
                {
                    // With the factor in pulses per unit volume, its reciprocal is the volume per
                    // pulse in the calc's volume unit. The output converts that volume into its
                    // own unit when it is assigned.
                    kadj = (k / input.KFactor);
                    volume = pulseCount * kadj;

                    output.Volume = volume;
                }
                else
                {
                    output.Info.AddWarning(new CalcWarning(ResMgr.GetString("Calc.Generic.KFactorZero", "Pulse volume factor cannot be 0")));
                }
            }
        }
    }
}
