using System;
using System.Data;
using System.Text;

using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;

namespace Velroren.AvocetVM.Calculation.Core
{
	/// <summary>
	/// Holds the inputs of one detail calculation. Every temperature and pressure is stored already
	/// converted from its source unit into the unit the calc engine works in, so readers see engine
	/// units only.
	/// </summary>
	public class AGA8DetailCalcInput : CalcInputBase
	{
		/// <summary>
		/// Supplies the engine's temperature and pressure units used by every setter below, so it
		/// has to be set before any value is assigned.
		/// </summary>
		private AGA8DetailCalc _calc = null;

		// components
		private decimal?		_analysisTempCore = null;
		private string			_analysisTempUom = null;
		private decimal?		_analysisPressCore = null;
		private string			_analysisPressUom = null;
		private decimal?		_standardTempCore = null;
		private string			_standardTempUom = null;
		private decimal?		_standardPressCore = null;
		private string			_standardPressUom = null;
		private decimal?		_flowingTempCore = null;
		private string			_flowingTempUom = null;
		private decimal?		_flowingPressCore = null;
		private string			_flowingPressUom = null;
		private decimal?		_baseTempCore = null;
		private string			_baseTempUom = null;
		private decimal?		_basePressCore = null;
		private string			_basePressUom = null;
		private ComponentFractionDictionary _componentFractions = null;

		/// <summary>
		/// Each unit argument names the unit the matching raw value arrives in; the engine units
		/// come from the calc.
		/// </summary>
		public AGA8DetailCalcInput(
			AGA8DetailCalc calc,
			string analysisPressUom,
			string analysisTempUom,
			string basePressUom,
			string baseTempUom,
			string flowingPressUom,
			string flowingTempUom,
			string standardPressUom,
			string standardTempUom)
		{
			_Initialize(
				calc,
				analysisPressUom, 
				analysisTempUom,
				basePressUom,
				baseTempUom, 
				flowingPressUom,
				flowingTempUom,
				standardPressUom,
				standardTempUom);
		}

		private void _Initialize(
			AGA8DetailCalc calc,
			string analysisPressUom,
			string analysisTempUom,
			string basePressUom,
			string baseTempUom,
			string flowingPressUom,
			string flowingTempUom,
			string standardPressUom,
			string standardTempUom)
		{
			this._calc = calc;
			this._analysisPressUom = analysisPressUom;
			this._analysisTempUom = analysisTempUom;
			this._basePressUom = basePressUom;
			this._baseTempUom = baseTempUom;
			this._flowingPressUom = flowingPressUom;
			this._flowingTempUom = flowingTempUom;
			this._standardPressUom = standardPressUom;
			this._standardTempUom = standardTempUom;
		}

		/// <summary>
		/// AsOfDateInternal is set before any value because every setter converts by that date;
		/// assigning a value first would convert it with the previous date.
		/// </summary>
		public void SetValues(
			DateTime asOfDate,
			decimal? analysisPress,
			decimal? analysisTemp,
			decimal? basePress,
			decimal? baseTemp,
			decimal? flowingPress,
			decimal? flowingTemp,
			decimal? standardPress,
			decimal? standardTemp,
			ComponentFractionDictionary componentFractions)
		{
			this.AsOfDateInternal = asOfDate;
			this._analysisPress = analysisPress;
			this._analysisTemp = analysisTemp;
			this._basePress = basePress;
			this._baseTemp = baseTemp;
			this._flowingPress = flowingPress;
			this._flowingTemp = flowingTemp;
			this._standardPress = standardPress;
			this._standardTemp = standardTemp;
			this._componentFractions = componentFractions;
		}

		#region implementation of CalcInputBase abstracts

		/// <summary>
		/// Leaves the unit names and the calc untouched, so the same input object can be refilled
		/// for the next reading.
		/// </summary>
		protected override void ClearValuesInternal()
		{
			this._componentFractions = null;
			this._analysisPress = null;
			this._analysisTemp = null;
			this._basePress = null;
			this._baseTemp = null;
			this._flowingPress = null;
			this._flowingTemp = null;
			this._standardPress = null;
			this._standardTemp = null;
		}

