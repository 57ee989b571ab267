/*
 * Computes AGA8 detail gas densities and compressibility factors for one meter reading and writes
 * them back into the reading's data row. The wrapper first resolves base pressure and temperature
 * from the meter item. It then takes flowing pressure from the row, adjusting it for
 * downstream-tap orifice meters. These go with analysis conditions, standard conditions and
 * component fractions into one input object for the calc engine. Results are copied into the row
 * only when the engine reports a valid result.
 */
using System;
using System.Data;
using System.Text;

using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;

namespace Velroren.AvocetVM.Calculation.Core
{
	public class MeterReadAGA8DetailCalcWrapper : IAnalysisPlusCalcWrapper
	{
		private MtrReadColRef _readColRef;
		private GasAnalysisColRef _analysisColRef;

		/// <summary>
		/// Built once in the constructor and reused by every Calculate call, so each call
		/// overwrites the previous input and output values.
		/// </summary>
		private AGA8DetailCalc _calc = null;
		private AGA8DetailCalcInput _input = null;
		private AGA8DetailCalcOutput _output = null;

		private MtrReadDef _readDef = null;
		private GasMeterDef _meterDef = new GasMeterDef();
		private GasAnalysisDef _analysisDef = new GasAnalysisDef();

		/// <summary>
		/// Units for every input and output are fixed here from the read, meter and analysis
		/// definitions, not per call.
		/// </summary>
		public MeterReadAGA8DetailCalcWrapper(string transactionType, MtrReadColRef readColRef, GasAnalysisColRef analysisColRef)
		{
			_readDef = new MtrReadDef(transactionType);
			_calc = new AGA8DetailCalc();
			_readColRef = readColRef;
			_analysisColRef = analysisColRef;

			// Unit arguments come in pairs, ordered as analysis, meter base, reading flowing, then
			// standard conditions, matching the value order passed to SetValues.
			_input = new AGA8DetailCalcInput(
				this._calc, _analysisDef.Pressure.Uom, _analysisDef.Temperature.Uom, 
				_meterDef.MtrPress.Uom, _meterDef.MtrTemp.Uom, 
				_readDef.Press.Uom, _readDef.Temp.Uom,
				_meterDef.StdPress.Uom, _meterDef.StdTemp.Uom);

			// Pairs each density with the unit of the read column it is written to: meter,
			// flowing, then standard.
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
			// Base conditions are the meter's own pressure and temperature properties as of the
			// given date.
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

			// A missing type or tap location yields "None", so such meters skip the tap
			// adjustment.
			string type = item.GetPropertyCodeListValue(_meterDef.Type.Name, asOfDate, "None");
			string tapLoc = item.GetPropertyCodeListValue(_meterDef.TapLoc.Name, asOfDate, "None"); ;
			// For a downstream-tap orifice, flowing pressure is the read pressure plus the
			// differential pressure. If either value is missing, flowing pressure becomes null
			// even when the read pressure exists.
			if (type == "ORIFICE" && tapLoc == "DOWN")
			{
				if (flowingPress != null && readRow[(int)_readColRef.diff_press] != DBNull.Value)
				{
					UnitOfMeasure readUom = UnitConverterCache.GetUom(this._readDef.Press.Uom);
					// Both pressures go to the base unit of the read pressure unit before adding,
					// since the differential is stored in its own unit. Each step rounds to the
					// pressure column's decimals.
					decimal? diff = UnitConverterCache.Convert(this._readDef.DiffPress.Uom, readUom.BaseUomId, (decimal)readRow[(int)_readColRef.diff_press], this._readDef.Press.Decimals);
					flowingPress = UnitConverterCache.Convert(this._readDef.Press.Uom, readUom.BaseUomId, flowingPress, this._readDef.Press.Decimals);
					flowingPress = flowingPress + diff;
					// Converts the sum back to the read pressure unit. For example, 100 plus a
					// differential of 5 in the same base unit gives 105.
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

			// On an invalid result the row is left unchanged, and the caller sees the failure
			// through the returned info.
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

			// Returned whether or not the row was updated.
			return _output.Info;
		}
	}
}
