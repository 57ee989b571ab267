/*
 * Connects meter-read rows and gas analyses to an AGA3 calculation, and supplies the input, output
 * and rounding pieces for an AGA3_85 calculation. The wrapper gathers item properties as of a
 * date, plus row and analysis values. It feeds them through an AGA3CalcInput into AGA3Calc and
 * writes results back into the row only when the result is valid. The AGA3_85 input converts each
 * measured value from its configured unit into the calculation's unit as the value is assigned, so
 * the as-of date must be set before the values are. The output converts the other way, from the
 * calculation's unit into the configured one, and the rounding helpers round either to a fixed
 * step or to a step scaled by the value's magnitude.
 */
using System;
using System.Text;
using System.Data;
using System.Xml.Serialization;


namespace Velroren.AvocetVM.Calculation.Core
{
    using Velroren.AvocetVM.Data.ColRef;
    using Velroren.AvocetVM.ItemCore;
    using Velroren.AvocetVM.ItemCore.DomainDefs;
    using Velroren.AvocetVM.Utilities;
    using Velroren.AvocetVM.Resources;

    /// <summary>
    /// Holds one calculation, one input and one output, all built in the constructor and reused by
    /// every Calculate call, so calls on one wrapper share that state.
    /// </summary>
    public class MeterReadAGA3CalcWrapper: IAnalysisCalcWrapper
    {
        private AGA3Calc _calc;
        private AGA3CalcInput _input;
        private AGA3CalcOutput _output;
        
        /// <summary>
        /// Column references naming the row and analysis columns that Calculate reads and writes;
        /// they are supplied by the caller.
        /// </summary>
        private MtrReadColRef _meterReadColRef;
        /// <summary>
        /// Built from the transaction type, it supplies the units for meter-read values and the
        /// definitions passed with results to CalcUtils.TrySetValue.
        /// </summary>
        private MtrReadDef _mtrReadDef;
        private GasAnalysisColRef _analysisColRef;

        /// <summary>
        /// Default definitions used only for their property names and unit codes, which locate item
        /// properties and set the input's source units.
        /// </summary>
        private GasMeterDef _gasMeterDef = new GasMeterDef();
        private GasAnalysisDef _gasAnalysisDef = new GasAnalysisDef();


        // NOTE - Inputs and Outputs of submitted to this constructor should be same between plugin.
        public MeterReadAGA3CalcWrapper(UnitSystem unitSystem, string transactionType, bool doRounding, 
                                        MtrReadColRef meterReadColRef, GasAnalysisColRef analysisColRef)
        {
            // Make sure you are in synch with UnitSystem used by wrapper.
            _mtrReadDef= new MtrReadDef(transactionType);

            // The input and output below take units from _mtrReadDef, so it must be built first;
            // the calculation is built before them because both are bound to it.
            _calc = new AGA3Calc(unitSystem, doRounding);

            // Each unit is the one the stored value arrives in, and the input uses it to convert
            // into the calculation's own units.
            _input = new AGA3CalcInput(_calc,
                                            _gasMeterDef.PlateSize.Uom,
                                            _gasMeterDef.PipeSize.Uom,
                                            _gasMeterDef.PlateMeasTemp.Uom,
                                            _gasMeterDef.PipeMeasTemp.Uom,
                                            _mtrReadDef.Temp.Uom,
                                            _mtrReadDef.Press.Uom,
                                            _mtrReadDef.DiffPress.Uom,
                                            _mtrReadDef.FlwGasDens.Uom,
                                            _gasAnalysisDef.Viscosity.Uom);

            // Mass rate results are reported in the meter-read mass rate unit.
            _output = new AGA3CalcOutput(_calc, _mtrReadDef.MassRate.Uom);

            _meterReadColRef= meterReadColRef;
            _analysisColRef= analysisColRef;
         }

        #region Public Methods