		/// <summary>
		/// A missing condition only adds a warning here; whether the calculation still runs depends
		/// on how the engine reads those warnings. The component fractions are not checked.
		/// </summary>
		public override void Validate(CalcResultInfo info)
		{
			if (!_analysisPress.HasValue)
				info.AddWarning(new MissingInputCalcWarning(Velroren.AvocetVM.Resources.ResMgr.GetString("Calc.Generic.AnalysisPress", "analysis pressure")));

			if (!_analysisTemp.HasValue)
				info.AddWarning(new MissingInputCalcWarning(Velroren.AvocetVM.Resources.ResMgr.GetString("Calc.Generic.AnalysisTemp", "analysis temperature")));

			if (!_basePress.HasValue)
				info.AddWarning(new MissingInputCalcWarning(Velroren.AvocetVM.Resources.ResMgr.GetString("Calc.Generic.BasePress", "base pressure")));

			if (!_baseTemp.HasValue)
				info.AddWarning(new MissingInputCalcWarning(Velroren.AvocetVM.Resources.ResMgr.GetString("Calc.Generic.BaseTemp", "base temperature")));

			if (!_flowingPress.HasValue)
				info.AddWarning(new MissingInputCalcWarning(Velroren.AvocetVM.Resources.ResMgr.GetString("Calc.Generic.FlowingPress", "flowing pressure")));

			if (!_flowingTemp.HasValue)
				info.AddWarning(new MissingInputCalcWarning(Velroren.AvocetVM.Resources.ResMgr.GetString("Calc.Generic.FlowingTemp", "flowing temperature")));

			if (!_standardPress.HasValue)
				info.AddWarning(new MissingInputCalcWarning(Velroren.AvocetVM.Resources.ResMgr.GetString("Calc.Generic.StandardPress", "standard pressure")));

			if (!_standardTemp.HasValue)
				info.AddWarning(new MissingInputCalcWarning(Velroren.AvocetVM.Resources.ResMgr.GetString("Calc.Generic.StandardTemp", "standard temperature")));
		}

		#endregion

		/// <summary>
		/// The private setter converts and the getter returns the converted value, so the public
		/// property reads back in engine units rather than in the unit that was assigned.
		/// </summary>
		private decimal? _analysisTemp
		{
			// core value does not change as AsOfDate changes
			get { return _analysisTempCore; }
			// convert to calc uom, which does change as AsOfDate changes
			set
			{
				// generate a new converted value
				decimal? newValue = UnitConverterCache.Convert(this._analysisTempUom, this._calc.TempUom, this.AsOfDateInternal, value);

				_analysisTempCore = newValue;
			}
		}

		/// <summary>
		/// Assigning here takes the value in the analysis temperature unit; reading returns it in
		/// the engine temperature unit.
		/// </summary>
		public decimal? AnalysisTemp
		{
			get { return _analysisTemp; }
			set { _analysisTemp = value; }
		}

		private decimal? _analysisPress
		{
			// core value does not change as AsOfDate changes
			get { return _analysisPressCore; }
			// convert to calc uom, which does change as AsOfDate changes
			set
			{
				// generate a new converted value
				decimal? newValue = UnitConverterCache.Convert(this._analysisPressUom, this._calc.PressureUom, this.AsOfDateInternal, value);

				_analysisPressCore = newValue;
			}
		}

		public decimal? AnalysisPress
		{
			get { return _analysisPress; }
			set { _analysisPress = value; }
		}


		private decimal? _standardTemp
		{
			// core value does not change as AsOfDate changes
			get { return _standardTempCore; }
			// convert to calc uom, which does change as AsOfDate changes
			set
			{
				// generate a new converted value
				decimal? newValue = UnitConverterCache.Convert(this._standardTempUom, this._calc.TempUom, this.AsOfDateInternal, value);

				_standardTempCore = newValue;
			}
		}

