/*
 * Holds the inputs of a cone meter calculation, converts each numeric input into the units the
 * linked ConeCalc expects, and checks the set for errors and warnings. The constructor records the
 * calc and the unit each input will arrive in. SetValues or the public properties then store
 * values, and each numeric write goes through a private property that calls
 * UnitConverterCache.Convert from the input unit to the calc's unit at an as-of date. Getters
 * return the converted core value, so a value read back is in the calc's units, not the caller's.
 * Validate reads those converted values, so it gives meaningful results only after the values are
 * set.
 */
using System;

namespace Velroren.AvocetVM.Calculation.Core
{
    /// <summary>
    /// ClearValuesInternal and Validate override members of CalcInputBase, and the setters below
    /// use the as-of date members it supplies.
    /// </summary>
    public class ConeCalcInput : CalcInputBase
    {
        /// <summary>
        /// Supplies the target unit of each input and the unit system that Validate uses to pick
        /// its ranges. Every converting setter dereferences it, so it must be set before any
        /// numeric value is written.
        /// </summary>
        private ConeCalc _calc;

        // Private variables
        private string _meterType;
        private string _coneMaterial;
        public string _pipeMaterial;
        /// <summary>
        /// Each Core field holds a value already converted to the calc's unit. The matching Uom
        /// field names the unit callers pass that value in.
        /// </summary>
        private decimal? _coneDiameterCore;
        private string _coneDiameterUom;
        private decimal? _pipeDiameterCore;
        private string _pipeDiameterUom;
        private decimal? _pipeDiameterXCore;
        private string _pipeDiameterXUom;
        private decimal? _coneMeasurementTempCore;
        private string _coneMeasurementTempUom;
        private decimal? _pipeMeasurementTempCore;
        private string _pipeMeasurementTempUom;
        private decimal? _flowingTempCore;
        private string _flowingTempUom;
        private decimal? _staticPressureCore;
        private string _staticPressureUom;
        private decimal? _differentialPressureCore;
        private string _differentialPressureUom;
        private decimal? _differentialPressureXCore;
        private string _differentialPressureXUom;
        private decimal? _flowingDensityCore;
        private string _flowingDensityUom;
        private decimal? _isentropicExponentCore;
        private string _isentropicExponentUom;
        private decimal? _dischargeCoefficientCore;
        private string _dischargeCoefficientUom;
        /// <summary>
        /// Null means the flag was not given, and Validate then warns rather than reporting an
        /// error.
        /// </summary>
        private bool? _isCompressible;

        #region Constructors

        /// <summary>
        /// Leaves _calc and all input units unset. Being private, it cannot be called from outside
        /// the class.
        /// </summary>
        private ConeCalcInput() : base() {}

        /// <summary>
        /// Takes the unit each caller-supplied input is expressed in. The X inputs and the two
        /// dimensionless inputs get no unit parameter of their own.
        /// </summary>
        public ConeCalcInput(ConeCalc calc, string coneDiameterUom, string pipeDiameterUom, string coneMeasurementTempUom, string pipeMeasurementTempUom, string staticPressureUom, string differentialPressureUom, string flowingTempUom, string flowingDensityUom)
            : base()
        {
            _Initialize(calc, coneDiameterUom, pipeDiameterUom, coneMeasurementTempUom, pipeMeasurementTempUom, staticPressureUom, differentialPressureUom, flowingTempUom, flowingDensityUom);
        }

        /// <summary>
        /// Only stores the calc reference and unit names. No conversion happens until a value is
        /// set.
        /// </summary>
        private void _Initialize(ConeCalc calc, string coneDiameterUom, string pipeDiameterUom, string coneMeasurementTempUom, string pipeMeasurementTempUom, string staticPressureUom, string differentialPressureUom, string flowingTempUom, string flowingDensityUom)
        {
            _calc = calc;
            _coneDiameterUom = coneDiameterUom;
            _pipeDiameterUom = pipeDiameterUom;
            // The X diameter starts from the same input unit as PipeDiameter but is converted to
            // _calc.PipeDiameterXUom. Its core value can therefore differ from PipeDiameter's when
            // the calc keeps the two in different units.
            _pipeDiameterXUom = pipeDiameterUom; // Yes, this was Pipe Diameter!
            _coneMeasurementTempUom = coneMeasurementTempUom;
            _pipeMeasurementTempUom = pipeMeasurementTempUom;
            _staticPressureUom = staticPressureUom;
            _differentialPressureUom = differentialPressureUom;
            // Same pattern as the diameter: one input unit, two possibly different target units,
            // _calc.DifferentialPressureUom and _calc.DifferentialPressureXUom.
            _differentialPressureXUom = differentialPressureUom; // Yes, this was Diff Pressure!
            _flowingTempUom = flowingTempUom;
            _flowingDensityUom = flowingDensityUom;
            // The isentropic exponent and discharge coefficient always arrive in this fixed unit.
            // Their setters convert into the same unit, so Convert runs from this unit to itself.
            _isentropicExponentUom = "Euc";
            _dischargeCoefficientUom = "Euc";
        }
        #endregion Constructors