        /// <summary>
        /// Runs one calculation for a meter-read row, updating the row in place on success and
        /// returning the output's result info. The analysis may be null; a warning is then
        /// recorded, density can only come from the row, and viscosity is null.
        /// </summary>
        public CalcResultInfo Calculate(Item item, DateTime asOfDate, DataRow row, DataRow analysis)
        {
            if(analysis == null )
            {
                string message = ResMgr.GetString("AGA3Calc.AnalysisMissing", "An analysis record is missing.");
                _output.Info.AddWarning(new CalcWarning(message));

            }

            // Keep in mind flowing property calc is going to use override first then calced value and if that is empty
            // the actual density.( if aviable )
            decimal? flow_gas_dens = row.GetNullableDecimal(_meterReadColRef.flw_gas_dens);
            // Density falls back to the analysis density only when the row holds none; for
            // example, a row value of 0.8 is kept even if the analysis has a different value.
            if (!flow_gas_dens.HasValue && analysis != null)
            {
                flow_gas_dens = analysis.GetNullableDecimal(_analysisColRef.density);
            }
            // The 'as decimal?' cast yields null rather than throwing when the column holds
            // something other than a decimal, such as DBNull.
            decimal? viscosity = ((analysis != null) ?  analysis[_analysisColRef.viscosity] as decimal? : (decimal?)null);

            // Plate and pipe materials, tap data, sizes and measurement temperatures come from the
            // item's properties as of the date; temperature, pressures, density and viscosity come
            // from the row and the analysis.
            _input.SetValues( asOfDate, 
                              item.GetPropertyCodeListValue( _gasMeterDef.PlateMat.Name, asOfDate),
                              item.GetPropertyCodeListValue( _gasMeterDef.PipeMat.Name, asOfDate),
                              item.GetPropertyCodeListValue( _gasMeterDef.TapType.Name, asOfDate),
                              item.GetPropertyCodeListValue( _gasMeterDef.TapLoc.Name, asOfDate),
                              true,                                                                 // This ise uncertainty of orifice dimensions result
                              item.GetPropertyDecimal( _gasMeterDef.PlateSize.Name, asOfDate),
                              item.GetPropertyDecimal( _gasMeterDef.PipeSize.Name, asOfDate),
                              item.GetPropertyDecimal( _gasMeterDef.PlateMeasTemp.Name, asOfDate),
                              item.GetPropertyDecimal( _gasMeterDef.PipeMeasTemp.Name, asOfDate),
                              row.GetNullableDecimal( _meterReadColRef.temp),
                              row.GetNullableDecimal( _meterReadColRef.press),
                              row.GetNullableDecimal( _meterReadColRef.diff_press),
                              flow_gas_dens,
                              viscosity,
                              null);
 
           // Fills _output, including its Info, from the values just set on _input.
           _calc.Calculate(_input, _output);

            if (_output.Info.IsValid)    // If error none of the below should be altered.
            {
                CalcUtils.TrySetValue(row, _meterReadColRef.mass_rate, _mtrReadDef.MassRate, _output.MassFlowRate);
                // The mass rate is written whenever the result is valid, but the coefficient only
                // when the accuracy flag is true; otherwise the row's coefficient column is left
                // as it was.
                if (_output.IsCoefficientOfDischargeAccurate == true)
                    CalcUtils.TrySetValue(row, _meterReadColRef.coefficient, _mtrReadDef.Coefficient, _output.CoefficientOfDischarge);
            }
            // Returned whether or not the row was updated, carrying any warnings and errors.
            return _output.Info;
        }

        #endregion

    }

    /// <summary>
    /// Holds the AGA3_85 inputs, converts each measured value into the calculation's units when it
    /// is set, and checks the values in Validate.
    /// </summary>
    public class AGA3_85CalcInput: CalcInputBase
    {
        private AGA3_85Calc _calc;
        private string _orifMaterial;
        public string _tapType;
        public string _tapLocation;
        private decimal? _latitude;
        /// <summary>
        /// Each ...Core field holds a value already in the calculation's units, and the matching
        /// ...Uom field holds the unit callers supply that value in.
        /// </summary>
        private decimal? _pipeSizeCore;
        private string _pipeSizeUom;
        private decimal? _plateSizeCore;
        private string _plateSizeUom;
        private decimal? _baseTempCore;
        private string _baseTempUom;
        private decimal? _basePressureCore;
        private string _basePressureUom;
        private decimal? _flowingTempCore;
        private string _flowingTempUom;
        private decimal? _flowingPressureCore;
        private string _flowingPressureUom;
        private decimal? _differentialPressureCore;
        private string _differentialPressureUom;
        private decimal? _flowingDensityCore;
        private string _flowingDensityUom;
        private decimal? _airDensityCore;
        private string _airDensityUom;
        private decimal? _elevationCore;
        private string _elevationUom;
        private string _densityMethod;
        private DataRow _compAnalysis;

        private AGA3_85CalcInput( ):base()
        {
        }

