/*
 * Keeps a tank reading's level and volume columns consistent on a DataRow, working in both
 * directions from the tank item's properties and optional strapping tables. Each constructor maps
 * one row shape onto a shared set of ordinals, property definitions and column names, so every
 * calculation method works on the same fields whatever the source. The row shapes are inventory,
 * inventory detail, interval and ticket; for inventory and ticket rows the constructor also picks
 * one reading. The public entry points store the item and strap tables in fields and clear the
 * shared result object. They then run fraction normalization, then the feet/inch/fraction split or
 * composition, then volume from level or level from volume. Volume and level conversions switch on
 * the item's STRAP_TYPE: a fixed volume per increment, linear interpolation within strapping
 * bands, a percent of capacity, or a calculator class named in the code list.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;

using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using Velroren.AvocetVM.Calculation.Core;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Resources;

namespace Velroren.AvocetVM.Calculation {
	public class TankCalc {
		/// <summary>
		/// Selects which reading a constructor maps. The inventory constructor accepts
		/// GrossLiquidVolume and FreeWaterVolume, the ticket constructor accepts OpenLiquidVolume
		/// and CloseLiquidVolume, and any other pairing throws. FreeWaterVolume also changes how
		/// the below-plate volume is applied in both directions.
		/// </summary>
		public enum TankCalcType {
			GrossLiquidVolume,
			FreeWaterVolume,
			OpenLiquidVolume,
			CloseLiquidVolume
		}

		/// <summary>
		/// The item and strap tables of the latest call, which the private helpers read. The
		/// Calculate and CalculateLevelAndVolume overloads set all three; CalculateLevel replaces
		/// only the item.
		/// </summary>
		private Item _item;
		private DataTable _strapTable;
		private DataTable _strapDetTable;

		// Ordinals
		private int _startDatetimeOrdinal;
		/// <summary>
		/// Each level part is kept three ways: the ordinal for reads and writes, the property
		/// definition for its unit and for TrySetValue, and the column name for matching the edited
		/// source column.
		/// </summary>
		private int _levelOrdinal;
		private ItemPropertyDef _levelProp;
		private string _levelColumn;

		private int _levelFtOrdinal;
		private ItemPropertyDef _levelFtProp;
		private string _levelFtColumn;

		private int _levelInOrdinal;
		private ItemPropertyDef _levelInProp;
		private string _levelInColumn;

		private int _levelFracOrdinal;
		private ItemPropertyDef _levelFracProp;
		private string _levelFracColumn;

		private int _levelFracDivOrdinal;
		private ItemPropertyDef _levelFracDivProp;
		private string _levelFracDivColumn;

		private int _levelPctOrdinal;
		private ItemPropertyDef _levelPctProp;
		private string _levelPctColumn;

		/// <summary>
		/// Not set by the interval constructor, which maps no volume column.
		/// </summary>
		private int _volumeOrdinal;
		private ItemPropertyDef _volumePropDef;
		/// <summary>
		/// Left at its default value, GrossLiquidVolume, by the inventory-detail and interval
		/// constructors.
		/// </summary>
		private TankCalcType _tankCalcType;
		private InventoryColRef _inventoryColRef;
		private InventoryDetColRef _inventoryDetColRef;
		private TicketColRef _ticketColRef;
		private TankStrapColRef _strapColRef;
		private TankStrapDetColRef _strapDetColRef;
		private TankIntervalColRef _intervalColRef;
		/// <summary>
		/// These definition objects are read here only for units, property names and decimal
		/// places.
		/// </summary>
		private TankDef _tankDef = new TankDef();
		private InventoryDef _inventoryDef = new InventoryDef();
		private InventoryDetDef _inventoryDetDef = new InventoryDetDef();
		private TankStrapDef _strapDef = new TankStrapDef();
		private TankStrapDetDef _strapDetDef = new TankStrapDetDef();
		private TankIntervalDef _intervalDef = new TankIntervalDef();
		/// <summary>
		/// One result object reused by every call. Each entry point clears it and returns this same
		/// instance, so a result kept from an earlier call is emptied by the next one.
		/// </summary>
		private CalcResultInfo _info = new CalcResultInfo();

		/// <summary>
		/// Constructor for the InventoryCalc
		/// </summary>
		public TankCalc(
				InventoryColRef colRef,
				TankStrapDetColRef strapDetColRef,
				TankCalcType tankCalcType) : this (colRef, null, strapDetColRef, tankCalcType) {}

		/// <summary>
		/// Maps an inventory row. GrossLiquidVolume uses the level columns with flw_liq_vol,
		/// FreeWaterVolume uses the fw_lvl columns with free_wat_vol, and other types throw a
		/// CalculationException. Each column reference converts to an int ordinal and also exposes
		/// its property definition and column name.
		/// </summary>
		public TankCalc(
				InventoryColRef colRef,
				TankStrapColRef strapColRef,
				TankStrapDetColRef strapDetColRef,
				TankCalcType tankCalcType) {
			_inventoryColRef = colRef;
			_strapColRef = strapColRef;
			_strapDetColRef = strapDetColRef;
			_tankCalcType = tankCalcType;
			_startDatetimeOrdinal = _inventoryColRef.start_datetime;

			switch (tankCalcType) {
				case (TankCalcType.GrossLiquidVolume): {
					_levelOrdinal = _inventoryColRef.level;
					_levelProp = _inventoryColRef.level.PropertyDef;
					_levelColumn = _inventoryColRef.level.ColumnName;

					_levelFtOrdinal = _inventoryColRef.level_ft;
					_levelFtProp = _inventoryColRef.level_ft.PropertyDef;
					_levelFtColumn = _inventoryColRef.level_ft.ColumnName;

					_levelInOrdinal = _inventoryColRef.level_in;
					_levelInProp = _inventoryColRef.level_in.PropertyDef;
					_levelInColumn = _inventoryColRef.level_in.ColumnName;

					_levelFracOrdinal = _inventoryColRef.level_frac;
					_levelFracProp = _inventoryColRef.level_frac.PropertyDef;
					_levelFracColumn = _inventoryColRef.level_frac.ColumnName;

					_levelFracDivOrdinal = _inventoryColRef.level_frac_div;
					_levelFracDivProp = _inventoryColRef.level_frac_div.PropertyDef;
					_levelFracDivColumn = _inventoryColRef.level_frac_div.ColumnName;

					_levelPctOrdinal = _inventoryColRef.level_pct;
					_levelPctProp = _inventoryColRef.level_pct.PropertyDef;
					_levelPctColumn = _inventoryColRef.level_pct.ColumnName;

					_volumeOrdinal = _inventoryColRef.flw_liq_vol;
					_volumePropDef = _inventoryColRef.flw_liq_vol.PropertyDef;
					break;
				}
				case (TankCalcType.FreeWaterVolume): {
					_levelOrdinal = _inventoryColRef.fw_lvl;
					_levelProp = _inventoryColRef.fw_lvl.PropertyDef;
					_levelColumn = _inventoryColRef.fw_lvl.ColumnName;

					_levelFtOrdinal = _inventoryColRef.fw_lvl_ft;
					_levelFtProp = _inventoryColRef.fw_lvl_ft.PropertyDef;
					_levelFtColumn = _inventoryColRef.fw_lvl_ft.ColumnName;

					_levelInOrdinal = _inventoryColRef.fw_lvl_in;
					_levelInProp = _inventoryColRef.fw_lvl_in.PropertyDef;
					_levelInColumn = _inventoryColRef.fw_lvl_in.ColumnName;

					_levelFracOrdinal = _inventoryColRef.fw_lvl_frac;
					_levelFracProp = _inventoryColRef.fw_lvl_frac.PropertyDef;
					_levelFracColumn = _inventoryColRef.fw_lvl_frac.ColumnName;

					_levelFracDivOrdinal = _inventoryColRef.fw_lvl_frac_div;
					_levelFracDivProp = _inventoryColRef.fw_lvl_frac_div.PropertyDef;
					_levelFracDivColumn = _inventoryColRef.fw_lvl_frac_div.ColumnName;

					_levelPctOrdinal = _inventoryColRef.fw_lvl_pct;
					_levelPctProp = _inventoryColRef.fw_lvl_pct.PropertyDef;
					_levelPctColumn = _inventoryColRef.fw_lvl_pct.ColumnName;

					_volumeOrdinal = _inventoryColRef.free_wat_vol;
					_volumePropDef = _inventoryColRef.free_wat_vol.PropertyDef;
					break;
				}
				default: {
					throw new CalculationException(ResMgr.GetStringFormat("Calc.InvalidTankCalculationType", "Invalid Tank Calculation Type {0}",
					    tankCalcType.ToString()));
				}
			}
		}

		/// <summary>
		/// Alt Constructor for the InventoryDetCalc
		/// </summary>
		public TankCalc(
				InventoryDetColRef colRef,
				TankStrapDetColRef strapDetColRef) : this(colRef, null, strapDetColRef) {}

		/// <summary>
		/// Maps an inventory-detail row onto its level columns and flw_liq_vol. No calc type is
		/// taken, so below-plate volume is handled by the non-free-water rule.
		/// </summary>
		public TankCalc(
				InventoryDetColRef colRef,
				TankStrapColRef strapColRef,
				TankStrapDetColRef strapDetColRef) {
			_inventoryDetColRef = colRef;
			_strapColRef = strapColRef;
			_strapDetColRef = strapDetColRef;
			_startDatetimeOrdinal = _inventoryDetColRef.start_datetime;

			_levelOrdinal = _inventoryDetColRef.level;
			_levelProp = _inventoryDetColRef.level.PropertyDef;
			_levelColumn = _inventoryDetColRef.level.ColumnName;

			_levelFtOrdinal = _inventoryDetColRef.level_ft;
			_levelFtProp = _inventoryDetColRef.level_ft.PropertyDef;
			_levelFtColumn = _inventoryDetColRef.level_ft.ColumnName;

			_levelInOrdinal = _inventoryDetColRef.level_in;
			_levelInProp = _inventoryDetColRef.level_in.PropertyDef;
			_levelInColumn = _inventoryDetColRef.level_in.ColumnName;

			_levelFracOrdinal = _inventoryDetColRef.level_frac;
			_levelFracProp = _inventoryDetColRef.level_frac.PropertyDef;
			_levelFracColumn = _inventoryDetColRef.level_frac.ColumnName;

			_levelFracDivOrdinal = _inventoryDetColRef.level_frac_div;
			_levelFracDivProp = _inventoryDetColRef.level_frac_div.PropertyDef;
			_levelFracDivColumn = _inventoryDetColRef.level_frac_div.ColumnName;

			_levelPctOrdinal = _inventoryDetColRef.level_pct;
			_levelPctProp = _inventoryDetColRef.level_pct.PropertyDef;
			_levelPctColumn = _inventoryDetColRef.level.ColumnName;

			_volumeOrdinal = _inventoryDetColRef.flw_liq_vol;
			_volumePropDef = _inventoryDetColRef.flw_liq_vol.PropertyDef;
		}

        /// <summary>
        /// Constructor for the TankInterval
        /// </summary>
        public TankCalc(TankIntervalColRef colRef) {
            // Maps only the date and level columns, with no volume or strap column maps. Of the
            // entry points, CalculateLevel is the one that reads nothing beyond these fields.
            _intervalColRef = colRef;
            _startDatetimeOrdinal = _intervalColRef.start_datetime;

            _levelOrdinal = _intervalColRef.level;
            _levelProp = _intervalColRef.level.PropertyDef;
            _levelColumn = _intervalColRef.level.ColumnName;

            _levelFtOrdinal = _intervalColRef.level_ft;
            _levelFtProp = _intervalColRef.level_ft.PropertyDef;
            _levelFtColumn = _intervalColRef.level_ft.ColumnName;

            _levelInOrdinal = _intervalColRef.level_in;
            _levelInProp = _intervalColRef.level_in.PropertyDef;
            _levelInColumn = _intervalColRef.level_in.ColumnName;

            _levelFracOrdinal = _intervalColRef.level_frac;
            _levelFracProp = _intervalColRef.level_frac.PropertyDef;
            _levelFracColumn = _intervalColRef.level_frac.ColumnName;

            _levelFracDivOrdinal = _intervalColRef.level_frac_div;
            _levelFracDivProp = _intervalColRef.level_frac_div.PropertyDef;
            _levelFracDivColumn = _intervalColRef.level_frac_div.ColumnName;

            _levelPctOrdinal = _intervalColRef.level_pct;
            _levelPctProp = _intervalColRef.level_pct.PropertyDef;
            _levelPctColumn = _intervalColRef.level_pct.ColumnName;
        }

        /// <summary>
		/// Constructor for the Ticket
		/// </summary>
		public TankCalc(
				TicketColRef colRef,
				TankStrapDetColRef strapDetColRef,
				TankCalcType tankCalcType) : this(colRef, null, strapDetColRef, tankCalcType) {}

		/// <summary>
		/// Maps a ticket row to its opening or closing gauge columns and the matching liquid volume
		/// column; the inventory calc types throw a CalculationException.
		/// </summary>
		public TankCalc(
				TicketColRef colRef,
				TankStrapColRef strapColRef,
				TankStrapDetColRef strapDetColRef,
				TankCalcType tankCalcType) {
			_ticketColRef = colRef;
			_strapColRef = strapColRef;
			_strapDetColRef = strapDetColRef;
			_tankCalcType = tankCalcType;

			TicketDef ticketDef = new TicketDef();
			_startDatetimeOrdinal = colRef.start_datetime;

			switch (tankCalcType) {
				case (TankCalcType.OpenLiquidVolume): {
					_levelOrdinal = colRef.open_lvl;
					_levelProp = colRef.open_lvl.PropertyDef;
					_levelColumn = colRef.open_lvl.ColumnName;

					_levelFtOrdinal = colRef.open_lvl_ft;
					_levelFtProp = colRef.open_lvl_ft.PropertyDef;
					_levelFtColumn = colRef.open_lvl_ft.ColumnName;

					_levelInOrdinal = colRef.open_lvl_in;
					_levelInProp = colRef.open_lvl_in.PropertyDef;
					_levelInColumn = colRef.open_lvl_in.ColumnName;

					_levelFracOrdinal = colRef.open_lvl_frac;
					_levelFracProp = colRef.open_lvl_frac.PropertyDef;
					_levelFracColumn = colRef.open_lvl_frac.ColumnName;

					_levelFracDivOrdinal = colRef.open_lvl_fr_d;
					_levelFracDivProp = colRef.open_lvl_fr_d.PropertyDef;
					_levelFracDivColumn = colRef.open_lvl_fr_d.ColumnName;

					_levelPctOrdinal = colRef.open_lvl_pct;
					_levelPctProp = colRef.open_lvl_pct.PropertyDef;
					_levelPctColumn = colRef.open_lvl_pct.ColumnName;

					_volumeOrdinal = colRef.open_f_liq_vol;
					_volumePropDef = colRef.open_f_liq_vol.PropertyDef;
					break;
				}
				case (TankCalcType.CloseLiquidVolume): {
					_levelOrdinal = colRef.close_lvl;
					_levelProp = colRef.close_lvl.PropertyDef;
					_levelColumn = colRef.close_lvl.ColumnName;

					_levelFtOrdinal = colRef.close_lvl_ft;
					_levelFtProp = colRef.close_lvl_ft.PropertyDef;
					_levelFtColumn = colRef.close_lvl_ft.ColumnName;

					_levelInOrdinal = colRef.close_lvl_in;
					_levelInProp = colRef.close_lvl_in.PropertyDef;
					_levelInColumn = colRef.close_lvl_in.ColumnName;

					_levelFracOrdinal = colRef.close_lvl_frac;
					_levelFracProp = colRef.close_lvl_frac.PropertyDef;
					_levelFracColumn = colRef.close_lvl_frac.ColumnName;

					_levelFracDivOrdinal = colRef.close_lvl_fr_d;
					_levelFracDivProp = colRef.close_lvl_fr_d.PropertyDef;
					_levelFracDivColumn = colRef.close_lvl_fr_d.ColumnName;

					_levelPctOrdinal = colRef.close_lvl_pct;
					_levelPctProp = colRef.close_lvl_pct.PropertyDef;
					_levelPctColumn = colRef.close_lvl_pct.ColumnName;

					_volumeOrdinal = colRef.close_f_liq_vol;
					_volumePropDef = colRef.close_f_liq_vol.PropertyDef;
					break;
				}
				default: {
					throw new CalculationException(ResMgr.GetStringFormat("Calc.InvalidTankCalculationType", "Invalid Tank Calculation Type {0}",
					    tankCalcType.ToString()));
				}
			}
		}

		/// <summary>
		/// Passes an empty strap header table. In the strap lookups the strap model type then stays
		/// null, so only detail rows not typed TANK_STRAP_MDL can match.
		/// </summary>
		public CalcResultInfo Calculate(Item item, string sourceColumn, DataRow row, DataTable strapDetTable) {
			return Calculate(item, sourceColumn, row, new DataTable(), strapDetTable);
		}
		/// <summary>
		/// Recomputes the reading from the edited column named by sourceColumn. The ValuesChanged
		/// flag ORs together every step's result.
		/// </summary>
		public CalcResultInfo Calculate(
				Item item,
				string sourceColumn,
				DataRow row,
				DataTable strapTable,
				DataTable strapDetTable) {
			_item = item;
			_strapTable = strapTable;
			_strapDetTable = strapDetTable;
			_info.Clear();

			// Without a start date in the row no step runs and the cleared result is returned; the
			// helpers rely on this check because they cast the date to DateTime.
			DateTime? asOf = row[_startDatetimeOrdinal] as DateTime?;
			if (asOf != null) {
				_info.ValuesChanged |= _NormalizeFraction(row, sourceColumn);
				// The volume check uses the property's ExtendedName, while the level comparisons
				// in the helpers use column names.
				if (sourceColumn == _volumePropDef.ExtendedName) {
					// Volume was edited, so the level is derived from it first. The level column
					// is then passed to _CalcLevel so the new level is split into feet, inches and
					// fraction.
					_info.ValuesChanged |= _CalcLevelFromVolume(row, (DateTime) asOf, _info);
					_info.ValuesChanged |= _CalcLevel(row, _levelColumn);
				} else {
					// Level part edited: the level is settled before _CalcVolume runs, because
					// that method reads the level column.
					_info.ValuesChanged |= _CalcLevel(row, sourceColumn);
					_info.ValuesChanged |= _CalcVolume(row, (DateTime) asOf, _info);
				}
			}
			return _info;
		}

		/// <summary>
		/// Passes an empty strap header table, with the same effect on strap matching as the
		/// shorter Calculate overload.
		/// </summary>
		public CalcResultInfo CalculateLevelAndVolume(Item item, DataRow row, DataTable strapDetTable) {
			return CalculateLevelAndVolume(item, row, new DataTable(), strapDetTable);
		}

		/// <summary>
		/// Recomputes from the stored values rather than from an edit. Passing the fraction-divisor
		/// column makes the fraction be recomputed from an inch level. Passing the feet column, not
		/// the level column, lets the increment unit decide the next step: the level is split into
		/// parts for metric units or NONE, and built from the parts for units starting with in.
		/// </summary>
		public CalcResultInfo CalculateLevelAndVolume(Item item, DataRow row, DataTable strapTable, DataTable strapDetTable) {
			_item = item;
			_strapTable = strapTable;
			_strapDetTable = strapDetTable;
			_info.Clear();

			DateTime? asOf = row[_startDatetimeOrdinal] as DateTime?;
			if (asOf != null) {
				_info.ValuesChanged |= _NormalizeFraction(row, _levelFracDivColumn);
				_info.ValuesChanged |= _CalcLevel(row, _levelFtColumn);
				_info.ValuesChanged |= _CalcVolume(row, (DateTime) asOf, _info);
			}

			return _info;
		}

		/// <summary>
		/// Same level steps without the volume step. The strap tables are not read on this path, so
		/// they are left as an earlier call set them.
		/// </summary>
		public CalcResultInfo CalculateLevel(Item item, DataRow row) {
			_item = item;
			_info.Clear();

			DateTime? asOf = row[_startDatetimeOrdinal] as DateTime?;
			if (asOf != null) {
				_info.ValuesChanged |= _NormalizeFraction(row, _levelFracDivColumn);
				_info.ValuesChanged |= _CalcLevel(row, _levelFtColumn);
			}

			return _info;
		}

		/// <summary>
		/// Splits liq_vol into oil_vol, water_vol and bsw_vol_frac. For items whose TYPE is PRODUCT
		/// at the row date, the PRODUCT code decides. Otherwise existing oil and water volumes are
		/// clamped to the range 0 to liq_vol, and only if no clamp changed the row is the
		/// GrossNetDiffCalculator run with the given source priority. Only the inventory column map
		/// is read.
		/// </summary>
		public bool CalculateProducts(Item item, DataRow row, GrossNetDiffCalculator gndCalc, GrossNetDiffCalculator.CalcSource calcSourcePriority) {
			bool changed = false;

			DateTime? asOf = row[_startDatetimeOrdinal] as DateTime?;
			decimal? flowLiqVol = row[_inventoryColRef.liq_vol] as decimal?;

			// A null date fails this test, so rows without a date still go to the clamp branch
			// below.
			if ((asOf != null) && (item.GetPropertyCodeListValue("TYPE", (DateTime) asOf, "PRODUCTION") == "PRODUCT")) {
				// WATER puts the whole volume in water with fraction 1; any other product,
				// including the default None, puts it in oil with fraction 0.
				if (item.GetPropertyCodeListValue("PRODUCT", (DateTime) asOf, "None") == "WATER") {
					changed |= CalcUtils.TrySetValue(row, _inventoryColRef.bsw_vol_frac, _inventoryDef.BswVolFrac, 1.0M);
					changed |= CalcUtils.TrySetValue(row, _inventoryColRef.water_vol, _inventoryDef.WaterVol, flowLiqVol);
					changed |= CalcUtils.TrySetValue(row, _inventoryColRef.oil_vol, _inventoryDef.OilVol, 0.0M);
				} else {
					changed |= CalcUtils.TrySetValue(row, _inventoryColRef.bsw_vol_frac, _inventoryDef.BswVolFrac, 0.0M);
					changed |= CalcUtils.TrySetValue(row, _inventoryColRef.water_vol, _inventoryDef.WaterVol, 0.0M);
					changed |= CalcUtils.TrySetValue(row, _inventoryColRef.oil_vol, _inventoryDef.OilVol, flowLiqVol);
				}
			} else {
				// Both values are read before any clamp, so the water checks test the original
				// water value even after an oil clamp rewrote the row. Example: oil 120, water 130
				// and liq_vol 100 end as oil 0, water 100 and fraction 1, because the water clamp
				// runs last.
				decimal? oilVol = row[_inventoryColRef.oil_vol] as decimal?;
				decimal? waterVol = row[_inventoryColRef.water_vol] as decimal?;
				// If the flow liquid volume has a value
				if (flowLiqVol != null) {

					// If the oil volume is greater than the total volume
					if ((oilVol > flowLiqVol) && ((oilVol != null) || (flowLiqVol != null))) {
						oilVol = flowLiqVol;
						changed |= CalcUtils.TrySetValue(row, _inventoryColRef.oil_vol, _inventoryDef.OilVol, oilVol);
						changed |= CalcUtils.TrySetValue(row, _inventoryColRef.water_vol, _inventoryDef.WaterVol, 0.0M);
						// Oil = 100%
						changed |= CalcUtils.TrySetValue(row, _inventoryColRef.bsw_vol_frac, _inventoryDef.BswVolFrac, 0.0M);
                    }
					// If the oil volume is negative
					if (oilVol < 0.0M) {
						// Lifted comparisons are false when either side is null, so a null oil or
						// water volume is left as it is by every clamp.
						changed |= CalcUtils.TrySetValue(row, _inventoryColRef.oil_vol, _inventoryDef.OilVol, 0.0M);
						changed |= CalcUtils.TrySetValue(row, _inventoryColRef.water_vol, _inventoryDef.WaterVol, flowLiqVol);
						// Water = 100%
						changed |= CalcUtils.TrySetValue(row, _inventoryColRef.bsw_vol_frac, _inventoryDef.BswVolFrac, 1.0M);
					}

					// If the water volume is greater than the total volume
					if ((waterVol > flowLiqVol) && ((waterVol != null) || (flowLiqVol != null))) {
						waterVol = flowLiqVol;
						changed |= CalcUtils.TrySetValue(row, _inventoryColRef.water_vol, _inventoryDef.WaterVol, waterVol);
						changed |= CalcUtils.TrySetValue(row, _inventoryColRef.oil_vol, _inventoryDef.OilVol, 0.0M);
						// Water = 100%
						changed |= CalcUtils.TrySetValue(row, _inventoryColRef.bsw_vol_frac, _inventoryDef.BswVolFrac, 1.0M);
                    }
					// If the water volume is negative
					if (waterVol < 0.0M) {
						changed |= CalcUtils.TrySetValue(row, _inventoryColRef.water_vol, _inventoryDef.WaterVol, 0.0M);
						changed |= CalcUtils.TrySetValue(row, _inventoryColRef.oil_vol, _inventoryDef.OilVol, flowLiqVol);
						// Oil = 100%
						changed |= CalcUtils.TrySetValue(row, _inventoryColRef.bsw_vol_frac, _inventoryDef.BswVolFrac, 0.0M);
					}

					// None of the results thus far had such drastic overrides or clean sets of by setting the bsw, so it
					// is time to try and calculate through the diff pivot method
					if (changed == false) {
						// Runs only when every clamp write above reported no change, including the
						// case where no clamp applied.
						changed |= gndCalc.Calculate(row, calcSourcePriority);
					}
				}
			}

			return changed;
		}

		/// <summary>
		/// Recomputes the stored fraction count from the level, only when the fraction-divisor
		/// column was the edited one and the level unit is in. A zero divisor leaves the fraction
		/// untouched, and a null divisor writes a null fraction.
		/// </summary>
		private bool _NormalizeFraction(DataRow row, string sourceColumn) {
			bool changed = false;

			// If the level frac column was changed, _Normalize it
			if ((sourceColumn == _levelFracDivColumn) && (_levelProp.Uom == "in")) {
				decimal? level = TypeConvertUtils.ToNullableDecimal(row[_levelOrdinal]);
				if (level != null) {
					// Fractional part of a level already in inches, e.g. 37.75 in gives 0.75; with
					// a divisor of 16 the stored fraction becomes the count of whole sixteenths, 12.
					decimal fraction = (decimal) level - decimal.Floor((decimal)level);
					decimal? fracDiv = TypeConvertUtils.ToNullableDecimal(row[_levelFracDivOrdinal]);
					if (fracDiv != 0) {
						decimal? fracResult = fracDiv == null ? (decimal?)null : MathUtils.Floor(fraction * (decimal)fracDiv);

						changed |= CalcUtils.TrySetValue(row, _levelFracOrdinal, _levelFracProp, fracResult);
					}
				}
			}

			return changed;
		}

		/// <summary>
		/// Runs the split-or-compose step only for tanks whose STRAP_TYPE at the row date is not
		/// NONE. The cast needs a start date, which every caller has already checked.
		/// </summary>
		private bool _CalcLevel(DataRow row, string sourceColumn) {
			bool changed = false;
			DateTime? asOf = row[_startDatetimeOrdinal] as DateTime?;
			if (_item.GetPropertyCodeListValue("STRAP_TYPE", (DateTime) asOf, "NONE") != "NONE") {
				changed = _CalcLevelFromVolume(row, sourceColumn);
			}
			return changed;
		}

		/// <summary>
		/// This overload works on level parts only. If the level column itself was edited, or the
		/// increment unit is m, cm, mm or NONE, it splits the level into feet, inches and a
		/// fraction count. If the increment unit starts with in, it rebuilds the level from those
		/// parts. Any other unit changes nothing.
		/// </summary>
		private bool _CalcLevelFromVolume(DataRow row, string sourceColumn)
		{
			bool changed = false;
			DateTime? asOf = row[_startDatetimeOrdinal] as DateTime?;
			string incrUnit = _item.GetPropertyCodeListValue("INCREMENT_UNIT", (DateTime) asOf, "NONE");
			if (sourceColumn == _levelColumn || incrUnit == "m" || incrUnit == "cm" ||
					incrUnit == "mm" || incrUnit == "NONE") {
				// The level is converted to inches, and a null level becomes 0, so all three parts
				// are then written as 0. A null divisor makes the fraction 0.
				decimal? manualLevel = TypeConvertUtils.ToNullableDecimal(row[_levelOrdinal]);
				manualLevel = UnitConverterCache.Convert(_levelProp.Uom, "in", manualLevel);
				manualLevel = manualLevel ?? 0;
				decimal? fracDiv = TypeConvertUtils.ToNullableDecimal(row[_levelFracDivOrdinal]);
				fracDiv = fracDiv ?? 0;

				// Example: 40.5 in with divisor 8 gives 3 ft (floor of 40.5/12), 4 in (floor of
				// 40.5 - 36) and fraction 4 (floor of 0.5 * 8).
				decimal ft = MathUtils.Floor(manualLevel.Value/12);
				decimal inch = MathUtils.Floor(manualLevel.Value - ft*12);
				decimal frac = MathUtils.Floor((manualLevel.Value - ft*12 - inch)*fracDiv.Value);
				changed |= CalcUtils.TrySetValue(row, _levelFtOrdinal, _levelFtProp, ft);
				changed |= CalcUtils.TrySetValue(row, _levelInOrdinal, _levelInProp, inch);
				changed |= CalcUtils.TrySetValue(row, _levelFracOrdinal, _levelFracProp, frac);
			} else if (incrUnit.StartsWith("in")) {
				// Read with as, so a divisor stored in a non-decimal type reads as null. A null or
				// nonzero divisor is divided into the fraction, giving null if either side is
				// null; a zero divisor leaves the fraction null.
				decimal? tmpFracDiv = row[_levelFracDivOrdinal] as decimal?;
				decimal? fracLevel = TypeConvertUtils.ToNullableDecimal(row[_levelFracOrdinal]);
				decimal? fracTmp = null;
				if (tmpFracDiv != 0) {
					fracTmp = fracLevel / tmpFracDiv;
				}

				decimal? inchesFt = TypeConvertUtils.ToNullableDecimal(row[_levelFtOrdinal]);
				decimal? inchesIn = TypeConvertUtils.ToNullableDecimal(row[_levelInOrdinal]);
				// If any part is present, the missing parts count as 0. If all are absent, the
				// level is written as null.
				if (inchesFt != null || inchesIn != null || fracTmp != null) {
					fracTmp = fracTmp ?? 0;
					inchesFt = inchesFt ?? 0;
					inchesIn = inchesIn ?? 0;
				}

				// Each part is converted from its own unit to the level unit. Example with feet
				// parts in ft and the other units in in: 3 ft, 4 in and fraction 4 of 8 give 36 +
				// 4 + 0.5 = 40.5.
				decimal? inchesTotal = (inchesFt != null || inchesIn != null)
					? UnitConverterCache.Convert(_levelFtProp.Uom, _levelProp.Uom, inchesFt ?? 0)
						+ UnitConverterCache.Convert(_levelInProp.Uom, _levelProp.Uom, inchesIn ?? 0)
					: (decimal?)null;

				// The fraction is a part of an inch, so it is converted from the inch unit to the
				// level unit.
				decimal? level = (inchesTotal != null || fracTmp != null)
					? inchesTotal + UnitConverterCache.Convert(_levelInProp.Uom, _levelProp.Uom, fracTmp ?? 0)
					: (decimal?)null;
				changed |= CalcUtils.TrySetValue(row, _levelOrdinal, _levelProp, level);
			}
			return changed;
		}

		/// <summary>
		/// Derives the volume column from the level according to STRAP_TYPE at asOf. Each failure
		/// adds a CalcError to info and writes a null volume, except in the plugin branch, where
		/// failures only add an error.
		/// </summary>
		private bool _CalcVolume(DataRow row, DateTime asOf, CalcResultInfo info) {
			bool changed = false;
			string strapType = _item.GetPropertyCodeListValue("STRAP_TYPE", asOf, "NONE");
			switch (strapType) {
				case "FIXED": {
					decimal? incrVol = _item.GetPropertyDecimal("INCREMENT_VOL", asOf);
					if (incrVol == null) {
						decimal? vol = null;
						info.AddError(
							new CalcError(
								ResMgr.GetStringFormat(
									"Calc.IncrementVolumeMissing",
									"Increment volume not defined for tank {0} at {1}",
									_item.GetPropertyString("NAME", asOf, "Undefined"),
									asOf)
								)
							);
						return CalcUtils.TrySetValue(row, _volumeOrdinal, _volumePropDef, (decimal?) vol);
					}

					// Read with a null default. The code NONE falls back to the inventory level
					// unit, and any unit the converter does not know is reported just below.
					string incrUnit = _item.GetPropertyCodeListValue(_tankDef.IncrementUnit.Name, asOf, null);
					if (incrUnit == "NONE") {
						incrUnit = _inventoryDef.Level.Uom;
					}
					if (UnitConverterCache.GetUom(incrUnit) == null) {
						decimal? vol = null;
						info.AddError(
							new CalcError(
								ResMgr.GetStringFormat(
									"Calc.InvalidIncrementUnit",
									"Invalid increment unit {0} for tank {1} at {2}.",
									incrUnit,
									_item.GetPropertyString("NAME", asOf, "Undefined"),
									asOf)
								)
							);
						return CalcUtils.TrySetValue(row, _volumeOrdinal, _volumePropDef, vol);
					}

					// Below-plate volume is converted to the increment-volume unit and counts as 0
					// when missing.
					decimal? belowPlate = UnitConverterCache.Convert(_tankDef.BelowPlate.Uom, _tankDef.IncrementVol.Uom, _item.GetPropertyDecimal("BELOW_PLATE", asOf));
					belowPlate = belowPlate ?? 0;
					decimal? level = UnitConverterCache.Convert(_levelProp.Uom, incrUnit, row[_levelOrdinal] as decimal?);
					decimal? height = _item.GetPropertyDecimal(_tankDef.Height.Name, asOf, 0.0M);
					// A height of 0 or less, which is the default when none is set, turns this
					// check off.
					if (height > 0 && level > UnitConverterCache.Convert(_tankDef.Height.Uom, incrUnit, height)) {
						decimal? vol = null;
						info.AddError(
							new CalcError(
								ResMgr.GetStringFormat(
									"Calc.InvalidTankLevel",
									"Tank level {0} {1} is higher than tank height {2} {3} for {4} at {5}.",
									Math.Round(UnitConverterCache.Convert(incrUnit, _tankDef.Height.Uom, level).Value, _tankDef.Height.Decimals),
									_tankDef.Height.Uom,
									Math.Round(height.Value, _tankDef.Height.Decimals),
									_tankDef.Height.Uom,
									_item.GetPropertyString("NAME", asOf, "Undefined"),
									asOf)
								)
							);
						return CalcUtils.TrySetValue(row, _volumeOrdinal, _volumePropDef, vol);
					}

					// Example: increment volume 2 per level unit, level 10 and below plate 5 give
					// 25. For free water a level of 0 gives 0 rather than the below-plate 5. A
					// null level leaves the volume null for every type.
					decimal? volume = incrVol * level;
					if (_tankCalcType != TankCalcType.FreeWaterVolume || level > 0) {
						volume = volume + belowPlate;
					}
					volume = UnitConverterCache.Convert(_tankDef.IncrementVol.Uom, _volumePropDef.Uom, volume);
					changed |= CalcUtils.TrySetValue(row, _volumeOrdinal, _volumePropDef, volume);
					break;
				}
				case ("STRAP_INCR"): {
					// Null only when a caller passes null; the shorter overloads pass an empty
					// table, which gets past this check.
					if (_strapTable == null) {
						decimal? vol = null;
						info.AddError(
							new CalcError(
								ResMgr.GetStringFormat(
									"Calc.MissingStrapTable",
									"Strapping table not defined for tank {0} at {1}",
									_item.GetPropertyString("NAME", asOf, "Undefined"),
									asOf.ToShortDateString())
								)
							);
						return CalcUtils.TrySetValue(row, _volumeOrdinal, _volumePropDef, (decimal?) (vol));
					}

					// The level is converted to the strap height unit. A null level writes a null
					// volume without an error.
					decimal? manualLevel = UnitConverterCache.Convert(_levelProp.Uom, _strapDetDef.EndHt.Uom, row[_levelOrdinal] as decimal?);
					decimal? volume = null;

					if (manualLevel == null) {
						// Set volume null and return
						changed |= CalcUtils.TrySetValue(row, _volumeOrdinal, _volumePropDef, (decimal?) (volume));
					} else {
						// A level outside every active band, or inside a zero-height band, adds an
						// error and writes a null volume.
						if (_FindStrap(asOf, manualLevel, out volume)) {
							// Set the converted volume
							volume = UnitConverterCache.Convert(_strapDetDef.StVolume.Uom, _volumePropDef.Uom, volume);
							changed |= CalcUtils.TrySetValue(row, _volumeOrdinal, _volumePropDef, (decimal?) (volume));
						} else {
							decimal? vol = null;
							info.AddError(
								new CalcError(
									ResMgr.GetStringFormat(
										"Calc.InvalidStrapLevel",
										"Strapping not defined at level {0} for  tank {1} at {2}",
										manualLevel,
										_item.GetPropertyString("NAME", asOf, "Undefined"),
										asOf.ToShortDateString())
									)
								);
							changed |= CalcUtils.TrySetValue(row, _volumeOrdinal, _volumePropDef, (decimal?) (vol));
						}
					}
					break;
				}

				// Same steps as STRAP_INCR.
				case ("STRAP_VOL"): {
					if (_strapTable == null) {
						decimal? vol = null;
						info.AddError(
							new CalcError(
								ResMgr.GetStringFormat(
									"Calc.MissingStrapTable",
									"Strapping table not defined for tank {0} at {1}",
									_item.GetPropertyString("NAME", asOf, "Undefined"),
									asOf.ToShortDateString())
								)
							);
						return CalcUtils.TrySetValue(row, _volumeOrdinal, _volumePropDef, (decimal?) (vol));
					}

					decimal? manualLevel = UnitConverterCache.Convert(_levelProp.Uom, _strapDetDef.EndHt.Uom, row[_levelOrdinal] as decimal?);
					decimal? volume = null;

					if (manualLevel == null) {
						// Set volume null and return
						changed |= CalcUtils.TrySetValue(row, _volumeOrdinal, _volumePropDef, (decimal?) (volume));
					} else {
						if (_FindStrap(asOf, manualLevel, out volume)) {
							// Set the converted volume
							volume = UnitConverterCache.Convert(_strapDetDef.StVolume.Uom, _volumePropDef.Uom, volume);
							changed |= CalcUtils.TrySetValue(row, _volumeOrdinal, _volumePropDef, (decimal?) (volume));
						} else {
							decimal? vol = null;
							info.AddError(
								new CalcError(
									ResMgr.GetStringFormat(
										"Calc.InvalidStrapLevel",
										"Strapping not defined at level {0} for  tank {1} at {2}",
										manualLevel,
										_item.GetPropertyString("NAME", asOf, "Undefined"),
										asOf.ToShortDateString())
									)
								);
							changed |= CalcUtils.TrySetValue(row, _volumeOrdinal, _volumePropDef, (decimal?) (vol));
						}
					}
					break;
				}

				// The volume is capacity times the stored level fraction, converted from the
				// capacity unit; a missing capacity or percent gives null. Example: capacity 1000
				// with 0.25 stored gives 250, the reverse of the PERCENT step in the other
				// _CalcLevelFromVolume overload.
				case ("PERCENT"): {
					if (_item != null) {
						decimal? capacity = _item.GetPropertyDecimal("CAPACITY", asOf, (decimal?) null);
						decimal? percent = row.GetNullableDecimal(_levelPctOrdinal, DataRowVersion.Default);
						decimal? vol = UnitConverterCache.Convert(_tankDef.Capacity.Uom, _volumePropDef.Uom, capacity * percent);
						changed |= CalcUtils.TrySetValue(row, _volumeOrdinal, _volumePropDef, (decimal?) (vol));
					}
					break;
				}

				// No strapping: the volume column is left as it is.
				case ("NONE"): {
					break;
				}

				default: {
					// Any other code is looked up in the TANK STRAP_TYPE code list, where CHAR1
					// names the assembly and CHAR2 the class. The class is created through
					// AssemblyUtils and used only if it implements IStrapCalculator. It receives
					// the stored tables and the shared result object, and its return value becomes
					// the change flag. An unknown code or a class that cannot be created only adds
					// an error; the volume is not touched.
					DataRow codeRow = CodeListCache.GetCodeRow(ItemTypeDefCache.GetPropertyDef("TANK", "STRAP_TYPE").CodeList, strapType);
					if (codeRow != null) {
						string assemblyName = codeRow["CHAR1"].ToString();
						string className = codeRow["CHAR2"].ToString();
						IStrapCalculator strapCalc = AssemblyUtils.CreateInstance(assemblyName, GetAssemblyLocationEnum.Both, className) as IStrapCalculator;
						if (strapCalc != null) {
							changed = strapCalc.CalculateVolume(_item, row, _strapTable, _strapDetTable, _info);
						} else {
							info.AddError(
								new CalcError(
									ResMgr.GetStringFormat(
										"Calc.InvalidStrapPlugin",
										"Could not create strap calc class {0} in {1} for tank {2} at {3}",
										className,
										assemblyName,
										_item.GetPropertyString("NAME", asOf, "Undefined"),
										asOf.ToShortDateString())
									)
								);
						}
					} else {
						info.AddError(
							new CalcError(
								ResMgr.GetStringFormat(
									"Calc.InvalidStrapType",
									"Strap type {0} not supported for  tank {1} at {2}",
									strapType,
									_item.GetPropertyString("NAME", asOf, "Undefined"),
									asOf.ToShortDateString())
								)
							);
					}
					break;
				}
			}
			return changed;
		}

		private bool IsImperial() {
			string currentLevelUnit = _inventoryDef.Level.Uom;
			return currentLevelUnit.StartsWith("in") || currentLevelUnit.StartsWith("ft");
		}

		/// <summary>
		/// Scans the strap detail rows in table order and interpolates a volume for the level. A
		/// row applies when start &lt;= asOf &lt; end and st_ht &lt;= level &lt;= end_ht, with both
		/// height bounds inclusive, so at a shared band edge the earlier row wins. Cells are read
		/// with as, so a null or non-decimal value fails its comparison and the row is skipped.
		/// </summary>
		private bool _FindStrap(DateTime asOf, decimal? level, out decimal? outVolume) {
			bool returnValue = false;
			decimal? volume = null;

            if (_strapDetTable == null) {
				outVolume = volume;
				return returnValue;
			}

			foreach (DataRow row in _strapDetTable.Rows) {
				DateTime? detStartDate = row[(int)_strapDetColRef.start_datetime] as DateTime?;
				DateTime? detEndDate = row[(int)_strapDetColRef.end_datetime] as DateTime?;
				decimal? detStHt = row[(int)_strapDetColRef.st_ht] as decimal?;
				decimal? detEndHt = row[(int)_strapDetColRef.end_ht] as decimal?;
				string detModelDetType = null;
				if (row.Table.Columns.Contains("ITEM_ID_TYPE")) {
					detModelDetType = row["ITEM_ID_TYPE"] as String;
				}
				if (detStartDate <= asOf && asOf < detEndDate) {
					if (detStHt <= level && level <= detEndHt) {
						int strapDetOrdinal = _strapDetColRef.item_id;
						object strapId = row[strapDetOrdinal];
						string strapType = null;
						// Takes the first strap header active at asOf whose table has the
						// model-type column; if none qualifies, the type stays null.
						foreach (DataRow strapRow in _strapTable.Rows) {
							DateTime? strapStartDate = TypeConvertUtils.ToNullableDateTime(strapRow[_strapColRef.start_datetime]);
							if (strapStartDate <= asOf) {
								DateTime? strapEndDate = TypeConvertUtils.ToNullableDateTime(strapRow[_strapColRef.end_datetime]);
								if (strapEndDate > asOf && strapRow.Table.Columns.Contains(_strapColRef.strap_model_type.ColumnName)) {
									strapType = Convert.ToString(strapRow[_strapColRef.strap_model_type]);
									break;
								}
							}
						}
						// Model headers pair only with detail rows typed TANK_STRAP_MDL, and
						// non-model headers only with other rows. A mismatch moves on to the next
						// detail row.
						if ((strapType != "MODEL" && detModelDetType != "TANK_STRAP_MDL")
							|| (strapType == "MODEL" && detModelDetType == "TANK_STRAP_MDL")) {
							decimal? stVolume = row[(int)_strapDetColRef.st_volume] as decimal?;
							decimal? endVolume = row[(int)_strapDetColRef.volume] as decimal?;

							// A band of zero height ends the search with no volume, so the method
							// returns false.
							if (detEndHt == detStHt) {
								break;
							}
							// Example: heights 10 to 20, volumes 100 to 300 and level 12.5 give a
							// proportion of 0.25 of 200, so 150.
							decimal? propIncr = ((level - detStHt) / (detEndHt - detStHt));
							decimal? volDiff = endVolume - stVolume;
							decimal? linearIncrement = propIncr * volDiff;
							volume = stVolume + linearIncrement;
							returnValue = true;
							break;
						}
					}
				}
			}

			outVolume = volume;
			return returnValue;
		}

		/// <summary>
		/// The inverse of _FindStrap. Bands are chosen by st_volume &lt;= volume &lt;= the volume
		/// column, and the level is interpolated between st_ht and end_ht, using the same date
		/// window, table order and model-type pairing.
		/// </summary>
		private bool _FindStrapLevel(DateTime asOf, decimal? volume, out decimal? outLevel) {
			bool returnValue = false;
			decimal? level = null;

			if (_strapDetTable == null) {
				outLevel = level;
				return returnValue;
			}

			foreach (DataRow row in _strapDetTable.Rows) {
				DateTime? detStartDate = row[(int)_strapDetColRef.start_datetime] as DateTime?;
				DateTime? detEndDate = row[(int)_strapDetColRef.end_datetime] as DateTime?;
				decimal? stVolume = row[(int)_strapDetColRef.st_volume] as decimal?;
				decimal? endVolume = row[(int)_strapDetColRef.volume] as decimal?;
				string detModelDetType = null;
				if (row.Table.Columns.Contains("ITEM_ID_TYPE")) {
					detModelDetType = row["ITEM_ID_TYPE"] as String;
				}
				if (detStartDate <= asOf && asOf < detEndDate) {
					if (stVolume <= volume && volume <= endVolume) {
						int strapDetOrdinal = _strapDetColRef.item_id;
						object strapId = row[strapDetOrdinal];
						string strapType = null;
						foreach (DataRow strapRow in _strapTable.Rows) {
							DateTime? strapStartDate = TypeConvertUtils.ToNullableDateTime(strapRow[_strapColRef.start_datetime]);
							if (strapStartDate <= asOf) {
								DateTime? strapEndDate = TypeConvertUtils.ToNullableDateTime(strapRow[_strapColRef.end_datetime]);
								if (strapEndDate > asOf && strapRow.Table.Columns.Contains(_strapColRef.strap_model_type.ColumnName)) {
									strapType = Convert.ToString(strapRow[_strapColRef.strap_model_type]);
									break;
								}
							}
						}
						if ((strapType != "MODEL" && detModelDetType != "TANK_STRAP_MDL")
							|| (strapType == "MODEL" && detModelDetType == "TANK_STRAP_MDL")) {
							decimal? stHt = row[(int)_strapDetColRef.st_ht] as decimal?;
							decimal? endHt = row[(int)_strapDetColRef.end_ht] as decimal?;

							// A band whose two volumes are equal ends the search and returns
							// false.
							if (endVolume == stVolume) {
								break;
							}
							// Example: volumes 100 to 300, heights 10 to 20 and volume 150 give a
							// proportion of 0.25 of 10, so 12.5.
							decimal? propIncr = ((volume - stVolume) / (endVolume - stVolume));
							decimal? volDiff = endHt- stHt;
							decimal? linearIncrement = propIncr * volDiff;
							level = stHt + linearIncrement;
							returnValue = true;
							break;
						}
					}
				}
			}

			outLevel = level;
			return returnValue;
		}

		/// <summary>
		/// Derives the level from the volume column according to STRAP_TYPE, the reverse of
		/// _CalcVolume. Errors add a CalcError and clear the level column through TrySetNull. NONE
		/// and any other code, including plugin codes, leave the level unchanged.
		/// </summary>
		private bool _CalcLevelFromVolume(DataRow row, DateTime asOf, CalcResultInfo info)
		{
			bool changed = false;
			string strapType = _item.GetPropertyCodeListValue("STRAP_TYPE", asOf, "NONE");
			switch (strapType) {
				case "FIXED": {
					decimal? incrVol = _item.GetPropertyDecimal("INCREMENT_VOL", asOf);
					if (incrVol == null) {
						info.AddError(
							new CalcError(
								ResMgr.GetStringFormat(
									"Calc.IncrementVolumeMissing",
									"Increment volume not defined for tank {0} at {1}",
									_item.GetPropertyString("NAME", asOf, "Undefined"),
									asOf)
								)
							);
						return CalcUtils.TrySetNull(row, _levelOrdinal);
					}

					string incrUnit = _item.GetPropertyCodeListValue(_tankDef.IncrementUnit.Name, asOf, null);
					if (incrUnit == "NONE") {
						incrUnit = _inventoryDef.Level.Uom;
					}
					if (UnitConverterCache.GetUom(incrUnit) == null) {
						info.AddError(new CalcError(ResMgr.GetStringFormat(
							"Calc.InvalidIncrementUnit",
							"Invalid increment unit {0} for tank {1} at {2}.",
							incrUnit, _item.GetPropertyString("NAME", asOf, "Undefined"), asOf)));
						return CalcUtils.TrySetNull(row, _levelOrdinal);
					}

					decimal? belowPlate = UnitConverterCache.Convert(_tankDef.BelowPlate.Uom, _tankDef.IncrementVol.Uom, _item.GetPropertyDecimal("BELOW_PLATE", asOf));
					belowPlate = belowPlate ?? 0;
					// A null volume counts as 0. Below-plate volume is removed unless this is free
					// water with a volume of 0 or less. Example: volume 25, below plate 5 and
					// increment volume 2 give level 10, which is then converted from the increment
					// unit to the level unit.
					decimal? volume = UnitConverterCache.Convert(_volumePropDef.Uom, _tankDef.IncrementVol.Uom, row[_volumeOrdinal] as decimal?);
					volume = volume ?? 0;
					if (_tankCalcType != TankCalcType.FreeWaterVolume || volume > 0) {
						volume = volume - belowPlate;
					}
					decimal? level = volume / incrVol;
					decimal? height = _item.GetPropertyDecimal(_tankDef.Height.Name, asOf, 0.0M);
					// The level is checked against the tank height converted to the increment
					// unit, as in _CalcVolume, and a height of 0 or less skips the check.
					if (height > 0 && level > UnitConverterCache.Convert(_tankDef.Height.Uom, incrUnit, height)) {
						info.AddError(new CalcError(ResMgr.GetStringFormat(
							"Calc.InvalidTankLevel",
							"Tank level {0} {1} is heigher than tank height {2} {3} for {4} at {5}.",
							Math.Round(UnitConverterCache.Convert(incrUnit, _tankDef.Height.Uom, level).Value, _tankDef.Height.Decimals),
							_tankDef.Height.Uom,
							Math.Round(height.Value, _tankDef.Height.Decimals),
							_tankDef.Height.Uom,
							_item.GetPropertyString("NAME", asOf, "Undefined"),
							asOf)));
						return CalcUtils.TrySetNull(row, _levelOrdinal);
					}
					changed |= CalcUtils.TrySetValue(row, _levelOrdinal, _levelProp, UnitConverterCache.Convert(incrUnit, _levelProp.Uom, level));
					break;
				}
				case ("STRAP_INCR"):
				case ("STRAP_VOL"): {
					if (_strapTable == null) {
						info.AddError(new CalcError(ResMgr.GetStringFormat(
							"Calc.MissingStrapTable",
							"Strapping table not defined for tank {0} at {1}",
							_item.GetPropertyString("NAME", asOf, "Undefined"), asOf.ToShortDateString())));

						return CalcUtils.TrySetNull(row, _levelOrdinal);
					}

					decimal? volume = UnitConverterCache.Convert(_volumePropDef.Uom, _strapDetDef.StVolume.Uom,
						row.GetNullableDecimal(_volumeOrdinal, DataRowVersion.Default));
					decimal? manualLevel = null;

					// A null volume writes a null level without an error.
					if (volume == null) {
						// Set level null and return
						changed |= CalcUtils.TrySetValue(row, _levelOrdinal, _levelProp, manualLevel);

					} else {
						// The strap level comes back in the strap height unit and is converted to
						// the level unit. A volume outside every active band adds an error and
						// clears the level.
						if (_FindStrapLevel(asOf, volume, out manualLevel)) {
							// Set the converted level
							manualLevel = UnitConverterCache.Convert(_strapDetDef.StHt.Uom, _levelProp.Uom, manualLevel);
							changed |= CalcUtils.TrySetValue(row, _levelOrdinal, _levelProp,  manualLevel);
						} else {
							info.AddError(new CalcError(ResMgr.GetStringFormat(
								"Calc.InvalidStrapVolume",
								"Strapping not defined for volume {0} for  tank {1} at {2}",
								volume, _item.GetPropertyString("NAME", asOf, "Undefined"), asOf.ToShortDateString())));
							return CalcUtils.TrySetNull(row, _levelOrdinal);
						}
					}
					break;
				}

				// Writes volume over capacity as the level fraction, with both in the volume unit.
				// A missing or zero capacity writes null. Example: 250 of 1000 gives 0.25.
				case ("PERCENT"): {
					if (_item != null) {
						decimal? percent = null;
						decimal? capacity = UnitConverterCache.Convert(_tankDef.Capacity.Uom, _volumePropDef.Uom,
						_item.GetPropertyDecimal("CAPACITY", asOf, (decimal?) null));
						decimal? volume = row.GetNullableDecimal(_volumeOrdinal, DataRowVersion.Default);
						if (capacity != null && capacity != 0) {
							percent = volume/capacity;
						}
						changed |= CalcUtils.TrySetValue(row, _levelPctOrdinal, _levelPctProp, (decimal?)(percent));
					}
					break;
				}

				default: {
					break;
				}
			}
			return changed;
		}
	}
}
