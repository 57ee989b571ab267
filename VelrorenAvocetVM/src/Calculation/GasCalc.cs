/*
 * Computes the derived values of one gas meter read row (pressures, densities, volumes, mass,
 * energy, rates, and the oil and water volumes implied by the row's cgr and wgr ratios), writes
 * them into the row, and collects errors, warnings and info in one CalcResultInfo that is cleared
 * and returned on every call. Each Calculate call goes through _CalculateCore, which converts
 * pressure and sets density first. It then runs either a plug-in named on the meter type's code
 * row or a per-meter method chosen by meter type, and finally derives density from mass and
 * volume. Method and property choices are read from the item as of the read's start time, and
 * per-meter methods run their steps in a fixed order because later steps read columns that earlier
 * ones wrote. The item, the result object and several lazily built calculators live in fields
 * shared across calls, so calls on one instance must not overlap.
 */
using System;
using System.Data;
using Velroren.AvocetVM.Config;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.Utilities;

using Velroren.AvocetVM.Calculation.Core;


namespace Velroren.AvocetVM.Calculation
{
    /// <summary>
    /// This class provides the logic to calculate vol, mass, energy, etc. for Gas Meter Reads
    /// </summary>
    /// <remarks>
    /// All calculated values will both generate a result and update the row data
    /// </remarks>
    public class GasCalc
    {
        /// <summary>
        /// Meter type codes compared with the item's meter type property in _CalculateCore's
        /// switch; the three cone codes share one path. A code missing from this list throws there
        /// unless its code row names a plug-in, in which case the switch is never reached.
        /// </summary>
        private const string METER_GAS_DIRECT_ENTRY = "DE";
        private const string METER_GAS_ORIFICE = "ORIFICE";
        private const string METER_GAS_PD = "PD";
        private const string METER_GAS_TURBINE = "TURBINE";
        private const string METER_VCONE_PTUBE = "VCONE_PTUBE";
        private const string METER_VCONE_TPLATE = "VCONE_TPLATE";
        private const string METER_WAFER_CONE = "WAFER_CONE";

        /// <summary>
        /// Pressure read method codes. _CalculatePressure converts only for the two average-root
        /// codes and LINEAR_PCT; the linear absolute and gauge codes and NONE leave the row alone.
        /// The absolute codes LINEAR_A and AVG_ROOT_A also make the chart volume method add
        /// atmospheric pressure to a gauge reading.
        /// </summary>
        private const string METER_PRESS_AVG_ROOT_A = "AVG_ROOT_A";
        private const string METER_PRESS_AVG_ROOT_G = "AVG_ROOT_G";
        private const string METER_PRESS_LINEAR_PCT = "LINEAR_PCT";
        private const string METER_PRESS_LINEAR_A = "LINEAR_A";
        private const string METER_PRESS_LINEAR_G = "LINEAR_G";
        private const string METER_PRESS_NONE = "NONE";

        /// <summary>
        /// Gas density method codes. Most are handled before the meter calculation in
        /// _CalculatePreDensity. MASS_VOL and GRAVITY are also handled afterwards in
        /// _CalculatePostDensity, which derives gas_dens from the final mass and volume.
        /// MANUAL_STD, MANUAL_FLW and GRAVITY additionally steer which density correction
        /// _CalculateGasVolumeUsingMassAndDensity runs, and MANUAL_STD decides whether
        /// _ClearDensity keeps gas_dens.
        /// </summary>
        private const string METER_GAS_DENS_MASS_VOL = "MASS_VOL";
        private const string METER_GAS_DENS_AGA8_DT = "AGA8-DT";
        private const string METER_GAS_DENS_AGA8_GRS_N2 = "AGA8-GRS-N2";
        private const string METER_GAS_DENS_AGA8_GRS_HV = "AGA8-GRS-HV";
        private const string METER_GAS_DENS_RK = "RK";
        private const string METER_GAS_DENS_GRAVITY = "GRAVITY";
        private const string METER_GAS_DENS_MANUAL_FLW = "MANUAL_FLW";
        private const string METER_GAS_DENS_MANUAL_STD = "MANUAL_STD";
        private const string METER_GAS_DENS_NONE = "NONE";
        private const string METER_GAS_DENS_ANALYSIS = "ANALYSIS";

        /// <summary>
        /// Gas volume method codes. Each meter type accepts only a subset in its own volume switch,
        /// and a code outside that subset throws a ConfigurationException from the switch, ending
        /// the calculation for that read.
        /// </summary>
        private const string METER_GAS_VOL_NONE = "NONE";
        private const string METER_GAS_VOL_CHART = "CHART";
        private const string METER_GAS_VOL_AGA3_85 = "AGA3_85";
        private const string METER_GAS_VOL_MASS_DENSITY = "MASS_DENS";
        private const string METER_GAS_VOL_MASS_DENS = "MASS_DENS";
        private const string METER_GAS_VOL_AGA7 = "AGA7";
        private const string METER_GAS_VOL_MANUAL = "MANUAL";
        private const string METER_GAS_VOL_MANUAL_FLW = "MANUAL_FLW";
        private const string METER_GAS_VOL_MANUAL_MTR = "MANUAL_MTR";
        private const string METER_GAS_VOL_CUM = "CUMULATIVE";
        private const string METER_GAS_VOL_CUM_FLW = "CUMULATIVE_FLW";

        /// <summary>
        /// Gas mass method codes. Orifice meters take AGA3 and ISO5167, and they take NONE or
        /// VOL_DENS only together with the AGA3_85 volume method. Cone meters take only CONE_FL.
        /// The remaining meter types take MANUAL, VOL_DENS or NONE in differing subsets.
        /// </summary>
        private const string METER_GAS_MASS_NONE = "NONE";
        private const string METER_GAS_MASS_AGA3 = "AGA3";
        private const string METER_GAS_MASS_ISO5167 = "ISO5167";
        private const string METER_GAS_MASS_CONE_FL = "CONE_FL";
        private const string METER_GAS_MASS_VOL_DENS = "VOL_DENS";
        private const string METER_GAS_MASS_MANUAL = "MANUAL";

        /// <summary>
        /// Gas energy method codes. MASS_HEAT multiplies mass by a heat value per mass, and
        /// VOL_HEAT multiplies volume by a heat value per volume. MANUAL copies an entered energy,
        /// and NONE nulls it. Direct entry rejects MASS_HEAT, and orifice and cone meters reject
        /// MANUAL.
        /// </summary>
        private const string METER_GAS_EGY_MASS_HEAT = "MASS_HEAT";
        private const string METER_GAS_EGY_VOL_HEAT = "VOL_HEAT";
        private const string METER_GAS_EGY_MANUAL = "MANUAL";
        private const string METER_GAS_EGY_NONE = "NONE";

        /// <summary>
        /// SECONDS_IN_HOUR is the whole flow time used for hourly reads; SECONDS_IN_DAY is the
        /// divisor in the AGA3_85 volume step.
        /// </summary>
        private const int SECONDS_IN_HOUR = 3600;
        private const int SECONDS_IN_DAY = 86400;

        /// <summary>
        /// The item whose properties drive every method choice. Only the Calculate overload that
        /// takes an item sets it; the other overload reuses the last item set. An instance must
        /// therefore see the item overload first, or _CalculateCore reaches a null _item outside
        /// its try block and throws.
        /// </summary>
        private Item _item;
        /// <summary>
        /// Column holding the read's time. Its value becomes the as-of date of property lookups and
        /// the anchor for flow-time fallbacks. The four-argument constructor passes
        /// readColRef.start_datetime for it.
        /// </summary>
        private DbColRef _startDatetimeColRef;
        private MtrReadColRef _readColRef;
        private GasAnalysisColRef _analysisColRef;
        private CompAnalysisColRef _compColRef;
        /// <summary>
        /// Read definition for the transaction type. Its column definitions supply the unit of each
        /// read column, so values are converted out of these units before arithmetic and back into
        /// them before being written.
        /// </summary>
        private MtrReadDef _readDef;
        /// <summary>
        /// Item definition of the transaction type. Only its ChangeInterval is used, when the gas
        /// volume rate calculator is first built.
        /// </summary>
        private ItemDef _transactionDef;
        /// <summary>
        /// Built on the first average-root pressure conversion and reused for the life of the
        /// instance. It is bound to the read type and the column references given at construction.
        /// </summary>
        private StaticPressureConversionCalcWrapper _staticPressureConversionCalcWrapper;
        /// <summary>
        /// Has the same lifetime as the static pressure wrapper, but it is built only once a method
        /// that needs differential pressure is configured.
        /// </summary>
        private DiffPressureConversionCalcWrapper _diffPressureConversionCalcWrapper;
        /// <summary>
        /// Built lazily on the first rate calculation and reused afterwards. It reads gas_vol and
        /// writes gas_vol_rate.
        /// </summary>
        private DailyRateMultiRowCalculator _gasVolRateCalc;
        /// <summary>
        /// Created once and reused. Both cumulative paths re-point it at the current item each
        /// time because the item can change between calls.
        /// </summary>
        private CumulativeCalculator _cumulativeCalc;
        /// <summary>
        /// The meter, analysis and component definitions supply the property names looked up on the
        /// item and the units of analysis and meter values.
        /// </summary>
        private GasMeterDef _meterDef = new GasMeterDef();
        private GasAnalysisDef _analysisDef = new GasAnalysisDef();
        private CompAnalysisDef _compDef = new CompAnalysisDef();
        /// <summary>
        /// Read once when the instance is built, and the constructor rejects any value other than
        /// Imperial or Metric. _CalculateOtherVolumes and _CalcGasMass read the unit system from
        /// the config cache again instead of using this field.
        /// </summary>
        private UnitSystem _unitSystem = Config.ConfigCache.GetUnitSystem(DataConfig.AppId);
        /// <summary>
        /// The single result object shared by every step. Helpers add messages to it and set
        /// ValuesChanged on it; _CalculateCore clears it at the start of each call and returns it.
        /// </summary>
        private CalcResultInfo _info = new CalcResultInfo();

        /// <summary>
        /// Construct a gas calculator.
        /// </summary>
        private GasCalc() { ; }

        //-----------------------------------------------------------------------------------------------
        /// <summary>
        /// Constructs a new instance of the <see cref="Velroren.AvocetVM.Calculation.GasCalc"/>) class.
        /// </summary>
        /// <param name="transactionType">Transaction type - generally INPUT, CORRECTED, or ORIGINAL</param>
        /// <param name="startDatetimeColRef">Start datetime column - not necessarily the same as <see cref="Velroren.AvocetVM.Data.ColRef.MtrReadColRef.start_datetime"/> for some transactions</param>
        /// <param name="readColRef">A reference to the read columns</param>
        /// <param name="analysisColRef">A reference to the analysis columns.  Null when not using analyses</param>
        /// <param name="compColRef">A reference to the analysis component columns.  Null when not using analyses</param>
        /// <param name="isPrivate">Set true when the calculations are being used for the private extension</param>
        /// <returns>An instance of the <see cref="Velroren.AvocetVM.Calculation.GasCalc"/> class</returns>
        private GasCalc(string transactionType, 
            DbColRef startDatetimeColRef, 
            MtrReadColRef readColRef, 
            GasAnalysisColRef analysisColRef, 
            CompAnalysisColRef compColRef, 
            bool isPrivate)
        {
            // Only references and definitions are captured here; wrappers and calculators that
            // depend on them are created later, on first use or per call.
            _startDatetimeColRef = startDatetimeColRef;
            _readDef = new MtrReadDef(transactionType);
            _readColRef = readColRef;
            _analysisColRef = analysisColRef;
            _compColRef = compColRef;
            _transactionDef = ItemTypeDefCache.GetItemDef(transactionType);

            // Only Imperial and Metric are accepted because the unit-selection switches in the
            // energy and mass-and-density methods fill units for just those two. Any other value
            // would leave the unit names null, so construction throws instead.
            UnitSystem unitSystem = _unitSystem;
            if (unitSystem != UnitSystem.Imperial && unitSystem != UnitSystem.Metric)
            {
                throw new CalculationException(ResMgr.GetStringFormat(
                    "Calc.InvalidUnitSystem",
                    "Invalid UnitSystem specified: {0}.",
                    _unitSystem.ToString()));
            }
        }

        //----------------------------------------------------------------------------------------------
        /// <summary>
        /// Constructs a new instance of the <see cref="Velroren.AvocetVM.Calculation.GasCalc"/> class.
        /// </summary>
        /// <param name="transactionType">Transaction type - generally INPUT, CORRECTED, or ORIGINAL</param>
        /// <param name="startDatetimeColRef">Start datetime column - not necessarily the same as <see cref="Velroren.AvocetVM.Data.ColRef.MtrReadColRef.start_datetime"/> for some transactions</param>
        /// <param name="readColRef">A reference to the read columns</param>
        /// <param name="analysisColRef">A reference to the analysis columns.  Null when not using analyses</param>
        /// <param name="compColRef">A reference to the analysis component columns.  Null when not using analyses</param>
        /// <returns>An instance of the <see cref="Velroren.AvocetVM.Calculation.GasCalc"/> class</returns>
        public GasCalc(string transactionType,
            DbColRef startDatetimeColRef,
            MtrReadColRef readColRef,
            GasAnalysisColRef analysisColRef,
            CompAnalysisColRef compColRef
            ) : this(transactionType, startDatetimeColRef, readColRef, analysisColRef, compColRef, false)
        { ; }

        //----------------------------------------------------------------------------------------------
        /// <summary>
        /// Constructs a new instance of the <see cref="Velroren.AvocetVM.Calculation.GasCalc"/> class for 
        /// calculating explicit records where those records have previously been imported.
        /// </summary>
        /// <remarks>
        /// The transaction type informs results as to which set of transactions it is on.
        /// This code will calculate Original, Original Oil, etc.  It will not calculate Input or Corrected other volumes.
        /// Also, the item JSON will be used instead of the item table.
        /// </remarks>
        /// <param name="transactionType">Transaction type - generally ORIGINAL_OIL, etc.</param>
        /// <param name="readColRef">A reference to the read columns</param>
        /// <param name="analysisColRef">A reference to the analysis columns.  Null when not using analyses</param>
        /// <param name="compColRef">A reference to the analysis component columns.  Null when not using analyses</param>
        /// <returns>An instance of the <see cref="Velroren.AvocetVM.Calculation.GasCalc"/> class</returns>
        public GasCalc(string transactionType,
            MtrReadColRef readColRef,
            GasAnalysisColRef analysisColRef,
            CompAnalysisColRef compColRef
            ) : this(transactionType, readColRef.start_datetime, readColRef, analysisColRef, compColRef, false)
        { ; }