        public AGA3_85CalcInput(AGA3_85Calc calc, string pipeSizeUom, string plateSizeUom, string baseTempUom, string basePressureUom, 
            string flowingTempUom, string flowingPressureUom, string differentialPressureUom, 
            string flowingDensityUom, string airDensityUom, string elevationUom)
        {
            // Stores the calculation whose unit properties are the conversion targets, along with
            // the source unit for each measured value; these must be in place before any value is
            // set.
            _Initialize( calc, pipeSizeUom, plateSizeUom, baseTempUom, basePressureUom, flowingTempUom, flowingPressureUom, 
                differentialPressureUom, flowingDensityUom, airDensityUom, elevationUom);
        }

        private void _Initialize( AGA3_85Calc calc, string pipeSizeUom, string plateSizeUom, string baseTempUom, string basePressureUom, 
            string flowingTempUom, string flowingPressureUom, string differentialPressureUom, 
            string flowingDensityUom, string airDensityUom, string elevationUom)
        {
            _calc = calc;
            _pipeSizeUom = pipeSizeUom;
            _plateSizeUom = plateSizeUom;
            _baseTempUom = baseTempUom;
            _basePressureUom = basePressureUom;
            _flowingTempUom = flowingTempUom;
            _flowingPressureUom = flowingPressureUom;
            _differentialPressureUom = differentialPressureUom;
            _flowingDensityUom = flowingDensityUom;
            _airDensityUom = airDensityUom;
            _elevationUom = elevationUom;
        }

        /// <summary>
        /// Resets the material, tap and measured values through the converting properties;
        /// latitude, density method and the composition row are left as they are.
        /// </summary>
        protected override void ClearValuesInternal()
        {
            _orifMaterial = null;
            _tapType = null;
            _tapLocation = null;
            _pipeSize = null;
            _plateSize = null;
            _baseTemp = null;
            _basePressure = null;
            _flowingTemp = null;
            _flowingPressure = null;
            _differentialPressure = null;
            _flowingDensity = null;
            _airDensity = null;
            _elevation = null;
        }


        /// <summary>
        /// Assigns every input for one calculation. AsOfDateInternal is set first because each
        /// converting setter below passes it to UnitConverterCache.Convert; moving it later would
        /// convert with the previous date.
        /// </summary>
        public void SetValues(DateTime asOfDate, string orifMaterial, string tapType, string tapLocation,
                          decimal? pipeSize, decimal? plateSize,
                          decimal? baseTemp, decimal? basePressure,
                          decimal? flowingTemp, decimal? flowingPressure,
                          decimal? differentialPressure, decimal? flowingDensity,
                          decimal? airDensity, decimal? elevation, decimal? latitude,
                          string densityMethod,
                          DataRow compAnalysis)
        {
            this.AsOfDateInternal = asOfDate;

            this._orifMaterial = orifMaterial;
            this._tapType = tapType;
            this._tapLocation = tapLocation;
            // These assignments go through the private converting properties, so each value is
            // stored in the calculation's unit.
            this._pipeSize = pipeSize;
            this._plateSize = plateSize;
            this._baseTemp = baseTemp;
    
            this._basePressure = basePressure;

            this._flowingTemp = flowingTemp;

            this._flowingPressure = flowingPressure;

            this._differentialPressure = differentialPressure;

            this._flowingDensity = flowingDensity;

            this._airDensity = airDensity;

            this._elevation = elevation;
            // Latitude, density method and the composition row are stored as given, with no
            // conversion.
            this._latitude = latitude;
            this._densityMethod = densityMethod;
            this._compAnalysis = compAnalysis;
        }


        #region Public Properties

