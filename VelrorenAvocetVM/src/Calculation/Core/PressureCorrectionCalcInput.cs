/*
 * Holds the inputs for the pressure correction calculator and converts each value on assignment.
 * The conversion goes from the source unit given to the constructor into the unit the calculator
 * reports for its unit system. Callers load a row with SetValues, and the calculator then calls
 * Validate. Validate writes warnings for missing values, errors outside the hard limits and info
 * entries outside the recommended limits. Stored values exist only in calculator units, and
 * conversions depend on AsOfDateInternal, so the date has to be set before the values.
 */
using System;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Data.ColRef;
using System.Data;
using Velroren.AvocetVM.Resources;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class PressureCorrectionCalcInput : CalcInputBase
    {
        #region Member Variables
        /// <summary>
        /// The calculator is read on every assignment and validation for its unit strings and
        /// UnitSpec, so it needs a unit system before any value is set or those reads throw.
        /// </summary>
        ISO9770PressureCompressibilityFactorCalc _calc;
        decimal? _altTempCore;
        string _altTempUom;
        decimal? _obsTempCore;
        string _obsTempUom;
        decimal? _altPressCore;
        string _altPressUom;
        decimal? _eqPressCore;
        string _eqPressUom;
        decimal? _densityCore;
        string _densityUom;
        #endregion

        #region Constructors
        /// <summary>
        /// Observed and flowing temperature share one source unit, while the two pressures keep
        /// separate ones even when callers pass the same string.
        /// </summary>
        public PressureCorrectionCalcInput(ISO9770PressureCompressibilityFactorCalc calc, string tempUom, string altPressUom, string eqPressUom, string densityUom)
        {
            _calc = calc;

            _altTempUom = tempUom;
            _obsTempUom = tempUom;
            _altPressUom = altPressUom;
            _eqPressUom = eqPressUom;
            _densityUom = densityUom;
        }
        #endregion

        #region Methods
        public void SetValues(DateTime asOfDate, decimal? obsTemp, decimal? flwTemp, decimal? flwPress, decimal? eqPress, decimal? density)
        {
            // The date is assigned first because every setter below passes AsOfDateInternal to
            // UnitConverterCache.Convert.
            AsOfDateInternal = asOfDate;
            _obsTemp = obsTemp;
            _altTemp = flwTemp;
            _altPress = flwPress;
            _eqPress = eqPress;
            _density = density;
        }
        #endregion

        #region CalInputBase implementation
        /// <summary>
        /// Goes through the converting setters, so clearing also calls the converter, with a null
        /// value.
        /// </summary>
        protected override void ClearValuesInternal()
        {
            _altTemp = null;
            _obsTemp = null;
            _altPress = null;
            _eqPress = null;
            _density = null;
        }

        /// <summary>
        /// The literal limits are compared with values already converted into calculator units. One
        /// value can add both an error and an info: a US pressure of 900 is inside 0..1490 but
        /// above 710, so it adds only an info, while 1500 adds both.
        /// </summary>
        public override void Validate(CalcResultInfo info)
        {
            // SI hard and recommended pressure limits; the US limits are written inline.
            int maxPressMetric = 10300;
            int reccmdPressMetric = 4902;

            if (AltPress == null)
            {
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.Pressure", "pressure")));
            }
            else if(_calc.UnitSpec == UnitS.US)
            {
                if (AltPress < 0 || AltPress > 1490)
                { info.AddError(new CalcError(ResMgr.GetString("Calc.ISO9770.PressureOutOfRangeUS", "Pressure out of pressure correction range 0 - 1490 psia"))); }

                if (AltPress < 0 || AltPress > 710)
                { info.AddInfo(new CalcInfo(ResMgr.GetString("Calc.ISO9770.PressureInfoUS", "Pressure out of recommended pressure correction range 0 - 710 psia"))); }
            }
            else
            {
                if (AltPress < 0 || AltPress > maxPressMetric)
                { info.AddError(new CalcError(ResMgr.GetString("Calc.ISO9770.PressureOutOfRangeSI", "Pressure out of pressure correction range 0 - 10300 kPa"))); }

                if (AltPress < 0 || AltPress > reccmdPressMetric)
                { info.AddInfo(new CalcInfo(ResMgr.GetString("Calc.ISO9770.PressureInfoSI", "Pressure out of recommended pressure correction range 0 - 4902 kPa"))); }
            }

            // The warning needs both temperatures to be null, matching the AltTemp ?? ObsTemp
            // choice in the calculator.
            if (AltTemp == null && ObsTemp == null)
            {
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.Temperature", "temperature")));
            }
            else if (_calc.UnitSpec == UnitS.US)
            {
                if (AltTemp < -20 || AltTemp > 200)
                { info.AddError(new CalcError(ResMgr.GetString("Calc.ISO9770.TemperatureOutOfRangeUS", "Temperature out of pressure correction range -20 - 200 F"))); }

                if (AltTemp < 0 || AltTemp > 200)
                { info.AddInfo(new CalcInfo(ResMgr.GetString("Calc.ISO9770.TemperatureInfoUS", "Temperature out of recommended pressure correction range 32 - 200 F"))); }

            }
            else
            {
                if (AltTemp < -30 || AltTemp > 90)
                { info.AddError(new CalcError(ResMgr.GetString("Calc.ISO9770.TemperatureOutOfRangeSI", "Temperature out of pressure correction range -30 - 90 C"))); }

                if (AltTemp < 0 || AltTemp > 90)
                { info.AddInfo(new CalcInfo(ResMgr.GetString("Calc.ISO9770.TemperatureInfoUS", "Temperature out of recommended pressure correction range 0 - 90 C"))); }
            }

            // Equilibrium pressure gets only a presence check and no range check.
            if (EquilibriumPress == null)
            {
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.EquilibriumPressure", "equlibrium pressure")));
            }

            if (Density == null)
            {
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.Density", "density")));
            }
            else if (_calc.UnitSpec == UnitS.US)
            {
                // Example: 15 API is inside 0..90 but outside 20..76, so it adds an info only,
                // while -1 adds both an error and an info.
                if (Density < 0 || Density > 90)
                { info.AddError(new CalcError(ResMgr.GetString("Calc.ISO9770.DensityOutOfRangeUS", "Density out of pressure correction range 0 - 90 API"))); }

                if (Density < 20 || Density > 76)
                { info.AddInfo(new CalcInfo(ResMgr.GetString("Calc.ISO9770.DensityInfoUS", "Density out of recommended pressure correction range 20 - 76 API"))); }
                
            }
            else
            {
                if (Density < 638 || Density > 1074)
                { info.AddError(new CalcError(ResMgr.GetString("Calc.ISO9770.DensityOutOfRangeSI", "Density out of pressure correction range 638 - 1074 kg/m3"))); }

                if (Density < 681 || Density > 934)
                { info.AddInfo(new CalcInfo(ResMgr.GetString("Calc.ISO9770.DensityInfoSI", "Density out of recommended pressure correction range 681 - 934 kg/m3"))); }
            }
        }
        #endregion

        #region Internal Properties
        private decimal? _altTemp
        {
            get
            {
                return _altTempCore;
            }
            set
            {
                // The target unit is read from the calculator at assignment time, so changing the
                // calculator's UnitSpec later does not reconvert values already stored.
                decimal? convertedVal = UnitConverterCache.Convert(_altTempUom, _calc.TempUom, AsOfDateInternal, value);
                _altTempCore = convertedVal;
            }
        }

        private decimal? _obsTemp
        {
            get
            {
                return _obsTempCore;
            }
            set
            {
                decimal? convertedVal = UnitConverterCache.Convert(_obsTempUom, _calc.TempUom, AsOfDateInternal, value);
                _obsTempCore = convertedVal;
            }
        }

        private decimal? _altPress
        {
            get
            {
                return _altPressCore;
            }
            set
            {
                decimal? convertedVal = UnitConverterCache.Convert(_altPressUom, _calc.PressUom, AsOfDateInternal, value);
                _altPressCore = convertedVal;
            }
        }

        private decimal? _eqPress
        {
            get
            {
                return _eqPressCore;
            }
            set
            {
                // EquilibriumPressUom indexes the same list as PressUom, so both pressures end up
                // in one unit.
                decimal? convertedVal = UnitConverterCache.Convert(_eqPressUom, _calc.EquilibriumPressUom, AsOfDateInternal, value);
                _eqPressCore = convertedVal;
            }
        }

        private decimal? _density
        {
            get
            {
                return _densityCore;
            }
            set
            {
                decimal? convertedVal = UnitConverterCache.Convert(_densityUom, _calc.DensityUom, AsOfDateInternal, value);
                _densityCore = convertedVal;
            }
        }
        #endregion

        /// <summary>
        /// The public getters return calculator units while the setters expect source units. A
        /// value read and written back is converted a second time whenever the two units differ.
        /// </summary>
        public decimal? AltTemp
        {
            get { return _altTemp; }
            set { _altTemp = value; }
        }
        public decimal? ObsTemp
        {
            get { return _obsTemp; }
            set { _obsTemp = value; }
        }
        public decimal? AltPress
        {
            get { return _altPress; }
            set { _altPress = value; }
        }
        public decimal? EquilibriumPress
        {
            get { return _eqPress; }
            set { _eqPress = value; }
        }        
        public decimal? Density
        {
            get { return _density; }
            set { _density = value; }
        }
    }
}
