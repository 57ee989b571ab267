/*
 * Divides a volume by a duration to get a rate, in the unit system chosen at construction.
 * Imperial uses barrels, days and bbl/d; Metric uses cubic metres, days and m3/d. The input and
 * output objects convert to and from these units, so Calculate only clears the output, copies the
 * date, validates and divides.
 */
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.ItemCore;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class VolumeRateCalc : ICalc<VolumeRateCalcInput, VolumeRateCalcOutput>
    {
        #region Fields
        private UnitSystem _unitSystem;

        private string _volumeUom; // Constant Unit of Measure
        private string _rateUom; // Constant Unit of Measure
        private string _timeUom; // Constant Unit of Measure
        #endregion

        #region Properties
        public UnitSystem UnitSystem
        {
            get { return _unitSystem; }
        }

        public string VolumeUom
        {
            get { return _volumeUom; }
        }

        public string RateUom
        {
            get { return _rateUom; }
        }

        public string TimeUom
        {
            get { return _timeUom; }
        }
        #endregion

        #region Construct/Disposal
        public VolumeRateCalc(UnitSystem unitSystem)
        {
            _unitSystem = unitSystem;

            switch (_unitSystem)
            {
                case UnitSystem.Imperial:
                    _timeUom = "d";
                    _volumeUom = "bbl";
                    _rateUom = "bbl/d";
                    break;

                case UnitSystem.Metric:
                    _timeUom = "d";
                    _volumeUom = "m3";
                    _rateUom = "m3/d";
                    break;

                default:
                    // Unspecified, or any other value, is rejected here, so every constructed
                    // instance has all three units set.
                    throw new CalculationException(ResMgr.GetStringFormat("Calc.InvalidUnitSystem", "Invalid UnitSystem specified: {0}.", _unitSystem.ToString()));
            }
        }

        #endregion

        #region Methods

        #region Miscellaneous
        public void Calculate(VolumeRateCalcInput input, VolumeRateCalcOutput output)
        {
            // Clear the values
            output.ClearValues();

            // Set the AsOfDate
            output.AsOfDate = input.AsOfDate;

            // Validate the input
            input.Validate(output.Info);

            // The division runs only after validation leaves the result valid; for example, 300
            // bbl over 2 d gives 150 bbl/d. The output converts the rate into its own unit when
            // Rate is set.
            if (output.Info.IsValid)
            {
                decimal volume;
                decimal time;
                decimal rate;

                volume = input.Volume.Value;
                time = input.Time.Value;

                rate = volume / time;
                output.Rate = rate;
            }
        }
        #endregion

        #endregion
    }
}