        public string OrifMaterial
        {
            get { return _orifMaterial; }
            set { _orifMaterial = value; }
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
        public decimal? Latitude
        {
            get { return _latitude; }
            set { _latitude = value; }
        }

        /// <summary>
        /// Converts from the caller's pipe unit into the calculation's diameter unit. The getter
        /// returns the converted value, so reading PipeSize back gives calculation units, not the
        /// unit the value was set in.
        /// </summary>
        private decimal? _pipeSize
        {
            get { return _pipeSizeCore; }
            set
            {
                _pipeSizeCore = UnitConverterCache.Convert(_pipeSizeUom, _calc.DiameterUom,
                    this.AsOfDateInternal, value);
            }
        }
        /// <summary>
        /// The public setter passes through the converting private property, so it converts just as
        /// SetValues does, using the current AsOfDateInternal.
        /// </summary>
        public decimal? PipeSize
        {
            get { return _pipeSize; }
            set
            { 
                _pipeSize = value; 
            }
        }

        /// <summary>
        /// The plate size converts into the same diameter unit as the pipe size, which keeps the
        /// size comparison in Validate consistent.
        /// </summary>
        private decimal? _plateSize
        {
            get { return _plateSizeCore; }
            set
            {
                _plateSizeCore = UnitConverterCache.Convert(_plateSizeUom, _calc.DiameterUom,
                    this.AsOfDateInternal, value);
            }
        }

        public decimal? PlateSize
        {
            get { return _plateSize; }
            set { _plateSize = value; }
        }

        /// <summary>
        /// Base and flowing temperatures both convert into the calculation's temperature unit.
        /// </summary>
        private decimal? _baseTemp
        {
            get { return _baseTempCore; }
            set
            {
                _baseTempCore = UnitConverterCache.Convert(_baseTempUom, _calc.TemperatureUom,
                    this.AsOfDateInternal,
                    value);
            }
        }
        public decimal? BaseTemp
        {
            get { return _baseTemp; }
            set { _baseTemp = value; }
        } 

        /// <summary>
        /// Base and flowing pressures both convert into the calculation's pressure unit.
        /// </summary>
        private decimal? _basePressure
        {
            get { return _basePressureCore; }
            set
            {
                _basePressureCore = UnitConverterCache.Convert(_basePressureUom, _calc.PressureUom,
                    this.AsOfDateInternal,
                    value);
            }
        }
        public decimal? BasePressure
        {
            get { return _basePressure; }
            set { _basePressure = value; }
        }


        private decimal? _flowingTemp
        {
            get { return _flowingTempCore; }
            set
            {
                _flowingTempCore = UnitConverterCache.Convert(_flowingTempUom, _calc.TemperatureUom,
                    this.AsOfDateInternal,
                    value);
            }
        }
        public decimal? FlowingTemp
        {
            get { return _flowingTemp; }
            set { _flowingTemp = value; }
        } 

        private decimal? _flowingPressure
        {
            get { return _flowingPressureCore; }
            set
            {
                _flowingPressureCore = UnitConverterCache.Convert(_flowingPressureUom, _calc.PressureUom,
                    this.AsOfDateInternal,
                    value);
            }
        }
        public decimal? FlowingPressure
        {
            get { return _flowingPressure; }
            set { _flowingPressure = value; }
        }


        /// <summary>
        /// Differential pressure converts into its own calculation unit, separate from the one used
        /// for base and flowing pressures.
        /// </summary>
        private decimal? _differentialPressure
        {
            get { return _differentialPressureCore; }
            set
            {
                _differentialPressureCore = UnitConverterCache.Convert(_differentialPressureUom, _calc.DifferentialPressureUom,
                    this.AsOfDateInternal, value);
            }
        }
        public decimal? DifferentialPressure
        {
            get { return _differentialPressure; }
            set { _differentialPressure = value; }
        }

        /// <summary>
        /// Flowing density and air density both convert into the calculation's density unit.
        /// </summary>
        private decimal? _flowingDensity
        {
            get { return _flowingDensityCore; }
            set
            {
                _flowingDensityCore = UnitConverterCache.Convert(_flowingDensityUom, _calc.DensityUom, 
                    this.AsOfDateInternal,
                    value);
            }
        }
        public decimal? FlowingDensity
        {
            get { return _flowingDensity; }
            set { _flowingDensity = value; }
        }

        private decimal? _airDensity
        {
            get { return _airDensityCore; }
            set
            {
                _airDensityCore = UnitConverterCache.Convert(_airDensityUom, _calc.DensityUom,
                    this.AsOfDateInternal,
                    value);
            }
        }

        public decimal? AirDensity
        {
            get { return _airDensity; }
            set { _airDensity = value; }
        }

        /// <summary>
        /// Elevation is converted into the calculation's diameter unit, the only length unit this
        /// input uses.
        /// </summary>
        private decimal? _elevation
        {
            get { return _elevationCore; }
            set
            {
                _elevationCore = UnitConverterCache.Convert(_elevationUom, _calc.DiameterUom,
                    this.AsOfDateInternal,
                    value);
            }
        }
        public decimal? Elevation
        {
            get { return _elevation; }
            set { _elevation = value; }
        }

        public string DensityMethod
        {
            get { return _densityMethod; }
            set 
            {
                _densityMethod = value;
            }
        }

        public DataRow CompAnalysis
        {
            get { return _compAnalysis; }
            set { _compAnalysis = value; }
        }

        #endregion
        /// <summary>
        /// Adds errors for configuration problems and warnings for missing measured values. The
        /// checks do not stop one another, so a single call may add several messages, and every
        /// check looks at converted values.
        /// </summary>
        public override void Validate(CalcResultInfo info)
        {
            if (_pipeSize == null)  // Our internQal pipe size.
            {
                CalcError calcError = new CalcError(ResMgr.GetStringFormat("Calc.AGA3_85.pipeSizeNotDefined", "Configuration error, Pipe diameter must be defined for AGA3_85"));
                info.AddError(calcError);
            }
            if (_orifMaterial == null)
            {
                CalcError calcError = new CalcError(ResMgr.GetStringFormat("Calc.AGA3_85.OrifMaterialNotDefined", "Configuration error, Orifice material must be defined AGA3_85"));
                info.AddError(calcError);
             }
            if (_plateSize == null)
            {
                CalcError calcError = new CalcError(ResMgr.GetStringFormat("Calc.AGA3_85.PlateSizeNotDefined", "Configuration error, Plate diameter must be defined for AGA3_85"));
                info.AddError(calcError);
            }

            // Compares sizes in the calculation's diameter unit. A lifted comparison is false when
            // either size is null, so a missing size yields only its own error above; a pipe of 2
            // with a plate of 2 adds this error.
            if (_pipeSize <= _plateSize)
            {
                // PipeSize and PlateSize return converted values, so the numbers in this message
                // are in the calculation's unit.
                CalcError calcError = new CalcError(ResMgr.GetStringFormat("Calc.AGA3_85.PlateBiggerThanPipe", "Configuration error, Pipe diameter {0} is not bigger than plate size {1}",this.PipeSize,this.PlateSize));
                info.AddError(calcError);
            }
            // Missing measured values are reported as warnings, not errors, so they alone do not
            // add an error.
            if (_flowingTemp == null)
            {
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.FlowingTemp","flowing temperature")));
            }
            if (_flowingPressure == null)
            {
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.FlowingPress","flowing pressure")));
            }
            if (_differentialPressure == null )
            {
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.DiffPress","differential pressure")));
            }
            if (_flowingDensity == null)
            {
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.FlowingDensity","flowing density")));
            }
            // This is an exact, case-sensitive match, so a null or lower-case tap type also adds
            // an error.
            if ( this.TapType != "FLANGE" && this.TapType != "PIPE" )
            {
                CalcError calcError = new CalcError(ResMgr.GetStringFormat("Calc.Generic.InvalidTapType", "Flange type {0} not supported by AGA3_85 calculation", this.TapType));
                info.AddError(calcError);
            }
            // A null differential pressure compares false here and yields only the warning above,
            // while a value of -0.1 adds this error.
            if (_differentialPressure < 0)
            {
                CalcError calcError = new CalcError(ResMgr.GetStringFormat("Calc.AGA3_85.DiffPressBelowZeroFooBar", "Differential pressure was < 0"));
                info.AddError(calcError);
            }
        }
    }