		public decimal? StandardTemp
		{
			get { return _standardTemp; }
			set { _standardTemp = value; }
		}

		private decimal? _standardPress
		{
			// core value does not change as AsOfDate changes
			get { return _standardPressCore; }
			// convert to calc uom, which does change as AsOfDate changes
			set
			{
				// generate a new converted value
				decimal? newValue = UnitConverterCache.Convert(this._standardPressUom, this._calc.PressureUom, this.AsOfDateInternal, value);

				_standardPressCore = newValue;
			}
		}

		public decimal? StandardPress
		{
			get { return _standardPress; }
			set { _standardPress = value; }
		}

		private decimal? _flowingTemp
		{
			// core value does not change as AsOfDate changes
			get { return _flowingTempCore; }
			// convert to calc uom, which does change as AsOfDate changes
			set
			{
				// generate a new converted value
				decimal? newValue = UnitConverterCache.Convert(this._flowingTempUom, this._calc.TempUom, this.AsOfDateInternal, value);

				_flowingTempCore = newValue;
			}
		}

		public decimal? FlowingTemp
		{
			get { return _flowingTemp; }
			set { _flowingTemp = value; }
		}

		private decimal? _flowingPress
		{
			// core value does not change as AsOfDate changes
			get { return _flowingPressCore; }
			// convert to calc uom, which does change as AsOfDate changes
			set
			{
				// generate a new converted value
				decimal? newValue = UnitConverterCache.Convert(this._flowingPressUom, this._calc.PressureUom, this.AsOfDateInternal, value);

				_flowingPressCore = newValue;
			}
		}

		public decimal? FlowingPress
		{
			get { return _flowingPress; }
			set { _flowingPress = value; }
		}

		private decimal? _baseTemp
		{
			// core value does not change as AsOfDate changes
			get { return _baseTempCore; }
			// convert to calc uom, which does change as AsOfDate changes
			set
			{
				// generate a new converted value
				decimal? newValue = UnitConverterCache.Convert(this._baseTempUom, this._calc.TempUom, this.AsOfDateInternal, value);

				_baseTempCore = newValue;
			}
		}

		public decimal? BaseTemp
		{
			get { return _baseTemp; }
			set { _baseTemp = value; }
		}

		private decimal? _basePress
		{
			// core value does not change as AsOfDate changes
			get { return _basePressCore; }
			// convert to calc uom, which does change as AsOfDate changes
			set
			{
				// generate a new converted value
				decimal? newValue = UnitConverterCache.Convert(this._basePressUom, this._calc.PressureUom, this.AsOfDateInternal, value);

				_basePressCore = newValue;
			}
		}

		public decimal? BasePress
		{
			get { return _basePress; }
			set { _basePress = value; }
		}

		public ComponentFractionDictionary ComponentFractions
		{
			get { return _componentFractions; }
			set { _componentFractions = value; }
		}
	}

	/// <summary>
	/// Holds the detail calculation results. The engine assigns values in its own units, and each
	/// setter converts them into the unit the caller asked for, so the getters return caller units.
	/// </summary>
	public class AGA8DetailCalcOutput : CalcOutputBase
	{
		private AGA8DetailCalc _calc = null;

		private decimal? _flowingCompressibilityCore = null;
		private string _flowingCompressibilityUom =  null;
		private decimal? _flowingDensityCore = null;
		private string _flowingDensityUom = null;
		private decimal? _standardCompressibilityCore = null;
		private string _standardCompressibilityUom = null;
		private decimal? _standardDensityCore = null;
		private string _standardDensityUom = null;
		private decimal? _baseCompressibilityCore = null;
		private string _baseCompressibilityUom = null;
		private decimal? _baseDensityCore = null;
		private string _baseDensityUom = null;