        //----------------------------------------------------------------------------------------------
        /// <summary>
        /// Calculate a single row
        /// </summary>
        /// <param name="item">The item owning the read data</param>
        /// <param name="readRow">The read row to update</param>
        /// <param name="previousReadRow">The previous (prior in time) read row (may be null, e.g., when first row in list)</param>
        /// <param name="nextReadRow">The next (after in time) read row (may be null, e.g., when last row in list)</param>
        /// <param name="analysisRow">The analysis row - reflecting the period of the read</param>
        /// <param name="compRow">The component analysis row - reflecting the period of the read</param>
        /// <returns>Result information</returns>
        /// <remarks>
        /// The item operating on serves several purposes.  When the item is visiting this as part of an export, 
        /// it will be the current state.
        /// </remarks>
        public CalcResultInfo Calculate(Item item,
            string sourceColumn,
            DataRow readRow,
            DataRow previousReadRow,
            DataRow nextReadRow,
            DataRow analysisRow,
            DataRow compRow)
        {
            // Stores the item so every helper reads its properties. The item stays set for later
            // calls through the overload that takes no item.
            _item = item;
            return _CalculateCore(sourceColumn, readRow, previousReadRow, nextReadRow, analysisRow, compRow);
        }

        //----------------------------------------------------------------------------------------------
        /// <summary>
        /// Calculate a single row
        /// </summary>
        /// <param name="readRow">The read row to update</param>
        /// <param name="previousReadRow">The previous (prior in time) read row (may be null, e.g., when first row in list)</param>
        /// <param name="nextReadRow">The next (after in time) read row (may be null, e.g., when last row in list)</param>
        /// <param name="analysisRow">The analysis row - reflecting the period of the read</param>
        /// <param name="compRow">The component analysis row - reflecting the period of the read</param>
        /// <returns>Result information</returns>
        public CalcResultInfo Calculate(string sourceColumn,
            DataRow readRow,
            DataRow previousReadRow,
            DataRow nextReadRow,
            DataRow analysisRow,
            DataRow compRow)
        {
            // Relies on the item stored by an earlier call of the other overload.
            return _CalculateCore(sourceColumn, readRow, previousReadRow, nextReadRow, analysisRow, compRow);
        }

        //----------------------------------------------------------------------------------------------
        private CalcResultInfo _CalculateCore(string sourceColumn,
            DataRow readRow,
            DataRow previousReadRow,
            DataRow nextReadRow,
            DataRow analysisRow,
            DataRow compRow)
        {
            // Clearing resets the shared result. A result a caller kept from a previous call is
            // the same instance, so it is emptied too.
            _info.Clear();

            // The time is read before the try block. A null row, or a value that is missing or not
            // a DateTime, therefore throws straight out of Calculate instead of becoming an error
            // entry.
            DateTime timeOfRead = (DateTime)readRow[_startDatetimeColRef];
            // Pressure conversion and pre-density run inside a try block, so a failure there is
            // recorded as an error and the meter calculation still runs afterwards.
            try
            {
                _CalculatePressure(readRow, timeOfRead);
                _CalculatePreDensity(readRow, analysisRow, compRow, timeOfRead);
            }
            catch (Exception ex)
            {
                _info.AddError(new CalcError(ex.Message));
            }

            // Meter type as of the read time. It selects both the code row checked for a plug-in
            // and the case of the built-in switch.
            String meterType = _item.GetPropertyCodeListValue(_meterDef.Type.Name, timeOfRead);
            bool isMeter = true;
            if (readRow == null)
            {
                isMeter = false;
            }
            // Are we using predefined type ? or its those predefined types which needs to be calculated ?
            DataRow meterRow = CodeListCache.GetCodeRow(_meterDef.Type.CodeList, meterType);
            string meterPluginAssemblyName = meterRow["CHAR1"].ToString();
            string meterPlugInClass = meterRow["CHAR2"].ToString();
            
            if (!string.IsNullOrEmpty(meterPluginAssemblyName) && !string.IsNullOrEmpty(meterPlugInClass) && isMeter)
            {
                try
                {
                    // Generate instance of plugin using reflection
                    object meterInstance = AssemblyUtils.CreateInstance(
                            meterPluginAssemblyName, GetAssemblyLocationEnum.Both, meterPlugInClass);

                    // A null instance only adds an error; control then falls through to
                    // post-density.
                    if (meterInstance == null)
                    {
                        _info.AddError(new CalcError(
                            ResMgr.GetStringFormat(
                                "Calc.InvalidPlugInAssembly",
                                "Invalid plug-in calculator {0} {1}, cannot create instance",
                                meterPluginAssemblyName,
                                meterPlugInClass)));
                    }
                    else
                    {
                        // Is this plugin actually implementing correct Inteface and can work with our signature ?
                        IGasCalculator plugin = (IGasCalculator)(meterInstance as IGasCalculator);

                        if (plugin != null)
                        {
                            // This is custom type, Assembly, Class name are mentioned and implementing Interface
                            _info.Append(plugin.CalculateRow(_item, sourceColumn, readRow, previousReadRow, nextReadRow, analysisRow, compRow));
                        }
                        else
                        {
                            //Lets inform user that class is not implemting IGasPlugIn, So Calculation steps will not be used.
                            _info.AddError(new CalcError(
                                ResMgr.GetStringFormat(
                                    "Calc.InvalidPlugInClass",
                                    "Invalid plug-in calculator {0} {1}, does not implement calculator interface",
                                    meterPluginAssemblyName,
                                    meterPlugInClass)));
                        }
                    }

                }
                catch (Exception)
                {
                    // Any exception from loading, creating or running the plug-in adds a generic
                    // error and returns at once. Post-density and the clearing of results are then
                    // skipped for that read.
                    _info.AddError(new CalcError(
                        ResMgr.GetStringFormat(
                            "Calc.InvalidPlugIn",
                            "Invalid plug-in calculator",
                            meterPluginAssemblyName,
                            meterPlugInClass
                            )));
                    return _info;
                }

            }
            else
            {
                // Calculate for Gas Meter.
                switch (meterType)
                {
                    case METER_GAS_DIRECT_ENTRY:
                        _CalculateDirectEntry(sourceColumn, readRow, previousReadRow, nextReadRow, analysisRow, timeOfRead);
                        break;

                    case METER_GAS_ORIFICE:
                        _CalculateOrifice(sourceColumn, readRow, nextReadRow, analysisRow, compRow, timeOfRead);
                        break;

                    case METER_GAS_PD:
                        _CalculatePositiveDisplacement(sourceColumn, readRow, previousReadRow, nextReadRow, analysisRow, compRow, timeOfRead);
                        break;

                    case METER_GAS_TURBINE:
                        _CalculateTurbine(sourceColumn, readRow, previousReadRow, nextReadRow, analysisRow, compRow, timeOfRead);
                        break;

                    case METER_VCONE_PTUBE:
                    case METER_VCONE_TPLATE:
                    case METER_WAFER_CONE:
                        _CalculateCone(sourceColumn, readRow, nextReadRow, analysisRow, compRow, timeOfRead);
                        break;

                    // An unknown meter type throws unless the row is flagged as not a meter. A
                    // null type is shown as "(null)" in the message.
                    default:
                        if (isMeter)
                        {
                            throw new CalculationException(string.Format("Unhandled meter type.  Meter Type: {0}.  As Of Date: {1}.",
                                meterType ?? "(null)",
                                timeOfRead));
                        }
                        break;
                }
            }

            // Since the ordering of other volumes calcs are unknown
            // make sure that you do this at the very end.
            _CalculatePostDensity(readRow, timeOfRead);

            // When the result is not valid, the volume, mass, energy and density columns are
            // reset, with gas_vol falling back to the override value or null. Partial results from
            // this call are therefore not kept in the row.
            if (!_info.IsValid)
            {
                _ClearResults(readRow);
            }

            return _info;
        }

        //----------------------------------------------------------------------------------------------
        /// <summary>
        /// Perform all pressure calculations
        /// </summary>
        /// <param name="readRow">The read row to update</param>
        /// <param name="asOfDate">Date of interest</param>
        private void _CalculatePressure(DataRow readRow, DateTime asOfDate)
        {
            // Unknown or null method codes match no case and leave pressures untouched, the same
            // as the explicit do-nothing cases.
            String meterPressureMethod = _item.GetPropertyCodeListValue(_meterDef.PressReadM.Name, asOfDate);

            switch (meterPressureMethod)
            {
                case METER_PRESS_AVG_ROOT_A:
                case METER_PRESS_AVG_ROOT_G:
                case METER_PRESS_LINEAR_PCT:
                    _CalculatePressureUsingAverageRoot(readRow, asOfDate);
                    break;

                case METER_PRESS_LINEAR_A:
                case METER_PRESS_LINEAR_G:
                    // do nothing
                    break;

                case METER_PRESS_NONE:
                    // do nothing
                    break;
            }
        }


        //----------------------------------------------------------------------------------------------
        private void _CalculatePressureUsingAverageRoot(DataRow readRow, DateTime asOfDate)
        {
            // A null row skips all conversion. The static wrapper is created on first use and then
            // reused for every later read.
            if (readRow != null)
            {
                if (_staticPressureConversionCalcWrapper == null)
                {
                    _staticPressureConversionCalcWrapper = new StaticPressureConversionCalcWrapper(
                        _readDef.Def.Type, _readColRef);
                }

                // A missing static range nulls press and records a missing-property error. The
                // wrapper still runs afterwards, and its result is merged as well.
                if (_item.GetPropertyDecimal(_meterDef.StatRange.Name, asOfDate).HasValue == false)
                {
                    //There is nothing else we can do if pressure is null for float pressures that are not set through import.
                    CalcUtils.TrySetNull(readRow, _readColRef.press);
                    _info.AddError(new PropertyMissingCalcError(ItemTypeDefCache.GetItemDef("GAS_METER").Label,
                            ItemTypeDefCache.GetPropertyDef("GAS_METER", _meterDef.StatRange.Name).Label));
                }
                _info.Append(_staticPressureConversionCalcWrapper.Calculate(_item, asOfDate, readRow));

                // Both codes default to NONE when the property has no value. A meter without these
                // properties therefore matches none of the conditions below and skips differential
                // conversion.
                String meterGasVolumeMethod = _item.GetPropertyCodeListValue(_meterDef.GasVolM.Name, asOfDate, METER_GAS_VOL_NONE);
                String meterGasMassMethod = _item.GetPropertyCodeListValue(_meterDef.GasMassM.Name, asOfDate, METER_GAS_MASS_NONE);

                // Differential pressure is converted only for chart volume and for the AGA3,
                // ISO5167 and cone-flow mass methods. Chart volume reads diff_press directly in
                // _CalculateGasVolumeUsingChart.
                if (meterGasVolumeMethod == METER_GAS_VOL_CHART ||
                    meterGasMassMethod == METER_GAS_MASS_AGA3 ||
                    meterGasMassMethod == METER_GAS_MASS_ISO5167 ||
                    meterGasMassMethod == METER_GAS_MASS_CONE_FL)
                {
                    if (_diffPressureConversionCalcWrapper == null)
                    {
                        _diffPressureConversionCalcWrapper = new DiffPressureConversionCalcWrapper(
                            _readDef.Def.Type, _readColRef);
                    }

                    // Uses the same pattern as the static range: an error is recorded and
                    // diff_press is nulled, then the wrapper still runs.
                    if (_item.GetPropertyDecimal(_meterDef.DiffRange.Name, asOfDate).HasValue == false)
                    {
                        _info.AddError(new PropertyMissingCalcError(ItemTypeDefCache.GetItemDef("GAS_METER").Label,
                                ItemTypeDefCache.GetPropertyDef("GAS_METER", _meterDef.DiffRange.Name).Label));
                        CalcUtils.TrySetNull(readRow, _readColRef.diff_press);
                    }

                    _info.Append(_diffPressureConversionCalcWrapper.Calculate(_item, asOfDate, readRow));
                }
            }
        }

        //----------------------------------------------------------------------------------------------
        private void _CalculatePreDensity(DataRow readRow, DataRow analysisRow, DataRow compRow, DateTime asOfDate)
        {
            // Density is set before the meter calculation because the mass-and-density volume step
            // and the vol-dens mass step read gas_dens and flw_gas_dens. MASS_VOL and unknown
            // codes do nothing here; MASS_VOL gets its density only in _CalculatePostDensity.
            String gasDensityMethod = _item.GetPropertyCodeListValue(_meterDef.GasDensM.Name, asOfDate);
            switch (gasDensityMethod)
            {
                case METER_GAS_DENS_MASS_VOL:
                    // do nothing
                    break;

                case METER_GAS_DENS_AGA8_DT:
                    _CalculateGasDensityUsingAGA8Detailed(readRow, analysisRow, compRow, asOfDate);
                    break;

                case METER_GAS_DENS_AGA8_GRS_N2:
                    _CalculateGasDensityUsingAGA8GrossN2(readRow, analysisRow, compRow, asOfDate);
                    break;

                case METER_GAS_DENS_AGA8_GRS_HV:
                    _CalculateGasDensityUsingAGA8GrossHeatValue(readRow, analysisRow, compRow, asOfDate);
                    break;

                case METER_GAS_DENS_RK:
                    _CalculateGasDensityUsingRedlichKwong(readRow, analysisRow, compRow, asOfDate);
                    break;

                case METER_GAS_DENS_GRAVITY:
                    _CalculateGasDensityUsingGravityCorrelation(readRow, analysisRow, asOfDate);
                    break;

                case METER_GAS_DENS_MANUAL_FLW:
                    _CalculateGasDensityUsingManualFlowing(readRow, analysisRow, asOfDate);
                    break;

                case METER_GAS_DENS_MANUAL_STD:
                    _CalculateGasDensityUsingManualStandard(readRow, analysisRow, asOfDate);
                    break;

                case METER_GAS_DENS_NONE:
                    _CalculateGasDensityUsingNone(readRow, asOfDate);
                    break;

                case METER_GAS_DENS_ANALYSIS:
                    _CalculateGasDensityUsingAnalysis(readRow, analysisRow, asOfDate);
                    break;
            }
        }

        //----------------------------------------------------------------------------------------------
        private void _CalculatePostDensity(DataRow readRow, DateTime asOfDate)
        {
            // Only MASS_VOL and GRAVITY are handled here. For GRAVITY, gas_dens is replaced by
            // mass over volume even though the gravity wrapper already ran in pre-density, and it
            // becomes null when the volume is null or zero.
            String gasDensityMethod = _item.GetPropertyCodeListValue(_meterDef.GasDensM.Name, asOfDate);
            if ((gasDensityMethod == METER_GAS_DENS_MASS_VOL) ||
                (gasDensityMethod == METER_GAS_DENS_GRAVITY))
            {
                _CalculateGasDensityUsingMassAndVolume(readRow, asOfDate);
            }
        }

