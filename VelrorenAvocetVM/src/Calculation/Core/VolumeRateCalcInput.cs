/*
 * Holds the volume and time for VolumeRateCalc and converts them on assignment, from the units
 * given at construction to the calculator's units. The public properties go through private
 * setters that call UnitConverterCache.Convert with the as-of date, so stored values are in the
 * calculator's units. SetValues must assign the date before the values. Validate reports missing
 * or zero inputs into a CalcResultInfo.
 */
using System;
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class VolumeRateCalcInput : CalcInputBase
    {
        private VolumeRateCalc _calc;

        private decimal? _volumeCore;
        private string _volumeUom;
        private decimal? _timeCore;
        private string _timeUom;

        public VolumeRateCalcInput(VolumeRateCalc calc, string volumeUom, string timeUom)
        {
            this._Initialize(calc, volumeUom, timeUom);
        }

        private void _Initialize(VolumeRateCalc calc, string volumeUom, string timeUom)
        {
            this._calc = calc;

            this._volumeUom = volumeUom;
            this._timeUom = timeUom;
        }

        public void SetValues(DateTime asOfDate, decimal? volume, decimal? time)
        {
            // Set first because the converting setters below read AsOfDateInternal.
            this.AsOfDateInternal = asOfDate;
            this._volume = volume;
            this._time = time;
        }

        protected override void ClearValuesInternal()
        {
            this._volume = null;
            this._time = null;
        }

        public override void Validate(CalcResultInfo info)
        {
            if (this.Volume == null)
            {
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.Volume", "volume")));
            }
            if (this.Time == null)
            {
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.Time", "time")));
            }
            // A null Time compares unequal to 0, so a missing time gets only the warning above,
            // not this error.
            if (this.Time == 0.0M)
            {
                info.AddError(new CalcError(ResMgr.GetString("Calc.Generic.TimeZero", "Time cannot be 0")));
            }

        }

        /// <summary>
        /// Every write goes through this conversion, including the null written by
        /// ClearValuesInternal.
        /// </summary>
        private decimal? _volume
        {
            get { return this._volumeCore; }
            set { this._volumeCore = UnitConverterCache.Convert(this._volumeUom, this._calc.VolumeUom, this.AsOfDateInternal, value); }
        }

        public decimal? Volume
        {
            get { return this._volume; }
            set { this._volume = value; }
        }

        private decimal? _time
        {
            get { return this._timeCore; }
            set { this._timeCore = UnitConverterCache.Convert(this._timeUom, this._calc.TimeUom, this.AsOfDateInternal, value); }
        }

        public decimal? Time
        {
            get { return this._time; }
            set { this._time = value; }
        }

    }
}
