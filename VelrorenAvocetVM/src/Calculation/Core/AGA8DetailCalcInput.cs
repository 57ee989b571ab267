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
}
