/*
 * Holds the readings for one volume correction run and converts each one, as it is set, from the
 * units given at construction into the units of the owning APIVolumeCorrectionCalc. Every measured
 * value exists in three forms: the converted core value returned by the public property, an Orig
 * copy of what the caller passed, and a unit string. The SetValues overloads fill the observed,
 * alternate (flowing) and standard slots starting from either a standard density or an observed
 * density. Where the caller gives none, they supply the reference temperature and zero gauge
 * pressure. Validate reports missing readings as warnings, and its pressure check depends on the
 * calc's current method.
 */
using System;
using System.Text;

using Velroren.AvocetVM.Calculation.Core;
using Velroren.AvocetVM.Resources;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class APIVolumeCorrectionCalcInput : CalcInputBase
    {
        /// <summary>
        /// Must be set before any value property is assigned, since every setter reads its target
        /// unit strings from it; the constructor sets it first.
        /// </summary>
        APIVolumeCorrectionCalc _calc;

        /// <summary>
        /// Core fields hold values in the calc's units, Orig fields hold the raw values, and Uom
        /// fields name the units the raw values are in.
        /// </summary>
        decimal? _obsDensityCore;
        decimal? _obsDensityOrig;
        string _obsDensityUom;
        decimal? _altDensityCore;
        decimal? _altDensityOrig;
        string _altDensityUom;
        decimal? _densityCore;
        decimal? _densityOrig;
        string _densityUom;
        decimal? _obsTempCore;
        decimal? _obsTempOrig;
        string _obsTempUom;
        decimal? _altTempCore;
        decimal? _altTempOrig;
        string _altTempUom;
        decimal? _tempCore;
        decimal? _tempOrig;
        string _tempUom;
        decimal? _obsPressCore;
        decimal? _obsPressOrig;
        string _obsPressUom;
        decimal? _altPressCore;
        decimal? _altPressOrig;
        string _altPressUom;
        decimal? _pressureCore;
        decimal? _pressureOrig;
        string _pressureUom;
        /// <summary>
        /// The expansion factor has no Orig field, so only its converted value is kept.
        /// </summary>
        decimal? _expFactorCore;
        string _expFactorUom;
        /// <summary>
        /// Stored as given, with no unit conversion.
        /// </summary>
        decimal? _meterFactor;

        /// <summary>
        /// ClearValuesInternal does not touch this, so the product type survives a clear.
        /// </summary>
        private ProductTypes _prodType;

        public APIVolumeCorrectionCalcInput(APIVolumeCorrectionCalc calc, string densityUom, string tempUom, string pressUom, string expFactorUom, string volumeUom)
        {
            _Initialize(calc, densityUom, tempUom, pressUom, expFactorUom, volumeUom);
        }

        /// <summary>
        /// All observed, alternate and standard readings of one kind share a unit string. For
        /// example, a tempUom of degC applies to ObsTemp, AltTemp and Temp alike.
        /// </summary>
        private void _Initialize(APIVolumeCorrectionCalc calc, string densityUom, string tempUom, string pressUom,
                                string expFactorUom, string volumeUom)
        {
            _calc = calc;
            _obsDensityUom = densityUom;
            _obsTempUom = tempUom;
            _obsPressUom = pressUom;
            _altTempUom = tempUom;
            _altPressUom = pressUom;
            _altDensityUom = densityUom;
            _tempUom = tempUom;
            _pressureUom = pressUom;
            _densityUom = densityUom;
            _expFactorUom = expFactorUom;
        }

        /// <summary>
        /// API gravity input
        /// </summary>
        /// <param name="asOfDate">this is used for temperature and pressure conversion</param>
        /// <param name="flwTemp">flowing temperature</param>
        /// <param name="flwPressure">flowing pressure</param>
        /// <param name="stdDensity">standard density</param>
        public void SetValues(DateTime asOfDate, decimal? flwTemp, decimal? flwPressure, decimal? stdDensity)
        {
            // The product defaults to crude oil.
            SetValues(asOfDate, ProductTypes.CRUDE_OIL, flwTemp, flwPressure, stdDensity);
        }

        /// <summary>
        /// Standard-density form. The reference temperature and zero gauge pressure fill both the
        /// observed and the standard slots, stdDensity fills both ObsDensity and Density, and the
        /// flowing values go to the alternate slots. Because Density is set, Calculate uses it
        /// directly and skips the observed-density correction.
        /// </summary>
        public void SetValues(DateTime asOfDate, ProductTypes prodType, decimal? flwTemp, decimal? flwPressure, decimal? stdDensity)
        {
            int intImpRefT = 60; //refTemp reference Temperature
            int intMetRefT = 15;
            if (this._calc.UnitSystem == UnitSystem.Imperial)
            {
                // Reference values are first converted from degF and psig into this input's own
                // units, then converted again by the setters into the calc's units. With a tempUom
                // of degC, the 60 degF reference therefore reaches the setter already expressed in
                // degC.
                this.SetValues(asOfDate, prodType, null, UnitConverterCache.Convert("degF", _tempUom, (decimal)intImpRefT),
                            UnitConverterCache.Convert("psig", _pressureUom, (decimal)0), stdDensity, flwTemp, flwPressure, null,
                            UnitConverterCache.Convert("degF", _tempUom, (decimal)intImpRefT),
                            UnitConverterCache.Convert("psig", _pressureUom, (decimal)0), stdDensity, null);
            }
            else //Metric
            {
                // The metric reference is 15 degC and 0 kPa(g), handled by the same two-step
                // conversion.
                this.SetValues(asOfDate, prodType, null, UnitConverterCache.Convert("degC", _tempUom, (decimal)intMetRefT),
                            UnitConverterCache.Convert("kPa(g)", _pressureUom, (decimal)0), stdDensity, flwTemp, flwPressure, null,
                            UnitConverterCache.Convert("degC", _tempUom, (decimal)intMetRefT),
                            UnitConverterCache.Convert("kPa(g)", _pressureUom, (decimal)0), stdDensity, null);
            }  
        }

        /// <summary>
        /// Density measured as a specified temperature and density
        /// </summary>
        /// <param name="asOfDate">this is used for temperature and pressure conversion</param>
        /// <param name="obsTemp">observed temperature</param>
        /// <param name="obsPress">observed pressure</param>
        /// <param name="obsDensity">observed density</param>
        /// <param name="flwTemp">flowing temperature</param>
        /// <param name="flwPressure">flowing pressure</param>
        public void SetValues(DateTime asOfDate, decimal? obsTemp, decimal? obsPress, decimal? obsDensity, decimal? flwTemp, decimal? flwPressure)
        {
            // Same crude oil default as the standard-density overload.
            SetValues(asOfDate, ProductTypes.CRUDE_OIL, obsTemp, obsPress, obsDensity, flwTemp, flwPressure);
        }

        /// <summary>
        /// Observed-density form. The caller's observed readings and flowing values are kept, the
        /// reference temperature and zero gauge pressure fill the standard slots, and Density is
        /// left null. Calculate then corrects ObsDensity at ObsTemp to a reference density.
        /// </summary>
        public void SetValues(DateTime asOfDate, ProductTypes prodType, decimal? obsTemp, decimal? obsPress, decimal? obsDensity, decimal? flwTemp, decimal? flwPressure)
        {
            int intImpRefT = 60; //refTemp reference Temperature
            int intMetRefT = 15;
            if (this._calc.UnitSystem == UnitSystem.Imperial)
            {
                this.SetValues(asOfDate, prodType, null, obsTemp, obsPress, obsDensity, flwTemp, flwPressure, null,
                                UnitConverterCache.Convert("degF", _tempUom, (decimal)intImpRefT),
                                UnitConverterCache.Convert("psig", _pressureUom, (decimal)0), null, null);
            }
            else //Metric
            {
                this.SetValues(asOfDate, prodType, null, obsTemp, obsPress, obsDensity, flwTemp, flwPressure, null,
                            UnitConverterCache.Convert("degC", _tempUom, (decimal)intMetRefT),
                            UnitConverterCache.Convert("kPa(g)", _pressureUom, (decimal)0), null, null);
            }
        }

        /// <summary>
        /// Full form that the other overloads call. Each assignment goes through a private
        /// converting property, so raw values land in the Orig fields and converted ones in the
        /// Core fields.
        /// </summary>
        public void SetValues(DateTime asOfDate, ProductTypes prodType, decimal? expFactor,
            decimal? obsTemp, decimal? obsPress, decimal? obsDensity, decimal? altTemp, decimal? altPressure, decimal? altDensity, decimal? temperature,
            decimal? pressure, decimal? density, decimal? meterFactor)
        {
            // Assigned first because every setter below converts with this date. If it were
            // assigned later, those conversions would use the previous date.
            AsOfDateInternal = asOfDate;
            _prodType = prodType;
            _expFactor = expFactor;
            _obsTemp = obsTemp;
            _obsPress = obsPress;
            _obsDensity = obsDensity;
            _altTemp = altTemp;
            _altPress = altPressure;
            _altDensity = altDensity;
            _temp = temperature;
            _pressure = pressure;
            _density = density;
            _meterFactor = meterFactor;
        }

        /// <summary>
        /// Clears each reading by assigning null through the same converting properties. The
        /// product type and the unit strings from construction are kept.
        /// </summary>
        protected override void ClearValuesInternal()
        {
            _obsTemp = null;
            _obsPress = null;
            _obsDensity = null;
            _altTemp = null;
            _altPress = null;
            _altDensity = null;
            _temp = null;
            _pressure = null;
            _density = null;
            _meterFactor = null;
            _expFactor = null;
        }

        /// <summary>
        /// Only adds warnings, never errors. A flowing-temperature warning is raised whenever
        /// AltTemp is missing.
        /// </summary>
        public override void Validate(CalcResultInfo info)
        {
            /*Temperature and Density is required calculate volume correction factor*/

            if (this.AltTemp == null)
            {
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.Temperature", "flowing temperature")));
            }

            // Density is satisfied either by the standard density alone or by observed density and
            // observed temperature together. For example, ObsDensity without ObsTemp and without
            // Density triggers the warning.
            if (this.Density == null)
            {
                if (this.ObsDensity == null || this.ObsTemp == null)
                {
                    info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.StdDensityOrRefDensityAndTemp", "standard density or observed density and temperature")));
                }
            }

            // Pressure is checked only for the methods named here, so this check depends on
            // CalcMethod having been resolved before Validate runs.
            if (this._calc.CalcMethod == "API_2007" || this._calc.CalcMethod == "API_81")
            {
                if (this.AltPress == null)
                {
                    info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.Pressure", "flowing pressure")));
                }
            }
        }

        #region public propetires

        /// <summary>
        /// Each private property follows this pattern. The setter keeps the raw value as Orig and
        /// stores it converted, using AsOfDateInternal, from this input's unit into the calc's
        /// unit; the getter returns the converted value.
        /// </summary>
        private decimal? _obsDensity
        {
            get { return _obsDensityCore; }
            set
            {
                _obsDensityOrig = value;
                decimal? valDouble = UnitConverterCache.Convert(_obsDensityUom, _calc.DensityUom, AsOfDateInternal, value);
                _obsDensityCore = valDouble;
            }
        }

        /// <summary>
        /// Returns the value in the calc's density unit, not in ObsDensityUom; ObsDensityOrig gives
        /// the value as it was supplied.
        /// </summary>
        public decimal? ObsDensity
        {
            get { return _obsDensity; }
            set { _obsDensity = value; }
        }

        public decimal? ObsDensityOrig
        {
            get { return _obsDensityOrig; }
        }

        public string ObsDensityUom
        {
            get { return _obsDensityUom; }
        }

        private decimal? _altDensity
        {
            get { return _altDensityCore; }
            set
            {
                _altDensityOrig = value;
                decimal? valDouble = UnitConverterCache.Convert(_altDensityUom, _calc.DensityUom, AsOfDateInternal, value);
                // Same conversion as the observed density, into the calc's DensityUom.
                _altDensityCore = valDouble;
            }
        }

        /// <summary>
        /// Alternate density
        /// </summary>
        public decimal? AltDensity
        {
            get { return _altDensity; }
            set { _altDensity = value; }
        }

        private decimal? _density
        {
            get { return _densityCore; }
            set
            {
                _densityOrig = value;
                decimal? valDouble = UnitConverterCache.Convert(_densityUom, _calc.DensityUom, AsOfDateInternal, value);
                _densityCore = valDouble;
            }
        }

        /// <summary>
        /// Density (standard density)
        /// </summary>
        public decimal? Density
        {
            // A non-null Density makes Calculate skip the observed-density correction and use this
            // value directly as the reference density.
            get { return _density; }
            set { _density = value; }
        }

        public decimal? DensityOrig
        {
            get { return _densityOrig; }
        }

        public string DensityUom
        {
            // This is the input's own unit, not the calc's. The pressure step passes it on to the
            // pressure correction input.
            get { return _densityUom; }
        }

        private decimal? _obsTemp
        {
            get { return _obsTempCore; }
            set
            {
                _obsTempOrig = value;
                decimal? valDouble = UnitConverterCache.Convert(_obsTempUom, _calc.TempUom, AsOfDateInternal, value);
                _obsTempCore = valDouble;
            }
        }

        /// <summary>
        /// Observed Temperature
        /// </summary>
        public decimal? ObsTemp
        {
            // Used both to correct the observed density and as the flowing temperature when
            // AltTemp is null.
            get { return _obsTemp; }
            set { _obsTemp = value; }
        }

        public decimal? ObsTempOrig
        {
            get { return _obsTempOrig; }
        }

        public string ObsTempUom
        {
            get { return _obsTempUom; }
        }

        private decimal? _altTemp
        {
            get { return _altTempCore; }
            set
            {
                _altTempOrig = value;
                decimal? valDouble = UnitConverterCache.Convert(_altTempUom, _calc.TempUom, AsOfDateInternal, value);
                _altTempCore = valDouble;
            }
        }

        /// <summary>
        /// Alternative Temperature
        /// </summary>
        public decimal? AltTemp
        {
            // The flowing temperature. Calculate prefers it over ObsTemp.
            get { return _altTemp; }
            set { _altTemp = value; }
        }

        public decimal? AltTempOrig
        {
            get { return _altTempOrig; }
        }

        public string AltTempUom
        {
            get { return _altTempUom; }
        }

        private decimal? _temp
        {
            get { return _tempCore; }
            set
            {
                _tempOrig = value;
                decimal? valDouble = UnitConverterCache.Convert(_tempUom, _calc.TempUom, AsOfDateInternal, value);
                _tempCore = valDouble;
            }
        }

        /// <summary>
        /// Temperature (standard temperature)
        /// </summary>
        public decimal? Temp
        {
            // The standard temperature, which the pressure step passes to the pressure correction
            // together with AltTemp and AltPress.
            get { return _temp; }
            set { _temp = value; }
        }

        public decimal? TempOrig
        {
            get { return _tempOrig; }
        }

        public string TempUom
        {
            get { return _tempUom; }
        }

        private decimal? _obsPress
        {
            get { return _obsPressCore; }
            set
            {
                _obsPressOrig = value;
                decimal? valDouble = UnitConverterCache.Convert(_obsPressUom, _calc.PressureUom, AsOfDateInternal, value);
                _obsPressCore = valDouble;
            }
        }

        /// <summary>
        /// Observed Pressure 
        /// </summary>
        public decimal? ObsPress
        {
            get { return _obsPress; }
            set { _obsPress = value; }
        }

        public decimal? ObsPressOrig
        {
            get { return _obsPressOrig; }
        }

        public string ObsPressUom
        {
            get { return _obsPressUom; }
        }

        private decimal? _altPress
        {
            get { return _altPressCore; }
            set
            {
                _altPressOrig = value;
                // Converted into the calc's PressureUom. This is the flowing pressure handed to
                // the pressure correction, and Validate requires it for API_81 and API_2007.
                decimal? valDouble = UnitConverterCache.Convert(_altPressUom, _calc.PressureUom, AsOfDateInternal, value);
                _altPressCore = valDouble;
            }
        }

        /// <summary>
        /// Alternative Pressure
        /// </summary>
        public decimal? AltPress
        {
            get { return _altPress; }
            set { _altPress = value; }
        }

        public decimal? AltPressOrig
        {
            get { return _altPressOrig; }
        }

        public string AltPressUom
        {
            get { return _altPressUom; }
        }

        private decimal? _pressure
        {
            get { return _pressureCore; }
            set
            {
                _pressureOrig = value;
                decimal? valDouble = UnitConverterCache.Convert(_pressureUom, _calc.PressureUom, AsOfDateInternal, value);
                _pressureCore = valDouble;
            }
        }

        /// <summary>
        /// Pressure (standard pressure)
        /// </summary>
        public decimal? Pressure
        {
            // The standard pressure, which the shorter SetValues overloads set to zero gauge.
            get { return _pressure; }
            set { _pressure = value; }
        }

        public decimal? PressureOrig
        {
            get { return _pressureOrig; }
        }

        public string PressureUom
        {
            get { return _pressureUom; }
        }

        private decimal? _expFactor
        {
            get { return _expFactorCore; }
            set
            {
                // The target is the calc's ExpFactorUom, either 1/degF or 1/degC.
                decimal? valDouble = UnitConverterCache.Convert(_expFactorUom, _calc.ExpFactorUom, AsOfDateInternal, value);
                _expFactorCore = valDouble;
            }
        }

        public decimal? ExpansionFactor
        {
            get { return _expFactor; }
            set { _expFactor = value; }
        }

        public decimal? MeterFactor
        {
            // Every shorter SetValues overload passes null here; only the full overload or this
            // setter supplies a value.
            get { return _meterFactor; }
            set { _meterFactor = value; }
        }

        public ProductTypes ProductType
        {
            // Set by every SetValues overload, with the shorter ones defaulting to crude oil.
            get { return _prodType; }
            set { _prodType = value; }
        }
        #endregion
    }
}
