using System;
using System.Data;
using System.Text;

using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;

namespace Velroren.AvocetVM.Calculation.Core
{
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
