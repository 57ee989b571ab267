/*
 * Collects the inputs for an AGA3Calc and normalises each numeric one as it is assigned. Every
 * value passes from its public property through a private property. That setter converts it from
 * the unit given at construction to the unit the calc asks for, may round it according to the
 * calc's unit system, and stores the result in a field ending in Core. Because those setters read
 * _calc and AsOfDateInternal, the calc must be attached first and the as-of date set before any
 * value is assigned. Validate then reads the stored, converted values and records errors and
 * missing-input warnings on a CalcResultInfo.
 */
using System;
using Velroren.AvocetVM.Resources;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class AGA3CalcInput : CalcInputBase
    {
        /// <summary>
        /// Supplies the target units, the unit system and the DoRounding flag. It is read on every
        /// numeric assignment, so it must be non-null before any value is set.
        /// </summary>
        private AGA3Calc _calc;

        /// <summary>
        /// The material and tap fields are stored exactly as given, with no conversion or rounding;
        /// Validate checks them for null and, for the tap type, against one accepted value.
        /// </summary>
        private string _plateMaterial;
        public string _pipeMaterial;
        public string _tapType;
        public string _tapLocation;
        public bool? _isCompressible;
        
        /// <summary>
        /// Each Core field holds the converted and possibly rounded value. The paired Uom field
        /// names the unit in which callers supply that value, and the setter converts from it.
        /// </summary>
        private decimal? _plateDiameterCore;
        private string _plateDiameterUom;
        private decimal? _pipeDiameterCore;
        private string _pipeDiameterUom;
        private decimal? _plateMeasurementTempCore;
        private string _plateMeasurementTempUom;
        private decimal? _pipeMeasurementTempCore;
        private string _pipeMeasurementTempUom;
        private decimal? _flowingTempCore;
        private string _flowingTempUom;
        private decimal? _flowingPressureCore;
        private string _flowingPressureUom;
        private decimal? _differentialPressureCore;
        private string _differentialPressureUom;
        private decimal? _flowingDensityCore;
        private string _flowingDensityUom;
        private decimal? _viscosityCore;
        private string _viscosityUom;
        /// <summary>
        /// This unit is fixed in _Initialize rather than passed in, so the constructor takes one
        /// unit fewer than there are numeric inputs.
        /// </summary>
        private decimal? _isentropicExponentCore;
        private string _isentropicExponentUom;

        /// <summary>
        /// Leaves _calc null, so any numeric setter would throw a NullReferenceException when it
        /// reads the calc's units, until _calc is assigned.
        /// </summary>
        private AGA3CalcInput() { }

        public AGA3CalcInput(AGA3Calc calc, 
                             string plateDiameterUom, string pipeDiameterUom, 
                             string plateMeasurementTempUom, string pipeMeasurementTempUom, string flowingTempUom,
                             string flowingPressureUom, string differentialPressureUom,
                             string flowingDensityUom, string viscosityUom)
        {
            _Initialize(calc,
                        plateDiameterUom, pipeDiameterUom,
                        plateMeasurementTempUom, pipeMeasurementTempUom, flowingTempUom,
                        flowingPressureUom, differentialPressureUom,
                        flowingDensityUom, viscosityUom);
        }

        /// <summary>
        /// Only records the calc and the input units; no values are set here, so every Core field
        /// starts out null.
        /// </summary>
        private void _Initialize(AGA3Calc calc,
                                 string plateDiameterUom, string pipeDiameterUom, 
                                 string plateMeasurementTempUom, string pipeMeasurementTempUom, string flowingTempUom,
                                 string flowingPressureUom, string differentialPressureUom,
                                 string flowingDensityUom, string viscosityUom)
        {
            _calc = calc;
            _plateDiameterUom = plateDiameterUom;
            _pipeDiameterUom = pipeDiameterUom;
            _plateMeasurementTempUom = plateMeasurementTempUom;
            _pipeMeasurementTempUom = pipeMeasurementTempUom;
            _flowingTempUom = flowingTempUom;
            _flowingPressureUom = flowingPressureUom;
            _differentialPressureUom = differentialPressureUom;
            _flowingDensityUom = flowingDensityUom;
            _viscosityUom = viscosityUom;
            // The isentropic exponent is dimensionless: its setter converts from and to this same
            // unit code.
            _isentropicExponentUom = "Euc";
        }

        /// <summary>
        /// Assigns null through the private converting properties, so each setter still runs. If
        /// conversion yields null for the two measurement temperatures, the setter replaces it with
        /// the unit-system default when UnitSystem is Imperial or Metric, so those two are not left
        /// null after a clear.
        /// </summary>
        protected override void ClearValuesInternal()
        {
            _plateMaterial = null;
            _pipeMaterial = null;
            _tapType = null;
            _tapLocation = null;
            _isCompressible = null;
            _plateDiameter = null;
            _pipeDiameter = null;
            _plateMeasurementTemp = null;
            _pipeMeasurementTemp = null;
            _flowingTemp = null;
            _flowingPressure = null;
            _differentialPressure = null;
            _flowingDensity = null;
            _viscosity = null;
            _isentropicExponent = null;
        }

        public void SetValues(DateTime asOfDate, string plateMaterial, string pipeMaterial, string tapType, string tapLocation, bool? isCompressible,
                              decimal? plateDiameter, decimal? pipeDiameter, decimal? plateMeasurementTemp, decimal? pipeMeasurementTemp, decimal? flowingTemp,
                              decimal? flowingPressure, decimal? differentialPressure, decimal? flowingDensity, decimal? viscocity, decimal? isentropicExponent)
        {
            // Set before the values because every conversion below passes AsOfDateInternal to
            // UnitConverterCache. Assigning values first would convert them with the previous
            // date.
            AsOfDateInternal = asOfDate;
            _plateMaterial = plateMaterial;
            _pipeMaterial = pipeMaterial;
            _tapType = tapType;
            _tapLocation = tapLocation;
            _isCompressible = isCompressible;
            // Each assignment goes through a private converting property. Callers therefore pass
            // values in the construction-time units, and the stored value may differ from the one
            // passed.
            _plateDiameter = plateDiameter;
            _pipeDiameter = pipeDiameter;
            _plateMeasurementTemp = plateMeasurementTemp;
            _pipeMeasurementTemp = pipeMeasurementTemp;
            _flowingTemp = flowingTemp;
            _flowingPressure = flowingPressure;
            _differentialPressure = differentialPressure;
            _flowingDensity = flowingDensity;
            _viscosity = viscocity;
            _isentropicExponent = isentropicExponent;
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

        public string TapType
        {
            get { return _tapType; }
            set { _tapType = value; }
        }

        public string TapLocation
        {
            get { return _tapLocation; }
            set { _tapLocation = value; }
        }

        public bool? IsCompressible
        {
            get { return _isCompressible; }
            set { _isCompressible = value; }
        }

        /// <summary>
        /// Converts from _plateDiameterUom to the calc's DiameterUom. When DoRounding is set,
        /// rounding is delegated to the calc instead of using a fixed step here.
        /// </summary>
        private decimal? _plateDiameter
        {
            get
            {
                return _plateDiameterCore;
            }
            set
            {
                decimal? converted =
                    UnitConverterCache.Convert(_plateDiameterUom, _calc.DiameterUom, AsOfDateInternal, value);
                if (_calc.DoRounding)
                    converted = _calc.GetRoundedPlateDiameter(converted);
                _plateDiameterCore = converted;
            }
        }

        /// <summary>
        /// Public wrapper over the converting property. Reading it back returns the converted,
        /// possibly rounded value, not the one written.
        /// </summary>
        public decimal? PlateDiameter
        {
            get { return _plateDiameter; }
            set { _plateDiameter = value; }
        }
        /// <summary>
        /// Same pattern as the plate diameter, using the calc's pipe-diameter rounding.
        /// </summary>
        private decimal? _pipeDiameter
        {
            get
            {
                return _pipeDiameterCore;
            }
            set
            {
                decimal? converted =
                    UnitConverterCache.Convert(_pipeDiameterUom, _calc.DiameterUom, AsOfDateInternal, value);
                if (_calc.DoRounding)
                    converted = _calc.GetRoundedPipeDiameter(converted);
                _pipeDiameterCore = converted;
            }
        }

        public decimal? PipeDiameter
        {
            get { return _pipeDiameter; }
            set { _pipeDiameter = value; }
        }

        private decimal? _plateMeasurementTemp
        {
            get
            {
                return _plateMeasurementTempCore;
            }
            set
            {
                decimal? converted =
                    UnitConverterCache.Convert(_plateMeasurementTempUom, _calc.TemperatureUom, AsOfDateInternal, value);
                // A missing value gets a default here, unlike the flowing temperature: 68 for
                // Imperial and 293.15 for Metric. The value is then rounded with a step of 0.1 or
                // 0.05 when DoRounding is set. For any other unit system, the converted value is
                // stored as is, null included.
                switch (_calc.UnitSystem)
                {
                    case UnitSystem.Imperial:
                        converted = _calc.DoRounding
                                        ? AGA3CalcRounding.AbsoluteRound(converted ?? 68m, 0.1m)
                                        : converted ?? 68m;
                        break;
                    case UnitSystem.Metric:
                        converted = _calc.DoRounding
                                        ? AGA3CalcRounding.AbsoluteRound(converted ?? 293.15m, 0.05m)
                                        : converted ?? 293.15m;
                        break;
                }
                _plateMeasurementTempCore = converted;
            }
        }

        public decimal? PlateMeasurementTemp
        {
            get { return _plateMeasurementTemp; }
            set { _plateMeasurementTemp = value; }
        }

        private decimal? _pipeMeasurementTemp
        {
            get
            {
                return _pipeMeasurementTempCore;
            }
            set
            {
                decimal? converted =
                    UnitConverterCache.Convert(_pipeMeasurementTempUom, _calc.TemperatureUom, AsOfDateInternal, value);
                // Same defaulting and rounding as the plate measurement temperature. For Imperial
                // or Metric this value is never stored as null.
                switch (_calc.UnitSystem)
                {
                    case UnitSystem.Imperial:
                        converted = _calc.DoRounding
                                        ? AGA3CalcRounding.AbsoluteRound(converted ?? 68m, 0.1m)
                                        : converted ?? 68m;
                        break;
                    case UnitSystem.Metric:
                        converted = _calc.DoRounding
                                        ? AGA3CalcRounding.AbsoluteRound(converted ?? 293.15m, 0.05m)
                                        : converted ?? 293.15m;
                        break;
                }
                _pipeMeasurementTempCore = converted;
            }
        }

        public decimal? PipeMeasurementTemp
        {
            get { return _pipeMeasurementTemp; }
            set { _pipeMeasurementTemp = value; }
        }

        private decimal? _flowingTemp
        {
            get
            {
                return _flowingTempCore;
            }
            set
            {
                decimal? converted =
                    UnitConverterCache.Convert(_flowingTempUom, _calc.TemperatureUom, AsOfDateInternal, value);
                // No default applies, so a null flowing temperature stays null and Validate
                // reports it as missing. The rounding step is 0.1 in Imperial and 0.05 in Metric,
                // and only when DoRounding is set.
                if (_calc.DoRounding)
                {
                    switch (_calc.UnitSystem)
                    {
                        case UnitSystem.Imperial:
                            converted = AGA3CalcRounding.AbsoluteRound(converted, 0.1m);
                            break;
                        case UnitSystem.Metric:
                            converted = AGA3CalcRounding.AbsoluteRound(converted, 0.05m);
                            break;
                    }
                }
                _flowingTempCore = converted;
            }
        }

        public decimal? FlowingTemp
        {
            get { return _flowingTemp; }
            set { _flowingTemp = value; }
        }

        private decimal? _flowingPressure
        {
            get
            {
                return _flowingPressureCore;
            }
            set
            {
                decimal? converted =
                    UnitConverterCache.Convert(_flowingPressureUom, _calc.PressureUom, AsOfDateInternal, value);
                // Both unit systems share one relative rounding step. For any other UnitSystem
                // value, the converted pressure is stored unrounded.
                if (_calc.DoRounding)
                {
                    switch (_calc.UnitSystem)
                    {
                            case UnitSystem.Imperial:
                            case UnitSystem.Metric:
                                converted = AGA3CalcRounding.RelativeRound(converted, 0.001m);
                                break;
                        }
                }
                _flowingPressureCore = converted;
            }
        }

        public decimal? FlowingPressure
        {
            get { return _flowingPressure; }
            set { _flowingPressure = value; }
        }

        private decimal? _differentialPressure
        {
            get
            {
                return _differentialPressureCore;
            }
            set
            {
                // 20 is the boundary between the two kinds of handling in both unit systems. 5000
                // caps Metric coarse rounding; Imperial does not use it.
                int diffPressAcc = 20;
                int diffPressThreshold = 5000;
                decimal? converted =
                    UnitConverterCache.Convert(_differentialPressureUom, _calc.DifferentialPressureUom, AsOfDateInternal, value);
                if (_calc.DoRounding)
                {
                    // The comparisons run on the converted value. Imperial: 15 is kept as
                    // converted, while 25 is rounded relatively with 0.001. Metric: 12 is rounded
                    // with step 0.02, 300 with step 5.0, and 6000 is left as converted. A null
                    // value makes every comparison false and passes through unchanged.
                    switch (_calc.UnitSystem)
                    {
                        case UnitSystem.Imperial:
                            if (converted > diffPressAcc)
                                converted = AGA3CalcRounding.RelativeRound(converted, 0.001m);
                            break;
                        case UnitSystem.Metric:
                            if (converted < diffPressAcc)
                                converted = AGA3CalcRounding.AbsoluteRound(converted, 0.02m);
                            else if (converted < diffPressThreshold)
                                converted = AGA3CalcRounding.AbsoluteRound(converted, 5.0m);
                            break;
                    }
                }
                _differentialPressureCore = converted;
            }
        }

        public decimal? DifferentialPressure
        {
            get { return _differentialPressure; }
            set { _differentialPressure = value; }
        }

        private decimal? _flowingDensity
        {
            get
            {
                return _flowingDensityCore;
            }
            set
            {
                decimal? converted =
                    UnitConverterCache.Convert(_flowingDensityUom, _calc.DensityUom, AsOfDateInternal, value);
                if (_calc.DoRounding)
                {
                    // Same rule as flowing pressure: relative step 0.001 for both systems, no
                    // rounding for other unit systems.
                    switch (_calc.UnitSystem)
                    {
                            case UnitSystem.Imperial:
                            case UnitSystem.Metric:
                                converted = AGA3CalcRounding.RelativeRound(converted, 0.001m);
                            break;
                    }
                }
                _flowingDensityCore = converted;
            }
        }

        public decimal? FlowingDensity
        {
            get { return _flowingDensity; }
            set { _flowingDensity = value; }
        }

        private decimal? _viscosity
        {
            get
            {
                return _viscosityCore;
            }
            set
            {
                decimal? converted =
                    UnitConverterCache.Convert(_viscosityUom, _calc.ViscosityUom, AsOfDateInternal, value);
                if (_calc.DoRounding)
                {
                    // Same relative rounding as pressure and density, applied after conversion to
                    // the calc's ViscosityUom.
                    switch (_calc.UnitSystem)
                    {
                        case UnitSystem.Imperial:
                        case UnitSystem.Metric:
                            converted = AGA3CalcRounding.RelativeRound(converted, 0.001m);
                            break;
                    }
                }
                _viscosityCore = converted;
            }
        }

        public decimal? Viscosity
        {
            get { return _viscosity; }
            set { _viscosity = value; }
        }

        private decimal? _isentropicExponent
        {
            get
            {
                return _isentropicExponentCore;
            }
            set
            {
                // Converts from Euc to Euc. When DoRounding is set, the value is rounded with an
                // absolute step of 0.01 for Imperial or Metric.
                decimal? converted =
                    UnitConverterCache.Convert(_isentropicExponentUom, "Euc", AsOfDateInternal, value);
                if (_calc.DoRounding)
                {
                    switch (_calc.UnitSystem)
                    {
                        case UnitSystem.Imperial:
                        case UnitSystem.Metric:
                            converted = AGA3CalcRounding.AbsoluteRound(converted, 0.01m);
                            break;
                    }
                }
                _isentropicExponentCore = converted;
            }
        }

        public decimal? IsentropicExponent
        {
            get { return _isentropicExponent; }
            set { _isentropicExponent = value; }
        }

        /// <summary>
        /// Appends every finding to info and does not stop at the first problem. Missing
        /// configuration produces a CalcError, while missing measured inputs produce a
        /// MissingInputCalcWarning. The range checks use lifted comparisons, which are false for
        /// null, so a missing value yields only its warning and no range error.
        /// </summary>
        public override void Validate(CalcResultInfo info)
        {
            // These limits are compared with values already converted to the calc's units.
            // maxFlowingPress, minFluidTemp, maxFluidTemp and maxOrificeDiameter are used only in
            // the Imperial branch, and maxPressure only in the Metric one.
            int maxFlowingPress = 40000;
            int minFluidTemp = -200;
            int maxFluidTemp = 760;
            int maxOrificeDiameter = 100;
            int maxPressure = 275790292;
            if (PlateDiameter == null)
                info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.AGA3.PlateDiameterNotDefined", "Configuration error, Plate diameter must be defined for mass method AGA3")));
            if (PlateMaterial == null)
                info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.AGA3.PlateMaterialNotDefined", "Configuration error, Plate material must be defined for mass method AGA3")));
            if (PipeDiameter == null)
                info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.AGA3.PlateDiameterNotDefined", "Configuration error, Pipe diameter must be defined for mass method AGA3")));
            if (PipeMaterial == null)
                info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.AGA3.PipeMaterialNotDefined", "Configuration error, Pipe material must be defined for mass method AGA3")));
            // Checked only when both diameters are present. Equal diameters also count as an
            // error; for example, 4 and 4 fails while 4 and 3.9 passes.
            if ((PipeDiameter != null) && (PlateDiameter != null) && (PipeDiameter <= PlateDiameter))
                info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.AGA3.PlateBiggerThanPipe", "Configuration error, Pipe diameter {0} is not bigger than plate size {1}", PipeDiameter, PlateDiameter)));

            if (FlowingTemp == null)
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.FlowingTemp", "flowing temperature")));
            if (FlowingPressure == null)
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.FlowingPress", "flowing pressure")));
            if (DifferentialPressure == null)
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.DiffPress", "differential pressure")));
            if (FlowingDensity == null)
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.FlowingDensity", "flowing density")));
            if (IsCompressible == null)
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.IsCompressible", "compressibility flag")));

            // Exact, case-sensitive string comparison. Any other value, including null or
            // "flange", adds an error.
            if (TapType != "FLANGE")
                info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.Generic.InvalidTapType", "Flange type {0} not supported by AGA3 calculation", TapType)));

            // A null differential pressure makes this comparison false, so it produces only the
            // missing-input warning above.
            if (DifferentialPressure < 0.0m)
                info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.AGA3.DiffPressBelowZeroFooBar", "Differential pressure was < 0")));

            // Unit systems other than Imperial and Metric skip every range check below.
            switch (_calc.UnitSystem)
            {
                case UnitSystem.Imperial:
                    // For density and pressure, zero fails and the upper limit itself passes; for
                    // example, a density of 70 passes and 70.1 fails.
                    if( FlowingDensity <= 0.0m || FlowingDensity > 70.0M)
                        info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.AGA3.SIFlowDensityOutOfRange", "Flowing density was out of range [0 -> 70 lbm/ft3]")));
                    if (FlowingPressure <= 0.0m || FlowingPressure > maxFlowingPress)
                        info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.AGA3.ImpFlowPressOutOfRange", "Flowing pressure out of range [0 -> 40,000psia]")));
                    if (FlowingTemp < minFluidTemp || FlowingTemp > maxFluidTemp)
                        info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.AGA3.ImpFlowTempOutOfRange", "Flowing temperature out of range [-200F -> 760F]")));
                    // The lower bound is inclusive and the upper bound exclusive: 0.1 passes,
                    // while 100 fails.
                    if (PlateDiameter < 0.1M || PlateDiameter >= maxOrificeDiameter)
                        info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.AGA3.ImpOrificeDiamOutOfRange", "Orifice diameter out of range [0.1 -> 100in]")));
                    if (PipeDiameter < 0.1M || PipeDiameter >= maxOrificeDiameter)
                        info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.AGA3.ImpPipeDiamOutOfRange", "Pipe diameter out of range [0.1 -> 100in]")));
                    // Viscosity is optional: it has no missing-input warning, and only a present
                    // value below the limit is rejected.
                    if (Viscosity != null && Viscosity < 0.005M)
                        info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.AGA3.ImpLowViscosity", "Gas viscocity too low [< 0.005cp]")));
                    break;
                case UnitSystem.Metric:
                    // Same open-lower, closed-upper rule as the Imperial branch, with the Metric
                    // limits.
                    if(FlowingDensity <= 0.0m || FlowingDensity > 1100.0M)
                        info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.AGA3.SIFlowDensityOutOfRange", "Flowing density was out of range [0 -> 1100 kg/m3]")));
                    if (FlowingPressure <= 0.0m || FlowingPressure > maxPressure )
                        info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.AGA3.SIFlowPressOutOfRange", "Flowing pressure out of range [0 -> 275,790kPa]")));
                    // The bounds apply to the value in the calc's TemperatureUom, after conversion
                    // and rounding. A value exactly at either bound passes.
                    if (FlowingTemp < 144.26M || FlowingTemp > 677.59M)
                        info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.AGA3.SIFlowTempOutOfRange", "Flowing temperature out of range [-129C -> 405C]")));
                    // As in the Imperial branch, the lower diameter bound is inclusive and the
                    // upper bound exclusive, so 2.54 fails.
                    if (PlateDiameter < 0.005M || PlateDiameter >= 2.54M)
                        info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.AGA3.SIOrificeDiamOutOfRange", "Orifice diameter out of range [0.005 -> 2.54m]")));
                    if (PipeDiameter < 0.005M || PipeDiameter >= 2.54M)
                        info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.AGA3.SIPipeDiamOutOfRange", "Pipe diameter out of range [0.005 -> 2.54m]")));
                    // Optional as in the Imperial branch; only a present value below the Metric
                    // minimum adds an error.
                    if (Viscosity != null && Viscosity < 0.0000050M)
                        info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.AGA3.SILowViscosity", "Gas viscocity too low [< 5.0e-6M Pa-S]")));
                    break;
            }
        }
    }
}
