/*
 * Holds two outputs of an AGA3 calculation, the mass flow rate and the coefficient of discharge.
 * Each is converted from the calculation's unit into this object's unit at the moment it is set,
 * with UnitConverterCache at AsOfDateInternal, and reads return the stored converted value. Before
 * conversion, the mass flow rate is rounded when the calculation asks for rounding under the
 * imperial or metric system. The setters read units from the calculation passed to the public
 * constructor.
 */
using System;
using Velroren.AvocetVM.Resources;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class AGA3CalcOutput : CalcOutputBase
    {
        private AGA3Calc _calc;
        private decimal? _coefficientOfDischargeCore;
        private string _coefficientOfDischargeUom;
        private decimal? _massFlowRateCore;
        private string _massFlowRateUom;
        /// <summary>
        /// Starts as false, but ClearValuesInternal sets it to null, so after a clear it reads as
        /// unknown rather than false.
        /// </summary>
        private bool? _isCoefficientOfDischargeAccurate = false;

        private AGA3CalcOutput() { }

        public AGA3CalcOutput(AGA3Calc calc, string massFlowRateUom)
        {
            _Initialize(calc, massFlowRateUom, "Euc");
        }

        private void _Initialize(AGA3Calc calc, string massFlowRateUom, string coefficientOfDischargeUom)
        {
            _calc = calc;
            _massFlowRateUom = massFlowRateUom;
            _coefficientOfDischargeUom = coefficientOfDischargeUom;
        }

        protected override void ClearValuesInternal()
        {
            _massFlowRate = null;
            _coefficientOfDischarge = null;
            _isCoefficientOfDischargeAccurate = null;
        }
        public bool? IsCoefficientOfDischargeAccurate
        {
            get
            {
                return _isCoefficientOfDischargeAccurate;
            }
            set
            {
                _isCoefficientOfDischargeAccurate = value;
            }
        }

        private decimal? _coefficientOfDischarge
        {
            get
            {
                return _coefficientOfDischargeCore;
            }
            set
            {
                decimal? converted =
                    UnitConverterCache.Convert(_calc.CoefficientOfDischargeUom, _coefficientOfDischargeUom, AsOfDateInternal, value);
                _coefficientOfDischargeCore = converted;
            }
        }

        public decimal? CoefficientOfDischarge
        {
            get { return _coefficientOfDischarge; }
            set { _coefficientOfDischarge = value; }
        }

        private decimal? _massFlowRate
        {
            get
            {
                return _massFlowRateCore;
            }
            set
            {
                if (_calc.DoRounding)
                    switch (_calc.UnitSystem)
                    {
                        case UnitSystem.Imperial:
                        case UnitSystem.Metric:
                            // Rounding runs before conversion, so it applies in the calculation's
                            // mass rate unit; any other unit system stores the value unrounded.
                            value = AGA3CalcRounding.RelativeRound(value, 0.001m);
                            break;
                    }
                decimal? converted =
                    UnitConverterCache.Convert(_calc.MassRateUom, _massFlowRateUom, AsOfDateInternal, value);
                _massFlowRateCore = converted;
            }
        }

        public decimal? MassFlowRate
        {
            get { return _massFlowRate; }
            set { _massFlowRate = value; }
        }
    }
}
