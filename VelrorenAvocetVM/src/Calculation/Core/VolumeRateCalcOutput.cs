/*
 * Holds the computed rate and converts it on assignment, from the calculator's rate unit to the
 * unit given at construction, using the output's as-of date. Rate reads back the converted value.
 * ClearValuesInternal resets it to null through the same setter.
 */
using System;
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class VolumeRateCalcOutput : CalcOutputBase
    {
        private VolumeRateCalc _calc;

        private decimal? _rateCore;
        private string _rateUom;

        public VolumeRateCalcOutput(VolumeRateCalc calc, string rateUom)
        {
            this._Initialize(calc, rateUom);
        }

        private void _Initialize(VolumeRateCalc calc, string rateUom)
        {
            this._calc = calc;

            this._rateUom = rateUom;
        }

        protected override void ClearValuesInternal()
        {
            this._rate = null;
        }

        private decimal? _rate
        {
            get { return this._rateCore; }
            set { this._rateCore = UnitConverterCache.Convert(this._calc.RateUom, this._rateUom, this.AsOfDateInternal, value); }
        }

        public decimal? Rate
        {
            get { return this._rate; }
            set { this._rate = value; }
        }

    }
}