        // Clear internal values
        protected override void ClearValuesInternal()
        {
            // Private variables
            _isCompressible = null;
            // Strings are reset to empty rather than null. Validate treats null and empty alike
            // for the two materials.
            _meterType = string.Empty;
            _coneMaterial = string.Empty;
            _pipeMaterial = string.Empty;
            // Numeric values are cleared through the converting private properties, so null is
            // handed to UnitConverterCache.Convert rather than written to the Core fields
            // directly.
            _coneDiameter = null;
            _pipeDiameter = null;
            _pipeDiameterX = null;
            _coneMeasurementTemp = null;
            _pipeMeasurementTemp = null;
            _staticPressure = null;
            _differentialPressure = null;
            _differentialPressureX = null;
            _flowingTemp = null;
            _flowingDensity = null;
            _dischargeCoefficient = null;
            _isentropicExponent = null;
        }

        // Set values, these are all passed in a units matching the units system
        public void SetValues(DateTime asOfDate, string meterType, string coneMaterial, string pipeMaterial, bool? isCompressible, decimal? coneDiameter, decimal? pipeDiameter,
            decimal? coneMeasurementTemp, decimal? pipeMeasurementTemp, decimal? staticPressure, decimal? differentialPressure, decimal? flowingTemp,
            decimal? flowingDensity, decimal? dischargeCoefficient, decimal? isentropicExponent )
        {
            // The date is stored first because the setters below pass an as-of date into each
            // conversion. Setters that read AsOfDateInternal would otherwise convert with the
            // previously stored date.
            AsOfDateInternal = asOfDate;
            _isCompressible = isCompressible;
            _meterType = meterType;
            _coneMaterial = coneMaterial;
            _pipeMaterial = pipeMaterial;
            // Every numeric argument is in the unit given to the constructor and is converted as
            // it is stored. For example, a cone diameter ends up in _coneDiameterCore already
            // expressed in _calc.ConeDiameterUom.
            _coneDiameter = coneDiameter;
            _pipeDiameter = pipeDiameter;
            // SetValues gives PipeDiameterX no argument of its own. Only the PipeDiameterX
            // property can later give it a different value.
            _pipeDiameterX = pipeDiameter; // Yes this was Pipe Diameter!
            _coneMeasurementTemp = coneMeasurementTemp;
            _pipeMeasurementTemp = pipeMeasurementTemp;
            _staticPressure = staticPressure;
            _differentialPressure = differentialPressure;
            _differentialPressureX = differentialPressure; // Yes this was Diff Pressure!
            _flowingTemp = flowingTemp;
            _flowingDensity = flowingDensity;
            _dischargeCoefficient = dischargeCoefficient;
            _isentropicExponent = isentropicExponent;
        }


        /// <summary>
        /// Stored and returned unchanged, and Validate does not check it.
        /// </summary>
        public string MeterType
        {
            get
            {
                return _meterType;
            }
            set
            {
                _meterType = value;
            }
        }

        /// <summary>
        /// Validate reports an error when this is null or empty; a whitespace-only value passes.
        /// </summary>
        public string ConeMaterial
        {
            get
            {
                return _coneMaterial;
            }
            set
            {
                _coneMaterial = value;
            }
        }


        /// <summary>
        /// Reads and writes the same _pipeMaterial field that other code can also reach directly.
        /// </summary>
        public string PipeMaterial
        {
            get
            {
                return _pipeMaterial;
            }
            set
            {
                _pipeMaterial = value;
            }
        }

