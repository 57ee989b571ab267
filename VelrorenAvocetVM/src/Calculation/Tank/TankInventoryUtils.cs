using System;
using System.Collections.Generic;
using System.Data;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Calculation.Tank
{
	/// <summary>
	/// Fills inventory rows from tank properties and analysis data and derives oil and water
	/// production from tickets.
	/// </summary>
	public static class TankInventoryUtils
	{
		/// <summary>
		/// Sets tank inventory defaults.
		/// </summary>
		public static void SetTankDefaults(DataRow row, Item tank, InventoryColRef invColRef)
		{
			// Each default only fills a column that is still empty, so values already in the row
			// are kept.
			SetDefault(row, tank, "DEF_VOL_FR_WAT", invColRef.start_datetime, invColRef.fw_lvl_frac, false);
			SetDefault(row, tank, "DEF_VOL_BSW", invColRef.start_datetime, invColRef.bsw_vol_frac, false);
			SetDefault(row, tank, "DEF_LIQ_DENS", invColRef.start_datetime, invColRef.liq_dens, false);
		}

		/// <summary>
		/// Sets default free water for the tank.
		/// </summary>
		/// <param name="row">The row.</param>
		/// <param name="tank">The tank.</param>
		/// <param name="invColRef">The inv col reference.</param>
		public static void SetDefaultFreeWatPct(DataRow row, Item tank, InventoryColRef invColRef)
		{
			SetDefault(row, tank, "DEF_VOL_FR_WAT", invColRef.start_datetime, invColRef.fw_lvl_frac, false);
		}

		/// <summary>
		/// Sets default bsw vol for the tank.
		/// </summary>
		/// <param name="row">The row.</param>
		/// <param name="tank">The tank.</param>
		/// <param name="invColRef">The inv col reference.</param>
		public static void SetDefaultVolBSW(DataRow row, Item tank, InventoryColRef invColRef)
		{
			SetDefault(row, tank, "DEF_VOL_BSW", invColRef.start_datetime, invColRef.bsw_vol_frac, false);
		}

		/// <summary>
		/// Sets default static density for the tank.
		/// </summary>
		/// <param name="row">The row.</param>
		/// <param name="tank">The tank.</param>
		/// <param name="invColRef">The inv col reference.</param>
		public static void SetDefaultLiqDens(DataRow row, Item tank, InventoryColRef invColRef)
		{
			SetDefault(row, tank, "DEF_LIQ_DENS", invColRef.start_datetime, invColRef.liq_dens, false);
		}

		/// <summary>
		/// Sets default oil density for the tank.
		/// </summary>
		public static void SetDefaultOilDens(DataRow row, Item tank, InventoryColRef invColRef, string volumeCorrMethod)
		{
			// Any other correction method leaves the density column untouched.
			switch (volumeCorrMethod)
			{
				case "API":
				case "API_81":
				case "API_2007":
					SetDefault(row, tank, "DEF_LIQ_DENS", invColRef.start_datetime, invColRef.oil_dens, false);
					break;
				case "NONE":
					SetDefault(row, tank, "DEF_LIQ_DENS", invColRef.start_datetime, invColRef.flw_oil_dens, false);
					break;
			}
		}

		/// <summary>
		/// Sets default flowing water density for the tank.
		/// </summary>
		public static void SetDefaultFlwWaterDens(DataRow row, Item tank, InventoryColRef invColRef)
		{
			SetDefault(row, tank, "DEF_LIQ_DENS", invColRef.start_datetime, invColRef.flw_wat_dens, false);
		}

		/// <summary>
		/// Determines whether default value exists with input database row, tank, tank's default property, start date column reference.
		/// </summary>
		public static bool IsDefaultValueExists(DataRow row, Item tank, string tankDefProp, DbColRefDomain startDateColRef)
		{
			// Defaults are looked up as of the row's start time, so a property that changes over
			// time gives the value that was in force then.
			var startDate = (DateTime)row[startDateColRef];
			var defaultVal = (decimal?)null;
			defaultVal = tank.GetPropertyDecimal(tankDefProp, startDate, defaultVal);

			return defaultVal.HasValue;
		}

		/// <summary>
		/// Determines whether a value exists in a data row. 
		/// </summary>
		public static bool IsValueExists(DataRow row, DbColRefDomain valueColRef)
		{
			// A DBNull or a non-decimal value in the column counts as missing.
			return (row[valueColRef] as decimal?).HasValue;
		}

		/// <summary>
		/// Determines whether a density value exists in a data row.
		/// </summary>
		public static bool IsDensityValueExists(Item tank, DataRow row, InventoryColRef valueColRef, string volumeCorrMethod)
		{
			// Products other than OIL and WATER, and oil with an unknown correction method, report
			// no density.
			object product = tank.GetPropertyValue("PRODUCT", (DateTime)row[valueColRef.start_datetime]);
			if (product.Equals("OIL"))
			{
				switch (volumeCorrMethod)
				{
					case "API":
					case "API_81":
					case "API_2007":
						return IsValueExists(row, valueColRef.oil_dens);
					case "NONE":
						return IsValueExists(row, valueColRef.flw_oil_dens);
				}
			}
			else if (product.Equals("WATER"))
			{
				return IsValueExists(row, valueColRef.flw_wat_dens);
			}
			return false;
		}

		/// <summary>
		/// Sets analysis data into a tank inventory data row. 
		/// </summary>
		public static void SetAnalysisData(DataRow row, InventoryColRef inventoryColRef, DataRow analysisData, OilAnalysisColRef oilAnalysisColRef, string volumeCorrMethod)
		{
			// API correction methods put the analysis density into the oil density column, NONE
			// puts it into the flowing oil density column.
			switch (volumeCorrMethod)
			{
				case "API":
				case "API_81":
				case "API_2007":
					SetDefault(row, inventoryColRef.oil_dens, analysisData[oilAnalysisColRef.density] as decimal?, false);
					break;
				case "NONE":
					SetDefault(row, inventoryColRef.flw_oil_dens, analysisData[oilAnalysisColRef.density] as decimal?, false);
					break;
			}
			SetDefault(row, inventoryColRef.obs_temp, analysisData[oilAnalysisColRef.temperature] as decimal?, false);
			SetDefault(row, inventoryColRef.bsw_vol_frac, analysisData[oilAnalysisColRef.bsw_vol_frac] as decimal?, false);
		}

		/// <summary>
		///  Set a default value for an inventory data row, where tank and start date are need to locate the tank default property. 
		/// </summary>
		/// <param name="clearDefaultZero">When true, a zero value in the row is treated as missing.</param>
		public static void SetDefault(DataRow row, Item tank, string tankDefProp, int startDateColRef, DbColRefDomain valueColRef, bool clearDefaultZero = false)
		{
			var val = row[valueColRef] as decimal?;
			// A zero counts as missing only when clearDefaultZero is set; otherwise a zero is
			// kept.
			if (clearDefaultZero && val.HasValue && val == 0)
			{
				val = null;
			}
			if (!val.HasValue)
			{
				var startDate = (DateTime)row[startDateColRef];
				var defaultVal = (decimal?)null;
				defaultVal = tank.GetPropertyDecimal(tankDefProp, startDate, defaultVal);
				// When the tank has no default for that date the row is left as it was.
				if (defaultVal != null)
				{
					Velroren.AvocetVM.Utilities.DataExtensionMethods.TrySetValue(row, valueColRef, valueColRef.PropertyDef, defaultVal);
				}
			}
		}

		/// <summary>
		///  Set a default value for an inventory data row. 
		/// </summary>
		/// <param name="clearDefaultZero">When true, a zero value in the row is treated as missing.</param>
		public static void SetDefault(DataRow row, DbColRefDomain valueColRef, decimal? newValue, bool clearDefaultZero = false)
		{
			var val = row[valueColRef] as decimal?;
			if (clearDefaultZero && val.HasValue && val == 0)
			{
				val = null;
			}
			if (!val.HasValue)
			{
				Velroren.AvocetVM.Utilities.DataExtensionMethods.TrySetValue(row, valueColRef, valueColRef.PropertyDef, newValue);
			}
		}

		/// <summary>
		/// Calculates the tank production.
		/// </summary>
		public static void CalculateTankProduction(Item item, DataRow row, InventoryColRef inventoryColRef, DataTable ticketTable)
		{
			// Tickets are grouped by item and start time, so only tickets stamped with exactly the
			// inventory time are counted.
			TicketColRef ticketColRef = new TicketColRef(ticketTable, true, string.Empty);
			var tickRows = new RowDictionary(ticketTable, ticketColRef.item_id, ticketColRef.start_datetime);
			var invTime = row.GetNullableDateTime(inventoryColRef.start_datetime).Value;
			var bswMeth = item.GetPropertyCodeListValue("TICKET_BSW_M", invTime, "BSW");
			var queryKey = MiscUtils.GetKey(item.ItemId, invTime.ToString());
			List<DataRow> rowList = null;
			// Totals start at zero, so with no matching tickets production equals the inventory
			// difference volumes alone.
			decimal? waterMet = 0;
			decimal? oilProd = 0;

			if (tickRows.TryGetValue(queryKey, out rowList))
			{
				string type;
				decimal? ticketVol;
				decimal? flwLiqVol;
				decimal? ticketBsw;
				decimal? netLiqVol;
				decimal? netWatVol;
				decimal? netWat;
				decimal? temp;
				string product;
				foreach (DataRow ticketRow in rowList)
				{
					type = ticketRow.GetString(ticketColRef.type);
					ticketVol = ticketRow.GetNullableDecimal(ticketColRef.ticket_vol).GetValueOrDefault();
					flwLiqVol = ticketRow.GetNullableDecimal(ticketColRef.flw_liq_vol);
					temp = ticketRow.GetNullableDecimal(ticketColRef.bsw_vol_frac);
					ticketBsw = temp.GetValueOrDefault();
					netWat = ticketBsw; // net water = bsw
					netLiqVol = null;
					netWatVol = null;
					// Empty or DELIVERY tickets add volume and every other type subtracts it.
					temp = (string.IsNullOrEmpty(type) || type.Equals("DELIVERY")) ? 1.0m : -1.0m;
					product = ticketRow.GetString(ticketColRef.product);
					// Under the BSW method no water is taken from oil tickets; the BSW is only
					// removed from the oil volume.
					if (bswMeth.Equals("BSW"))
					{
						netWat = 0;
					}
					if (product.Equals("WATER"))
					{
						netLiqVol = 0;
						// Water tickets count their whole ticket volume as water and add no oil.
						netWatVol = ticketVol * temp;
					}
					else
					{
						if (flwLiqVol == null)
						{
							netLiqVol = ticketVol * temp;
						}
						else
						{
							// Example: flowing volume 100, BSW 0.02, delivery gives 100 * 0.98 * 1
							// = 98 oil.
							netLiqVol = flwLiqVol * (1.0m - ticketBsw) * temp;
						}
						// Water from an oil ticket needs a flowing liquid volume; without one it
						// adds zero.
						netWatVol = (flwLiqVol == null ? 0m : flwLiqVol * netWat) * temp;
					}
					oilProd += netLiqVol;
					waterMet += netWatVol;
				}
			}
			decimal netDifferenceVol = row.GetNullableDecimal(inventoryColRef.oil_vol_diff).GetValueOrDefault();// net difference volume = oil difference volume
			decimal waterdiff = row.GetNullableDecimal(inventoryColRef.wat_vol_diff).GetValueOrDefault();
			// Example: oil difference 50 plus ticket oil 98 gives 148 oil production.
			var oilProdVal = netDifferenceVol + oilProd; // net difference volume +  oil
			var waterProdVal = waterdiff + waterMet;
			var oilProdDef = ItemTypeDefCache.GetPropertyDef("INVENTORY", "OIL_PROD");
			var waterProdDef = ItemTypeDefCache.GetPropertyDef("INVENTORY", "WATER_PROD");
			row.TrySetValue(inventoryColRef.oil_prod, oilProdDef, oilProdVal);
			row.TrySetValue(inventoryColRef.water_prod, waterProdDef, waterProdVal);
		}
	}
}
