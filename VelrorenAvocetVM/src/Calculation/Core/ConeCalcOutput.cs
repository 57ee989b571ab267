/*
 * Holds a cone calculation's output: a mass flow rate that is converted from the calc's mass rate
 * unit into a caller-chosen unit whenever it is assigned, and a thermal expansion factor that is
 * stored as given. The conversion reads the inherited AsOfDate and the linked ConeCalc, so both
 * must be in place before the rate is set.
 */
using System;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class ConeCalcOutput : CalcOutputBase
    {
        private ConeCalc _calc;
        private decimal? _massFlowRateCore;
        private string _massFlowRateUom;
        private decimal? _thermalExpansionFactor;

        #region Constructors

        /// <summary>
        /// Leaves _calc unset, and the mass flow setter reads _calc.MassRateUom, so a rate can only
        /// be assigned on an instance built by the public constructor.
        /// </summary>
        private ConeCalcOutput() : base() { }

        public ConeCalcOutput(ConeCalc calc, string massFlowRateUom)
            : base()
        {
            _Initialize(calc, massFlowRateUom);
        }

        private void _Initialize(ConeCalc calc, string massFlowRateUom)
        {
            _calc = calc;
            _massFlowRateUom = massFlowRateUom;
        }
        #endregion Constructors

        protected override void ClearValuesInternal()
        {
            _massFlowRate = null;
        }

        private decimal? _massFlowRate
        {
            get { return _massFlowRateCore; }
            // Conversion happens on write, so the stored value is already in _massFlowRateUom and
            // the getter returns it unchanged.
            set { _massFlowRateCore = UnitConverterCache.Convert(_calc.MassRateUom, _massFlowRateUom, AsOfDate, value); }
        }

        public decimal? MassFlowRate
        {
            get
            {
                return _massFlowRate;
            }

            set
            {
                _massFlowRate = value;
            }
        }

        public decimal? ThermalExpansionFactor
        {
            get
            {
                return _thermalExpansionFactor;
            }

            set
            {
                _thermalExpansionFactor = value;
            }
        }

    }
}