    /// <summary>
    /// Holds the AGA3_85 volume flow rate and stores it in the configured output unit.
    /// </summary>
    public class AGA3_85CalcOutput: CalcOutputBase
    {
        private AGA3_85Calc _calc;
        private decimal? _volumeFlowRateCore;
        private string _volumeFlowRateUom;

        private AGA3_85CalcOutput():base()
        {
 
        }

        public AGA3_85CalcOutput(AGA3_85Calc calc, string volumeFlowRateUom)
        {
           _Initialize( calc, volumeFlowRateUom);
        }

        private void _Initialize( AGA3_85Calc calc, string volumeFlowRateUom)
        {
            _calc = calc;
            _volumeFlowRateUom = volumeFlowRateUom;
        }

        protected override void ClearValuesInternal()
        {
            _volumeFlowRate = null;
        }

        #region Private Properties
        /// <summary>
        /// Converts the opposite way to the input, from the calculation's volume rate unit into the
        /// configured unit. The calculation assigns values in its own unit and callers read them in
        /// theirs.
        /// </summary>
        private decimal? _volumeFlowRate
        {
            get { return _volumeFlowRateCore; }
            set
            {
                _volumeFlowRateCore = UnitConverterCache.Convert(_calc.VolumeRateUom, _volumeFlowRateUom, 
                    this.AsOfDateInternal,
                    value);
                }
        }
        #endregion

