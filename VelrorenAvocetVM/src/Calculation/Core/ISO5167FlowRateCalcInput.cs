/*
 * Collects the inputs for an orifice-plate flow-rate calculation run by ISO5167FlowRateCalc. Each
 * numeric value is converted when assigned, from the unit the caller gave the constructor into the
 * unit the calc object reports for that quantity, as of AsOfDateInternal. SetValues stamps the
 * date first, then passes every value through the public properties into private converting
 * properties, which store the result in the matching Core field. Getters return those converted
 * values, and some substitute fixed defaults when nothing is stored. Validate then checks the
 * converted values and records warnings, errors and informational notes in a CalcResultInfo.
 */
using System;
using Velroren.AvocetVM.Resources;

namespace Velroren.AvocetVM.Calculation.Core
{ 
    public class ISO5167FlowRateCalcInput : CalcInputBase
    {
        /// <summary>
        /// Diameter limits used by Validate, compared against values already converted into
        /// _calc.LengthUom; the messages call them metres. A pipe must lie strictly between 0.025
        /// and 1.0, and an informational note is added at or below 0.05. A plate must lie strictly
        /// between 0 and 1.0, with a note at or below 0.0125.
        /// </summary>
        private const decimal m_MIN_LINE_SIZE = 0.025m;
        private const decimal m_MIN_LINE_SIZE_WARN = 0.05m;
        private const decimal m_MAX_LINE_SIZE = 1.0m;
        private const decimal m_MIN_ORIFICE_SIZE = 0.0m;
        private const decimal m_MIN_ORIFICE_SIZE_WARN = 0.0125m;

        private ISO5167FlowRateCalc _calc;

        /// <summary>
        /// Each Core field holds a value already in the calc object's unit. The paired Uom field
        /// names the caller's unit, which is the source side of the conversion.
        /// </summary>
        private Nullable<Decimal> _referenceTempCore;
        private string _referenceTempUom;
        private Nullable<Decimal> _diffPressCore;
        private string _diffPressUom;
        private Nullable<Decimal> _flowingPressCore;
        private string _flowingPressUom;
        private Nullable<Decimal> _flowingTempCore;
        private string _flowingTempUom;
        private Nullable<Decimal> _flowingDensityCore;
        private string _flowingDensityUom;
        private Nullable<Decimal> _viscosityCore;
        private string _viscosityUom;
        private Nullable<Decimal> _isentropicExponentCore;
        private string _isentropicExponentUom;
        private Nullable<Decimal> _plateDiameterCore;
        private string _plateDiameterUom;
        private Nullable<Decimal> _pipeDiameterCore;
        private string _pipeDiameterUom;
        private Nullable<Decimal> _pipeCoefficientOfThermalExpansionCore;
        private string _pipeCoefficientOfThermalExpansionUom;
        private Nullable<Decimal> _plateCoefficientOfThermalExpansionCore;
        private string _plateCoefficientOfThermalExpansionUom;
        private Nullable<Decimal> _pipeMeasurementTempCore;
        private string _pipeMeasurementTempUom;
        private Nullable<Decimal> _plateMeasurementTempCore;
        private string _plateMeasurementTempUom;
        /// <summary>
        /// Material, tap and fluid strings are stored as given, with no unit conversion.
        /// </summary>
        private string _plateMaterial;
        public string _pipeMaterial;
        public string _tapType;
        public string _tapLocation;
        /// <summary>
        /// Tolerance is stored as given, with no conversion.
        /// </summary>
        private Nullable<Decimal> _tolerance;
        private string _fluidType;

        /// <summary>
        /// Fallback values returned by getters when the stored value is null. They are returned as
        /// they stand and are not converted.
        /// </summary>
        protected readonly decimal _defaultTolerance = 0.0000000010m;
        protected readonly decimal _defaultViscosity = 0.000010268m;
        protected readonly decimal _defaultIsentropicExponent = 1.276m;
        protected readonly decimal _defaultTemperature = 293.15m;
        protected readonly string _defaultTapType = "FLANGE";
        protected readonly string _defaultTapLocation = "UP";

