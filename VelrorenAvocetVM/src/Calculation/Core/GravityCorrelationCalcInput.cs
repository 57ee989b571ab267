/*
 * Holds the four inputs for the gravity correlation and converts each one into the calc's units
 * the moment it is set. Every public property and SetValues route through private setters that
 * call UnitConverterCache.Convert, from the unit given at construction to the calc's unit, at
 * AsOfDateInternal. Stored values and getters therefore hold converted values, and the date must
 * be in place before values are set. Validate then flags missing values as warnings and
 * non-positive values as errors.
 */
using System;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class GravityCorrelationCalcInput : CalcInputBase
    {
        #region Fields

        /// <summary>
        /// Supplies the target units; every setter dereferences it, so it has to be set before any
        /// value is assigned, which the constructor does.
        /// </summary>
        private GravityCorrelationCalc _calc;
        /// <summary>
        /// Backing stores holding converted values; the Uom field beside each one holds the
        /// caller's source unit.
        /// </summary>
        private decimal? _gasDensityCore;
        private string _gasDensityUom;
        private decimal? _airDensityCore;
        private string _airDensityUom;
        private decimal? _tempCore;
        private string _tempUom;
        private decimal? _pressureCore;
        private string _pressureUom;

        #endregion
        #region Constructors

        /// <summary>
        /// Unit arguments run pressure, temperature, gas density, air density, the same order in
        /// which SetValues takes its values.
        /// </summary>
        public GravityCorrelationCalcInput(GravityCorrelationCalc calc, string pressureUom, string tempUom, string gasDensityUom, string airDensityUom)
        {
            _Initialize(calc, pressureUom, tempUom, gasDensityUom, airDensityUom);
        }

        private void _Initialize(GravityCorrelationCalc calc, string pressureUom, string tempUom, string gasDensityUom, string airDensityUom)
        {
            _calc = calc;
            _pressureUom = pressureUom;
            _tempUom = tempUom;
            _gasDensityUom = gasDensityUom;
            _airDensityUom = airDensityUom;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// asOfDate is stored first, so the conversions below use the given date.
        /// </summary>
        public void SetValues(DateTime asOfDate, decimal? pressure, decimal? temp, decimal? gasDensity, decimal? airDensity)
        {
            AsOfDateInternal = asOfDate;
            _pressure = pressure;
            _temp = temp;
            _gasDensity = gasDensity;
            _airDensity = airDensity;
        }

        #endregion

        #region Overrides
        #region CalcInputBase Overrides

        /// <summary>
        /// Runs after the base class has reset AsOfDateInternal to now; clearing goes through the
        /// converting setters, passing null.
        /// </summary>
        protected override void ClearValuesInternal()
        {
            _temp = null;
            _pressure = null;
            _gasDensity = null;
            _airDensity = null;
        }

        /// <summary>
        /// Checks see values after conversion, so the sign tests apply in degR, psi and lbm/ft3.
        /// Air density is only checked for presence. A null value adds a warning and a non-positive
        /// one an error, and either kind stops Calculate.
        /// </summary>
        public override void Validate(CalcResultInfo info)
        {
            //
            // GasDensity
            //
            if (GasDensity == null)
            {
                info.AddWarning(new MissingInputCalcWarning(Velroren.AvocetVM.Resources.ResMgr.GetString("Calc.Generic.GasDensity", "gas density")));
            }
            else if (GasDensity.Value <= 0m)
            {
                info.AddError(new CalcError(Velroren.AvocetVM.Resources.ResMgr.GetStringFormat("Calc.GravityCorrelation.BadGasDensity", "Flowing gas density <= 0")));
            }

            //
            // AirDensity
            //
            if (AirDensity == null)
            {
                info.AddWarning(new MissingInputCalcWarning(Velroren.AvocetVM.Resources.ResMgr.GetString("Calc.Generic.AirDensity", "air density")));
            }

            //
            // Temperature
            //
            if (Temp == null)
            {
                info.AddWarning(new MissingInputCalcWarning(Velroren.AvocetVM.Resources.ResMgr.GetString("Calc.Generic.Temperature", "temperature")));
            }
            else if (Temp.Value <= 0m)
            {
                info.AddError(new CalcError(Velroren.AvocetVM.Resources.ResMgr.GetStringFormat("Calc.GravityCorrelation.BadTemperature", "Flowing temperature <= 0")));
            }

            //
            // Pressure
            //
            if (Pressure == null)
            {
                info.AddWarning(new MissingInputCalcWarning(Velroren.AvocetVM.Resources.ResMgr.GetString("Calc.Generic.Pressure", "pressure")));
            }
            else if (Pressure.Value <= 0m)
            {
                info.AddError(new CalcError(Velroren.AvocetVM.Resources.ResMgr.GetStringFormat("Calc.GravityCorrelation.BadPressure", "Flowing pressure <= 0")));
            }
        }
        #endregion
        #endregion
        #region Properties
        #region Private
        /// <summary>
        /// Each private setter converts from the source unit to the calc's unit using the current
        /// AsOfDateInternal; the getter returns the stored value without converting back.
        /// </summary>
        private decimal? _gasDensity
        {
            get { return _gasDensityCore; }
            set { _gasDensityCore = UnitConverterCache.Convert(_gasDensityUom, _calc.DensityUom, AsOfDateInternal, value); }
        }
        #endregion
        #region Public
        /// <summary>
        /// The public setter shares the private converting path, so assigning here behaves like the
        /// matching SetValues argument.
        /// </summary>
        public decimal? GasDensity
        {
            get { return _gasDensity; }
            set { _gasDensity = value; }
        }

        private decimal? _airDensity
        {
            get { return _airDensityCore; }
            set { _airDensityCore = UnitConverterCache.Convert(_airDensityUom, _calc.DensityUom, AsOfDateInternal, value); }
        }

        public decimal? AirDensity
        {
            get { return _airDensity; }
            set { _airDensity = value; }
        }

        private decimal? _temp
        {
            get { return _tempCore; }
            set { _tempCore = UnitConverterCache.Convert(_tempUom, _calc.TempUom, AsOfDateInternal, value); }
        }

        public decimal? Temp
        {
            get { return _temp; }
            set { _temp = value; }
        }


        private decimal? _pressure
        {
            get { return _pressureCore; }
            set { _pressureCore = UnitConverterCache.Convert(_pressureUom, _calc.PressureUom, AsOfDateInternal, value); }
        }

        public decimal? Pressure
        {
            get { return _pressure; }
            set { _pressure = value; }
        }
        #endregion
        #endregion
    }
}
