/*
 * Holds the results of an ISO5167FlowRateCalc run. The mass and volumetric rates are converted on
 * assignment, from the calc object's units into the units given to the constructor, as of
 * AsOfDateInternal, so reads return caller units; this runs the opposite way to the input class.
 * The discharge coefficient and Reynolds number are stored unconverted.
 */
using System;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class ISO5167FlowRateCalcOutput : CalcOutputBase
    {
        private ISO5167FlowRateCalc _calc;

        /// <summary>
        /// Rates held here are already in the caller's units. The Uom fields are the conversion
        /// targets, not the sources.
        /// </summary>
        private Nullable<Decimal> _massRateCore;
        private string _massRateUom;
        private Nullable<Decimal> _volRateCore;
        private string _volRateUom;
        private Nullable<Decimal> _coefficientOfDischarge;
        private Nullable<Decimal> _reynoldsNumber;

        public ISO5167FlowRateCalcOutput(ISO5167FlowRateCalc calc, string massRateUom, string volRateUom
        )
        {
            _Initialize(calc, massRateUom, volRateUom);
        }

        private void _Initialize(ISO5167FlowRateCalc calc, string massRateUom, string volRateUom)
        {
            _calc = calc;
            _massRateUom = massRateUom;
            _volRateUom = volRateUom;
        }


        //used to reset the value to null when when the AsOfDate for unit conversion changes
        protected override void ClearValuesInternal()
        {
            // The two rates go through the private converting setters, so null is passed to
            // UnitConverterCache.Convert. The dimensionless values are set to null directly.
            _massRate = null;
            _volRate = null;
            _reynoldsNumber = null;
            _coefficientOfDischarge = null;
        }

        private Nullable<Decimal> _massRate
        {
            get { return _massRateCore; }
            set { _massRateCore = UnitConverterCache.Convert(_calc.MassRateUom, _massRateUom, AsOfDateInternal, value); }
        }

        public Nullable<Decimal> MassRate
        {
            get { return _massRate; }
            set { _massRate = value; }
        }

        private Nullable<Decimal> _volRate
        {
            get { return _volRateCore; }
            set
            {
                _volRateCore = UnitConverterCache.Convert(_calc.VolRateUom, _volRateUom, AsOfDateInternal, value);
            }
        }

        public Nullable<Decimal> FlowingVolRate
        {
            get { return _volRate; }
            set { _volRate = value; }
        }

        public Nullable<Decimal> CoefficientOfDischarge
        {
            get { return _coefficientOfDischarge; }
            set { _coefficientOfDischarge = value; }
        }

        public Nullable<Decimal> ReynoldsNumber
        {
            get { return _reynoldsNumber; }
            set { _reynoldsNumber = value; }
        }
    }
}