        /// <summary>
        /// calc must not be null, because every converting setter reads a unit property from it.
        /// Each Uom argument names the unit in which that quantity will be supplied to SetValues.
        /// </summary>
        public ISO5167FlowRateCalcInput(ISO5167FlowRateCalc calc, string referenceTempUom, string flowingTempUom,
            string flowingPressureUom, string diffPressureUom, string flowingDensityUom,
            string plateDiameterUom, string plateMeasurementTempUom,
            string plateCoefficientOfThermalExpansionUom, string pipeDiameterUom,
            string pipeMeasurementTempUom, string pipeCoefficientOfThermalExpansionUom,
            string viscosityUom)
        {
            _Initialize(calc, referenceTempUom, flowingTempUom, flowingPressureUom, diffPressureUom, flowingDensityUom,
                plateDiameterUom, plateMeasurementTempUom, plateCoefficientOfThermalExpansionUom, pipeDiameterUom,
                pipeMeasurementTempUom, pipeCoefficientOfThermalExpansionUom, viscosityUom);
        }

        private void _Initialize(ISO5167FlowRateCalc calc, string referenceTempUom, string flowingTempUom,
            string flowingPressUom, string diffPressUom, string flowingDensityUom,
            string plateDiameterUom, string plateMeasurementTempUom, string plateCoefficientOfThermalExpansionUom,
            string pipeDiameterUom, string pipeMeasurementTempUom, string pipeCoefficientOfThermalExpansionUom,
            string viscosityUom)

        {
            _calc = calc;
            _referenceTempUom = referenceTempUom;
            _flowingTempUom = flowingTempUom;
            _flowingPressUom = flowingPressUom;
            _diffPressUom = diffPressUom;
            _flowingDensityUom = flowingDensityUom;

            _plateDiameterUom = plateDiameterUom;
            _plateMeasurementTempUom = plateMeasurementTempUom;
            _plateCoefficientOfThermalExpansionUom = plateCoefficientOfThermalExpansionUom;

            _pipeDiameterUom = pipeDiameterUom;
            _pipeMeasurementTempUom = pipeMeasurementTempUom;
            _pipeCoefficientOfThermalExpansionUom = pipeCoefficientOfThermalExpansionUom;

            _viscosityUom = viscosityUom;
            // The isentropic exponent has no caller unit, so it is fixed to Euc and later
            // converted from Euc to Euc.
            _isentropicExponentUom = "Euc";
        }

        /// <summary>
        /// Shorter overload for callers that have no reference temperature, viscosity, isentropic
        /// exponent, fluid type or tolerance.
        /// </summary>
        public void SetValues(DateTime asOfDate, Nullable<decimal> flowingTemp, Nullable<decimal> flowingPressure,
            Nullable<decimal> diffPressure, Nullable<decimal> flowingDensity,
            string plateMaterial, Nullable<decimal> plateDiameter, Nullable<decimal> plateMeasurementTemp,
            Nullable<decimal> plateThermalExpansionFactor, string pipeMaterial,
            Nullable<decimal> pipeDiameter, Nullable<decimal> pipeMeasurementTemp,
            Nullable<decimal> pipeThermalExpansionFactor, string tapType, string tapLocation)
        {
            // Null is passed for the five extra values. Tolerance and fluid type are stored
            // unconverted, so their getters then return 1E-9 and GAS.
            SetValues(asOfDate, null, flowingTemp, flowingPressure, diffPressure, flowingDensity,
                plateMaterial, plateDiameter, plateMeasurementTemp, plateThermalExpansionFactor,
                pipeMaterial, pipeDiameter, pipeMeasurementTemp, pipeThermalExpansionFactor,
                tapType, tapLocation, null, null, null, null);
        }