		public AGA8DetailCalcOutput(
			AGA8DetailCalc calc,
			string baseCompressibilityUom, 
			string baseDensityUom, 
			string flowingCompressibilityUom, 
			string flowingDensityUom, 
			string standardCompressibilityUom, 
			string standardDensityUom)
		{
			this._Initialize(
				calc,
				baseCompressibilityUom,
				baseDensityUom,
				flowingCompressibilityUom,
				flowingDensityUom,
				standardCompressibilityUom,
				standardDensityUom);
		}

		private void _Initialize(
			AGA8DetailCalc calc,
			string baseCompressibilityUom, 
			string baseDensityUom, 
			string flowingCompressibilityUom, 
			string flowingDensityUom, 
			string standardCompressibilityUom, 
			string standardDensityUom)
		{
			this._calc = calc;
			this._baseCompressibilityUom = baseCompressibilityUom;
			this._baseDensityUom = baseDensityUom;
			this._flowingCompressibilityUom = flowingCompressibilityUom;
			this._flowingDensityUom = flowingDensityUom;
			this._standardCompressibilityUom = standardCompressibilityUom;
			this._standardDensityUom = standardDensityUom;
		}

		#region implementation of CalcOutputBase abstracts

		protected override void ClearValuesInternal()
		{
			this._baseCompressibility = null;
			this._baseDensity = null;
			this._flowingCompressibility = null;
			this._flowingDensity = null;
			this._standardCompressibility = null;
			this._standardDensity = null;
		}

		#endregion

		private decimal? _flowingCompressibility
		{
			// core value does not change as AsOfDate changes
			get { return _flowingCompressibilityCore; }
			// convert to calc uom, which does change as AsOfDate changes
			set
			{
				// generate a new converted value
				decimal? newValue = UnitConverterCache.Convert(
					"Euc", this._flowingCompressibilityUom,
					this.AsOfDateInternal, value);

				_flowingCompressibilityCore = newValue;
			}
		}

		public decimal? FlowingCompressibility
		{
			get { return _flowingCompressibility; }
			set { _flowingCompressibility = value; }
		}


		private decimal? _flowingDensity
		{
			// core value does not change as AsOfDate changes
			get { return _flowingDensityCore; }
			// convert to calc uom, which does change as AsOfDate changes
			set
			{
				// generate a new converted value
				decimal? newValue = UnitConverterCache.Convert(
					this._calc.DensityUom, this._flowingDensityUom,
					this.AsOfDateInternal, value);

				_flowingDensityCore = newValue;
			}
		}

		public decimal? FlowingDensity
		{
			get { return _flowingDensity; }
			set { _flowingDensity = value; }
		}

		private decimal? _standardCompressibility
		{
			// core value does not change as AsOfDate changes
			get { return _standardCompressibilityCore; }
			// convert to calc uom, which does change as AsOfDate changes
			set
			{
				// generate a new converted value
				decimal? newValue = UnitConverterCache.Convert(
					"Euc", this._standardCompressibilityUom,
					this.AsOfDateInternal, value);

				_standardCompressibilityCore = newValue;
			}
		}

		public decimal? StandardCompressibility
		{
			get { return _standardCompressibility; }
			set { _standardCompressibility = value; }
		}

		private decimal? _standardDensity
		{
			// core value does not change as AsOfDate changes
			get { return _standardDensityCore; }
			// convert to calc uom, which does change as AsOfDate changes
			set
			{
				// generate a new converted value
				decimal? newValue = UnitConverterCache.Convert(
					this._calc.DensityUom, this._standardDensityUom,
					this.AsOfDateInternal, value);

				_standardDensityCore = newValue;
			}
		}

		public decimal? StandardDensity
		{
			get { return _standardDensity; }
			set { _standardDensity = value; }
		}