        //----------------------------------------------------------------------------------------------
        /// <summary>
        /// Perform all orifice meter calculations
        /// </summary>
        /// <param name="readRow">The read row to update</param>
        /// <param name="nextReadRow">The next (after in time) read row (may be null, e.g., when last row in list)</param>
        /// <param name="analysisRow">The analysis row</param>
        /// <param name="asOfDate">The asOfDate to use</param>
        private void _CalculateOrifice(string sourceColumn, DataRow readRow, DataRow nextReadRow, DataRow analysisRow, DataRow compRow, DateTime asOfDate)
        {
            // A missing plate or pipe size clears the row's results but does not stop the method.
            // The sizes are still copied to the row as null, and the rest of the calculation
            // proceeds.
            decimal? plateSize = _item.GetPropertyDecimal(_meterDef.PlateSize.Name, asOfDate);
           
            if (plateSize == null)
            {
                _ClearResults(readRow);
            }

            decimal? pipeSize = _item.GetPropertyDecimal(_meterDef.PipeSize.Name, asOfDate);
            if (pipeSize == null)
            {
                _ClearResults(readRow);
            }
            _info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _readColRef.plate_size, _readDef.PlateSize, plateSize);
            _info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _readColRef.pipe_size, _readDef.PipeSize, pipeSize);


            // Set when mass is to come from volume and density. That step has to wait until the
            // volume switch, shrink and overrides below have settled the volumes.
            bool recalculateGasMassVolume = false;
            string meterGasMassMethod = _item.GetPropertyCodeListValue(_meterDef.GasMassM.Name, asOfDate);
            string meterGasVolumeMethod = _item.GetPropertyCodeListValue(_meterDef.GasVolM.Name, asOfDate);

            // AGA3 and ISO5167 hand the read and analysis rows to their wrappers, whose results
            // are merged. mass_rate is read from the row afterwards to build gas_mass.
            switch (meterGasMassMethod)
            {
                case METER_GAS_MASS_AGA3:
                    _CalculateGasMassRateUsingAGA3(readRow, analysisRow, asOfDate);
                    break;

                case METER_GAS_MASS_ISO5167:
                    _CalculateGasMassRateUsingISO5167(readRow, analysisRow, asOfDate);
                    break;

                // NONE nulls gas_mass only when the volume method is AGA3_85; paired with any
                // other volume method, it is recorded as an error.
                case METER_GAS_MASS_NONE:
                    if (meterGasVolumeMethod == METER_GAS_VOL_AGA3_85)
                    {
                        _CalculateGasMassUsingNone(readRow, asOfDate);
                    }
                    else
                    {
                        _info.AddError(new CalcError(
                            ResMgr.GetStringFormat("Calc.Orifice.InvalidGasMassMethod",
                                "Gas Mass Method={0} is incorrectly configured. Please use 'AGA3-90', 'ISO5167' instead and if volume method is 'AGA3-85' you also can use mass methods 'None' and 'Volume and Density'.",
                                meterGasMassMethod)));
                    }
                    break;

                // VOL_DENS is likewise accepted only with AGA3_85. The mass is then computed after
                // the volume, through recalculateGasMassVolume.
                case METER_GAS_MASS_VOL_DENS:
                    if (meterGasVolumeMethod == METER_GAS_VOL_AGA3_85)
                    {
                        recalculateGasMassVolume = true;
                    }
                    else
                    {
                        _info.AddError(new CalcError(
                                ResMgr.GetStringFormat("Calc.Orifice.InvalidGasMassMethod",
                                    "Gas Mass Method={0} is incorrectly configured. Please use 'AGA3-90', 'ISO5167' instead and if volume method is 'AGA3-85' you also can use mass methods 'None' and 'Volume and Density'.",
                                    meterGasMassMethod)));
                    }
                    break;

                // Any other code, including the cone-flow and manual codes, is recorded as an
                // error rather than thrown, so the volume and energy steps below still run.
                default:
                    _info.AddError(new CalcError(
                            ResMgr.GetStringFormat("Calc.Orifice.InvalidGasMassMethod",
                                "Gas Mass Method={0} is incorrectly configured. Please use 'AGA3-90', 'ISO5167' instead and if volume method is 'AGA3-85' you also can use mass methods 'None' and 'Volume and Density'.",
                                meterGasMassMethod)));
                    break;
            }

            // When the result is not valid, results are cleared here, yet the method continues and
            // the steps below still write their values.
            if (!_info.IsValid)
            {
                _ClearResults(readRow);
            }

            // Flow time is computed once and used both for gas_mass here and for the volume rate
            // later.
            decimal? flowTimeInSeconds = _GetFlowTimeSeconds(readRow, nextReadRow);
            // Mass over the flow time is the rate in kg/s multiplied by seconds, then converted to
            // the row's mass unit. For example, 0.5 kg/s over 86,400 s gives 43,200 kg. If the
            // rate or the flow time is null, the product is null and gas_mass is written as null.
            decimal? massRateFlw = readRow[_readColRef.mass_rate] as decimal?;
            decimal? indGasMass =
                UnitConverterCache.Convert(_readDef.MassRate.Uom, UnitConstants.KILOGRAM_PER_SECOND, massRateFlw) *
                flowTimeInSeconds;

            indGasMass = UnitConverterCache.Convert(UnitConstants.KILOGRAM, _readDef.GasMass.Uom, indGasMass);

            _info.ValuesChanged |= CalcUtils.TrySetValue(
                readRow, _readColRef.gas_mass, _readDef.GasMass, indGasMass);

            // AGA3_85 receives the analysis and component rows. An unsupported volume code resets
            // gas_vol to the override, nulls the rate, and then throws.
            switch (meterGasVolumeMethod)
            {
                case METER_GAS_VOL_AGA3_85:
                    _CalculateGasVolumeUsingAGA3_85(readRow, asOfDate, analysisRow, compRow);
                    break;

                case METER_GAS_VOL_MASS_DENSITY:
                    _CalculateGasVolumeUsingMassAndDensity(readRow, analysisRow, asOfDate);
                    break;

                case METER_GAS_VOL_NONE:
                    _CalculateGasVolumeUsingNone(readRow, asOfDate);
                    break;

                default:
                    _ClearVolume(readRow);
                    throw new ConfigurationException(
                        ResMgr.GetStringFormat("Calc.Orifice.InvalidGasVolumeMethod",
                            "Gas Volume Method={0} is incorrectly configured. Please use 'AGA3-85', 'Mass and Density' or 'None' method instead.", 
                            meterGasVolumeMethod));
            }

            // Shrink scales the freshly computed gas_vol, then an active override replaces it,
            // then oil and water volumes and the rate are taken from the final gas_vol. Moving the
            // derived steps earlier would base them on a volume that the override later changes.
            _ApplyShrinkFactor(readRow, asOfDate);

            _UseOverridesIfPresent(readRow);

            _CalculateOtherVolumes(readRow, asOfDate);

            _CalculateGasVolumeRateUsingFlowtime(readRow, flowTimeInSeconds);

            // Mass from volume times density runs only now, after gas_vol and flw_gas_vol are
            // final.
            if (recalculateGasMassVolume)
            {
                _CalculateGasMassUsingVolumeAndDensity(readRow);
            }

