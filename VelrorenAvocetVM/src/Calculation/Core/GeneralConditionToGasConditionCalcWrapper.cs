/*
 * Five ICalcWrapper classes each bind one GasConditionCalc to a DataRow and convert gas volume,
 * energy and heat value between two sets of pressure and temperature conditions: meter read to
 * standard, standard to flowing, standard to contract, contract to standard, and pipeline flowing
 * to standard. Each constructor builds a calc for the unit system plus input and output objects
 * whose units come from column and property definitions. Calculate loads the from and to values
 * from the row and item properties, chooses whether row z factors apply, runs the calc, and writes
 * results back into the row.
 */
using System;
using System.Data;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using Velroren.AvocetVM.ItemCore;

/// <summary>
/// Wrapper classes for GasConditionCalc
/// 
/// Note that these classes are in a different namespace that the
/// base GasConditionCalc wrapper class because this class is more "low-level"
/// in the sense that there is one of these classes per calculation.
/// Eg if an inventory calculation window has 4 columns that need to be 
/// kept in sync, there will be four of these calculation wrapper objects.
/// The higher level GasConditionCalc wrapper will have one instance per
/// calculation window (= 4 columns). 
/// </summary>
namespace Velroren.AvocetVM.Calculation.Core
{
	/// <summary>
	/// Gas meter read => standard conditions
	/// </summary>
	public class MeterReadToStandardGasConditionCalcWrapper : ICalcWrapper
	{
		/// <summary>
		/// Column index map for the row passed to Calculate; each column is read by casting its
		/// member to int.
		/// </summary>
		MtrReadColRef _colRef;
		GasConditionCalc _calc;
		GasConditionCalcInput _input;
		GasConditionCalcOutput _output;
		/// <summary>
		/// Supplies the units of the meter read columns, built for the transaction type given to
		/// the constructor.
		/// </summary>
		MtrReadDef _mtrReadDef;
		/// <summary>
		/// Gives the item property names and units for standard and contract conditions and for the
		/// gas density method.
		/// </summary>
		private GasMeterDef _gasMeterDef = new GasMeterDef();


		/// <summary>
		/// From side is the read's flowing pressure, temperature and volume; to side is the item's
		/// standard conditions. Energy uses the GasEnergy unit in and out, while heat converts from
		/// the MtrGasHeat unit to the GasHeatVol unit. The input, output and calc are kept and
		/// reused by every Calculate call.
		/// </summary>
		public MeterReadToStandardGasConditionCalcWrapper(UnitSystem unitSystem, String transactionType, MtrReadColRef colRef)
		{
			_mtrReadDef = new MtrReadDef(transactionType);
			_calc = new GasConditionCalc(unitSystem);
			_input = new GasConditionCalcInput( _calc,
												_mtrReadDef.Press.Uom,
												_gasMeterDef.StdPress.Uom,
												_mtrReadDef.Temp.Uom,
												_gasMeterDef.StdTemp.Uom,
												_mtrReadDef.FlwGasVol.Uom,
												_mtrReadDef.GasEnergy.Uom,
												_mtrReadDef.MtrGasHeat.Uom);
			_output = new GasConditionCalcOutput(_calc,
												 _mtrReadDef.GasVol.Uom,
												 _mtrReadDef.GasEnergy.Uom,
												 _mtrReadDef.GasHeatVol.Uom);
			_colRef = colRef;
		}