		private decimal? _baseCompressibility
		{
			// core value does not change as AsOfDate changes
			get { return _baseCompressibilityCore; }
			// convert to calc uom, which does change as AsOfDate changes
			set
			{
				// generate a new converted value
				decimal? newValue = UnitConverterCache.Convert(
					"Euc", this._baseCompressibilityUom,
					this.AsOfDateInternal, value);

				_baseCompressibilityCore = newValue;
			}
		}

		public decimal? BaseCompressibility
		{
			get { return _baseCompressibility; }
			set { _baseCompressibility = value; }
		}

		private decimal? _baseDensity
		{
			// core value does not change as AsOfDate changes
			get { return _baseDensityCore; }
			// convert to calc uom, which does change as AsOfDate changes
			set
			{
				// generate a new converted value
				decimal? newValue = UnitConverterCache.Convert(
					this._calc.DensityUom, this._baseDensityUom, 
					this.AsOfDateInternal, value);

				_baseDensityCore = newValue;
			}
		}

		public decimal? BaseDensity
		{
			get { return _baseDensity; }
			set { _baseDensity = value; }
		}
	}

	/// <summary>
	/// Fills a meter reading row from the meter's properties, the reading itself and a gas
	/// analysis. The calc, input and output are built once and reused for every call, so an
	/// instance is not meant to serve concurrent calculations.
	/// </summary>
	public class MeterReadAGA8DetailCalcWrapper : IAnalysisPlusCalcWrapper
	{
		private MtrReadColRef _readColRef;
		private GasAnalysisColRef _analysisColRef;

		private AGA8DetailCalc _calc = null;
		private AGA8DetailCalcInput _input = null;
		private AGA8DetailCalcOutput _output = null;

		private MtrReadDef _readDef = null;
		private GasMeterDef _meterDef = new GasMeterDef();
		private GasAnalysisDef _analysisDef = new GasAnalysisDef();

		public MeterReadAGA8DetailCalcWrapper(string transactionType, MtrReadColRef readColRef, GasAnalysisColRef analysisColRef)
		{
			_readDef = new MtrReadDef(transactionType);
			_calc = new AGA8DetailCalc();
			_readColRef = readColRef;
			_analysisColRef = analysisColRef;

			// The argument order must match the input constructor: analysis, base, flowing, then
			// standard, each as pressure then temperature. Base conditions come from the meter
			// pressure and temperature definitions, and flowing conditions from the reading.
			_input = new AGA8DetailCalcInput(
				this._calc, _analysisDef.Pressure.Uom, _analysisDef.Temperature.Uom, 
				_meterDef.MtrPress.Uom, _meterDef.MtrTemp.Uom, 
				_readDef.Press.Uom, _readDef.Temp.Uom,
				_meterDef.StdPress.Uom, _meterDef.StdTemp.Uom);

			// Results go to the reading's meter, flowing and standard density columns, with
			// compressibility kept dimensionless.
			_output = new AGA8DetailCalcOutput(
				this._calc, 
				"Euc", _readDef.MtrGasDens.Uom, 
				"Euc", _readDef.FlwGasDens.Uom,
				"Euc", _readDef.GasDens.Uom);
		}

