/*
 * Holds pressure, temperature and component fractions for the equation-of-state calc. Pressure and
 * temperature are converted from the caller's units, fixed at construction, into the calc's units
 * as they are stored. Conversion uses AsOfDateInternal, which SetValues assigns before the values
 * so that the new date applies. Validate reports each missing input as a separate warning.
 */
using Velroren.AvocetVM.Resources;
using System;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class RedlichKwongCalcInput : CalcInputBase
    {
        private RedlichKwongCalc _calc;
        private decimal? _pressureCore;
        private string _pressureUom;
        private decimal? _tempCore;
        private string _tempUom;
        private ComponentFractionDictionary _componentFractions;

        public RedlichKwongCalcInput(RedlichKwongCalc calc, string pressureUom, string tempUom)
        {
            _Initialize(calc, pressureUom, tempUom);
        }

        private void _Initialize(RedlichKwongCalc calc, string pressureUom, string tempUom)
        {
            _calc = calc;
            _pressureUom = pressureUom;
            _tempUom = tempUom;
        }

        public void SetValues(DateTime asOfDate, decimal? pressure, decimal? temp, ComponentFractionDictionary componentFractions)
        {
            AsOfDateInternal = asOfDate;
            _pressure = pressure;
            _temp = temp;
            _componentFractions = componentFractions;
        }

        /// <summary>
        /// Component fractions are not cleared here; they stay until the next SetValues call or
        /// ComponentFractions assignment.
        /// </summary>
        protected override void ClearValuesInternal()
        {
            _pressure = null;
            _temp = null;
        }

        /// <summary>
        /// The three checks are independent, so a row missing both temperature and pressure gets
        /// two warnings.
        /// </summary>
        public override void Validate(CalcResultInfo info)
        {
            if (!_temp.HasValue)
            {
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.Temp", "temperature")));
            }

            if (!_pressure.HasValue)
            {
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.Press", "pressure")));
            }

            if (!_componentFractions.IsValid)
            {
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.ComponentFractions", "component fractions")));
            }
        }

        private decimal? _pressure
        {
            get
            {
                return _pressureCore;
            }
            set
            {
                _pressureCore = UnitConverterCache.Convert(_pressureUom, _calc.PressureUom, AsOfDateInternal, value);
            }
        }

        /// <summary>
        /// Reads and writes use different units: the getter returns the calc's unit and the setter
        /// expects the caller's unit, so assigning a read value back converts it a second time.
        /// </summary>
        public decimal? Pressure
        {
            get
            {
                return _pressure;
            }
            set
            {
                _pressure = value;
            }
        }

        private decimal? _temp
        {
            get
            {
                return _tempCore;
            }
            set
            {
                _tempCore = UnitConverterCache.Convert(_tempUom, _calc.TempUom, AsOfDateInternal, value);
            }
        }

        /// <summary>
        /// Temperature has the same asymmetry as Pressure: it is read in the calc's temperature
        /// unit and written in the caller's unit.
        /// </summary>
        public decimal? Temp
        {
            get
            {
                return _temp;
            }
            set
            {
                _temp= value;
            }
        }

        public ComponentFractionDictionary ComponentFractions
        {
            get
            {
                return _componentFractions;
            }
            set
            {
                _componentFractions = value;
            }
        }
    }
}