		public CalcResultInfo Calculate(Item item, DateTime asOfDate, DataRow row)
		{
			// The density method code decides whether row z factors are used; "NONE" is passed as
			// the fallback and matches none of the codes tested below.
			String meth = item.GetPropertyCodeListValue(_gasMeterDef.GasDensM.Name, asOfDate, "NONE");
            // Only these five codes take the compressibility path; the comparison is ordinal and
            // case-sensitive, so any other code or spelling takes the overload that fixes both z
            // factors at 1.
            if (meth == "AGA8-DT" ||
                meth == "AGA8-GRS-HV" ||
                meth == "AGA8-GRS-N2" ||
                meth == "GRAVITY" ||
                meth == "RK")
            {
                // The from z factor is the flowing one (flw_zfactor) and the to z factor the
                // standard one (zfactor), matching the flowing-to-standard direction. Each cell is
                // read with as decimal?, so DBNull or a value of another type becomes null, which
                // Validate reports as a missing input.
                _input.SetValues(asOfDate,
							    row[(int)_colRef.press] as decimal?,
							    item.GetPropertyDecimal(_gasMeterDef.StdPress.Name, asOfDate),
							    row[(int)_colRef.temp] as decimal?,
							    item.GetPropertyDecimal(_gasMeterDef.StdTemp.Name, asOfDate),
							    row[(int)_colRef.flw_zfactor] as decimal?,
							    row[(int)_colRef.zfactor] as decimal?,
							    row[(int)_colRef.flw_gas_vol] as decimal?,
							    row[(int)_colRef.gas_energy] as decimal?,
							    row[(int)_colRef.mtr_gas_heat] as decimal?);
            }
            else  //no compressibility applied
            {
                _input.SetValues(asOfDate,
                                row[(int)_colRef.press] as decimal?,
                                item.GetPropertyDecimal(_gasMeterDef.StdPress.Name, asOfDate),
                                row[(int)_colRef.temp] as decimal?,
                                item.GetPropertyDecimal(_gasMeterDef.StdTemp.Name, asOfDate),
                                row[(int)_colRef.flw_gas_vol] as decimal?,
                                row[(int)_colRef.gas_energy] as decimal?,
                                row[(int)_colRef.mtr_gas_heat] as decimal?);
            }
				
			// The results and their status are read from _output after this call.
			_calc.Calculate(_input, _output);

			// The row is written only when the output reports valid; otherwise its columns keep
			// their previous values and the Info with its messages is returned.
			if ( _output.Info.IsValid )
			{
				// |= keeps ValuesChanged true once any of the three writes reports a change;
				// gas_energy is both an input and an output column, with the same unit on each
				// side.
				_output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_colRef.gas_vol, _mtrReadDef.GasVol, _output.Volume);
				_output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_colRef.gas_energy, _mtrReadDef.GasEnergy, _output.Energy);
				_output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_colRef.gas_heat_vol, _mtrReadDef.GasHeatVol, _output.HeatValue);
			}
			return _output.Info;
		}

	}


	/// <summary>
	/// Standard conditions => flowing conditions
	/// </summary>
	public class MeterReadStdToFlowingGasConditionCalcWrapper : ICalcWrapper
	{
		MtrReadColRef _colRef;
		GasConditionCalc _calc;
		GasConditionCalcInput _input;
		GasConditionCalcOutput _output;
		MtrReadDef _mtrReadDef;
		private GasMeterDef _gasMeterDef = new GasMeterDef();


		/// <summary>
		/// Reverse of the meter-read-to-standard wrapper: the from side is the item's standard
		/// conditions with the standard volume and heat per volume, the to side the read's pressure
		/// and temperature, and results go to the flowing volume and meter heat columns.
		/// </summary>
		public MeterReadStdToFlowingGasConditionCalcWrapper(UnitSystem unitSystem, String transactionType, MtrReadColRef colRef)
		{
			_mtrReadDef = new MtrReadDef(transactionType);
			_calc = new GasConditionCalc(unitSystem);
			_input = new GasConditionCalcInput( _calc,
												_gasMeterDef.StdPress.Uom,
												_mtrReadDef.Press.Uom,
												_gasMeterDef.StdTemp.Uom,
												_mtrReadDef.Temp.Uom,
												_mtrReadDef.GasVol.Uom,
												_mtrReadDef.GasEnergy.Uom,
												_mtrReadDef.GasHeatVol.Uom);
			_output = new GasConditionCalcOutput(_calc,
												 _mtrReadDef.FlwGasVol.Uom,
												 _mtrReadDef.GasEnergy.Uom,
												 _mtrReadDef.MtrGasHeat.Uom);
			_colRef = colRef;
		}


		public CalcResultInfo Calculate(Item item, DateTime asOfDate, DataRow row)
		{
			String meth = item.GetPropertyCodeListValue(_gasMeterDef.GasDensM.Name, asOfDate, "NONE");
			if (meth == "AGA8-DT" || 
				meth == "AGA8-GRS-HV" || 
				meth == "AGA8-GRS-N2" || 
				meth == "GRAVITY" || 
				meth == "RK")
			{
				// Z factors are swapped relative to the meter-read-to-standard wrapper: zfactor is
				// the from value and flw_zfactor the to value.
				_input.SetValues(asOfDate,
							    item.GetPropertyDecimal(_gasMeterDef.StdPress.Name, asOfDate),
							    row[(int)_colRef.press] as decimal?,
							    item.GetPropertyDecimal(_gasMeterDef.StdTemp.Name, asOfDate),
							    row[(int)_colRef.temp] as decimal?,
							    row[(int)_colRef.zfactor] as decimal?,
							    row[(int)_colRef.flw_zfactor] as decimal?,
							    row[(int)_colRef.gas_vol] as decimal?,
							    row[(int)_colRef.gas_energy] as decimal?,
							    row[(int)_colRef.gas_heat_vol] as decimal?);
			}
            else  //no compressibility applied
            {
                _input.SetValues(asOfDate,
                                item.GetPropertyDecimal(_gasMeterDef.StdPress.Name, asOfDate),
                                row[(int)_colRef.press] as decimal?,
                                item.GetPropertyDecimal(_gasMeterDef.StdTemp.Name, asOfDate),
                                row[(int)_colRef.temp] as decimal?,
                                row[(int)_colRef.gas_vol] as decimal?,
                                row[(int)_colRef.gas_energy] as decimal?,
                                row[(int)_colRef.gas_heat_vol] as decimal?);
            }

			_calc.Calculate(_input, _output);

			// As in the other direction, the row is left untouched when the output is not valid.
			if (_output.Info.IsValid)
			{
				_output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_colRef.flw_gas_vol, _mtrReadDef.FlwGasVol, _output.Volume);
				_output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_colRef.gas_energy, _mtrReadDef.GasEnergy, _output.Energy);
				_output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_colRef.mtr_gas_heat, _mtrReadDef.MtrGasHeat, _output.HeatValue);
			}
			return _output.Info;
		}

	}


	/// <summary>
	/// Standard conditions => contract conditions
	/// </summary>
	public class MeterReadStdToContractGasConditionCalcWrapper : ICalcWrapper
	{
		MtrReadColRef _colRef;
		GasConditionCalc _calc;
		GasConditionCalcInput _input;
		GasConditionCalcOutput _output;
		MtrReadDef _mtrReadDef;
		private GasMeterDef _gasMeterDef = new GasMeterDef();


		/// <summary>
		/// Converts standard volume to contract conditions; both condition sets come from item
		/// properties, StdPress and StdTemp to MtrPress and MtrTemp, and only volume, energy, heat
		/// and the z factors come from the row.
		/// </summary>
		public MeterReadStdToContractGasConditionCalcWrapper(UnitSystem unitSystem, String transactionType, MtrReadColRef colRef)
		{
			_mtrReadDef = new MtrReadDef(transactionType);
			_calc = new GasConditionCalc(unitSystem);
			_input = new GasConditionCalcInput( _calc,
												_gasMeterDef.StdPress.Uom,
												_gasMeterDef.MtrPress.Uom,
												_gasMeterDef.StdTemp.Uom,
												_gasMeterDef.MtrTemp.Uom,
												_mtrReadDef.GasVol.Uom,
												_mtrReadDef.GasEnergy.Uom,
												_mtrReadDef.GasHeatVol.Uom);
			_output = new GasConditionCalcOutput(_calc,
												 _mtrReadDef.MtrGasVol.Uom,
												 _mtrReadDef.GasEnergy.Uom,
												 _mtrReadDef.MtrGasHeat.Uom);
			_colRef = colRef;
		}


		public CalcResultInfo Calculate(Item item, DateTime asOfDate, DataRow row)
		{
			String meth = item.GetPropertyCodeListValue(_gasMeterDef.GasDensM.Name, asOfDate, "NONE");
			if (meth == "AGA8-DT" ||
				meth == "AGA8-GRS-HV" ||
				meth == "AGA8-GRS-N2" ||
				meth == "GRAVITY" ||
				meth == "RK")
			{
				// The from z factor is zfactor and the to z factor mtr_zfactor.
				_input.SetValues(asOfDate,
								item.GetPropertyDecimal(_gasMeterDef.StdPress.Name, asOfDate),
								item.GetPropertyDecimal(_gasMeterDef.MtrPress.Name, asOfDate),
								item.GetPropertyDecimal(_gasMeterDef.StdTemp.Name, asOfDate),
								item.GetPropertyDecimal(_gasMeterDef.MtrTemp.Name, asOfDate),
								row[(int)_colRef.zfactor] as decimal?,
								row[(int)_colRef.mtr_zfactor] as decimal?,
								row[(int)_colRef.gas_vol] as decimal?,
								row[(int)_colRef.gas_energy] as decimal?,
								row[(int)_colRef.gas_heat_vol] as decimal?);
			}
            else  //no compressibility applied
            {
                 _input.SetValues(asOfDate,
                                item.GetPropertyDecimal(_gasMeterDef.StdPress.Name, asOfDate),
                                item.GetPropertyDecimal(_gasMeterDef.MtrPress.Name, asOfDate),
                                item.GetPropertyDecimal(_gasMeterDef.StdTemp.Name, asOfDate),
                                item.GetPropertyDecimal(_gasMeterDef.MtrTemp.Name, asOfDate),
                                row[(int)_colRef.gas_vol] as decimal?,
                                row[(int)_colRef.gas_energy] as decimal?,
                                row[(int)_colRef.gas_heat_vol] as decimal?);
            }

			_calc.Calculate(_input, _output);
            
            // Writes the contract volume to mtr_gas_vol and the heat to mtr_gas_heat, and rewrites
            // gas_energy in its own unit.
            _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_colRef.mtr_gas_vol, _mtrReadDef.MtrGasVol, _output.Volume);
            _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_colRef.gas_energy, _mtrReadDef.GasEnergy, _output.Energy);
            _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_colRef.mtr_gas_heat, _mtrReadDef.MtrGasHeat, _output.HeatValue);
                
			return _output.Info;
		}


	}



	/// <summary>
	/// Contract conditions => Meter standard read
	/// </summary>
	public class MeterReadContractToStdGasConditionCalcWrapper : ICalcWrapper
	{
		MtrReadColRef _colRef;
		GasConditionCalc _calc;
		GasConditionCalcInput _input;
		GasConditionCalcOutput _output;
		MtrReadDef _mtrReadDef;
		private GasMeterDef _gasMeterDef = new GasMeterDef();


		/// <summary>
		/// Reverse of the standard-to-contract wrapper: contract conditions with mtr_gas_vol and
		/// mtr_gas_heat in, standard volume and heat per volume out.
		/// </summary>
		public MeterReadContractToStdGasConditionCalcWrapper(UnitSystem unitSystem, String transactionType, MtrReadColRef colRef)
		{
			_mtrReadDef = new MtrReadDef(transactionType);
			_calc = new GasConditionCalc(unitSystem);
			_input = new GasConditionCalcInput( _calc,
												_gasMeterDef.MtrPress.Uom,
												_gasMeterDef.StdPress.Uom,
												_gasMeterDef.MtrTemp.Uom,
												_gasMeterDef.StdTemp.Uom,
												_mtrReadDef.MtrGasVol.Uom,
												_mtrReadDef.GasEnergy.Uom,
												_mtrReadDef.MtrGasHeat.Uom);
			_output = new GasConditionCalcOutput(_calc,
												 _mtrReadDef.GasVol.Uom,
												 _mtrReadDef.GasEnergy.Uom,
												 _mtrReadDef.GasHeatVol.Uom);
			_colRef = colRef;
		}
		public CalcResultInfo Calculate(Item item, DateTime asOfDate, DataRow row)
		{
			String meth = item.GetPropertyCodeListValue(_gasMeterDef.GasDensM.Name, asOfDate, "NONE");
			if (meth == "AGA8-DT" || 
				meth == "AGA8-GRS-HV" ||
				meth == "AGA8-GRS-N2" || 
				meth == "GRAVITY" || 
				meth == "RK")
			{
				// Z factors run from mtr_zfactor to zfactor, the reverse of the
				// standard-to-contract wrapper.
				_input.SetValues(asOfDate,
							    item.GetPropertyDecimal(_gasMeterDef.MtrPress.Name, asOfDate),
							    item.GetPropertyDecimal(_gasMeterDef.StdPress.Name, asOfDate),
							    item.GetPropertyDecimal(_gasMeterDef.MtrTemp.Name, asOfDate),
							    item.GetPropertyDecimal(_gasMeterDef.StdTemp.Name, asOfDate),
							    row[(int)_colRef.mtr_zfactor] as decimal?,
							    row[(int)_colRef.zfactor] as decimal?,
							    row[(int)_colRef.mtr_gas_vol] as decimal?,
							    row[(int)_colRef.gas_energy] as decimal?,
							    row[(int)_colRef.mtr_gas_heat] as decimal?);
       		}
            else //no compressibility applied
            {
                _input.SetValues(asOfDate,
                                item.GetPropertyDecimal(_gasMeterDef.MtrPress.Name, asOfDate),
                                item.GetPropertyDecimal(_gasMeterDef.StdPress.Name, asOfDate),
                                item.GetPropertyDecimal(_gasMeterDef.MtrTemp.Name, asOfDate),
                                item.GetPropertyDecimal(_gasMeterDef.StdTemp.Name, asOfDate),                 
                                row[(int)_colRef.mtr_gas_vol] as decimal?,
                                row[(int)_colRef.gas_energy] as decimal?,
                                row[(int)_colRef.mtr_gas_heat] as decimal?);  
            }
        	
            _calc.Calculate(_input, _output);

			// Writes the standard volume, energy and heat per volume back to gas_vol, gas_energy
			// and gas_heat_vol.
			_output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_colRef.gas_vol, _mtrReadDef.GasVol, _output.Volume);
			_output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_colRef.gas_energy, _mtrReadDef.GasEnergy, _output.Energy);
			_output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_colRef.gas_heat_vol, _mtrReadDef.GasHeatVol, _output.HeatValue);
			return _output.Info;
		}

	}


	/// <summary>
	/// Pipeline flowing => standard conditions
	/// </summary>
	public class PipelineInventoryToStandardGasConditionCalcWrapper : ICalcWrapper
	{
		/// <summary>
		/// Inventory column map; this wrapper reads pressure, temperature and flw_gas_vol and
		/// writes gas_vol.
		/// </summary>
		InventoryColRef _colRef;
		GasConditionCalc _calc;
		GasConditionCalcInput _input;
		GasConditionCalcOutput _output;
		InventoryDef _inventoryDef;
		private PipelineDef _pipelineDef = new PipelineDef();


		/// <summary>
		/// Only volume is converted: energy and heat units are given as String.Empty on both input
		/// and output, and their values are always passed as null.
		/// </summary>
		public PipelineInventoryToStandardGasConditionCalcWrapper(UnitSystem unitSystem, InventoryColRef colRef)
		{
			_inventoryDef = new InventoryDef();
			_calc = new GasConditionCalc(unitSystem);
			_input = new GasConditionCalcInput( _calc,
												_inventoryDef.Pressure.Uom,
												_pipelineDef.StdPress.Uom,
												_inventoryDef.Temperature.Uom,
												_pipelineDef.StdTemp.Uom,
												_inventoryDef.FlwGasVol.Uom,
												String.Empty,
												String.Empty);
			_output = new GasConditionCalcOutput(_calc,
												 _inventoryDef.GasVol.Uom,
												 String.Empty,
												 String.Empty);
			_colRef = colRef;
		}


		public CalcResultInfo Calculate(Item item, DateTime asOfDate, DataRow row)
		{
			// Uses the 10-argument overload with both z factors fixed at 1m; no density method is
			// read here, so compressibility never comes from the row.
			_input.SetValues(asOfDate,
							row[(int)_colRef.pressure] as decimal?,
							item.GetPropertyDecimal(_pipelineDef.StdPress.Name, asOfDate),
							row[(int)_colRef.temperature] as decimal?,
							item.GetPropertyDecimal(_pipelineDef.StdTemp.Name, asOfDate),
							1m,
							1m,
							row[(int)_colRef.flw_gas_vol] as decimal?,
                            null,
                            null);

			_calc.Calculate(_input, _output);

			// Only gas_vol is written, and only when the output reports valid.
			if ( _output.Info.IsValid )
			{
				_output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_colRef.gas_vol, _inventoryDef.GasVol, _output.Volume);
			}

			return _output.Info;
		}
	}
}