		/// <summary>
		/// Performs calculation.
		/// </summary>
		/// <param name="item">Meter item to use in the calculation.</param>
		/// <param name="asOfDate">Conversion is performed by the meter AsOfDate.</param>
		/// <param name="readRow">that needs to be populated.</param>
		/// <param name="analysisRow">used in the calculation.</param>
		/// <param name="componentFractions"></param>
		/// <returns>CalcResultInfo object</returns>
		public CalcResultInfo Calculate(Item item, DateTime asOfDate, DataRow readRow, DataRow analysisRow, ComponentFractionDictionary componentFractions)
		{
			// Meter pressure and temperature act as base conditions; each one falls back to its
			// standard value on its own, so a meter can have a base pressure but a standard
			// temperature.
			decimal? basePress = item.GetPropertyDecimal(_meterDef.MtrPress.Name, asOfDate);
			decimal? baseTemp = item.GetPropertyDecimal(_meterDef.MtrTemp.Name, asOfDate);
			decimal? flowingPress;

			// Standard Conditions are the default Base Conditions if none specified
			if (basePress == null)
				basePress = item.GetPropertyDecimal(_meterDef.StdPress.Name, asOfDate);
			if (baseTemp == null)
				baseTemp = item.GetPropertyDecimal(_meterDef.StdTemp.Name, asOfDate);

			// Adjust flowing pressure for orifice meters with 'down' tap

			flowingPress = readRow[(int)_readColRef.press] as decimal?;

			// A missing type or tap location comes back as "None", which is never treated as a
			// down-tap orifice.
			string type = item.GetPropertyCodeListValue(_meterDef.Type.Name, asOfDate, "None");
			string tapLoc = item.GetPropertyCodeListValue(_meterDef.TapLoc.Name, asOfDate, "None"); ;
			if (type == "ORIFICE" && tapLoc == "DOWN")
			{
				// For a down-tap orifice, the flowing pressure is the reading pressure plus the
				// differential. Both are moved into the base unit of the reading pressure unit
				// before they are added, because the differential may be recorded in a different
				// unit. For example, 500 plus 25 after conversion gives 525, converted back to the
				// reading unit. If either value is missing, flowing pressure becomes null, so the
				// flowing-pressure warning is raised instead of a value that was not adjusted.
				if (flowingPress != null && readRow[(int)_readColRef.diff_press] != DBNull.Value)
				{
					UnitOfMeasure readUom = UnitConverterCache.GetUom(this._readDef.Press.Uom);
					decimal? diff = UnitConverterCache.Convert(this._readDef.DiffPress.Uom, readUom.BaseUomId, (decimal)readRow[(int)_readColRef.diff_press], this._readDef.Press.Decimals);
					flowingPress = UnitConverterCache.Convert(this._readDef.Press.Uom, readUom.BaseUomId, flowingPress, this._readDef.Press.Decimals);
					flowingPress = flowingPress + diff;
					flowingPress = UnitConverterCache.Convert(readUom.BaseUomId, this._readDef.Press.Uom, flowingPress, this._readDef.Press.Decimals);
				}
				else
					flowingPress = null;
			}

			// Set calc input values
			_input.SetValues(asOfDate,
							 analysisRow[(int)_analysisColRef.pressure] as decimal?, analysisRow[(int)_analysisColRef.temperature] as decimal?,
							 basePress, baseTemp,
							 flowingPress, readRow[(int)_readColRef.temp] as decimal?,
							 item.GetPropertyDecimal(_meterDef.StdPress.Name, asOfDate), item.GetPropertyDecimal(_meterDef.StdTemp.Name, asOfDate),
							 componentFractions);

			// Call calc engine for calculation
			_calc.Calculate(_input, _output);

			// Only a valid result overwrites the row, so a failed calculation leaves the earlier
			// densities and Z factors in place.
			if (_output.Info.IsValid == true)
			{
				// Assign densities and compressibilities
				CalcUtils.TrySetValue(readRow, (int)_readColRef.mtr_gas_dens, this._readDef.MtrGasDens, _output.BaseDensity);
				CalcUtils.TrySetValue(readRow, (int)_readColRef.flw_gas_dens, this._readDef.FlwGasDens, _output.FlowingDensity);
				CalcUtils.TrySetValue(readRow, (int)_readColRef.gas_dens, this._readDef.GasDens, _output.StandardDensity);
				CalcUtils.TrySetValue(readRow, (int)_readColRef.mtr_zfactor, this._readDef.MtrZfactor, _output.BaseCompressibility);
				CalcUtils.TrySetValue(readRow, (int)_readColRef.zfactor, this._readDef.Zfactor, _output.StandardCompressibility);
				CalcUtils.TrySetValue(readRow, (int)_readColRef.flw_zfactor, this._readDef.FlwZfactor, _output.FlowingCompressibility);
			}

			return _output.Info;
		}
	}

