/*
 * Recalculates one pipeline inventory row when the whole row is refreshed or a single column is
 * edited. The row's start datetime fixes the as-of date for reading item properties. The edited
 * column decides which steps run: a volume from pipeline capacity, density handling, liquid and
 * gas volume correction, and the gross, net and water split. Each step can set flags for the steps
 * after it. When any value changes, the volume differences against the previous row and from the
 * next row are refreshed. All steps write their errors and change flags into one shared result,
 * which is cleared at the start of every call and returned.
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

namespace Velroren.AvocetVM.Calculation
{
	public class PipelineCalc
	{
		private PipelineDef _pipelineDef = new PipelineDef();
		private InventoryDef _inventoryDef = new InventoryDef();
		private Item _item;
		/// <summary>
		/// One result instance per calculator: each call clears and returns this same object, so
		/// callers see it overwritten by the next call.
		/// </summary>
		AvocetVM.Calculation.Core.CalcResultInfo _info = new Core.CalcResultInfo();
		private readonly int _startDatetimeOrdinal;
		private readonly InventoryColRef _inventoryColRef;
		private GrossNetDiffCalculator _gndCalc;
		private DiffMultiRowCalculator _liqVolDiffCalc;
		private DiffMultiRowCalculator _oilVolDiffCalc;
		private DiffMultiRowCalculator _watVolDiffCalc;
		private DiffMultiRowCalculator _gasVolDiffCalc;
		/// <summary>
		/// Unit system read from configuration once per instance for the application id; used only
		/// by the pressure-and-temperature gas correction.
		/// </summary>
		private readonly UnitSystem _unitSystem = ConfigCache.GetUnitSystem(DataConfig.AppId);

		private PipelineCalc()
		{
		}

		public PipelineCalc(InventoryColRef inventoryColRef)
		{
			_inventoryColRef = inventoryColRef;
			// Links the split calculator to the wet_oil_vol, oil_vol, wat_in_oil_vol and
			// bsw_vol_frac columns, with the four allowed sources listed in the order Gross,
			// Fraction, Net, Diff.
			_gndCalc = new GrossNetDiffCalculator(_inventoryColRef.wet_oil_vol.ColumnName, _inventoryColRef.oil_vol.ColumnName, _inventoryColRef.wat_in_oil_vol.ColumnName, _inventoryColRef.bsw_vol_frac.ColumnName, _inventoryDef.OilVol,
				_inventoryDef.BswVolFrac, new GrossNetDiffCalculator.CalcSource[4] { GrossNetDiffCalculator.CalcSource.Gross, GrossNetDiffCalculator.CalcSource.Fraction, GrossNetDiffCalculator.CalcSource.Net, GrossNetDiffCalculator.CalcSource.Diff });
			_gndCalc.IsNetDiffClipped = true;
			_startDatetimeOrdinal = _inventoryColRef.start_datetime;
		}

		/// <summary>
		/// Full refresh: passes no source column (ordinal -1) and forces the volume, split and API
		/// steps, but leaves the split source null so the split runs only if the API step sets it.
		/// </summary>
		public Core.CalcResultInfo Recalculate(Item item, DataRow row, DataRow previousRow, DataRow nextRow)
		{
			return _Calculate(item, -1, string.Empty, row, previousRow, nextRow, true, true, true, null);
		}

		/// <summary>
		/// Single-column edit: the step flags start false, the split source defaults to Gross, and
		/// the edited column's ordinal selects which steps _Calculate turns on.
		/// </summary>
		public Core.CalcResultInfo Calculate(Item item, string sourceColumn, DataRow row, DataRow previousRow, DataRow nextRow)
		{
			var sourOrdinal = _inventoryColRef.GetColumnReference(sourceColumn);

			return _Calculate(item, sourOrdinal.Index, sourceColumn, row, previousRow, nextRow, false, false, false, GrossNetDiffCalculator.CalcSource.Gross);
		}

		private Core.CalcResultInfo _Calculate(Item item, int sourceOrdinal, string sourceColumn, DataRow row, DataRow previousRow, DataRow nextRow, bool calcVolume, bool calcGnd, bool calcApi, GrossNetDiffCalculator.CalcSource? calcSource)
		{
			_info.Clear();

			_item = item;
			// If the row has no start datetime, no step runs and the cleared, unchanged result is
			// returned.
			var asOf = row[_startDatetimeOrdinal] as DateTime?;
			if (asOf != null)
			{
				_item.GetPropertyCodeListValue(_pipelineDef.Product.Name, asOf.Value, PipelineDef.ProductValues.NONE);

				//+ Not from State Var and JE
				if (!sourceOrdinal.IsOneOf(_inventoryColRef.liq_vol, _inventoryColRef.gas_vol, _inventoryColRef.water_vol))
				{
					// An edited bsw_vol_frac recomputes the split from the fraction, so the gross,
					// net and water values follow the new fraction.
					if (sourceOrdinal.IsOneOf(_inventoryColRef.bsw_vol_frac))
					{
						calcGnd = true;
						calcSource = GrossNetDiffCalculator.CalcSource.Fraction;
					}
					else if (sourceOrdinal.IsOneOf(_inventoryColRef.wet_oil_vol))
					{
						// An edited gross volume recomputes net and water from gross.
						calcGnd = true;
						calcSource = GrossNetDiffCalculator.CalcSource.Gross;
					}
					else if (sourceOrdinal.IsOneOf(_inventoryColRef.oil_vol))
					{
						// An edited oil_vol drives the split from net.
						calcGnd = true;
						calcSource = GrossNetDiffCalculator.CalcSource.Net;
					}
					//+ Check for change in temperature or pressure or Oil density
					else if (sourceOrdinal.IsOneOf(_inventoryColRef.pressure, _inventoryColRef.temperature, _inventoryColRef.flw_oil_dens, _inventoryColRef.obs_temp, _inventoryColRef.oil_dens))
					{
						// Edits to pressure, temperature or densities leave the volumes as entered
						// but require the volume correction to run again.
						calcApi = true;
					}
				}

				if (calcVolume || calcApi)
				{
					_info.ValuesChanged |= _CalcVolume(row, asOf.Value);
					// A new capacity-based volume must also be corrected, so a change here forces
					// the API step.
					calcApi |= _info.ValuesChanged;
				}

				var densityMethod = item.GetPropertyCodeListValue(_pipelineDef.DensityM.Name, asOf.Value, CodeValueEnums.LiquidMeterDensityMethod.None);
				switch (densityMethod)
				{
					case CodeValueEnums.LiquidMeterDensityMethod.Analysis://Not supported till analysis is implemented
						_info.AddError(new Core.CalcError(ResMgr.GetStringFormat("Calc.TankInventory.MethodNotSupported", "{0} {1} not supported yet", new object[] { _pipelineDef.DensityM.Label, CodeValueEnums.LiquidMeterDensityMethod.Analysis })));
						break;
					case CodeValueEnums.LiquidMeterDensityMethod.Default:
						_info.ValuesChanged |= CalcUtils.TrySetValue(row, _inventoryColRef.oil_dens, _inventoryDef.OilDens, item.GetPropertyDecimal(_pipelineDef.DefLiqDens.Name, asOf.Value));
						break;
					case CodeValueEnums.LiquidMeterDensityMethod.ManualObserved:
						// With manually observed density, clearing oil_dens before correction lets
						// a correction step refill it. For example, with no correction method, the
						// copy from flw_oil_dens only fills an absent oil_dens.
						if (calcApi)
						{
							CalcUtils.TrySetNull(row, _inventoryColRef.oil_dens);
						}
						break;
				}

				if (calcApi)
				{
					_CalcLiqVolCorr(item, row, asOf.Value);

					_CalcGasVolCorr(row, asOf.Value);

					// Any change so far, including one made by the correction, re-runs the split.
					// The source becomes Gross whenever this block runs, replacing an earlier
					// Fraction or Net choice.
					calcGnd |= _info.ValuesChanged;
					calcSource = GrossNetDiffCalculator.CalcSource.Gross;
				}

				if (calcGnd && calcSource != null)
				{
					var b = _gndCalc.Calculate(row, calcSource.Value);
					// liq_vol is oil_vol plus wat_in_oil_vol, with missing water counted as 0: oil
					// 95 and water 5 give 100. If oil_vol is null the sum is null.
					b |= CalcUtils.TrySetValue(row, _inventoryColRef.liq_vol, _inventoryDef.LiqVol, (row[_inventoryColRef.oil_vol] as decimal?) + (row[_inventoryColRef.wat_in_oil_vol] as decimal? ?? 0m));
					b |= CalcUtils.TrySetValue(row, _inventoryColRef.water_vol, _inventoryDef.WaterVol, row[_inventoryColRef.wat_in_oil_vol] as decimal? ?? 0m);
					_info.ValuesChanged |= b;
				}

				if (_info.ValuesChanged)
				{
					// Diffs are refreshed only after a change. The second call is needed because
					// the next row's difference is taken against this row, so editing this row
					// changes it.
					_info.ValuesChanged |= _CalcDiff(row, previousRow);
					_info.ValuesChanged |= _CalcDiff(nextRow, row);
				}
			}

			return _info;
		}

		/// <summary>
		/// Sets the flowing volume to the pipeline's fill capacity. It uses the Capacity property
		/// if present, otherwise computes it from length and inside diameter. It returns true only
		/// when a row value was changed, and false when the capacity UOM is missing.
		/// </summary>
		private bool _CalcVolume(DataRow row, DateTime asOf)
		{
			// The inside diameter is the outside diameter less the wall on both sides: 10 in
			// outside with 0.5 in wall gives 10 - 2*0.5 = 9 in.
			const int multiplier = 2;
			bool result = false;
			var fluid = _item.GetPropertyCodeListValue(_pipelineDef.Product.Name, asOf, string.Empty);
			var capacity = _item.GetPropertyDecimal(_pipelineDef.Capacity.Name, asOf);
			if (capacity == null)
			{
				//+ Calculate pipeline 'capacity' using Length, Inside diameter or Outside diameter with wall thickness
				var length = _item.GetPropertyDecimal(_pipelineDef.Length.Name, asOf);
				var insideDiameter = _item.GetPropertyDecimal(_pipelineDef.InsideDiam.Name, asOf);
				var outSideDiameter = _item.GetPropertyDecimal(_pipelineDef.OutsideDiam.Name, asOf);
				var wallThickness = _item.GetPropertyDecimal(_pipelineDef.WallThickness.Name, asOf);
				if (insideDiameter == null && outSideDiameter != null && wallThickness != null)
				{
					outSideDiameter = UnitConverterCache.Convert(_pipelineDef.OutsideDiam.Uom, "in", outSideDiameter, null);
					wallThickness = UnitConverterCache.Convert(_pipelineDef.WallThickness.Uom, "in", wallThickness, null);
					insideDiameter = outSideDiameter - (multiplier * wallThickness);
					insideDiameter = UnitConverterCache.Convert("in", _pipelineDef.InsideDiam.Uom, insideDiameter, null);
				}
				if (length != null && insideDiameter != null)
				{
					length = UnitConverterCache.Convert(_pipelineDef.Length.Uom, UnitsAndMeasures.Ft, length, null);
					insideDiameter = UnitConverterCache.Convert(_pipelineDef.InsideDiam.Uom, UnitsAndMeasures.Ft, insideDiameter, null);
					// The cylinder volume is computed in double and then cast to decimal, in cubic
					// feet because both inputs were converted to feet. An inside diameter of 1 ft
					// and a length of 100 ft give pi*0.25*100 ≈ 78.54 ft3.
					capacity = (decimal)((Math.PI * Math.Pow((double)insideDiameter.Value / 2, 2) * (double)length.Value));

					//+ Capacity will be taken in terms of cubic feet
					if (_item.GetPropertyCodeListValue(_pipelineDef.CapacityUOM.Name, asOf, string.Empty) == string.Empty)
					{
						_info.AddError(new Core.CalcError(ResMgr.GetStringFormat("Calc.PipelineInventory.CapacityUOMNotEntered", "Pipeline Capacity UOM Not Entered")));
						return result;
					}
					// The computed capacity is brought into the item's capacity UOM so it matches
					// a directly entered Capacity, which is assumed to be in that UOM.
					capacity = (UnitConverterCache.Convert(UnitsAndMeasures.Ft3, _item.GetPropertyCodeListValue(_pipelineDef.CapacityUOM.Name, asOf, string.Empty), capacity, null));
				}
			}

			// This check also covers a directly entered Capacity. Capacity can still be null here
			// when neither it nor length and diameter were available.
			if (_item.GetPropertyCodeListValue(_pipelineDef.CapacityUOM.Name, asOf, string.Empty) == string.Empty)
			{
				_info.AddError(new Core.CalcError(ResMgr.GetStringFormat("Calc.PipelineInventory.CapacityUOMNotEntered", "Pipeline Capacity UOM Not Entered")));
				return result;
			}
			// Only the product value "GAS" fills flw_gas_vol. Every other value, including an
			// empty one, fills flw_wet_oil_vol.
			if (fluid=="GAS")
			{
				capacity = UnitConverterCache.Convert(_item.GetPropertyCodeListValue(_pipelineDef.CapacityUOM.Name, asOf, string.Empty), _inventoryDef.FlwGasVol.Uom, capacity, null);
				result = CalcUtils.TrySetValue(row, _inventoryColRef.flw_gas_vol.Index, _inventoryDef.FlwGasVol, capacity);
			}
			else
			{
				capacity = UnitConverterCache.Convert(_item.GetPropertyCodeListValue(_pipelineDef.CapacityUOM.Name, asOf, string.Empty), _inventoryDef.FlwWetOilVol.Uom, capacity, null);
				result = CalcUtils.TrySetValue(row, _inventoryColRef.flw_wet_oil_vol, _inventoryDef.FlwWetOilVol, capacity);
			}
			return result;
		}

		/// <summary>
		/// Corrects liquid volumes by the item's method. The API variants go through a wrapper
		/// built with the item's own unit system at the as-of date. Otherwise the flowing values
		/// are copied and a factor of 1 is applied. Changes are gathered locally and then merged
		/// into the shared result.
		/// </summary>
		private void _CalcLiqVolCorr(Item item, DataRow row, DateTime asOf)
		{
			var info = new Core.CalcResultInfo();
			var ltMethod = _item.GetPropertyCodeListValue(_pipelineDef.LiqVolCorrM.Name, asOf, CodeValueEnums.LiquidVolumeCorrectionMethod.None);
			switch (ltMethod)
			{
				case CodeValueEnums.LiquidVolumeCorrectionMethod.API:
				case CodeValueEnums.LiquidVolumeCorrectionMethod.API_81:
				case CodeValueEnums.LiquidVolumeCorrectionMethod.API_2007:
					var apiCalc = new Core.PipelineAPIVolumeCorrectionCalcWrapper(_inventoryColRef, CalcUtils.GetUnitSystem(item, asOf));
					info.Append(apiCalc.Calculate(_item, asOf, row));
					break;
				case CodeValueEnums.LiquidVolumeCorrectionMethod.None:
				default:
					//+ Copy value from Flw Oil Dens to Oil Dens if Oil Dens not present in row and Flw Oil Dens is present in row
					info.ValuesChanged |= CalcUtils.TryCopyValue(row, (int)_inventoryColRef.flw_oil_dens, (int)_inventoryColRef.oil_dens, _inventoryDef.OilDens);

					//+ Copy value from Flw Wet Oil Vol to Wet Oil Vol if Wet Oil Vol not present in row and Flw Wet Oil Vol is present in row
					info.ValuesChanged |= CalcUtils.TryCopyValue(row, (int)_inventoryColRef.flw_wet_oil_vol, (int)_inventoryColRef.wet_oil_vol, _inventoryDef.WetOilVol);

					// Without a correction method the temperature correction factor is fixed at 1,
					// so corrected and flowing volumes stay equal.
					info.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_inventoryColRef.temp_corr_fact, _inventoryDef.TempCorrFact, decimal.One);
					break;
			}
			_info.Append(info);
		}

		private void _CalcGasVolCorr(DataRow row, DateTime asOf)
		{
			// Any method other than pressure-and-temperature just copies flw_gas_vol into gas_vol.
			var gasVolCorrM = _item.GetPropertyCodeListValue(_pipelineDef.GasVolCorrM.Name, asOf, CodeValueEnums.GasVolumeCorrectionMethod.None);
			switch (gasVolCorrM)
			{
				case CodeValueEnums.GasVolumeCorrectionMethod.PressAndTemp:
					_CalculateGasVolumeUsingPressureAndTemperature(row, asOf);
					break;
				default:
					_info.ValuesChanged |= CalcUtils.TryCopyValue(row, _inventoryColRef.flw_gas_vol.Index, _inventoryColRef.gas_vol.Index, _inventoryDef.GasVol);
					break;
			}
		}

		private void _CalculateGasVolumeUsingPressureAndTemperature(DataRow row, DateTime asOf)
		{
			var calc = new Core.PipelineInventoryToStandardGasConditionCalcWrapper(_unitSystem, _inventoryColRef);
			_info.Append(calc.Calculate(_item, asOf, row));
		}

		/// <summary>
		/// The four difference calculators are created on the first call and then reused. The
		/// method returns the shared changed flag, which also reflects changes made before this
		/// call, not just the differences.
		/// </summary>
		private bool _CalcDiff(DataRow row, DataRow previousRow)
		{
			if (_liqVolDiffCalc == null)
			{
				_liqVolDiffCalc = new DiffMultiRowCalculator(_startDatetimeOrdinal, _inventoryColRef.liq_vol, _inventoryDef.LiqVol, _inventoryColRef.liq_vol_diff, _inventoryDef.LiqVolDiff);
			}
			if (_oilVolDiffCalc == null)
			{
				_oilVolDiffCalc = new DiffMultiRowCalculator(_startDatetimeOrdinal, _inventoryColRef.oil_vol, _inventoryDef.OilVol, _inventoryColRef.oil_vol_diff, _inventoryDef.OilVolDiff);
			}
			if (_watVolDiffCalc == null)
			{
				_watVolDiffCalc = new DiffMultiRowCalculator(_startDatetimeOrdinal, _inventoryColRef.water_vol, _inventoryDef.WaterVol, _inventoryColRef.wat_vol_diff, _inventoryDef.WatVolDiff);
			}
			if (_gasVolDiffCalc == null)
			{
				_gasVolDiffCalc = new DiffMultiRowCalculator(_startDatetimeOrdinal, _inventoryColRef.gas_vol, _inventoryDef.GasVol, _inventoryColRef.gas_vol_diff, _inventoryDef.GasVolDiff);
			}
			_info.Append(_liqVolDiffCalc.Calculate(row, previousRow));
			_info.Append(_oilVolDiffCalc.Calculate(row, previousRow));
			_info.Append(_watVolDiffCalc.Calculate(row, previousRow));
			_info.Append(_gasVolDiffCalc.Calculate(row, previousRow));
			return _info.ValuesChanged;
		}
	}
}
