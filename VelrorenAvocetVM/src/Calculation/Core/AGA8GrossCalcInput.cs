/*
 * Holds the inputs for the AGA8 gross calculation, and converts each measured value from the
 * caller's unit into the unit the AGA8GrossCalc expects as soon as it is stored. The constructor
 * fixes the source unit of each value and keeps the calc that supplies the target units. SetValues
 * then fills every input at once, and Validate reports absent values and an unsupported method.
 * Reading a value back, through either the private or the public properties, returns the converted
 * figure rather than the one passed in.
 */
using Velroren.AvocetVM.Resources;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class AGA8GrossCalcInput : CalcInputBase
    {
        /// <summary>
        /// Source of the target units for every conversion; it has to be set before any value is
        /// assigned, because each value setter reads its unit properties.
        /// </summary>
        private AGA8GrossCalc _calc;
        private AGA8GrossCalcMethod _calcMethod;
        private decimal? _analysisDensityCore;
        private string _analysisDensityUom;
        private decimal? _volumeHeatContentCore;
        private string _volumeHeatContentUom;
        private decimal? _analysisTempCore;
        private string _analysisTempUom;
        private decimal? _analysisPressCore;
        private string _analysisPressUom;
        private decimal? _standardTempCore;
        private string _standardTempUom;
        private decimal? _standardPressCore;
        private string _standardPressUom;
        private decimal? _flowingTempCore;
        private string _flowingTempUom;
        private decimal? _flowingPressCore;
        private string _flowingPressUom;
        private decimal? _baseTempCore;
        private string _baseTempUom;
        private decimal? _basePressCore;
        private string _basePressUom;
        /// <summary>
        /// Component fractions are stored as given: no unit conversion is applied, and Validate
        /// does not check them.
        /// </summary>
        private ComponentFractionDictionary _componentFractions;

        public AGA8GrossCalcInput(AGA8GrossCalc calc, string analysisDensityUom, string volumeHeatContentUom, string analysisPressUom, string analysisTempUom, string basePressUom, string baseTempUom, string flowingPressUom, string flowingTempUom, string standardPressUom, string standardTempUom)
        {
            _Initialize(calc, analysisDensityUom, volumeHeatContentUom, analysisPressUom, analysisTempUom, basePressUom, baseTempUom, flowingPressUom, flowingTempUom, standardPressUom, standardTempUom);
        }

        /// <summary>
        /// All ten unit arguments are strings in the same order as the values in SetValues, so a
        /// swapped pair is not caught by the compiler. Analysis, base, flowing and standard
        /// conditions each get their own pressure and temperature unit, so callers may mix units
        /// across these conditions.
        /// </summary>
        private void _Initialize(AGA8GrossCalc calc, string analysisDensityUom, string volumeHeatContentUom, string analysisPressUom, string analysisTempUom, string basePressUom, string baseTempUom, string flowingPressUom, string flowingTempUom, string standardPressUom, string standardTempUom)
        {
            _calc = calc;
            _analysisDensityUom = analysisDensityUom;
            _volumeHeatContentUom = volumeHeatContentUom;
            _analysisPressUom = analysisPressUom;
            _analysisTempUom = analysisTempUom;
            _basePressUom = basePressUom;
            _baseTempUom = baseTempUom;
            _flowingPressUom = flowingPressUom;
            _flowingTempUom = flowingTempUom;
            _standardPressUom = standardPressUom;
            _standardTempUom = standardTempUom;
        }

        public void SetValues(System.DateTime asOfDate, AGA8GrossCalcMethod calcMethod, decimal? analysisDensity, decimal? volumeHeatContent, decimal? analysisPress, decimal? analysisTemp, decimal? basePress, decimal? baseTemp, decimal? flowingPress, decimal? flowingTemp, decimal? standardPress, decimal? standardTemp, ComponentFractionDictionary componentFractions)
        {
            // The as-of date is set first because every value setter below converts using
            // AsOfDateInternal; setting it later would convert these values with the date from the
            // previous call.
            this.AsOfDateInternal = asOfDate;
            _calcMethod = calcMethod;
            // Each assignment goes through a converting property, so the stored figure is in the
            // calc's unit, not the caller's.
            _analysisDensity = analysisDensity;
            _volumeHeatContent = volumeHeatContent;
            _analysisPress = analysisPress;
            _analysisTemp = analysisTemp;
            _basePress = basePress;
            _baseTemp = baseTemp;
            _flowingPress = flowingPress;
            _flowingTemp = flowingTemp;
            _standardPress = standardPress;
            _standardTemp = standardTemp;
            _componentFractions = componentFractions;
        }

        /// <summary>
        /// Resets the method to Unspecified and nulls every value, so a following Validate reports
        /// each measured input as missing and the method as invalid. The nulls pass through the
        /// converting setters just as real values do.
        /// </summary>
        protected override void ClearValuesInternal()
        {
            _calcMethod = AGA8GrossCalcMethod.Unspecified;
            _componentFractions = null;
            _analysisDensity = null;
            _volumeHeatContent = null;
            _analysisPress = null;
            _analysisTemp = null;
            _basePress = null;
            _baseTemp = null;
            _flowingPress = null;
            _flowingTemp = null;
            _standardPress = null;
            _standardTemp = null;
        }

        /// <summary>
        /// Missing values only add warnings, so gaps alone produce no error here. Volume heat
        /// content and component fractions are not checked in this method.
        /// </summary>
        public override void Validate(CalcResultInfo info)
        {
            // validate calculation inputs
            if (!_analysisDensity.HasValue)
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.AnalysisDensity", "analysis density")));

            if (!_analysisPress.HasValue)
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.AnalysisPress", "analysis pressure")));

            if (!_analysisTemp.HasValue)
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.AnalysisTemp", "analysis temperature")));

            if (!_basePress.HasValue)
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.BasePress", "base pressure")));

            if (!_baseTemp.HasValue)
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.BaseTemp", "base temperature")));

            if (!_flowingPress.HasValue)
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.FlowingPress", "flowing pressure")));

            if (!_flowingTemp.HasValue)
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.FlowingTemp", "flowing temperature")));

            if (!_standardPress.HasValue)
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.StandardPress", "standard pressure")));

            if (!_standardTemp.HasValue)
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.StandardTemp", "standard temperature")));

            // Only these two methods pass. Any other value, including the Unspecified left by
            // ClearValuesInternal, fails both comparisons and adds an error that names the method.
            if (_calcMethod != AGA8GrossCalcMethod.HeatingValueAndCO2FracAndRelativeDensity && _calcMethod != AGA8GrossCalcMethod.N2FracAndCO2FracAndRelativeDensity)
                info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.AGA8.InvalidMethod", "Invalid AGA8CalcMethod: {0}.", new object[] { CalcMethod.ToString() })));
        }

        /// <summary>
        /// Setting the method here changes neither the stored values nor the as-of date.
        /// </summary>
        public AGA8GrossCalcMethod CalcMethod
        {
            get { return _calcMethod; }
            set { _calcMethod = value; }
        }

        #region "private" input

        /// <summary>
        /// Each setter converts from the unit given to the constructor into the matching unit on
        /// the calc, as of AsOfDateInternal, and stores the result in the backing field. The getter
        /// returns that stored, converted figure. Analysis density is converted into the calc's
        /// gravity unit.
        /// </summary>
        private decimal? _analysisDensity { get { return _analysisDensityCore; } set { decimal? conv = UnitConverterCache.Convert(_analysisDensityUom, _calc.GravityUom, this.AsOfDateInternal, value); _analysisDensityCore = conv; } }
        private decimal? _volumeHeatContent { get { return _volumeHeatContentCore; } set { decimal? conv = UnitConverterCache.Convert(_volumeHeatContentUom, _calc.VolumeHeatContentUom, this.AsOfDateInternal, value); _volumeHeatContentCore = conv; } }
        /// <summary>
        /// Every temperature targets _calc.TempUom and every pressure targets _calc.PressureUom,
        /// whatever their source units.
        /// </summary>
        private decimal? _analysisTemp { get { return _analysisTempCore; } set { decimal? conv = UnitConverterCache.Convert(_analysisTempUom, _calc.TempUom, this.AsOfDateInternal, value); _analysisTempCore = conv; } }
        private decimal? _analysisPress { get { return _analysisPressCore; } set { decimal? conv = UnitConverterCache.Convert(_analysisPressUom, _calc.PressureUom, this.AsOfDateInternal, value); _analysisPressCore = conv; } }
        private decimal? _standardTemp { get { return _standardTempCore; } set { decimal? conv = UnitConverterCache.Convert(_standardTempUom, _calc.TempUom, this.AsOfDateInternal, value); _standardTempCore = conv; } }
        private decimal? _standardPress { get { return _standardPressCore; } set { decimal? conv = UnitConverterCache.Convert(_standardPressUom, _calc.PressureUom, this.AsOfDateInternal, value); _standardPressCore = conv; } }
        private decimal? _flowingTemp { get { return _flowingTempCore; } set { decimal? conv = UnitConverterCache.Convert(_flowingTempUom, _calc.TempUom, this.AsOfDateInternal, value); _flowingTempCore = conv; } }
        private decimal? _flowingPress { get { return _flowingPressCore; } set { decimal? conv = UnitConverterCache.Convert(_flowingPressUom, _calc.PressureUom, this.AsOfDateInternal, value); _flowingPressCore = conv; } }
        private decimal? _baseTemp { get { return _baseTempCore; } set { decimal? conv = UnitConverterCache.Convert(_baseTempUom, _calc.TempUom, this.AsOfDateInternal, value); _baseTempCore = conv; } }
        private decimal? _basePress { get { return _basePressCore; } set { decimal? conv = UnitConverterCache.Convert(_basePressUom, _calc.PressureUom, this.AsOfDateInternal, value); _basePressCore = conv; } }

        #endregion

        /// <summary>
        /// These accessors pass straight through the converting properties. Assigning converts with
        /// whatever AsOfDateInternal currently holds, and reading yields calc units, so a value
        /// read back is in the constructor's unit only when the two units are the same.
        /// </summary>
        public decimal? AnalysisDensity { get { return _analysisDensity; } set { _analysisDensity = value; } }
        public decimal? VolumeHeatContent { get { return _volumeHeatContent; } set { _volumeHeatContent = value; } }
        public decimal? AnalysisTemp { get { return _analysisTemp; } set { _analysisTemp = value; } }
        public decimal? AnalysisPress { get { return _analysisPress; } set { _analysisPress = value; } }
        public decimal? StandardTemp { get { return _standardTemp; } set { _standardTemp = value; } }
        public decimal? StandardPress { get { return _standardPress; } set { _standardPress = value; } }
        public decimal? FlowingTemp { get { return _flowingTemp; } set { _flowingTemp = value; } }
        public decimal? FlowingPress { get { return _flowingPress; } set { _flowingPress = value; } }
        public decimal? BaseTemp { get { return _baseTemp; } set { _baseTemp = value; } }
        public decimal? BasePress { get { return _basePress; } set { _basePress = value; } }
        /// <summary>
        /// Unlike the measured values, the fraction dictionary is passed through unchanged.
        /// </summary>
        public ComponentFractionDictionary ComponentFractions { get { return _componentFractions; } set { _componentFractions = value; } }
    }
}