        public void SetValues(DateTime asOfDate, Nullable<decimal> referenceTemp, Nullable<decimal> flowingTemp,
            Nullable<decimal> flowingPressure, Nullable<decimal> diffPressure,
            Nullable<decimal> flowingDensity, string plateMaterial,
            Nullable<decimal> plateDiameter, Nullable<decimal> plateMeasurementTemp,
            Nullable<decimal> plateThermalExpansionFactor, string pipeMaterial,
            Nullable<decimal> pipeDiameter, Nullable<decimal> pipeMeasurementTemp,
            Nullable<decimal> pipeThermalExpansionFactor, string tapType, string tapLocation,
            Nullable<decimal> viscosity, Nullable<decimal> isentropicExponent, string fluidType, Nullable<decimal> tolerance)
        {
            // Must come first, because every converting setter passes AsOfDateInternal to
            // UnitConverterCache.Convert. Setting the date after the values would convert them
            // with whatever date was stored before.
            AsOfDateInternal = asOfDate;

            // Each assignment goes through a public property into its private converting setter.
            // Once the date is set, the order of these assignments does not affect the result.
            ReferenceTemp = referenceTemp;

            FlowingTemp = flowingTemp;

            FlowingPress = flowingPressure;

            DiffPress = diffPressure;

            FlowingDensity = flowingDensity;

            PlateMaterial = plateMaterial;

            PlateDiameter = plateDiameter;

            PlateMeasurementTemperature = plateMeasurementTemp;

            PlateCoefficientOfThermalExpansion = plateThermalExpansionFactor;

            PipeMaterial = pipeMaterial;

            PipeDiameter = pipeDiameter;

            PipeMeasurementTemperature = pipeMeasurementTemp;

            PipeCoefficientOfThermalExpansion = pipeThermalExpansionFactor;

            TapType = tapType;

            TapLocation = tapLocation;

            Viscosity = viscosity;

            IsentropicExponent = isentropicExponent;

            Tolerance = tolerance;
            // Written to the field directly, which has the same effect as the FluidType setter,
            // since that setter also stores the value unchanged.
            _fluidType = fluidType;
        }

        //used to reset the value to null when when the AsOfDate for unit conversion changes
        protected override void ClearValuesInternal()
        {
            // The numeric entries go through the private converting setters, so each one passes
            // null to UnitConverterCache.Convert. The string entries become null, after which
            // TapType, TapLocation and FluidType return their defaults.
            _referenceTemp = null;
            _flowingTemp = null;
            _flowingPress = null;
            _diffPress = null;
            _flowingDensity = null;
            _plateMaterial = null;
            _plateDiameter = null;
            _plateMeasurementTemperature = null;
            _plateCoefficientOfThermalExpansion = null;
            _pipeMaterial = null;
            _pipeDiameter = null;
            _pipeMeasurementTemperature = null;
            _pipeCoefficientOfThermalExpansion = null;
            _tapType = null;
            _tapLocation = null;
            _viscosity = null;
            _isentropicExponent = null;
            _tolerance = null;
            _fluidType = null;
        }