            // Energy comes last because the mass-heat method reads gas_mass and the volume-heat
            // method reads gas_vol. MANUAL is not accepted for orifice meters, and an unknown code
            // nulls gas_energy before throwing.
            String meterGasEnergyMethod = _item.GetPropertyCodeListValue(_meterDef.GasEgyM.Name, asOfDate);
            switch (meterGasEnergyMethod)
            {
                case METER_GAS_EGY_MASS_HEAT:
                    _CalculateGasEnergyUsingMassHeat(readRow, analysisRow, asOfDate);
                    break;

                case METER_GAS_EGY_VOL_HEAT:
                    _CalculateGasEnergyUsingVolumeHeat(readRow, analysisRow, asOfDate);
                    break;

                case METER_GAS_EGY_NONE:
                    _CalculateGasEnergyUsingNone(readRow, asOfDate);
                    break;

                default:
                    _ClearEnergy(readRow);
                    throw new ConfigurationException(
                        ResMgr.GetStringFormat("Calc.Orifice.InvalidGasEnergyMethod",
                            "Gas Energy Method={0} is incorrectly configured. Please use 'Mass Heat Value', 'Volume Heat Value' or 'None' method instead.", meterGasEnergyMethod));
            }
        }

        //----------------------------------------------------------------------------------------------
        private void _CalculateGasEnergyUsingNone(DataRow readRow, DateTime asOfDate)
        {
            // Used by every meter type for the NONE energy code.
            CalcUtils.TrySetNull(readRow, _readColRef.gas_energy);
        }


        //----------------------------------------------------------------------------------------------
        private void _CalculateGasEnergyUsingMassHeat(DataRow readRow, DataRow analysisRow, DateTime asOfDate)
        {
            // Units are chosen per unit system: heat per pound, pounds and BTU for Imperial;
            // joules per kilogram, kilograms and joules for Metric. Heat and mass are converted
            // into these units, multiplied, and the product is converted to the row's energy unit.
            string savedEnergyUom = null, kgmUom = null, indEgyUom = null;

            switch (_unitSystem)
            {
                case UnitSystem.Imperial:
                    savedEnergyUom = UnitConstants.BTU_PER_POUND;
                    kgmUom = UnitConstants.POUND_MASS;
                    indEgyUom = UnitConstants.BTU;
                    break;

                case UnitSystem.Metric:
                    savedEnergyUom = UnitConstants.JOULE_PER_KILOGRAM;
                    kgmUom = UnitConstants.KILOGRAM;
                    indEgyUom = UnitConstants.JOULE;
                    break;
            }

            decimal? massHeat;
            // The analysis row's mass heat takes precedence; without an analysis row, the meter
            // property as of the read date is used. A null heat or a null gas_mass makes gasEnergy
            // null, which is written as null.
            if (analysisRow != null)
            {
                massHeat = UnitConverterCache.Convert(_analysisDef.MassHeat.Uom, savedEnergyUom, asOfDate,
                    analysisRow[_analysisColRef.mass_heat] as decimal?);
            }
            else
            {
                massHeat = UnitConverterCache.Convert(_meterDef.MassHeat.Uom, savedEnergyUom, asOfDate,
                    _item.GetPropertyDecimal(_meterDef.MassHeat.Name, asOfDate));
            }

            decimal? gasMass = UnitConverterCache.Convert(
                    _readDef.GasMass.Uom, kgmUom, asOfDate,
                    readRow[_readColRef.gas_mass] as decimal?);

            // For example, 50,000,000 J/kg times 2 kg gives 100,000,000 J before conversion to the
            // row's unit.
            decimal? gasEnergy = massHeat * gasMass;

            gasEnergy = UnitConverterCache.Convert(indEgyUom, _readDef.GasEnergy.Uom, asOfDate, gasEnergy);

            _info.ValuesChanged |= CalcUtils.TrySetValue(
                readRow, _readColRef.gas_energy, _readDef.GasEnergy, gasEnergy);
        }

        //----------------------------------------------------------------------------------------------
        private void _CalculateGasEnergyUsingVolumeHeat(DataRow readRow, DataRow analysisRow, DateTime asOfDate)
        {
            // Has the same shape as the mass-heat method, with volume units: BTU per cubic foot,
            // cubic feet and BTU for Imperial, or joules per cubic metre, cubic metres and joules
            // for Metric.
            string savedEnergyUom = null, ft3Uom = null, indEgyUom = null;
            switch (_unitSystem)
            {
                case UnitSystem.Imperial:
                    savedEnergyUom = UnitConstants.BTU_PER_CUBIC_FEET;
                    ft3Uom = UnitConstants.CUBIC_FEET;
                    indEgyUom = UnitConstants.BTU;
                    break;

                case UnitSystem.Metric:
                    savedEnergyUom = UnitConstants.JOULE_PER_CUBIC_METER;
                    ft3Uom = UnitConstants.CUBIC_METER;
                    indEgyUom = UnitConstants.JOULE;
                    break;
            }

            decimal? volumeHeat;
            // Without an analysis row, the heat value comes from the read row's own gas_heat_vol
            // column rather than from a meter property, unlike the mass-heat method.
            if (analysisRow != null)
            {
                volumeHeat = UnitConverterCache.Convert(_analysisDef.VolHeat.Uom, savedEnergyUom, asOfDate,
                    analysisRow[_analysisColRef.vol_heat] as decimal?);
            }
            else
            {
                volumeHeat = UnitConverterCache.Convert(_readDef.GasHeatVol.Uom, savedEnergyUom, asOfDate,
                    readRow.GetNullableDecimal(_readColRef.gas_heat_vol));
            }
      
            decimal? gasVol = UnitConverterCache.Convert(_readDef.GasVol.Uom, ft3Uom, asOfDate,
                                readRow[_readColRef.gas_vol] as decimal?);

            // For example, 1,000 BTU/ft3 times 500 ft3 gives 500,000 BTU. A null on either side
            // leaves gas_energy null.
            decimal? gasEnergy = volumeHeat * gasVol;

            gasEnergy = UnitConverterCache.Convert(indEgyUom, _readDef.GasEnergy.Uom, asOfDate, gasEnergy);

            _info.ValuesChanged |= CalcUtils.TrySetValue(
                readRow, _readColRef.gas_energy, _readDef.GasEnergy, gasEnergy);
        }

        //----------------------------------------------------------------------------------------------
        private void _CalculateGasEnergyUsingManual(DataRow readRow, DateTime asOfDate)
        {
            // Used by the direct entry, turbine and positive displacement meters for the MANUAL
            // energy code; it copies the entered ind_gas_egy into gas_energy.
            readRow.TrySetValue(_readColRef.gas_energy, _readDef.GasEnergy, readRow.GetNullableDecimal(_readColRef.ind_gas_egy));
        }

        //----------------------------------------------------------------------------------------------
        /// <summary>
        /// Get the number of seconds between a given read and the next
        /// </summary>
        /// <param name="readRow">The read row to start with</param>
        /// <param name="nextReadRow">The read row to end with - may be null</param>
        /// <returns>
        /// If the duration cannot be found, returns <c>null</c>.
        /// Otherwise, the number of seconds as <c>decimal</c>.
        /// </returns>
        /// <remarks>
        /// Uses one hour if the window type is hour.
        /// Otherwise uses the flow time when present; without it,
        /// uses one day if the window type is day,
        /// uses the number of days in the prior month if the window type is month,
        /// uses the next read data/time if the window type is event.
        /// </remarks>
        private decimal? _GetFlowTimeSeconds(DataRow readRow, DataRow nextReadRow)
        {
            // Stays null when no duration can be found, for example an event read with neither a
            // flow time nor a next row.
            decimal? retVal = null;

            // The interval comes from the read definition, not from _transactionDef, which
            // configures the rate calculator.
            string changeInterval = _readDef.Def.ChangeInterval;
            switch (changeInterval)
            {
                // Hourly reads use 3,600 seconds whenever the start time is present; any flow_time
                // value is ignored.
                case ItemCore.ChangeIntervals.Hour :
                    DateTime? dateTimeObj1 = readRow[_startDatetimeColRef].ToNullableDateTime();
                    if (dateTimeObj1.HasValue)
                    {
                       retVal = new decimal(SECONDS_IN_HOUR);
                    }
                    break;

                case ItemCore.ChangeIntervals.Day:
                    // flow_time is converted from its own unit to seconds, so 12 hours becomes
                    // 43,200.
                    decimal? flowTimeSeconds = readRow[_readColRef.flow_time] as decimal?;
                    if (flowTimeSeconds != null)
                    {
                        flowTimeSeconds = UnitConverterCache.Convert(_readDef.FlowTime.Uom, UnitConstants.SECOND, flowTimeSeconds);
                        retVal = flowTimeSeconds;
                    }
                    else
                    {
                        // Without flow_time, the span from the midnight before to midnight of the
                        // read date is used, which is 86,400 seconds.
                        DateTime? dateTimeObj = readRow[_startDatetimeColRef].ToNullableDateTime();
                        if (dateTimeObj != null)
                        {
                            DateTime currDate = dateTimeObj.Value.Date;
                            DateTime previousDayDate = currDate.AddDays(-1);

                            TimeSpan spanInDays = currDate.Subtract(previousDayDate);

                            retVal = Convert.ToDecimal(spanInDays.TotalSeconds);
                        }
                    }
                    break;

                case ItemCore.ChangeIntervals.Month:
                    // Monthly reads also use flow_time first, converted to seconds.
                    decimal? flwTimeInSeconds = readRow[_readColRef.flow_time] as decimal?;
                    if (flwTimeInSeconds != null)
                    {
                        flwTimeInSeconds = UnitConverterCache.Convert(_readDef.FlowTime.Uom, UnitConstants.SECOND, flwTimeInSeconds);
                        retVal = flwTimeInSeconds;
                    }
                    else
                    {
                        // Without flow_time, the length of the month before the read's month is
                        // used: the start of the read's month minus one month. A prior month of 30
                        // days gives 30 × 86,400 = 2,592,000 seconds.
                        DateTime? dateTimeObj2 = readRow[_startDatetimeColRef].ToNullableDateTime();
                        if (dateTimeObj2 != null)
                        {
                            DateTime currentDate = dateTimeObj2.Value.Date;
                            DateTime beginingOfMonth = currentDate.BeginningOfMonth();
                            DateTime startOfPriorMonth = beginingOfMonth.AddMonths(-1);
                            TimeSpan spanningDays = beginingOfMonth.Subtract(startOfPriorMonth);

                            retVal = Convert.ToDecimal(spanningDays.TotalSeconds);
                        }
                    }
                    break;

                case ItemCore.ChangeIntervals.Event:
                    // Event reads also use flow_time first, converted to seconds.
                    decimal? flwTimeSeconds = readRow[_readColRef.flow_time] as decimal?;
                    if ((flwTimeSeconds != null))
                    {
                        flwTimeSeconds = UnitConverterCache.Convert(_readDef.FlowTime.Uom, UnitConstants.SECOND, flwTimeSeconds);
                        retVal = flwTimeSeconds;
                    }
                    else
                    {
                        // Otherwise the duration is the time to the next read's start; reads six
                        // hours apart give 21,600 seconds. A missing next row or a missing start
                        // time keeps the result null.
                        if (nextReadRow != null)
                        {
                            DateTime? readDateTime = readRow[_startDatetimeColRef].ToNullableDateTime();
                            DateTime? nextReadDateTime = nextReadRow[_startDatetimeColRef].ToNullableDateTime();
                            if (readDateTime.HasValue && nextReadDateTime.HasValue)
                            {
                                retVal = Convert.ToDecimal(nextReadDateTime.Value.Subtract(readDateTime.Value).
                                    TotalSeconds);
                            }
                        }
                    }
                    break;

                // Any other interval value throws instead of returning a guessed duration.
                default:
                    throw new UnhandledCaseException(_readDef.Def.ChangeInterval, "ChangeInterval");
            }

            return retVal;
        }

        //----------------------------------------------------------------------------------------------
        /// <summary>
        /// Calculate gas volume rate given the source column (volume typically), date time, and duration
        /// </summary>
        /// <param name="readRow">The reading row</param>
        /// <param name="durationSeconds">Duration in seconds</param>
        private void _CalculateGasVolumeRateUsingFlowtime(DataRow readRow, decimal? durationSeconds)
        {
            // The calculator is built once with the gas_vol and gas_vol_rate columns and the
            // transaction's change interval. Later calls reuse it with only the duration changing.
            if (_gasVolRateCalc == null)
            {
                _gasVolRateCalc = new DailyRateMultiRowCalculator(
                    _startDatetimeColRef,
                    _readColRef.gas_vol,
                    _readDef.GasVol,
                    _readColRef.gas_vol_rate,
                    _readDef.GasVolRate,
                    _transactionDef.ChangeInterval);
            }

            // The duration is passed as it is, null included, and the calculator's result is
            // merged.
            CalcResultInfo result = _gasVolRateCalc.Calculate(readRow, durationSeconds);

            _info.Append(result);
        }

        //----------------------------------------------------------------------------------------------
        private void _CalculateGasVolumeUsingChart(DataRow readRow, DateTime asOfDate)
        {
            // Chart volume reads differential pressure, static pressure and coefficient from the
            // row. indGasVlt stays null unless all three are present, in which case flw_gas_vol is
            // written as null.
            decimal? diffPres = readRow.GetNullableDecimal(_readColRef.diff_press);
            decimal? coefficient = readRow.GetNullableDecimal(_readColRef.coefficient);
            decimal? indGasVlt = null;

            decimal? press = readRow.GetNullableDecimal(_readColRef.press); 
            decimal? gasVol = readRow.GetNullableDecimal(_readColRef.ind_gas_vol);

            String meterPressureMethod = _item.GetPropertyCodeListValue(_meterDef.PressReadM.Name, asOfDate);

            // Static pressure is taken in psig and, for the absolute pressure methods, raised by
            // atmospheric pressure before use.
            if (diffPres != null && press != null && coefficient != null)
            {
                press = UnitConverterCache.Convert(_readDef.Press.Uom, UnitConstants.POUNDS_FORCE_PER_SQUARE_INCH_GAUGE, press);
                if (meterPressureMethod.Equals(METER_PRESS_LINEAR_A) || meterPressureMethod.Equals(METER_PRESS_AVG_ROOT_A))
                {
                    press = _CalculateBasePressureForAbsoluteGauge(asOfDate, press);
                }

                // Per CRS, take the square root of the product of whatever the differential and static base 
                // pressure flowing conditions are at (convert all manual readings to psi at 60F temperature 
                // when base pressure is psig) and divide one plus difference between 100 and observed flowing
                // temperatures times thermal expansion factor times chart temperature times .0001 into that 
                // square root; multiply times flow coefficient; convert minutes to seconds and times flow 
                // coefficient that was divided by one plus difference between 100 and observed flowing temperatures  
                // times thermal expansion factor times chart temperature times .0001; divide by seconds in day 
                // to determine gas volume rate for day in MSCF.
                indGasVlt = (decimal)Math.Sqrt((double)diffPres * (double)press) * coefficient;
                // The value so far is sqrt(diff × press) × coefficient, and it is then scaled by
                // flow seconds over the seconds in a day. For example, diff 100 and press 400 give
                // sqrt(40,000) = 200; with coefficient 2 that is 400, and over 43,200 seconds of
                // flow in an 86,400-second day the result is 200. A null flow_time makes the
                // result null.
                decimal? flowSeconds = readRow.GetNullableDecimal(_readColRef.flow_time);

                flowSeconds = UnitConverterCache.Convert(_readDef.FlowTime.Uom, UnitConstants.SECOND, flowSeconds);

                indGasVlt = indGasVlt * flowSeconds;

                decimal secondsPerDay = DateUtils.SecondsInDay();

                indGasVlt = indGasVlt / secondsPerDay;
            }

            _info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _readColRef.flw_gas_vol, _readDef.FlwGasVol, indGasVlt);

            // An entered ind_gas_vol takes precedence over the chart result for gas_vol, while
            // flw_gas_vol keeps the chart result. Whichever value is chosen goes through the
            // override rule.
            if (gasVol != null)
            {
                _UpdateGasVolumeIfOverrideNotPresent(readRow, gasVol);
            }
            else
            {
                _UpdateGasVolumeIfOverrideNotPresent(readRow, indGasVlt);
            }

            
            // After gas_vol is set, the contract-condition wrapper runs on the row; it is built
            // fresh on every call.
            MeterReadStdToContractGasConditionCalcWrapper _meterReadStdToGasFlowingConditionCalcWrapper =
                 new MeterReadStdToContractGasConditionCalcWrapper(_unitSystem,
                                                                         _readDef.Def.Type,
                                                                         _readColRef);
            _meterReadStdToGasFlowingConditionCalcWrapper.Calculate(_item, asOfDate, readRow);
        }

        //------------------------------------------------------------------------------------------------
        private decimal? _CalculateBasePressureForAbsoluteGauge(DateTime asOfDate, decimal? stat)
        {
            // Atmospheric pressure falls back to the meter's standard pressure when the
            // atmospheric property is empty. The value is then converted to psia.
            decimal? atmPressInPsia = _item.GetPropertyDecimal(_meterDef.AtmPress.Name, asOfDate,
                _item.GetPropertyDecimal(_meterDef.StdPress.Name, asOfDate));

            atmPressInPsia = UnitConverterCache.Convert(_meterDef.AtmPress.Uom, UnitConstants.PSIA, atmPressInPsia);

			// When neither pressure is set, 14.69 psia is used and a warning is added. For
			// example, 50 psig becomes 64.69; a null stat keeps the sum null.
			if (atmPressInPsia == null) //not needed for VPM to just use either the atm or standard pressure set.
            {
                atmPressInPsia = (decimal)14.69;
                _info.AddWarning(new CalcWarning(ResMgr.GetString("GasCalc.NoBasePressureData", "Both standard pressure and atmospheric pressure are not defined on the meter. Defaulting base pressure to 14.69 psia")));
            }
            
            return stat + atmPressInPsia;
        }

        //------------------------------------------------------------------------------------------------
        private void _CalculateGasVolumeUsingCumulativeStandard(
           string sourceColumn, DataRow readRow, DataRow previousReadRow, DateTime asOfDate)
        {
            // Without a previous row, the cumulative step is skipped with only an info message,
            // not an error. The volume below is then computed from whatever ind_gas_vol the row
            // already holds.
            if (previousReadRow == null)
            {
                _info.AddInfo(new CalcInfo(ResMgr.GetString("CalcInfo.CumPreviousRowRequired", "A previous row is required to calculate a cumulative volume.")));
            }
            else
            {
				if (_cumulativeCalc == null)
                {
                    _cumulativeCalc = new CumulativeCalculator(
                        _readColRef.ind_gas_vol.ColumnName,
                        _readColRef.cum_gas_vol.ColumnName,
                        _readColRef.reset_gas_vol.ColumnName,
                        _startDatetimeColRef.ColumnName,
                        _item,
                        _meterDef.Rollover.Name,
                        _meterDef.RolloverUom.Name,
                        _readDef.IndGasVol);
                }
				else
				{
					_cumulativeCalc.CumItem = _item; //passed in item could be from the most recently imported record
				}
                // The calculator works on the indicated, cumulative and reset volume columns by
                // name and uses the meter's rollover properties. Its result is merged before
                // ind_gas_vol is read below.
                _info.Append(_cumulativeCalc.Calculate(readRow, previousReadRow, sourceColumn));
            }


            // ind_gas_vol is read only after the cumulative step, so any value that step wrote is
            // the one used.
            decimal? indGasVol = TypeConvertUtils.ToNullableDecimal(readRow[_readColRef.ind_gas_vol]);
            // The meter factor is stored on the row and defaults to one when missing. A factor of
            // 0.98 on 1,000 gives 980, and no factor leaves 1,000.
            decimal? mtrFactor = _item.GetPropertyDecimal(_meterDef.MtrFactor.Name, asOfDate);

            _info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _readColRef.meter_factor, _readDef.MeterFactor, mtrFactor);

            decimal? gasVol = (mtrFactor ?? Decimal.One) * indGasVol;

            _UpdateGasVolumeIfOverrideNotPresent(readRow, gasVol);

            // always calculate at both points for all gas meters
            MeterReadStdToFlowingGasConditionCalcWrapper meterReadStdToFlowingGasConditionCalcWrapper =
                new MeterReadStdToFlowingGasConditionCalcWrapper(_unitSystem,
                                                                       _readDef.Def.Type,
                                                                       _readColRef);
            // Flowing-condition volumes are derived from the standard volume first, then
            // contract-condition volumes; both wrappers are built fresh on every call.
            meterReadStdToFlowingGasConditionCalcWrapper.Calculate(_item, asOfDate, readRow);

            MeterReadStdToContractGasConditionCalcWrapper _meterReadStdToGasFlowingConditionCalcWrapper =
                new MeterReadStdToContractGasConditionCalcWrapper(_unitSystem,
                                                                       _readDef.Def.Type,
                                                                       _readColRef);
            _meterReadStdToGasFlowingConditionCalcWrapper.Calculate(_item, asOfDate, readRow);
        }

        //------------------------------------------------------------------------------------------------
        private void _CalculateGasVolumeUsingCumulativeFlowing(
            string sourceColumn, DataRow readRow, DataRow previousReadRow, DateTime asOfDate)
        {
            if (previousReadRow == null)
            {
                _info.AddInfo(new CalcInfo(ResMgr.GetString("CalcInfo.CumPreviousRowRequired", "A previous row is required to calculate a cumulative volume.")));
            }
            else
            {
                if (_cumulativeCalc == null)
                {
                    _cumulativeCalc = new CumulativeCalculator(_readColRef.ind_gas_vol.ColumnName,
                       _readColRef.cum_gas_vol.ColumnName,
                       _readColRef.reset_gas_vol.ColumnName,
                       _startDatetimeColRef.ColumnName,
                       _item, 
                       _meterDef.Rollover.Name,
                       _meterDef.RolloverUom.Name,
                       _readDef.IndGasVol);

                }
                else
                {
                    _cumulativeCalc.CumItem = _item;
                }
                _info.Append(_cumulativeCalc.Calculate(readRow, previousReadRow, sourceColumn));
            }

            // The flowing variant stores the factored volume in flw_gas_vol instead of gas_vol. It
            // then derives the standard volume in one of two ways.
            decimal? meterGasVlt = readRow.GetNullableDecimal(_readColRef.ind_gas_vol);
			decimal? mtrFactor = _item.GetPropertyDecimal(_meterDef.MtrFactor.Name, asOfDate);
            _info.ValuesChanged |= readRow.TrySetValue(_readColRef.meter_factor, _readDef.MeterFactor, mtrFactor);

			decimal? flwGasVol = (mtrFactor ?? Decimal.One) * meterGasVlt;
            _info.ValuesChanged |= readRow.TrySetValue(_readColRef.flw_gas_vol, _readDef.FlwGasVol, flwGasVol);

            // If gas volume is not calculated then calculate it from gas mass / density
            // Densities could be messed up when user decides use manual flowing density.
            if (!readRow.IsNull(_readColRef.gas_dens) && !readRow.IsNull(_readColRef.flw_gas_dens))
            {
                // There is no gas mass calculated yet, lets calculate gas mass amd store it.
                if (readRow.IsNull(_readColRef.gas_mass))
                {
                    // When both densities are present, a missing mass is filled as flowing volume
                    // times flowing density, and the standard volume is mass over standard
                    // density, all in the row's own units. For example, 100 × 5 gives 500 mass,
                    // and 500 / 1.25 gives 400 volume. A zero standard density skips the volume.
                    readRow.TrySetValue(
                        _readColRef.gas_mass,
                        _readDef.GasMass,
                        flwGasVol *
                        readRow.GetNullableDecimal(_readColRef.flw_gas_dens));
                }

                if (!readRow.IsNull(_readColRef.gas_mass) &&
                    readRow.GetNullableDecimal(_readColRef.gas_dens) != 0)
                {
                    _UpdateGasVolumeIfOverrideNotPresent(
                        readRow,
                        readRow.GetNullableDecimal(_readColRef.gas_mass) /
                        readRow.GetNullableDecimal(_readColRef.gas_dens));
                }
            }
            else
            {
                // Without both densities, the standard volume comes from the flowing-to-standard
                // condition wrapper, whose result is merged.
                MeterReadToStandardGasConditionCalcWrapper _meterReadToStandardGasConditionCalcWrapper =
                new MeterReadToStandardGasConditionCalcWrapper(_unitSystem,
                                                                       _readDef.Def.Type,
                                                                       _readColRef);
                _info.Append(_meterReadToStandardGasConditionCalcWrapper.Calculate(_item, asOfDate, readRow));
            }

            // always calculate at both points for all gas meters
            MeterReadStdToContractGasConditionCalcWrapper _meterReadStdToGasFlowingConditionCalcWrapper =
                new MeterReadStdToContractGasConditionCalcWrapper(_unitSystem,
                                                                       _readDef.Def.Type,
                                                                       _readColRef);
            _meterReadStdToGasFlowingConditionCalcWrapper.Calculate(_item, asOfDate, readRow);
        }

        //-------------------------------------------------------------------------------------------------
        private void _CalculateGasVolumeUsingManualStandard(DataRow readRow, DateTime asOfDate)
        {
            // The entered volume times the meter factor is treated as the standard volume. Flowing
            // and contract volumes are then derived from it by the two condition wrappers.
            decimal? gasVol = readRow[_readColRef.ind_gas_vol] as decimal?;
            decimal? mtrFactor = _item.GetPropertyDecimal(_meterDef.MtrFactor.Name, asOfDate);

            _info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _readColRef.meter_factor, _readDef.MeterFactor, mtrFactor);

            decimal? gasStdVolM = (mtrFactor ?? Decimal.One) * gasVol;

            _UpdateGasVolumeIfOverrideNotPresent(readRow, gasStdVolM);

            // always calculate at both points for all gas meters
            MeterReadStdToFlowingGasConditionCalcWrapper meterReadStdToFlowingGasConditionCalcWrapper =
                new MeterReadStdToFlowingGasConditionCalcWrapper(_unitSystem,
                                                                       _readDef.Def.Type,
                                                                       _readColRef);
            meterReadStdToFlowingGasConditionCalcWrapper.Calculate(_item, asOfDate, readRow);

            MeterReadStdToContractGasConditionCalcWrapper _meterReadStdToGasFlowingConditionCalcWrapper =
                new MeterReadStdToContractGasConditionCalcWrapper(_unitSystem,
                                                                       _readDef.Def.Type,
                                                                       _readColRef);
            _meterReadStdToGasFlowingConditionCalcWrapper.Calculate(_item, asOfDate, readRow);
        }

        //------------------------------------------------------------------------------------------------
        private void _CalculateGasVolumeUsingManualFlowing(DataRow readRow, DateTime asOfDate)
        {
            // Here the factored entry is the flowing volume. The standard volume comes from the
            // flowing-to-standard wrapper, and the contract volume is derived from that standard
            // volume.
            decimal? gasFlwVlt = readRow[_readColRef.ind_gas_vol] as decimal?;
            decimal? mtrFactor = _item.GetPropertyDecimal(_meterDef.MtrFactor.Name, asOfDate);

            _info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _readColRef.meter_factor, _readDef.MeterFactor, mtrFactor);

            decimal? flwGasVol = (mtrFactor ?? Decimal.One) * gasFlwVlt;

            _info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _readColRef.flw_gas_vol, _readDef.FlwGasVol, flwGasVol);

            MeterReadToStandardGasConditionCalcWrapper _meterReadToStandardGasConditionCalcWrapper =
                new MeterReadToStandardGasConditionCalcWrapper(_unitSystem,
                                                                       _readDef.Def.Type,
                                                                       _readColRef);
            _info.Append(_meterReadToStandardGasConditionCalcWrapper.Calculate(_item, asOfDate, readRow));

            // always calculate at both points for all gas meters
            MeterReadStdToContractGasConditionCalcWrapper _meterReadStdToGasFlowingConditionCalcWrapper =
                new MeterReadStdToContractGasConditionCalcWrapper(_unitSystem,
                                                                       _readDef.Def.Type,
                                                                       _readColRef);
            _meterReadStdToGasFlowingConditionCalcWrapper.Calculate(_item, asOfDate, readRow);
        }

        //------------------------------------------------------------------------------------------------
        private void _CalculateGasVolumeUsingManualMeter(DataRow readRow, DateTime asOfDate)
        {
            // The factored entry is stored as the meter-condition volume. Converting it needs the
            // meter pressure and temperature properties; a missing one records an error and
            // returns before the wrapper runs, leaving the standard volumes as they were.
            decimal? gasMtrVlt = readRow[_readColRef.ind_gas_vol] as decimal?;
            decimal? mtrFactor = _item.GetPropertyDecimal(_meterDef.MtrFactor.Name, asOfDate);

            _info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _readColRef.meter_factor, _readDef.MeterFactor, mtrFactor);

            decimal? mtrGasVol = (mtrFactor ?? Decimal.One) * gasMtrVlt;

            _info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _readColRef.mtr_gas_vol, _readDef.MtrGasVol, mtrGasVol);

            if (_item.GetPropertyDecimal(_meterDef.MtrPress.Name, asOfDate) == null)
            {
                _info.AddError(new CalcError(ResMgr.GetStringFormat("GasCalc.MissingMeterProperty", "Meter property {0} missing", _meterDef.MtrPress.Label)));
                return;
            }
            if (_item.GetPropertyDecimal(_meterDef.MtrTemp.Name, asOfDate) == null)
            {
                _info.AddError(new CalcError(ResMgr.GetStringFormat("GasCalc.MissingMeterProperty", "Meter property {0} missing", _meterDef.MtrTemp.Label)));
                return;
            }

            MeterReadContractToStdGasConditionCalcWrapper _meterReadContractToStandardGasConditionCalcWrapper =
            new MeterReadContractToStdGasConditionCalcWrapper(_unitSystem,
                                                                   _readDef.Def.Type,
                                                                   _readColRef);

            _info.Append(_meterReadContractToStandardGasConditionCalcWrapper.Calculate(_item, asOfDate, readRow));
        }

        //------------------------------------------------------------------------------------------------
        private void _CalculateGasVolumeUsingAGA3_85(DataRow readRow, DateTime asOfDate, DataRow analysisRow, DataRow compRow)
        {
            // The AGA3_85 wrapper receives the analysis and component rows along with the read
            // row, and its result is merged.
            MeterReadAGA3_85CalcWrapper meterReadAGA385CalcWrapper =
                new MeterReadAGA3_85CalcWrapper(_unitSystem, _readDef.Def.Type, true, _readColRef, _analysisColRef, _compColRef);
            _info.Append(meterReadAGA385CalcWrapper.Calculate(_item, asOfDate, readRow, analysisRow, compRow));

            decimal? massFlowRate = readRow[_readColRef.gas_vol_rate] as decimal?;
            decimal? flowTimeInSec = readRow[_readColRef.flow_time] as decimal?;
            flowTimeInSec = UnitConverterCache.Convert(_readDef.FlowTime.Uom, UnitConstants.SECOND, flowTimeInSec);
            // The wrapper leaves a daily rate in gas_vol_rate, so it is scaled by flow time over a
            // day. For example, 500 per day over 43,200 seconds of flow gives 500 × 43200 / 86400
            // = 250. The flow_time column is first converted to seconds.
            decimal? mscPerDay = massFlowRate * flowTimeInSec / SECONDS_IN_DAY;
            _UpdateGasVolumeIfOverrideNotPresent(readRow, mscPerDay);
        }

        //-----------------------------------------------------------------------------------------------
        private void _CalculateGasVolumeUsingAGA7(DataRow readRow, DateTime asOfDate)
        {
            decimal? kFactor = _item.GetPropertyDecimal(_meterDef.Kfactor.Name, asOfDate);

            // This plug-in needs primary value to be updated
            _info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _readColRef.kfactor, _readDef.Kfactor, kFactor);

            MeterReadTurbineMeterCalcWrapper meterReadTurbineMeterCalcWrapper =
                new MeterReadTurbineMeterCalcWrapper(_unitSystem, _readDef.Def.Type, _readColRef);
            _info.Append(meterReadTurbineMeterCalcWrapper.Calculate(_item, asOfDate, readRow));

            // After the turbine wrapper runs, ind_gas_vol times the meter factor becomes the
            // flowing volume. Standard and then contract volumes are derived from it.
            decimal? turbineGasVol = readRow[_readColRef.ind_gas_vol] as decimal?;
			decimal? mtrFactor = _item.GetPropertyDecimal(_meterDef.MtrFactor.Name, asOfDate);
            _info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _readColRef.meter_factor, _readDef.MeterFactor, mtrFactor);
            decimal? flwGasVol = (mtrFactor ?? Decimal.One) * turbineGasVol;
            _info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _readColRef.flw_gas_vol, _readDef.FlwGasVol, flwGasVol);

            MeterReadToStandardGasConditionCalcWrapper meterReadToStandardCalcWrapper =
                new MeterReadToStandardGasConditionCalcWrapper(_unitSystem, _readDef.Def.Type, _readColRef);
            _info.Append(meterReadToStandardCalcWrapper.Calculate(_item, asOfDate, readRow));

            MeterReadStdToContractGasConditionCalcWrapper _meterReadStdToFlowingGasConditionCalcWrapper =
                new MeterReadStdToContractGasConditionCalcWrapper(_unitSystem, _readDef.Def.Type, _readColRef);
            _meterReadStdToFlowingGasConditionCalcWrapper.Calculate(_item, asOfDate, readRow);
        }

        //-----------------------------------------------------------------------------------------------
        private void _UseOverridesIfPresent(DataRow readRow)
        {
            // An override applies when ovrd_gas_vol has a value and use_override is null or true;
            // only a use_override of false disables a present override.
            decimal? gasVolOverride = TypeConvertUtils.ToNullableDecimal(readRow[_readColRef.ovrd_gas_vol]);
            bool? useOverride = TypeConvertUtils.ToNullableBool(readRow[_readColRef.use_override]);
            if (gasVolOverride != null && ((useOverride == null) || (useOverride == true))
               )
            {
                _info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _readColRef.gas_vol, _readDef.GasVol, gasVolOverride);
            }
        }

        //-----------------------------------------------------------------------------------------------
        //if there is a gas volume override do not blindly overwrite it.
        //we will save the new calculated gas volume in the calc_gas_vol reading column.
        //so that the difference will be calculated between the override
        //and the proposed calculated gas volume.
        private void _UpdateGasVolumeIfOverrideNotPresent(DataRow readRow, decimal? newGasVol)
        {
            decimal? gasVolOverride = TypeConvertUtils.ToNullableDecimal(readRow[_readColRef.ovrd_gas_vol]);
            bool? useOverride = TypeConvertUtils.ToNullableBool(readRow[_readColRef.use_override]);

            // calc_gas_vol always receives the new value, so the computed volume stays visible
            // beside an override.
            CalcUtils.TrySetValue(readRow, _readColRef.calc_gas_vol, _readDef.CalcGasVol, newGasVol);

            // This is the exact opposite of the test in _UseOverridesIfPresent: gas_vol is written
            // only when no override is active. For example, an override of 5 with use_override
            // null keeps gas_vol at 5, while use_override false lets a computed 7 through.
            if (gasVolOverride == null || (useOverride != null && useOverride == false))
            {
                _info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _readColRef.gas_vol, _readDef.GasVol, newGasVol);
            }
        }

        //-----------------------------------------------------------------------------------------------
        private void _ApplyShrinkFactor(DataRow readRow, DateTime asOfDate)
        {
            // The shrink factor scales whatever gas_vol holds now, and only when the property is
            // set; 0.95 on 1,000 gives 950. The result goes through the override rule, so with an
            // active override it lands only in calc_gas_vol.
            decimal? gasVol = TypeConvertUtils.ToNullableDecimal(readRow[_readColRef.gas_vol]);
            decimal? shrinkFactor = _item.GetPropertyDecimal(_meterDef.ShrinkFrac.Name, asOfDate);

            if (shrinkFactor != null)
            {
                shrinkFactor = shrinkFactor ?? Decimal.One;
                gasVol = gasVol * shrinkFactor;
                _UpdateGasVolumeIfOverrideNotPresent(readRow, gasVol);
            }
        }

        //-----------------------------------------------------------------------------------------------
        private void _CalculateOtherVolumes(DataRow readRow, DateTime asOfDate)
        {
            // Oil and water volumes are gas volume times cgr and wgr. They are worked in Mcf and
            // barrels per thousand cubic feet for Imperial, or in cubic metres and m3/m3 for
            // Metric, then converted to the row's units. For example, 200 Mcf at a cgr of 0.5
            // gives 100 barrels; a null ratio gives a null volume.
            decimal? stockTankBbl = null;
            decimal? produceWaterVol = null;
            decimal? gasVol = readRow.GetNullableDecimal(_readColRef.gas_vol);
            decimal? cgr = readRow.GetNullableDecimal(_readColRef.cgr);
            decimal? wgr = readRow.GetNullableDecimal(_readColRef.wgr);
            decimal? convOilVol, convWaterVol, convGasVol;
            if (Config.ConfigCache.GetUnitSystem(DataConfig.AppId) == UnitSystem.Imperial)
            {
                gasVol = UnitConverterCache.Convert(_readDef.GasVol.Uom, "Mcf", gasVol);
                cgr = UnitConverterCache.Convert(_readDef.Cgr.Uom, UnitConstants.BBLS_PER_K_CUBIC_FEET, cgr);
                wgr = UnitConverterCache.Convert(_readDef.Wgr.Uom, UnitConstants.BBLS_PER_K_CUBIC_FEET, wgr);
                convGasVol = gasVol;
                convOilVol = gasVol * cgr;
                convWaterVol = gasVol * wgr;
                stockTankBbl = UnitConverterCache.Convert(UnitConstants.BARRELS, _readDef.OilVol.Uom, convOilVol);
                produceWaterVol = UnitConverterCache.Convert(UnitConstants.BARRELS, _readDef.WaterVol.Uom, convWaterVol); 
            }
            else
            {
                gasVol = UnitConverterCache.Convert(_readDef.GasVol.Uom, UnitConstants.CUBIC_METER, gasVol);
                cgr = UnitConverterCache.Convert(_readDef.Cgr.Uom, UnitConstants.CUBIC_METER_PER_CUBIC_METER, cgr);
                wgr = UnitConverterCache.Convert(_readDef.Wgr.Uom, UnitConstants.CUBIC_METER_PER_CUBIC_METER, wgr);
                convGasVol = gasVol;
                convOilVol = gasVol * cgr;
                convWaterVol = gasVol * wgr;
                stockTankBbl = UnitConverterCache.Convert(UnitConstants.CUBIC_METER, _readDef.OilVol.Uom, convOilVol);
                produceWaterVol = UnitConverterCache.Convert(UnitConstants.CUBIC_METER, _readDef.WaterVol.Uom, convWaterVol); 
            }


            _info.ValuesChanged |= readRow.TrySetValue(_readColRef.oil_vol, _readDef.OilVol, stockTankBbl);

            _info.ValuesChanged |= readRow.TrySetValue(_readColRef.water_vol, _readDef.WaterVol, produceWaterVol);
        }

        //-----------------------------------------------------------------------------------------------
        private void _ClearResults(DataRow readRow)
        {
            // Resets volume, mass, energy and density in turn, each through its own helper.
            _ClearVolume(readRow);
            _ClearMass(readRow);
            _ClearEnergy(readRow);
            _ClearDensity(readRow);
        }

        //-----------------------------------------------------------------------------------------------
        private void _ClearVolume(DataRow readRow)
        {
            // gas_vol falls back to the override value, or to null when there is none, and the
            // rate is nulled.
            CalcUtils.TrySetValue(readRow, _readColRef.gas_vol, _readDef.GasVol, readRow[_readColRef.ovrd_gas_vol] as decimal?);
            CalcUtils.TrySetNull(readRow, _readColRef.gas_vol_rate);
        }

        //-----------------------------------------------------------------------------------------------
        private void _ClearMass(DataRow readRow)
        {
            CalcUtils.TrySetNull(readRow, _readColRef.gas_mass);
            CalcUtils.TrySetNull(readRow, _readColRef.mass_rate);
        }

        //-----------------------------------------------------------------------------------------------
        private void _ClearEnergy(DataRow readRow)
        {
            CalcUtils.TrySetNull(readRow, _readColRef.gas_energy);
        }

        //-----------------------------------------------------------------------------------------------
        private void _ClearDensity(DataRow readRow)
        {
            // The as-of date comes from the row's start time, which must be present because .Value
            // is taken. gas_dens is kept under MANUAL_STD and nulled under any other method;
            // flowing density is left as it is.
            DateTime asOfDate = readRow.GetNullableDateTime(_startDatetimeColRef).Value;
            String gasDensityMethod = _item.GetPropertyCodeListValue(_meterDef.GasDensM.Name, asOfDate);
            if (gasDensityMethod != METER_GAS_DENS_MANUAL_STD)
            {
                CalcUtils.TrySetNull(readRow, _readColRef.gas_dens);
            }
        }

        //-----------------------------------------------------------------------------------------------
        private void _CalculateGasVolumeUsingNone(DataRow readRow, DateTime asOfDate)
        {
            // Nulls calc_gas_vol and flw_gas_vol, and also nulls gas_vol unless an override is
            // active.
            _UpdateGasVolumeIfOverrideNotPresent(readRow, null);
            CalcUtils.TrySetNull(readRow, _readColRef.flw_gas_vol);
        }

        //-----------------------------------------------------------------------------------------------
        private void _CalculateGasVolumeUsingMassAndDensity(DataRow readRow, DataRow analysisRow, DateTime asOfDate)
        {
            // Computes standard, flowing and meter-condition volumes from gas_mass and the
            // matching densities, after filling a missing density by correction.
            decimal? gasMass = readRow.GetNullableDecimal(_readColRef.gas_mass);
            decimal? gasDensity = readRow.GetNullableDecimal(_readColRef.gas_dens);
            decimal? flwGasDensity = readRow.GetNullableDecimal(_readColRef.flw_gas_dens);
            decimal? mtrGasDensity = readRow.GetNullableDecimal(_readColRef.mtr_gas_dens);
            decimal? gasVolValue = null;
            decimal? flwGasVolValue = null;
            decimal? mtrGasVolValue = null;

            String gasDensityMethod = _item.GetPropertyCodeListValue(_meterDef.GasDensM.Name, asOfDate);

            // A missing flowing density falls back to the analysis row's density.
            if (flwGasDensity == null && analysisRow != null)
            {
                flwGasDensity = analysisRow.GetNullableDecimal(_analysisColRef.density);
            }

            // Without a mass, or with no density at all, all three volumes stay null and are
            // written as null.
            if (gasMass != null)
            {
                if (((gasDensity != null) || (flwGasDensity != null) || (mtrGasDensity != null)))
                {
                    // Standard-to-flowing correction runs when a standard density exists and
                    // either the flowing one is missing or the method is MANUAL_STD. The flowing
                    // density is then reread from the row. Because && binds tighter than ||, each
                    // branch of the test requires gasDensity.
                    if (gasDensity != null && flwGasDensity == null ||
                        gasDensity != null && gasDensityMethod == METER_GAS_DENS_MANUAL_STD)
                    {
                        MeterReadStdToFlowingDensityCorrectionCalcWrapper meterReadStdToFlowingDensityCorrectionCalcWrapper =
                            new MeterReadStdToFlowingDensityCorrectionCalcWrapper(_unitSystem,
                                                                                  _readDef.Def.Type,
                                                                                  _readColRef, _analysisColRef);
                        _info.Append(meterReadStdToFlowingDensityCorrectionCalcWrapper.Calculate(_item, asOfDate, readRow, analysisRow));

                        flwGasDensity = readRow.GetNullableDecimal(_readColRef.flw_gas_dens);
                    }

                    // Flowing-to-standard correction runs when a flowing density exists and either
                    // the standard one is missing or the method is MANUAL_FLW or GRAVITY. Both
                    // corrections can run in one call, the second seeing the first one's result.
                    if (gasDensity == null && flwGasDensity != null ||
                        flwGasDensity != null && (gasDensityMethod == METER_GAS_DENS_MANUAL_FLW ||
                                                  gasDensityMethod == METER_GAS_DENS_GRAVITY))
                    {
                        MeterReadFlowingToStandardDensityCorrectionCalcWrapper meterReadFlowingToStdDensityCorrectionCalcWrapper =
                            new MeterReadFlowingToStandardDensityCorrectionCalcWrapper(_unitSystem,
                                                                                       _readDef.Def.Type,
                                                                                       _readColRef, _analysisColRef);
                        _info.Append(meterReadFlowingToStdDensityCorrectionCalcWrapper.Calculate(_item, asOfDate, readRow, analysisRow));

                        gasDensity = readRow.GetNullableDecimal(_readColRef.gas_dens);
                    }

                    //density correction calculated and read values might have been updated
                    //recalcuate dependent values.
                    switch (_unitSystem)
                    {
                        // Values are moved into pounds and lb/ft3, or kilograms and kg/m3, so each
                        // quotient below comes out in cubic feet or cubic metres.
                        case UnitSystem.Imperial:
                            gasMass = UnitConverterCache.Convert(_readDef.GasMass.Uom, UnitConstants.POUND_MASS, gasMass);
                            gasDensity = UnitConverterCache.Convert(_readDef.GasDens.Uom, UnitConstants.POUNDS_MASS_PER_CUBIC_FEET, gasDensity);
                            flwGasDensity = UnitConverterCache.Convert(_readDef.FlwGasDens.Uom, UnitConstants.POUNDS_MASS_PER_CUBIC_FEET, flwGasDensity);
                            mtrGasDensity = UnitConverterCache.Convert(_readDef.MtrGasDens.Uom, UnitConstants.POUNDS_MASS_PER_CUBIC_FEET, mtrGasDensity);
                            break;
                        case UnitSystem.Metric:
                            gasMass = UnitConverterCache.Convert(_readDef.GasMass.Uom, UnitConstants.KILOGRAM, gasMass);
                            gasDensity = UnitConverterCache.Convert(_readDef.GasDens.Uom, UnitConstants.KILOGRAM_PER_CUBIC_METER, gasDensity);
                            flwGasDensity = UnitConverterCache.Convert(_readDef.FlwGasDens.Uom, UnitConstants.KILOGRAM_PER_CUBIC_METER, flwGasDensity);
                            mtrGasDensity = UnitConverterCache.Convert(_readDef.MtrGasDens.Uom, UnitConstants.KILOGRAM_PER_CUBIC_METER, mtrGasDensity);
                            break;
                    }

                    // Each volume is computed only for a non-zero density. For example, 10 kg over
                    // 0.8 kg/m3 gives 12.5 m3.
                    if (gasDensity != null && gasDensity != 0)
                    {
                        gasVolValue = gasMass / gasDensity;
                    }

                    if (flwGasDensity != null && flwGasDensity != 0)
                    {
                        flwGasVolValue = gasMass / flwGasDensity;
                    }

                    if (mtrGasDensity != null && mtrGasDensity != 0)
                    {
                        mtrGasVolValue = gasMass / mtrGasDensity;
                    }

                    switch (_unitSystem)
                    {
                        case UnitSystem.Imperial:
                            // Each quotient is converted back to the unit of its own target
                            // column.
                            gasVolValue = UnitConverterCache.Convert(UnitConstants.CUBIC_FEET, _readDef.GasVol.Uom, gasVolValue);
                            flwGasVolValue = UnitConverterCache.Convert(UnitConstants.CUBIC_FEET, _readDef.FlwGasVol.Uom, flwGasVolValue);
                            mtrGasVolValue = UnitConverterCache.Convert(UnitConstants.CUBIC_FEET, _readDef.MtrGasVol.Uom, mtrGasVolValue);
                            break;
                        case UnitSystem.Metric:
                            gasVolValue = UnitConverterCache.Convert(UnitConstants.CUBIC_METER, _readDef.GasVol.Uom, gasVolValue);
                            flwGasVolValue = UnitConverterCache.Convert(UnitConstants.CUBIC_METER, _readDef.FlwGasVol.Uom, flwGasVolValue);
                            mtrGasVolValue = UnitConverterCache.Convert(UnitConstants.CUBIC_METER, _readDef.MtrGasVol.Uom, mtrGasVolValue);
                            break;
                    }
                }
            }

            // The standard volume goes through the override rule, while the flowing and meter
            // volumes are written directly.
            _UpdateGasVolumeIfOverrideNotPresent(readRow, gasVolValue);
            _info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _readColRef.flw_gas_vol, _readDef.FlwGasVol, flwGasVolValue);
            _info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _readColRef.mtr_gas_vol, _readDef.MtrGasVol, mtrGasVolValue);
        }

        //-----------------------------------------------------------------------------------------------
        private void _CalculateGasVolumeUsingPressureAndTemperature(DataRow readRow, DateTime asOfDate)
        {
            //Flowing conditions are used here: flwTemp, lineTemp, flwPress, linePress to calcualte the standard volume
            //meter volume (mtr_gas_vol) is ignored, as we need a std volume to calculate the mass
            MeterReadToStandardGasConditionCalcWrapper _meterReadToStandardGasConditionCalcWrapper =
                new MeterReadToStandardGasConditionCalcWrapper(_unitSystem,
                                                               _readDef.Def.Type,
                                                               _readColRef);

            _info.Append(_meterReadToStandardGasConditionCalcWrapper.Calculate(_item, asOfDate, readRow));
        }

        //-----------------------------------------------------------------------------------------------
        private void _CalculateTurbine(string sourceColumn, DataRow readRow, DataRow previousReadRow,
            DataRow nextReadRow, DataRow analysisRow, DataRow compRow, DateTime asOfDate)
        {
            // gas volume
            String meterGasVolumeMethod = _item.GetPropertyCodeListValue(_meterDef.GasVolM.Name, asOfDate);
            // Turbine volume accepts AGA7, the two manual codes and the two cumulative codes. NONE
            // and any other code throw.
            switch (meterGasVolumeMethod)
            {
                case METER_GAS_VOL_AGA7:
                    _CalculateGasVolumeUsingAGA7(readRow, asOfDate);
                    break;

                case METER_GAS_VOL_MANUAL:
                    _CalculateGasVolumeUsingManualStandard(readRow, asOfDate);
                    break;

                case METER_GAS_VOL_MANUAL_FLW:
                    _CalculateGasVolumeUsingManualFlowing(readRow, asOfDate);
                    break;

                case METER_GAS_VOL_CUM:
                    _CalculateGasVolumeUsingCumulativeStandard(sourceColumn, readRow, previousReadRow, asOfDate);
                    break;

                case METER_GAS_VOL_CUM_FLW:
                    _CalculateGasVolumeUsingCumulativeFlowing(sourceColumn, readRow, previousReadRow, asOfDate);
                    break;

                default:
                    throw new ConfigurationException(ResMgr.GetStringFormat("Calc.InvalidGasVolumeMethod", "Gas Volume Method is incorrectly configured.  Gas Volume Method={0}", meterGasVolumeMethod));
            }

            // Follows the same post-volume order as the orifice path: shrink, overrides, oil and
            // water volumes, then rate.
            _ApplyShrinkFactor(readRow, asOfDate);

            _UseOverridesIfPresent(readRow);

            _CalculateOtherVolumes(readRow, asOfDate);

            decimal? flowTimeInSeconds = _GetFlowTimeSeconds(readRow, nextReadRow);
            _CalculateGasVolumeRateUsingFlowtime(readRow, flowTimeInSeconds);

            // gas mass
            String meterGasMassMethod = _item.GetPropertyCodeListValue(_meterDef.GasMassM.Name, asOfDate);
            // Mass is computed after the volumes because VOL_DENS multiplies the settled volumes
            // by their densities.
            switch (meterGasMassMethod)
            {
                case METER_GAS_MASS_VOL_DENS:
                    _CalculateGasMassUsingVolumeAndDensity(readRow);
                    break;

                case METER_GAS_MASS_NONE:
                    _CalculateGasMassUsingNone(readRow, asOfDate);
                    break;

                default:
                    throw new ConfigurationException(ResMgr.GetStringFormat("Calc.InvalidGasMassMethod", "Gas Mass Method is incorrectly configured.  Gas Mass Method={0}", meterGasMassMethod));
            }

            // gas energy
            String meterGasEnergyMethod = _item.GetPropertyCodeListValue(_meterDef.GasEgyM.Name, asOfDate);
            // Energy comes after mass and volume because each heat method reads one of them.
            switch (meterGasEnergyMethod)
            {
                case METER_GAS_EGY_MASS_HEAT:
                    _CalculateGasEnergyUsingMassHeat(readRow, analysisRow, asOfDate);
                    break;

                case METER_GAS_EGY_VOL_HEAT:
                    _CalculateGasEnergyUsingVolumeHeat(readRow, analysisRow, asOfDate);
                    break;

                case METER_GAS_EGY_MANUAL:
                    _CalculateGasEnergyUsingManual(readRow, asOfDate);
                    break;

                case METER_GAS_EGY_NONE:
                    _CalculateGasEnergyUsingNone(readRow, asOfDate);
                    break;

                default:
                    throw new ConfigurationException(ResMgr.GetStringFormat("Calc.InvalidGasEnergyMethod", "Gas Energy Method is incorrectly configured.  Gas Energy Method={0}", meterGasEnergyMethod));
            }
        }

        //------------------------------------------------------------------------------------------------
        private void _CalculateGasMassRateUsingAGA3(DataRow readRow, DataRow analysisRow, DateTime asOfDate)
        {
            // The wrapper receives the read and analysis rows; the orifice path later reads
            // mass_rate from the row.
            MeterReadAGA3CalcWrapper meterReadAGA3CalcWrapper =
                new MeterReadAGA3CalcWrapper(_unitSystem, _readDef.Def.Type, true, _readColRef, _analysisColRef);
            _info.Append(meterReadAGA3CalcWrapper.Calculate(_item, asOfDate, readRow, analysisRow));
        }

        //-----------------------------------------------------------------------------------------------
        private void _CalculateGasMassRateUsingISO5167(DataRow readRow, DataRow analysisRow, DateTime asOfDate)
        {
            // Receives the read and analysis rows, like the AGA3 wrapper; no unit system is passed
            // to it.
            ISO5167FlowRateCalcWrapper meterReadISO5167CalcWrapper =
                new ISO5167FlowRateCalcWrapper(_readDef.Def.Type, _readColRef, _analysisColRef);
            _info.Append(meterReadISO5167CalcWrapper.Calculate(_item, asOfDate, readRow, analysisRow));
        }

        //-----------------------------------------------------------------------------------------------
        private void _CalculateGasMassRateUsingConeFlow(DataRow readRow, DateTime asOfDate)
        {
            // Receives only the read row, without analysis data; the cone path reads mass_rate
            // from the row afterwards.
            MeterReadConeCalcWrapper meterReadConeCalcWrapper =
                new MeterReadConeCalcWrapper(_unitSystem, _readDef.Def.Type, true, _readColRef);
            _info.Append(meterReadConeCalcWrapper.Calculate(_item, asOfDate, readRow));
        }

        //-----------------------------------------------------------------------------------------------
        private void _CalculateGasMassUsingManual(DataRow readRow, DateTime asOfDate)
        {
            // Copies ind_gas_mass into gas_mass. Direct entry runs this before its volume step, so
            // a mass-and-density volume can use the entered mass.
            readRow.TrySetValue(_readColRef.gas_mass, _readDef.GasMass, readRow.GetNullableDecimal(_readColRef.ind_gas_mass));
        }

        //------------------------------------------------------------------------------------------------
        private void _CalculateGasMassUsingNone(DataRow readRow, DateTime asOfDate)
        {
            CalcUtils.TrySetNull(readRow, _readColRef.gas_mass);
        }

        //-------------------------------------------------------------------------------------------------
        private void _CalculateGasMassUsingVolumeAndDensity(DataRow row)
        {
            // Tries the flowing, standard and meter pairs in that order, each writing gas_mass
            // when both its volume and its density are present. The last complete pair wins: meter
            // over standard, and standard over flowing. With no complete pair, gas_mass keeps its
            // prior value.
            _CalcGasMass(row, _readColRef.flw_gas_vol, _readColRef.flw_gas_dens,
                _readDef.FlwGasVol.Uom, _readDef.FlwGasDens.Uom);
            _CalcGasMass(row, _readColRef.gas_vol, _readColRef.gas_dens,
                _readDef.GasVol.Uom, _readDef.GasDens.Uom);
            _CalcGasMass(row, _readColRef.mtr_gas_vol, _readColRef.mtr_gas_dens,
                _readDef.MtrGasVol.Uom, _readDef.MtrGasDens.Uom);
        }

        //-----------------------------------------------------------------------------------------------
        private void _CalcGasMass(DataRow row, DbColRef volColName, DbColRef densColName, String fromVolUnit, String fromDensUnit)
        {
            // Volume, density and mass units are chosen together, so volume times density comes
            // out directly in the chosen mass unit.
            string stdVolUom;
            string stdDensUom;
            string indMassUom;

            if (Config.ConfigCache.GetUnitSystem(DataConfig.AppId) == UnitSystem.Imperial)
            {
                stdVolUom = UnitConstants.CUBIC_FEET;
                stdDensUom = UnitConstants.POUNDS_MASS_PER_CUBIC_FEET;
                indMassUom = UnitConstants.POUND_MASS;
            }
            else
            {
                stdVolUom = UnitConstants.CUBIC_METER;
                stdDensUom = UnitConstants.KILOGRAM_PER_CUBIC_METER;
                indMassUom = UnitConstants.KILOGRAM;
            }

            // The start date is used only in the zero-density message.
            DateTime? settingDate = row.GetNullableDateTime(_readColRef.start_datetime);
            decimal? vol = row.GetNullableDecimal(volColName);
            vol = UnitConverterCache.Convert(fromVolUnit, stdVolUom, vol);

            decimal? dens = row.GetNullableDecimal(densColName);
            dens = UnitConverterCache.Convert(fromDensUnit, stdDensUom, dens);

            // Both values must be present; otherwise gas_mass is left untouched.
            if (vol != null && dens != null)
            {
                // A zero density records an error and returns without writing, keeping any mass an
                // earlier pair wrote.
                if (dens == 0m)
                {
                    _info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.InvalidAnalysisWithGasDensity", "Invalid analysis with Gas Density is {0} for date {1}",dens,settingDate)));
                    return;
                }
                // For example, 100 ft3 × 0.05 lb/ft3 gives 5 lb, which is converted to the row's
                // mass unit.
                decimal? gasMass = UnitConverterCache.Convert(indMassUom, _readDef.GasMass.Uom, vol * dens);

                CalcUtils.TrySetValue(row, _readColRef.gas_mass, _readDef.GasMass, gasMass);
            }
        }

        //------------------------------------------------------------------------------------------------
        private void _CalculatePositiveDisplacement(string sourceColumn,
                            DataRow readRow, DataRow previousReadRow,
                            DataRow nextReadRow, DataRow analysisRow,
                            DataRow compRow, DateTime asOfDate)
        {
            // gas volume
            String meterGasVolumeMethod = _item.GetPropertyCodeListValue(_meterDef.GasVolM.Name, asOfDate);
            // Positive displacement accepts the two cumulative codes, the two manual codes and
            // NONE; any other code throws.
            switch (meterGasVolumeMethod)
            {
                case METER_GAS_VOL_CUM:
                    _CalculateGasVolumeUsingCumulativeStandard(sourceColumn, readRow, previousReadRow, asOfDate);
                    break;

                case METER_GAS_VOL_CUM_FLW:
                    _CalculateGasVolumeUsingCumulativeFlowing(sourceColumn, readRow, previousReadRow, asOfDate);
                    break;

                case METER_GAS_VOL_MANUAL:
                    _CalculateGasVolumeUsingManualStandard(readRow, asOfDate);
                    break;

                case METER_GAS_VOL_MANUAL_FLW:
                    _CalculateGasVolumeUsingManualFlowing(readRow, asOfDate);
                    break;

                case METER_GAS_VOL_NONE:
                    _CalculateGasVolumeUsingNone(readRow, asOfDate);
                    break;

                default:
                    throw new ConfigurationException(ResMgr.GetStringFormat("Calc.InvalidGasVolumeMethod", "Gas Volume Method is incorrectly configured.  Gas Volume Method={0}", meterGasVolumeMethod));
            }

            // Follows the same post-volume order as the turbine path, so the oil, water and rate
            // values see the final gas_vol.
            _ApplyShrinkFactor(readRow, asOfDate);

            _UseOverridesIfPresent(readRow);

            _CalculateOtherVolumes(readRow, asOfDate);

            decimal? flowTimeInSeconds = _GetFlowTimeSeconds(readRow, nextReadRow);
            _CalculateGasVolumeRateUsingFlowtime(readRow, flowTimeInSeconds);

            // gas mass
            String meterGasMassMethod = _item.GetPropertyCodeListValue(_meterDef.GasMassM.Name, asOfDate);
            // Mass accepts MANUAL, VOL_DENS and NONE, and it runs after the volumes are settled.
            switch (meterGasMassMethod)
            {
                case METER_GAS_MASS_MANUAL:
                    _CalculateGasMassUsingManual(readRow, asOfDate);
                    break;

                case METER_GAS_MASS_VOL_DENS:
                    _CalculateGasMassUsingVolumeAndDensity(readRow);
                    break;

                case METER_GAS_MASS_NONE:
                    _CalculateGasMassUsingNone(readRow, asOfDate);
                    break;

                default:
                    throw new ConfigurationException(ResMgr.GetStringFormat("Calc.InvalidGasMassMethod", "Gas Mass Method is incorrectly configured.  Gas Mass Method={0}", meterGasMassMethod));
            }

            // gas energy
            String meterGasEnergyMethod = _item.GetPropertyCodeListValue(_meterDef.GasEgyM.Name, asOfDate);
            // Energy accepts all four codes and runs after mass and volume.
            switch (meterGasEnergyMethod)
            {
                case METER_GAS_EGY_MASS_HEAT:
                    _CalculateGasEnergyUsingMassHeat(readRow, analysisRow, asOfDate);
                    break;

                case METER_GAS_EGY_VOL_HEAT:
                    _CalculateGasEnergyUsingVolumeHeat(readRow, analysisRow, asOfDate);
                    break;

                case METER_GAS_EGY_MANUAL:
                    _CalculateGasEnergyUsingManual(readRow, asOfDate);
                    break;

                case METER_GAS_EGY_NONE:
                    _CalculateGasEnergyUsingNone(readRow, asOfDate);
                    break;

                default:
                  throw new ConfigurationException(ResMgr.GetStringFormat("Calc.InvalidGasEnergyMethod", "Gas Energy Method is incorrectly configured.  Gas Energy Method={0}", meterGasEnergyMethod));
            }
        }

        //------------------------------------------------------------------------------------------------
        private void _CalculateGasDensityUsingAGA8Detailed(DataRow readRow, DataRow analysisRow, DataRow compRow, DateTime asOfDate)
        {
            // Runs only when both rows exist; otherwise nothing is computed and no message is
            // added. Component mole fractions come from compRow.
            if (readRow != null && analysisRow != null)
            {
                MeterReadAGA8DetailCalcWrapper meterRead2StageAga8DetailCalcWrapper = new MeterReadAGA8DetailCalcWrapper(_readDef.Def.Type, _readColRef, _analysisColRef);
                _info.Append(meterRead2StageAga8DetailCalcWrapper.Calculate(_item, asOfDate, readRow, analysisRow, new ComponentFractionDictionary(compRow, _compColRef, ComponentFractionDictionary.FractionType.Mole)));
            }
        }

        //------------------------------------------------------------------------------------------------
        private void _CalculateGasDensityUsingAGA8GrossN2(DataRow readRow, DataRow analysisRow, DataRow compRow, DateTime asOfDate)
        {
            // Passes the read and analysis rows together with component mole fractions built from
            // compRow.
            MeterReadAGA8GrossCalcWrapper meterReadAga8GrossCalcWrapper =
                            new MeterReadAGA8GrossCalcWrapper(_readDef.Def.Type, _readColRef, _analysisColRef);
            _info.Append(meterReadAga8GrossCalcWrapper.Calculate(_item, asOfDate, readRow, analysisRow, new ComponentFractionDictionary(compRow, _compColRef, ComponentFractionDictionary.FractionType.Mole)));
        }

        //------------------------------------------------------------------------------------------------
        private void _CalculateGasDensityUsingAGA8GrossHeatValue(DataRow readRow, DataRow analysisRow, DataRow compRow, DateTime asOfDate)
        {
            // Makes exactly the same wrapper call as _CalculateGasDensityUsingAGA8GrossN2, so both
            // codes behave alike here.
            MeterReadAGA8GrossCalcWrapper meterReadAga8GrossCalcWrapper =
                new MeterReadAGA8GrossCalcWrapper(_readDef.Def.Type, _readColRef, _analysisColRef);
            _info.Append(meterReadAga8GrossCalcWrapper.Calculate(_item, asOfDate, readRow, analysisRow, new ComponentFractionDictionary(compRow, _compColRef, ComponentFractionDictionary.FractionType.Mole)));
        }

        //------------------------------------------------------------------------------------------------
        private void _CalculateGasDensityUsingMassAndVolume(DataRow readRow, DateTime asOfDate)
        {
            // Density is mass in kilograms over volume in cubic metres. For example, 40 kg over 50
            // m3 gives 0.8 kg/m3 before conversion. A null or zero volume writes a null density.
            decimal? gasMass = UnitConverterCache.Convert(_readDef.GasMass.Uom, UnitConstants.KILOGRAM, readRow[_readColRef.gas_mass] as decimal?);
            decimal? gasVol = UnitConverterCache.Convert(_readDef.GasVol.Uom, UnitConstants.CUBIC_METER, readRow[_readColRef.gas_vol] as decimal?);
            decimal? gasDensity = null;

            if ((gasVol != null) && (gasVol != 0))
            {
                gasDensity = gasMass / gasVol;
                gasDensity = UnitConverterCache.Convert(UnitConstants.KILOGRAM_PER_CUBIC_METER, _readDef.GasDens.Uom, gasDensity);
            }

            _info.ValuesChanged |= CalcUtils.TrySetValue(
                readRow, _readColRef.gas_dens, _readDef.GasDens, gasDensity);
        }

        //------------------------------------------------------------------------------------------------
        private void _CalculateGasDensityUsingNone(DataRow readRow, DateTime asOfDate)
        {
            // Sets zfactor to 1 and nulls both densities, so the mass-and-density steps find no
            // density unless an analysis row supplies one.
            readRow.TrySetValue(_readColRef.zfactor, _readDef.Zfactor, (decimal?)1.0);
            CalcUtils.TrySetNull(readRow, _readColRef.gas_dens);
            CalcUtils.TrySetNull(readRow, _readColRef.flw_gas_dens);
        }

        //------------------------------------------------------------------------------------------------
        private void _CalculateGasDensityUsingAnalysis(DataRow readRow, DataRow analysisRow, DateTime asOfDate)
        {
            // Without an analysis row, an error is recorded and the densities are left as they
            // were.
            if (analysisRow == null)
            {
                _info.AddError(new CalcError(ResMgr.GetStringFormat("GasCalc.NoAnalysisData", "For Gas Density Method Analysis, No analysis record found")));
                return;
            }
            // Sets zfactor to 1, takes gas_dens from the analysis density, and nulls the flowing
            // density.
            readRow.TrySetValue(_readColRef.zfactor, _readDef.Zfactor, (decimal?)1.0);
            readRow.TrySetValue(_readColRef.gas_dens, _readDef.GasDens, analysisRow.GetNullableDecimal(_analysisColRef.density));
            CalcUtils.TrySetNull(readRow, _readColRef.flw_gas_dens);
        }

        //------------------------------------------------------------------------------------------------
        private void _CalculateGasDensityUsingRedlichKwong(DataRow readRow, DataRow analysisRow, DataRow compRow, DateTime asOfDate)
        {
            // The wrapper is given component mole fractions, and its result is then passed through
            // the flowing-to-standard density correction.
            MeterReadRedlichKwongCalcWrapper meterReadRkCalcWrapper =
                new MeterReadRedlichKwongCalcWrapper(_readDef.Def.Type, _readColRef);
            _info.Append(meterReadRkCalcWrapper.Calculate(_item, asOfDate, readRow, new ComponentFractionDictionary(compRow, _compColRef, ComponentFractionDictionary.FractionType.Mole)));

            MeterReadFlowingToStandardDensityCorrectionCalcWrapper
                meterReadFlowingToStdDensityCorrectionCalcWrapper =
                new MeterReadFlowingToStandardDensityCorrectionCalcWrapper(_unitSystem,
                                                                           _readDef.Def.Type,
                                                                           _readColRef, _analysisColRef);
            _info.Append(meterReadFlowingToStdDensityCorrectionCalcWrapper.Calculate(_item, asOfDate, readRow, analysisRow));
        }

        //------------------------------------------------------------------------------------------------
        private void _CalculateGasDensityUsingGravityCorrelation(DataRow readRow, DataRow analysisRow, DateTime asOfDate)
        {
            // Under GRAVITY, the gas_dens left here is later replaced by mass over volume in
            // _CalculatePostDensity.
            MeterReadGravityCorrelationCalcWrapper meterReadGravCorrelationCalcWrapper = new MeterReadGravityCorrelationCalcWrapper(_readDef.Def.Type, _readColRef, _analysisColRef);
            _info.Append(meterReadGravCorrelationCalcWrapper.Calculate(_item, asOfDate, readRow, analysisRow));
        }

        //--------------------------------------------------------------------------------------------------
        private void _CalculateGasDensityUsingManualStandard(DataRow readRow, DataRow analysisRow, DateTime asOfDate)
        {
            // Runs only the standard-to-flowing correction, starting from the standard density the
            // row holds.
            MeterReadStdToFlowingDensityCorrectionCalcWrapper
                meterReadStdToFlowingDensityCorrectionCalcWrapper =
                new MeterReadStdToFlowingDensityCorrectionCalcWrapper(_unitSystem, _readDef.Def.Type, _readColRef, _analysisColRef);
            _info.Append(meterReadStdToFlowingDensityCorrectionCalcWrapper.Calculate(_item, asOfDate, readRow, analysisRow));
        }

        //--------------------------------------------------------------------------------------------------
        private void _CalculateGasDensityUsingManualFlowing(DataRow readRow, DataRow analysisRow, DateTime asOfDate)
        {
            // Runs only the flowing-to-standard correction, starting from the flowing density the
            // row holds.
            MeterReadFlowingToStandardDensityCorrectionCalcWrapper
                meterReadFlowingToStdDensityCorrectionCalcWrapper =
                new MeterReadFlowingToStandardDensityCorrectionCalcWrapper(_unitSystem, _readDef.Def.Type, _readColRef, _analysisColRef);
            _info.Append(meterReadFlowingToStdDensityCorrectionCalcWrapper.Calculate(_item, asOfDate, readRow, analysisRow));
        }

        //------------------------------------------------------------------------------------------------
        private void _CalculateDirectEntry(string sourceColumn, DataRow readRow, DataRow previousReadRow, DataRow nextReadRow, DataRow analysisRow, DateTime asOfDate)
        {
            // Flow time is computed before any step, from the row as it stands on entry.
            String meterGasVolumeMethod = _item.GetPropertyCodeListValue(_meterDef.GasVolM.Name, asOfDate);
            String meterGasMassMethod = _item.GetPropertyCodeListValue(_meterDef.GasMassM.Name, asOfDate);
            decimal? flowTimeInSeconds = _GetFlowTimeSeconds(readRow, nextReadRow);

            // Manual mass is copied first, so a mass-and-density volume below can use it.
            if (meterGasMassMethod == METER_GAS_MASS_MANUAL)
            {
                _CalculateGasMassUsingManual(readRow, asOfDate);
            }

            // Overrides are applied before the volume switch and are not reapplied after shrink,
            // unlike the other meter paths.
            _UseOverridesIfPresent(readRow);

            // Direct entry accepts the widest set of volume codes, including chart and
            // meter-condition manual volumes.
            switch (meterGasVolumeMethod)
            {
                case METER_GAS_VOL_CHART:
                    _CalculateGasVolumeUsingChart(readRow, asOfDate);
                    break;

                case METER_GAS_VOL_CUM:
                    _CalculateGasVolumeUsingCumulativeStandard(sourceColumn, readRow, previousReadRow, asOfDate);
                    break;

                case METER_GAS_VOL_CUM_FLW:
                    _CalculateGasVolumeUsingCumulativeFlowing(sourceColumn, readRow, previousReadRow, asOfDate);
                    break;

                case METER_GAS_VOL_MANUAL:
                    _CalculateGasVolumeUsingManualStandard(readRow, asOfDate);
                    break;

                case METER_GAS_VOL_MANUAL_FLW:
                    _CalculateGasVolumeUsingManualFlowing(readRow, asOfDate);
                    break;
                case METER_GAS_VOL_MANUAL_MTR:
                    _CalculateGasVolumeUsingManualMeter(readRow, asOfDate);
                    break;

                case METER_GAS_VOL_NONE:
                    _CalculateGasVolumeUsingNone(readRow, asOfDate);
                    break;

                case METER_GAS_VOL_MASS_DENS:
                    _CalculateGasVolumeUsingMassAndDensity(readRow, analysisRow, asOfDate);
                    break;

                default:
                    throw new ConfigurationException(ResMgr.GetStringFormat("Calc.InvalidGasVolumeMethod", "Gas Volume Method is incorrectly configured.  Gas Volume Method={0}", meterGasVolumeMethod));
            }

            // MANUAL mass was already handled above, so it needs nothing here.
            switch (meterGasMassMethod)
            {
                case METER_GAS_MASS_VOL_DENS:
                    _CalculateGasMassUsingVolumeAndDensity(readRow);
                    break;

                case METER_GAS_MASS_NONE:
                    _CalculateGasMassUsingNone(readRow, asOfDate);
                    break;

                case METER_GAS_MASS_MANUAL:
                    break;

                default:
                    throw new ConfigurationException(ResMgr.GetStringFormat("Calc.InvalidGasMassMethod", "Gas Mass Method is incorrectly configured.  Gas Mass Method={0}", meterGasMassMethod));
            }

            String meterGasEnergyMethod = _item.GetPropertyCodeListValue(_meterDef.GasEgyM.Name, asOfDate);
            // Energy accepts MANUAL, VOL_HEAT and NONE; MASS_HEAT and any other code throw.
            switch (meterGasEnergyMethod)
            {
                case METER_GAS_EGY_MANUAL:
                    _CalculateGasEnergyUsingManual(readRow, asOfDate);
                    break;

                case METER_GAS_EGY_VOL_HEAT:
                    _CalculateGasEnergyUsingVolumeHeat(readRow, analysisRow, asOfDate);
                    break;
                    
                case METER_GAS_EGY_NONE:
                    _CalculateGasEnergyUsingNone(readRow, asOfDate);
                    break;

                default:
                    throw new ConfigurationException(ResMgr.GetStringFormat("Calc.InvalidGasEnergyMethod", "Gas Energy Method is incorrectly configured.  Gas Energy Method={0}", meterGasEnergyMethod));
            }

            // Shrink, oil and water volumes, and rate run after energy here, so VOL_HEAT
            // multiplies the gas_vol as it stood before shrink.
            _ApplyShrinkFactor(readRow, asOfDate);

            _CalculateOtherVolumes(readRow, asOfDate);

            _CalculateGasVolumeRateUsingFlowtime(readRow, flowTimeInSeconds);
        }

        //------------------------------------------------------------------------------------------------
        private void _CalculateCone(string sourceColumn,
                                    DataRow readRow,
                                    DataRow nextReadRow,
                                    DataRow analysisRow,
                                    DataRow compRow,
                                    DateTime asOfDate)
        {
            // Plate and pipe sizes are copied to the row even when null; unlike the orifice path,
            // missing sizes do not clear results.
            decimal? plateSize = _item.GetPropertyDecimal(_meterDef.PlateSize.Name, asOfDate);
            decimal? pipeSize = _item.GetPropertyDecimal(_meterDef.PipeSize.Name, asOfDate);

            _info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _readColRef.plate_size, _readDef.PlateSize, plateSize);

            _info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _readColRef.pipe_size, _readDef.PipeSize, pipeSize);

            // mass
            String meterGasMassMethod = _item.GetPropertyCodeListValue(_meterDef.GasMassM.Name, asOfDate);
            // Cone meters accept only CONE_FL mass; any other code throws before flow time is
            // computed.
            if (meterGasMassMethod == METER_GAS_MASS_CONE_FL)
            {
                _CalculateGasMassRateUsingConeFlow(readRow, asOfDate);
            }
            else
            {
                throw new ConfigurationException(ResMgr.GetStringFormat("Calc.InvalidGasMassMethod", "Gas Mass Method is incorrectly configured.  Gas Mass Method={0}", meterGasMassMethod));
            }

            decimal? flowTimeInSeconds = _GetFlowTimeSeconds(readRow, nextReadRow);

            // Without a flow time, a warning is added and the method returns, leaving volumes,
            // rate and energy as they were.
            if (flowTimeInSeconds == null)
            {
                _info.AddWarning(new MissingInputCalcWarning(ResMgr.GetStringFormat("Calc.Generic.FlowTime", "flow time")));
                return;
            }

            // Mass is the rate in kg/s times flow seconds, converted to the row's mass unit, as in
            // the orifice path.
            decimal? massRateFlw = readRow[_readColRef.mass_rate] as decimal?;

            decimal? indGasMass =
                UnitConverterCache.Convert(_readDef.MassRate.Uom, UnitConstants.KILOGRAM_PER_SECOND, massRateFlw) *
                flowTimeInSeconds;

            indGasMass = UnitConverterCache.Convert(UnitConstants.KILOGRAM, _readDef.GasMass.Uom, indGasMass);

            _info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _readColRef.gas_mass, _readDef.GasMass, indGasMass);

            // Volumes are derived from the new mass so that flw_gas_vol exists for the thermal
            // scaling below.
            _CalculateGasVolumeUsingMassAndDensity(readRow, analysisRow, asOfDate);

            // Convert the flow volume to standard volume
            decimal? thermalExpF = readRow[_readColRef.thermal_exp_f] as decimal?;
            // flw_gas_vol is multiplied by thermal_exp_f, or by 1 when that is null. For example,
            // 100 × 1.002 gives 100.2.
            decimal? flowVol = readRow[_readColRef.flw_gas_vol] as decimal?;
            decimal? cFactor = thermalExpF ?? Decimal.One;
            decimal? stdVolInducer = flowVol * cFactor;
            _info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _readColRef.flw_gas_vol, _readDef.FlwGasVol, stdVolInducer);

            // Volume
            String meterGasVolumeMethod = _item.GetPropertyCodeListValue(_meterDef.GasVolM.Name, asOfDate);
            // MASS_DENS runs the mass-and-density method again, writing its three volumes afresh
            // from the row's current mass and densities. NONE nulls them.
            switch (meterGasVolumeMethod)
            {
                case METER_GAS_VOL_MASS_DENS:
                    _CalculateGasVolumeUsingMassAndDensity(readRow, analysisRow, asOfDate);
                    break;

                case METER_GAS_VOL_NONE:
                    _CalculateGasVolumeUsingNone(readRow, asOfDate);
                    break;

                default:
                    throw new ConfigurationException(ResMgr.GetStringFormat("Calc.InvalidGasVolumeMethod", "Gas Volume Method is incorrectly configured.  Gas Volume Method={0}", meterGasVolumeMethod));
            }

            // Follows the same post-volume order as the other meters: shrink, overrides, oil and
            // water volumes, then rate.
            _ApplyShrinkFactor(readRow, asOfDate);
            _UseOverridesIfPresent(readRow);
            _CalculateOtherVolumes(readRow, asOfDate);
            _CalculateGasVolumeRateUsingFlowtime(readRow, flowTimeInSeconds);

            // energy
            String meterGasEnergyMethod = _item.GetPropertyCodeListValue(_meterDef.GasEgyM.Name, asOfDate);
            // Energy accepts MASS_HEAT, VOL_HEAT and NONE; MANUAL and any other code throw.
            switch (meterGasEnergyMethod)
            {
                case METER_GAS_EGY_MASS_HEAT:
                    _CalculateGasEnergyUsingMassHeat(readRow, analysisRow, asOfDate);
                    break;

                case METER_GAS_EGY_VOL_HEAT:
                    _CalculateGasEnergyUsingVolumeHeat(readRow, analysisRow, asOfDate);
                    break;

                case METER_GAS_EGY_NONE:
                    _CalculateGasEnergyUsingNone(readRow, asOfDate);
                    break;

                default:
                    throw new ConfigurationException(ResMgr.GetStringFormat("Calc.InvalidGasEnergyMethod", "Gas Energy Method is incorrectly configured.  Gas Energy Method={0}", meterGasEnergyMethod));
            }
        }
    }
}