        /// <summary>
        /// A write converts from the caller's cone diameter unit to the calc's unit. A read returns
        /// the stored value unchanged, so reads are in _calc.ConeDiameterUom.
        /// </summary>
        private decimal? _coneDiameter
        {
            get { return _coneDiameterCore; }
            set { _coneDiameterCore = UnitConverterCache.Convert(_coneDiameterUom, _calc.ConeDiameterUom, AsOfDate, value); }
        }

        /// <summary>
        /// When the input and calc units differ, setting and then getting does not round-trip: the
        /// value comes back in the calc's unit, not the unit it was set in.
        /// </summary>
        public decimal? ConeDiameter
        {
            get
            {
                return _coneDiameter;
            }

            set
            {
                _coneDiameter = value;
            }
        }

        /// <summary>
        /// Converts to _calc.PipeDiameterUom. Validate's pipe diameter range checks compare against
        /// this converted value.
        /// </summary>
        private decimal? _pipeDiameter
        {
            get { return _pipeDiameterCore; }
            set { _pipeDiameterCore = UnitConverterCache.Convert(_pipeDiameterUom, _calc.PipeDiameterUom, AsOfDate, value); }
        }

        public decimal? PipeDiameter
        {
            get
            {
                return _pipeDiameter;
            }

            set
            {
                _pipeDiameter = value;
            }
        }

        /// <summary>
        /// Converted from the PipeDiameter input unit, since the constructor copied that unit, but
        /// into _calc.PipeDiameterXUom.
        /// </summary>
        private decimal? _pipeDiameterX
        {
            get { return _pipeDiameterXCore; }
            set { _pipeDiameterXCore = UnitConverterCache.Convert(_pipeDiameterXUom, _calc.PipeDiameterXUom, AsOfDate, value); }
        }

        public decimal? PipeDiameterX
        {
            get
            {
                return _pipeDiameterX;
            }

            set
            {
                _pipeDiameterX = value;
            }
        }

        /// <summary>
        /// Cone, pipe and flowing temperatures each convert from their own input unit into the
        /// single _calc.TemperatureUom. Unlike the other inputs, they pass AsOfDateInternal as the
        /// conversion date.
        /// </summary>
        private decimal? _coneMeasurementTemp
        {
            get { return _coneMeasurementTempCore; }
            set { _coneMeasurementTempCore = UnitConverterCache.Convert(_coneMeasurementTempUom, _calc.TemperatureUom, AsOfDateInternal, value); }
        }

        public decimal? ConeMeasurementTemp
        {
            get
            {
                return _coneMeasurementTemp;
            }

            set
            {
                _coneMeasurementTemp = value;
            }
        }

        private decimal? _pipeMeasurementTemp
        {
            get { return _pipeMeasurementTempCore; }
            set { _pipeMeasurementTempCore = UnitConverterCache.Convert(_pipeMeasurementTempUom, _calc.TemperatureUom, AsOfDateInternal, value); }
        }

        public decimal? PipeMeasurementTemp
        {
            get
            {
                return _pipeMeasurementTemp;
            }

            set
            {
                _pipeMeasurementTemp = value;
            }
        }

        /// <summary>
        /// Validate's temperature limits, -200 to 760 for Imperial and 144.26 to 677.59 for Metric,
        /// apply to this converted value.
        /// </summary>
        private decimal? _flowingTemp
        {
            get { return _flowingTempCore; }
            set { _flowingTempCore = UnitConverterCache.Convert(_flowingTempUom, _calc.TemperatureUom, AsOfDateInternal, value); }
        }

        public decimal? FlowingTemp
        {
            get
            {
                return _flowingTemp;
            }

            set
            {
                _flowingTemp = value;
            }
        }

        /// <summary>
        /// Validate's pressure limits are written in the calc's unit, 40000 for Imperial and
        /// 2757903 for Metric, because they compare against this converted value.
        /// </summary>
        private decimal? _staticPressure
        {
            get { return _staticPressureCore; }
            set { _staticPressureCore = UnitConverterCache.Convert(_staticPressureUom, _calc.StaticPressureUom, AsOfDate, value); }
        }

        public decimal? StaticPressure
        {
            get
            {
                return _staticPressure;
            }

            set
            {
                _staticPressure = value;
            }
        }