        #region Public Properties
        public decimal? VolumeFlowRate
        {
            get { return _volumeFlowRate; }
            set { _volumeFlowRate = value; }
        }
        #endregion
    }

    /// <summary>
    /// Rounding helpers that return null unchanged.
    /// </summary>
    public static class AGA3CalcRounding
    {
        

        /// <summary>
        /// Rounds to the nearest multiple of roundingfactor, with halves going away from zero. For
        /// 12.34 with 0.1, 123.4 + 0.5 = 123.9 is truncated to 123, giving 12.3; for -12.36, -124.1
        /// is truncated to -124, giving -12.4. Null and zero are returned as is, and a zero factor
        /// throws DivideByZeroException.
        /// </summary>
        public static decimal? AbsoluteRound(decimal? value, decimal roundingfactor)
        {
            decimal? retVal = value;
            if( value != null && value != 0m)
            {
                decimal? result;

                result = value / roundingfactor;
                result += (value > 0) ? 0.5m : -0.5m;
                result = (decimal)MathUtils.Truncate((decimal)result);
                result *= roundingfactor;

                retVal = result;
            }
            return retVal;
        }
        /// <summary>
        /// round in general
        /// </summary>
        public static decimal? RelativeRound(decimal? input, decimal roundingfactor)
        {
            // Rounds to a step sized by the value's magnitude and roundingfactor. The step comes
            // from the power of ten that brings |value × roundingfactor| into the range 1 to 10,
            // and is then set to 1, 2 or 5 units of that scale according to the leading digits.
            decimal? result = input;
            if (input != null)
            {
                decimal value = (decimal)input;
                if (value != 0m)
                {
                    // increment10 carries both the value's sign and the scale, so value *
                    // increment10 below is positive, and the final division restores sign and
                    // magnitude. roundingfactor must be non-zero, or absValue stays 0 and the
                    // first loop never ends.
                    decimal absValue = Math.Abs(value * roundingfactor);
                    decimal increment10 = 1.0m;
                    if (value < decimal.Zero)
                    {
                        increment10 = -1.0m;
                    }
                    // Scales absValue into the range 1 to 10, and a value of exactly 10 stays 10.
                    // For example, 0.5678 with factor 0.01 gives 0.005678, which is scaled three
                    // times to 5.678 with increment10 at 1000.
                    while (absValue < decimal.One)
                    {
                        absValue *= 10m;
                        increment10 *= 10m;
                    }
                    while (absValue > 10m)
                    {
                        absValue /= 10m;
                        increment10 /= 10m;
                    }
                    decimal roundedvalue = 0m;
                    // A leading part below 2 rounds to whole units of the scale, below 5 to even
                    // units, and above 5 + 5 × factor to multiples of 5. For 123.4 with 0.01,
                    // absValue is 1.234, so 123.4 + 0.5 truncates to 123; 0.5678 gives 5 × 114 =
                    // 570, which becomes 0.57.
                    if (absValue < 2m)
                        roundedvalue = (decimal)MathUtils.Truncate(value * increment10 + 0.5m);
                    else if (absValue < 5)
                        roundedvalue = (decimal)(2m * MathUtils.Truncate(value * increment10 / 2.0m + 0.5m));
                    else if (absValue > 5m + 5m * roundingfactor)
                        roundedvalue = (decimal)(5m * MathUtils.Truncate(value * increment10 / 5.0m + 0.5m));
                    else
                    {
                        // Just at or above 5, a multiple of 2 is used unless it passes the nearest
                        // multiple of 10, in which case the multiple of 5 is used. For 5.015 with
                        // 0.01, the value scales to 501.5, the multiple of 10 is 500 and the
                        // multiple of 2 is 502, so 500 is taken and the result is 5.
                        decimal valuemultiple10 = (decimal)(10m * MathUtils.Truncate(value * increment10 / 10.0m + 0.5m));
                        decimal valuemultiple2 = (decimal)(2m * MathUtils.Truncate(value * increment10 / 2.0m + 0.5m));
                        roundedvalue = valuemultiple2;
                        if (roundedvalue > valuemultiple10)
                        {
                            roundedvalue = (decimal)(5m * MathUtils.Truncate(value * increment10 / 5.0m + 0.5m));
                        }
                    }

                    // Dividing by the signed increment10 maps the rounded magnitude back. For
                    // -34.56 with 0.1, increment10 is -1 and the rounded magnitude is 34, so the
                    // result is -34.
                    result = (roundedvalue / increment10);
                }
            }
            return result;
        }
    }

}