        /// <summary>
        /// Checks every rule and never stops at the first failure, so one call can record several
        /// messages. Missing measured readings are warnings, missing or invalid configuration is an
        /// error, and small diameters only add informational notes.
        /// </summary>
        public override void Validate(CalcResultInfo info)
        {
            // Absent readings such as temperature, pressure and density only warn. They do not
            // block the result on their own.
            if (FlowingTemp == null)
            {
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.FlowingTemp", "flowing temperature")));
            }

            if (FlowingPress == null)
            {
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.FlowingPress", "flowing pressure")));
            }

            if (DiffPress == null)
            {
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.DiffPress", "differential pressure")));
            }

            if (FlowingDensity == null)
            {
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.FlowingDensity", "flowing density")));
            }

            // A missing plate coefficient is accepted only when a plate material is given and
            // _calc recognises it. Either one satisfies this rule.
            if (PlateCoefficientOfThermalExpansion == null)
            {
                // check if the user wants to use a known material
                if (PlateMaterial == null || !_calc.IsKnownThermalExpansion(PlateMaterial))
                {
                    info.AddError(new CalcError(ResMgr.GetString("Calc.ISO5167.PlateMaterialOrExpansion",
                        "Configuration error, Plate material or plate thermal expansion factor must be defined for method ISO5167")));
                }
            }

            if (PlateDiameter == null)
            {
                info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.ISO5167.PlateDiameterNotDefined",
                    "Configuration error, Plate diameter must be defined for mass method ISO5167")));
            }

            // Same rule as for the plate: either a pipe coefficient or a material recognised by
            // _calc.
            if (PipeCoefficientOfThermalExpansion == null)
            {
                // check if the user wants to use a known material
                if (PipeMaterial == null || !_calc.IsKnownThermalExpansion(PipeMaterial))
                {
                    info.AddError(new CalcError(ResMgr.GetString("Calc.ISO5167.PipeMaterialOrExpansion",
                        "Configuration error, Pipe material or pipe thermal expansion factor must be defined for method ISO5167")));
                }
            }

            if (PipeDiameter == null)
            {
                info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.ISO5167.PipeDiameterNotDefined",
                    "Configuration error, Pipe diameter must be defined for mass method ISO5167")));
            }

            // The TapType getter turns null into FLANGE, so an unset tap type passes. The string
            // comparison is ordinal and case-sensitive, so "flange" in lower case is rejected.
            // TapLocation is not checked.
            if (TapType != "FLANGE" && TapType != "PIPE" && TapType != "CORNER" && TapType != "DANDDOVER2")
            {
                info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.ISO5167.InvalidTapType",
                    "Configuration error, tap type '{0}' is not supported by ISO5167.", TapType)));
            }

            // With a null DiffPress the lifted comparison is false, so a missing value gets only
            // the warning above. Zero passes.
            if (DiffPress < 0.0m)
            {
                info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.ISO5167.DiffPressBelowZero",
                    "Differential pressure was < 0")));
            }

            // Unlike differential pressure, zero density is rejected. Null again yields false
            // here.
            if (FlowingDensity <= 0.0m)
            {
                info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.ISO5167.FlowDensityBelowZero",
                    "Flowing density was <= 0")));
            }

            // Uses the converted plate diameter. For example, 0.5 passes, while 0 and 1.0 both
            // fail because the bounds are exclusive. Null skips all diameter checks, since every
            // lifted comparison is false.
            if (_plateDiameter <= m_MIN_ORIFICE_SIZE || _plateDiameter >= m_MAX_LINE_SIZE)
            {
                info.AddError(
                    new CalcError(ResMgr.GetStringFormat("Calc.ISO5167.OrificeDiamOutOfRange",
                        "Orifice diameter out of range [{0} -> {1}m]", m_MIN_ORIFICE_SIZE,
                        m_MAX_LINE_SIZE)));
            }

            // For example, a 0.02 pipe fails here, and also gets the note below because it is at
            // or below 0.05.
            if (_pipeDiameter <= m_MIN_LINE_SIZE || _pipeDiameter >= m_MAX_LINE_SIZE)
            {
                info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.ISO5167.PipeDiamOutOfRange",
                    "Pipe diameter out of range [{0} -> {1}m]",
                    m_MIN_LINE_SIZE, m_MAX_LINE_SIZE)));
            }

            // Informational only, so calculation goes on. A 0.01 plate passes the range check and
            // lands here. A negative plate gets both the error above and this note.
            if (_plateDiameter <= m_MIN_ORIFICE_SIZE_WARN)
            {
                info.AddInfo(new CalcInfo(ResMgr.GetStringFormat("Calc.AGA3.SIOrificeDiamOutOfRange",
                    "Orifice Diameter is " + _plateDiameter + ". It should be greater than " +
                    m_MIN_ORIFICE_SIZE_WARN + ". Calculation will be performed with potentially less accurate results.")));
            }

            // A 0.03 pipe passes the range check (above 0.025) but is at or below 0.05, so only
            // this note is added.
            if (_pipeDiameter <= m_MIN_LINE_SIZE_WARN)
            {
                info.AddInfo(new CalcInfo(ResMgr.GetStringFormat("Calc.AGA3.SIOrificeDiamOutOfRange",
                    "Pipe Diameter is " + _pipeDiameter + ". It should be greater than " +
                    m_MIN_LINE_SIZE_WARN + ". Calculation will be performed with potentially less accurate results.")));
            }
        }

        public string PlateMaterial
        {
            get { return _plateMaterial; }
            set { _plateMaterial = value; }
        }

        public string PipeMaterial
        {
            get { return _pipeMaterial; }
            set { _pipeMaterial = value; }
        }

        /// <summary>
        /// The default is applied on read. The field stays null, and ClearValuesInternal can reset
        /// it to null again.
        /// </summary>
        public string TapType
        {
            get { return _tapType == null ? _defaultTapType : _tapType; }
            set { _tapType = value; }
        }

        public string TapLocation
        {
            get { return _tapLocation == null ? _defaultTapLocation : _tapLocation; }
            set { _tapLocation = value; }
        }

        /// <summary>
        /// The default is applied on read only. Any supplied value is used exactly as given.
        /// </summary>
        public Nullable<decimal> Tolerance
        {
            get { return _tolerance == null ? _defaultTolerance : _tolerance; }
            set { _tolerance = value; }
        }

        /// <summary>
        /// Pattern shared by the converting pairs below. The setter converts from the caller's unit
        /// to the calc object's unit at AsOfDateInternal and stores the result in the Core field.
        /// The getter returns the Core field, here substituting 293.15 when it is null.
        /// </summary>
        private Nullable<decimal> _referenceTemp
        {
            get { return _referenceTempCore == null ? _defaultTemperature : _referenceTempCore; }
            set
            {
                _referenceTempCore = UnitConverterCache.Convert(_referenceTempUom, _calc.TemperatureUom, AsOfDateInternal,
                    value);
            }
        }

        public Nullable<decimal> ReferenceTemp
        {
            get { return _referenceTemp; }
            set { _referenceTemp = value; }
        }

        /// <summary>
        /// No default, so a null pressure stays null and Validate can report it as missing.
        /// </summary>
        private Nullable<decimal> _diffPress
        {
            get { return _diffPressCore; }
            set
            {
                _diffPressCore = UnitConverterCache.Convert(_diffPressUom, _calc.PressureUom, AsOfDateInternal, value);
            }
        }

        public Nullable<decimal> DiffPress
        {
            get { return _diffPress; }
            set { _diffPress = value; }
        }

        private Nullable<decimal> _flowingPress
        {
            get { return _flowingPressCore; }
            set
            {
                _flowingPressCore = UnitConverterCache.Convert(_flowingPressUom, _calc.PressureUom, AsOfDateInternal,
                    value);
            }
        }

        public Nullable<decimal> FlowingPress
        {
            get { return _flowingPress; }
            set { _flowingPress = value; }
        }

        private Nullable<decimal> _flowingTemp
        {
            get { return _flowingTempCore; }
            set
            {
                _flowingTempCore = UnitConverterCache.Convert(_flowingTempUom, _calc.TemperatureUom, AsOfDateInternal,
                    value);
            }
        }

        public Nullable<decimal> FlowingTemp
        {
            get { return _flowingTemp; }
            set { _flowingTemp = value; }
        }

        private Nullable<decimal> _flowingDensity
        {
            get { return _flowingDensityCore; }
            set
            {
                _flowingDensityCore = UnitConverterCache.Convert(_flowingDensityUom, _calc.DensityUom, AsOfDateInternal,
                    value);
            }
        }

        public Nullable<decimal> FlowingDensity
        {
            get { return _flowingDensity; }
            set { _flowingDensity = value; }
        }

        /// <summary>
        /// Falls back to the default viscosity when nothing is stored. The wrapper leaves viscosity
        /// null whenever there is no analysis row.
        /// </summary>
        private Nullable<decimal> _viscosity
        {
            get { return _viscosityCore == null ? _defaultViscosity : _viscosityCore; }
            set
            {
                _viscosityCore = UnitConverterCache.Convert(_viscosityUom, _calc.ViscosityUom, AsOfDateInternal, value);
            }
        }

        public Nullable<decimal> Viscosity
        {
            get { return _viscosity; }
            set { _viscosity = value; }
        }

        /// <summary>
        /// Converted from Euc to Euc. Falls back to 1.276 when nothing is stored.
        /// </summary>
        private Nullable<decimal> _isentropicExponent
        {
            get { return _isentropicExponentCore == null ? _defaultIsentropicExponent : _isentropicExponentCore; }
            set
            {
                _isentropicExponentCore = UnitConverterCache.Convert(_isentropicExponentUom, "Euc", AsOfDateInternal,
                    value);
            }
        }

        public Nullable<decimal> IsentropicExponent
        {
            get { return _isentropicExponent; }
            set { _isentropicExponent = value; }
        }

        /// <summary>
        /// Stored in _calc.LengthUom, which is the unit the range constants in Validate are
        /// compared in.
        /// </summary>
        private Nullable<decimal> _plateDiameter
        {
            get { return _plateDiameterCore; }
            set
            {
                _plateDiameterCore = UnitConverterCache.Convert(_plateDiameterUom, _calc.LengthUom, AsOfDateInternal,
                    value);
            }
        }

        public Nullable<decimal> PlateDiameter
        {
            get { return _plateDiameter; }
            set { _plateDiameter = value; }
        }

        private Nullable<decimal> _pipeDiameter
        {
            get { return _pipeDiameterCore; }
            set
            {
                _pipeDiameterCore = UnitConverterCache.Convert(_pipeDiameterUom, _calc.LengthUom, AsOfDateInternal,
                    value);
            }
        }

        public Nullable<decimal> PipeDiameter
        {
            get { return _pipeDiameter; }
            set { _pipeDiameter = value; }
        }

        /// <summary>
        /// No default here. Validate accepts a null coefficient only when the pipe material is
        /// recognised by _calc.
        /// </summary>
        private Nullable<decimal> _pipeCoefficientOfThermalExpansion
        {
            get { return _pipeCoefficientOfThermalExpansionCore; }
            set
            {
                _pipeCoefficientOfThermalExpansionCore = UnitConverterCache.Convert(_pipeCoefficientOfThermalExpansionUom,
                    _calc.ThermalExpansionUom, AsOfDateInternal, value);
            }
        }

        public Nullable<decimal> PipeCoefficientOfThermalExpansion
        {
            get { return _pipeCoefficientOfThermalExpansion; }
            set { _pipeCoefficientOfThermalExpansion = value; }
        }

        private Nullable<decimal> _plateCoefficientOfThermalExpansion
        {
            get { return _plateCoefficientOfThermalExpansionCore; }
            set
            {
                _plateCoefficientOfThermalExpansionCore = UnitConverterCache.Convert(
                    _plateCoefficientOfThermalExpansionUom, _calc.ThermalExpansionUom, AsOfDateInternal, value);
            }
        }

        public Nullable<decimal> PlateCoefficientOfThermalExpansion
        {
            get { return _plateCoefficientOfThermalExpansion; }
            set { _plateCoefficientOfThermalExpansion = value; }
        }

        /// <summary>
        /// Pipe and plate measurement temperatures share the same 293.15 fallback as the reference
        /// temperature.
        /// </summary>
        private Nullable<decimal> _pipeMeasurementTemperature
        {
            get { return _pipeMeasurementTempCore == null ? _defaultTemperature : _pipeMeasurementTempCore; }
            set
            {
                _pipeMeasurementTempCore = UnitConverterCache.Convert(_pipeMeasurementTempUom, _calc.TemperatureUom,
                    AsOfDateInternal, value);
            }
        }

        public Nullable<decimal> PipeMeasurementTemperature
        {
            get { return _pipeMeasurementTemperature; }
            set { _pipeMeasurementTemperature = value; }
        }

        private Nullable<decimal> _plateMeasurementTemperature
        {
            get { return _plateMeasurementTempCore == null ? _defaultTemperature : _plateMeasurementTempCore; }
            set
            {
                _plateMeasurementTempCore = UnitConverterCache.Convert(_plateMeasurementTempUom, _calc.TemperatureUom,
                    AsOfDateInternal, value);
            }
        }

        public Nullable<decimal> PlateMeasurementTemperature
        {
            get { return _plateMeasurementTemperature; }
            set { _plateMeasurementTemperature = value; }
        }

        /// <summary>
        /// Defaults to GAS when unset. This property is not checked by Validate.
        /// </summary>
        public string FluidType
        {
            get { return _fluidType == null ? "GAS" : _fluidType; }
            set { _fluidType = value; }
        }
    }
}