        /// <summary>
        /// Validate reports an error only for a negative converted value; zero passes.
        /// </summary>
        private decimal? _differentialPressure
        {
            get { return _differentialPressureCore; }
            set { _differentialPressureCore = UnitConverterCache.Convert(_differentialPressureUom, _calc.DifferentialPressureUom, AsOfDate, value); }
        }

        public decimal? DifferentialPressure
        {
            get
            {
                return _differentialPressure;
            }

            set
            {
                _differentialPressure = value;
            }
        }

        /// <summary>
        /// Converted from the differential pressure input unit into _calc.DifferentialPressureXUom.
        /// </summary>
        private decimal? _differentialPressureX
        {
            get { return _differentialPressureXCore; }
            set { _differentialPressureXCore = UnitConverterCache.Convert(_differentialPressureXUom, _calc.DifferentialPressureXUom, AsOfDate, value); }
        }

        public decimal? DifferentialPressureX
        {
            get
            {
                return _differentialPressureX;
            }

            set
            {
                _differentialPressureX = value;
            }
        }

        /// <summary>
        /// Validate rejects a converted density of 0 or below.
        /// </summary>
        private decimal? _flowingDensity
        {
            get { return _flowingDensityCore; }
            set { _flowingDensityCore = UnitConverterCache.Convert(_flowingDensityUom, _calc.FlowingDensityUom, AsOfDate, value); }
        }

        public decimal? FlowingDensity
        {
            get
            {
                return _flowingDensity;
            }

            set
            {
                _flowingDensity = value;
            }
        }

        /// <summary>
        /// The target unit is the same fixed string as the input unit set by the constructor.
        /// </summary>
        private decimal? _isentropicExponent
        {
            get { return _isentropicExponentCore; }
            set { _isentropicExponentCore = UnitConverterCache.Convert(_isentropicExponentUom, "Euc", AsOfDate, value); }
        }

        public decimal? IsentropicExponent
        {
            get
            {
                return _isentropicExponent;
            }

            set
            {
                _isentropicExponent = value;
            }
        }

        /// <summary>
        /// Converted from and to the same fixed unit as the isentropic exponent. Validate rejects
        /// an exact 0.
        /// </summary>
        private decimal? _dischargeCoefficient
        {
            get { return _dischargeCoefficientCore; }
            set { _dischargeCoefficientCore = UnitConverterCache.Convert(_dischargeCoefficientUom, "Euc", AsOfDate, value); }
        }

        public decimal? DischargeCoefficient
        {
            get
            {
                return _dischargeCoefficient;
            }

            set
            {
                _dischargeCoefficient = value;
            }
        }

        /// <summary>
        /// Plain nullable flag with no unit conversion.
        /// </summary>
        public bool? IsCompressible
        {
            get
            {
                return _isCompressible;
            }

            set
            {
                _isCompressible = value;
            }
        }

