/*
 * Carries the turbine calc's volume result. The volume is converted from the calc's volume unit,
 * cubic feet or cubic metres, into the unit given at construction when it is stored, using
 * AsOfDateInternal.
 */
using System;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class TurbineMeterCalcOutput : CalcOutputBase
    {
        private TurbineMeterCalc _calc;
        private decimal? _volumeCore;
        private string _volumeUom;

        /// <summary>
        /// The private constructor leaves the calc and the unit unset; only the public constructor
        /// gives a usable output.
        /// </summary>
        private TurbineMeterCalcOutput() { }

        public TurbineMeterCalcOutput(TurbineMeterCalc calc, string volumeUom)
        {
            _Initialize(calc, volumeUom);
        }

        private void _Initialize(TurbineMeterCalc calc, string volumeUom)
        {
            _calc = calc;
            _volumeUom = volumeUom;
        }

        protected override void ClearValuesInternal()
        {
            _volume = null;
        }

        private decimal? _volume
        {
            get
            {
                return _volumeCore;
            }
            set
            {
                _volumeCore = UnitConverterCache.Convert(_calc.VolumeUom, _volumeUom, AsOfDateInternal, value);
            }
        }

        /// <summary>
        /// The value is stored already converted, so reads always return it in the constructor's
        /// unit.
        /// </summary>
        public decimal? Volume
        {
            get
            {
                return _volume;
            }
            set
            {
                _volume = value;
            }
        }
    }
}
