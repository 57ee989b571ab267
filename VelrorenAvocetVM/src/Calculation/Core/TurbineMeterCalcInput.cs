/*
 * Holds the pulse volume factor and pulse count for the turbine calc. The factor is converted from
 * the caller's unit into the calc's per-volume unit when it is stored, using AsOfDateInternal,
 * which SetValues assigns first. The pulse count is a plain count and is stored unchanged.
 * Validate adds one warning for each missing value.
 */
using Velroren.AvocetVM.Resources;
using System;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class TurbineMeterCalcInput : CalcInputBase
    {
        private TurbineMeterCalc _calc;
        private decimal? _kFactorCore;
        private string _kFactorUom;
        private decimal? _pulseCount;

        private TurbineMeterCalcInput() { }

        public TurbineMeterCalcInput(TurbineMeterCalc calc, string kFactorUom)
        {
            _Initialize(calc, kFactorUom);
        }

        private void _Initialize(TurbineMeterCalc calc, string kFactorUom)
        {
            _calc = calc;
            _kFactorUom = kFactorUom;
        }

        public void SetValues(DateTime asOfDate, decimal? kFactor, decimal? pulseCount)
        {
            AsOfDateInternal = asOfDate;
            _kFactor = kFactor;
            _pulseCount = pulseCount;
        }

        /// <summary>
        /// Clearing also goes through the converting setter, so null is passed to the unit
        /// conversion.
        /// </summary>
        protected override void ClearValuesInternal()
        {
            _kFactor = null;
            _pulseCount = null;
        }

        public override void Validate(CalcResultInfo info)
        {
            if (!PulseCount.HasValue)
            {
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.PulseCount", "pulse count")));
            }

            if (!KFactor.HasValue)
            {
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.KFactor", "pulse volume factor")));
            }
        }

        private decimal? _kFactor
        {
            get
            {
                return _kFactorCore;
            }
            set
            {
                _kFactorCore = UnitConverterCache.Convert(_kFactorUom, _calc.KFactorUom, AsOfDateInternal, value);
            }
        }

        /// <summary>
        /// The getter returns the factor in the calc's unit while the setter expects the caller's
        /// unit, so a read value assigned back is converted twice.
        /// </summary>
        public decimal? KFactor
        {
            get
            {
                return _kFactor;
            }
            set
            {
                _kFactor = value;
            }
        }

        public decimal? PulseCount
        {
            get
            {
                return _pulseCount;
            }
            set
            {
                _pulseCount = value;
            }
        }
    }
}