        /// <summary>
        /// Collects problems into info rather than throwing. Absent materials, measurement
        /// temperatures and diameters are errors, absent process inputs are MissingInputCalcWarning
        /// warnings, and zero or out-of-range values are errors. Every check runs whatever earlier
        /// ones found, so one bad input can add several messages. Range checks run only for
        /// Imperial or Metric calcs; any other unit system gets no range checks.
        /// </summary>
        public override void Validate(CalcResultInfo info)
        {

            // Pre-req checks...
            if (this.ConeMaterial == null || this.ConeMaterial == string.Empty)
            {
                info.AddError(new CalcError(Resources.ResMgr.GetString("Calc.VCone.ConeMaterial",
                    "Cone material must be defined for V-Cone meters")));
            }
            if (this.PipeMaterial == null || this.PipeMaterial == string.Empty)
            {
                info.AddError(new CalcError(Resources.ResMgr.GetString("Calc.VCone.PipeMaterial",
                    "Pipe material must be defined for V-Cone meters")));            }
            if (!this.ConeMeasurementTemp.HasValue)
            {
                info.AddError(new CalcError(Resources.ResMgr.GetString("Calc.VCone.ConeMeasurementTemp",
                    "Cone measurement temperature must be defined for V-Cone meters")));
            }
            if (!this.PipeMeasurementTemp.HasValue)
            {
                info.AddError(new CalcError(Resources.ResMgr.GetString("Calc.VCone.PipeMeasurementTemp",
                    "Pipe measurement temperature must be defined for V-Cone meters")));
            }
            // A null diameter fails the first test. For a present value only exactly 0 fails here;
            // negative values are caught by the range checks below.
            if (!this.ConeDiameter.HasValue || (this.ConeDiameter.HasValue && this.ConeDiameter == 0))
            {
                info.AddError(new CalcError(Resources.ResMgr.GetString("Calc.VCone.ConeSize",
                    "Cone size must be defined, and cannot be 0 for V-Cone meters")));
            }
            if (!this.PipeDiameter.HasValue || (this.PipeDiameter.HasValue && this.PipeDiameter == 0))
            {
                info.AddError(new CalcError(Resources.ResMgr.GetString("Calc.VCone.PipeSize",
                    "Pipe size must be defined, and cannot be 0 for V-Cone meters")));
            }
            // A missing static pressure is only a warning, but a present value of 0 is an error in
            // the next check.
            if (!this.StaticPressure.HasValue)
            {
                info.AddWarning(new MissingInputCalcWarning(Resources.ResMgr.GetString("Calc.Generic.FlowingPress",
                    "flowing pressure")));
            }
            if (this.StaticPressure.HasValue && this.StaticPressure == 0)
            {
                info.AddError(new CalcError(Resources.ResMgr.GetString("Calc.VCone.FlowingPress0",
                    "Flowing pressure cannot be 0 for V-cone meters")));
            }
            // Only a warning when missing. The negative check further down covers present values.
            if (!this.DifferentialPressure.HasValue)
            {
                info.AddWarning(new MissingInputCalcWarning(Resources.ResMgr.GetString("Calc.Generic.DiffPress",
                    "differential pressure")));
            }
            if (!this.FlowingTemp.HasValue)
            {
                info.AddWarning(new MissingInputCalcWarning(Resources.ResMgr.GetString("Calc.Generic.FlowingTemp",
                    "flowing temperature")));
            }
            if (!this.FlowingDensity.HasValue)
            {
                info.AddWarning(new MissingInputCalcWarning(Resources.ResMgr.GetString("Calc.Generic.FlowingDensity",
                    "flowing density")));
            }
            // A density of exactly 0 is reported both here and by the later check on values at or
            // below 0.
            if (this.FlowingDensity.HasValue && this.FlowingDensity == 0)
            {
                info.AddError(new CalcError(Resources.ResMgr.GetString("Calc.VCone.FlowingDensity0",
                    "Flowing density cannot be 0 for V-cone meters")));
            }
            if (!this.DischargeCoefficient.HasValue)
            {
                info.AddWarning(new MissingInputCalcWarning(Resources.ResMgr.GetString("Calc.Generic.DischargeCoefficient",
                    "discharge coefficient")));
            }
            // The HasValue test keeps a missing coefficient from adding an error; it was already
            // reported as a warning above.
            if (this.DischargeCoefficient.HasValue && this.DischargeCoefficient == 0)
            {
               info.AddError(new CalcError(Resources.ResMgr.GetString("Calc.VCone.DischargeCoefficient0",
                    "Discharge coefficient cannot be 0 for V-cone meters")));
            }
            if (!this.IsCompressible.HasValue)
            {
                info.AddWarning(new MissingInputCalcWarning(Resources.ResMgr.GetString("Calc.Generic.IsCompressible",
                    "compressibility flag")));
            }
            // Only a strictly negative value is an error, so 0 passes.
            if (this.DifferentialPressure.HasValue && this.DifferentialPressure < 0)
            {
                info.AddError(new CalcError(Resources.ResMgr.GetString("Calc.VCone.NegativeDiffPress",
                    "Differential pressure < 0")));
            }
            // Reads the private property, which returns the same value as FlowingDensity. A
            // negative density is reported only here.
            if (this._flowingDensity.HasValue && this._flowingDensity <= 0)
            {
                info.AddError(new CalcError(Resources.ResMgr.GetString("Calc.VCone.NegativeFlowingDensity",
                    "Flowing density <= 0")));
            }
            // Ranges for Imperial units...
            if (_calc.UnitSystem == UnitSystem.Imperial)
            {
                int impressHigh = 40000; // Core value in PSIa
                // Diameters must be above 0 and strictly below 100, while the pressure and
                // temperature upper limits are inclusive.
                int condiaHigh = 100;
                int flowtempLow = -200;
                int flowtempHigh = 760;
                // flowing pressure
                if (this._staticPressure <= 0 || this._staticPressure > impressHigh)
                {
                    // If the core value is null, both lifted comparisons are false, so a missing
                    // pressure adds no range error; its absence was already reported as a warning.
                    info.AddError(new CalcError(Resources.ResMgr.GetStringFormat("Calc.VCone.ImpFlowPressureOutOfRange",
                     "Flowing pressure out of range 0 - 40000 psia")));
                }
                // cone diameter
                if (this._coneDiameter <= 0 || this._coneDiameter >= condiaHigh)
                {
                    // For example, a cone diameter of exactly 100 fails, while 99.99 passes.
                    info.AddError(new CalcError(Resources.ResMgr.GetStringFormat("Calc.VCone.ImpConeDiameterOutOfRange",
                     "Cone diameter out of range 0 - 100 in")));
                }
                // pipe diameter
                if (this._pipeDiameter <= 0 || this._pipeDiameter >= condiaHigh)
                {
                    // The same exclusive limit of 100 applies to the pipe diameter, with a
                    // separate message.
                    info.AddError(new CalcError(Resources.ResMgr.GetStringFormat("Calc.VCone.ImpPipeDiameterOutOfRange",
                     "Pipe diameter out of range 0 - 100 in")));
                }
                // flowing temperature
                if (this._flowingTemp < flowtempLow || this._flowingTemp > flowtempHigh)
                {
                    // The limits are inclusive: -200 and 760 pass, and -200.01 fails. A null
                    // temperature passes both tests.
                    info.AddError(new CalcError(Resources.ResMgr.GetStringFormat("Calc.VCone.ImpFlowTempOutOfRange",
                     "Flowing temperature out of range -200 - 760 F")));
                }
            }
            // Ranges for SI units...
            else if (_calc.UnitSystem == UnitSystem.Metric)
            {
                // This is the imperial pressure limit in the calc's mbar. For example, 40000 psi ×
                // 6894.757 Pa/psi ≈ 275,790,292 Pa = 2,757,903 mbar, which the message shows as
                // 275.790292 MPa.
                int impressHigh = 2757903; // Core value
                // This is the imperial 100 in limit in the calc's mm: 100 × 25.4 = 2540 mm (2.54 m).
                // As in the imperial branch, the upper limit is exclusive.
                decimal condiaHigh = 2540M;
                // These are the imperial limits of -200 F and 760 F expressed in kelvin: (-200 +
                // 459.67) × 5/9 ≈ 144.26 and (760 + 459.67) × 5/9 ≈ 677.59.
                decimal flowtempLow = 144.26M;
                decimal flowtempHigh = 677.59M;
                // flowing pressure
                if (this._staticPressure <= 0 || this._staticPressure > impressHigh)
                {
                    // As in the imperial branch, a pressure of exactly the limit passes, and a
                    // null pressure adds no error here.
                    info.AddError(new CalcError(Resources.ResMgr.GetStringFormat("Calc.VCone.SIFlowPressureOutOfRange",
                     "Static pressure out of range 0 - 275.790292 MPa")));
                }
                // cone diameter
                if (this._coneDiameter <= 0 || this._coneDiameter >= condiaHigh)
                {
                    // For example, a cone diameter of exactly 2540 mm fails, while 2539.9 mm
                    // passes.
                    info.AddError(new CalcError(Resources.ResMgr.GetStringFormat("Calc.VCone.SIConeDiameterOutOfRange",
                     "Cone diameter out of range 0 - 2.54 m")));
                }
                // pipe diameter
                if (this._pipeDiameter <= 0 || this._pipeDiameter >= condiaHigh)
                {
                    // Uses the same exclusive 2540 mm limit as the cone diameter.
                    info.AddError(new CalcError(Resources.ResMgr.GetStringFormat("Calc.VCone.SIPipeDiameterOutOfRange",
                     "Pipe diameter out of range 0 - 2.54 m")));
                }
                // flowing temperature
                if (this._flowingTemp < flowtempLow || this._flowingTemp > flowtempHigh)
                {
                    // The message rounds the limits to one decimal place, but the test compares
                    // against 144.26 and 677.59.
                    info.AddError(new CalcError(Resources.ResMgr.GetStringFormat("Calc.VCone.TemperatureRange",
                     "Flowing temperature out of range 144.3 - 677.6 K")));
                }
            }
        }

    }
}