	/// <summary>
	/// Calculates density and Z at an arbitrary pressure and temperature for a single analysis. The
	/// analysis conditions stand in for base and standard conditions, so only the flowing results
	/// are used.
	/// </summary>
	public class AnalysisAGA8DetailCalcWrapper
	{
		private GasAnalysisColRef _analysisColRef;
		
		private AGA8DetailCalc _calc = null;
		private AGA8DetailCalcInput _input = null;
		private AGA8DetailCalcOutput _output = null;
		
		private GasAnalysisDef _analysisDef = new GasAnalysisDef();

		public AnalysisAGA8DetailCalcWrapper(GasAnalysisColRef analysisColRef)
		{
			_calc = new AGA8DetailCalc();
			_analysisColRef = analysisColRef;

			// Every condition arrives in the analysis units; the caller's pressure and temperature
			// are converted into those units before SetValues.
			_input = new AGA8DetailCalcInput(
				this._calc, _analysisDef.Pressure.Uom, _analysisDef.Temperature.Uom, 
				_analysisDef.Pressure.Uom, _analysisDef.Temperature.Uom,
				_analysisDef.Pressure.Uom, _analysisDef.Temperature.Uom,
				_analysisDef.Pressure.Uom, _analysisDef.Temperature.Uom);

			_output = new AGA8DetailCalcOutput(
				this._calc, 
				"Euc", _analysisDef.Density.Uom,
				"Euc", _analysisDef.Density.Uom,
				"Euc", _analysisDef.Density.Uom);
		}

		/// <summary>
		/// Performs calculation.
		/// </summary>
		/// <param name="item">Meter to use in the calculation</param>
		/// <param name="asOfDate">conversion is performed by the meter AsOfDate</param>
		/// <param name="atPress">at pressure of the calculation.</param>
		/// <param name="atTemp">at temperature of the calculation.</param>
		/// <param name="analysisRow">analysis used in the calculation.</param>
		/// <param name="componentFractions"></param>
		/// <param name="atDensity">input/output: The calculated density, in the unit of the passed value.</param>
		/// <param name="atCompressibility">The calculated Z factor.</param>
		/// <returns>CalcResultInfo object</returns>
		public CalcResultInfo Calculate(Item item, DateTime asOfDate, UnitValue atPress, UnitValue atTemp, DataRow analysisRow, ComponentFractionDictionary componentFractions,
			ref UnitValue atDensity, out decimal? atCompressibility)
		{
			// Set calc input values
			_input.SetValues(asOfDate, 
							 analysisRow[(int)_analysisColRef.pressure] as decimal?, analysisRow[(int)_analysisColRef.temperature] as decimal?,
							 analysisRow[(int)_analysisColRef.pressure] as decimal?, analysisRow[(int)_analysisColRef.temperature] as decimal?,
							 UnitConverterCache.Convert(atPress.Uom, this._analysisDef.Pressure.Uom, atPress.Value), UnitConverterCache.Convert(atTemp.Uom, this._analysisDef.Temperature.Uom, atTemp.Value),
							 analysisRow[(int)_analysisColRef.pressure] as decimal?, analysisRow[(int)_analysisColRef.temperature] as decimal?, 
							 componentFractions);

			// A null density gets the analysis density unit, so the result is returned in that
			// unit; otherwise the result is converted into the unit of the density passed in.
			if (atDensity == null)
				atDensity = new UnitValue(null, _analysisDef.Density.Uom);
			// The Z factor stays null and the density keeps its earlier value whenever the
			// calculation is not valid.
			atCompressibility = null;

			// Call calc engine for calculation
			_calc.Calculate(_input, _output);

			if (_output.Info.IsValid == true)
			{
				atDensity = new UnitValue(UnitConverterCache.Convert(this._analysisDef.Density.Uom, atDensity.Uom, _output.FlowingDensity), atDensity.Uom);
				atCompressibility = _output.FlowingCompressibility;
			}

			return _output.Info;
		}
	}
}
