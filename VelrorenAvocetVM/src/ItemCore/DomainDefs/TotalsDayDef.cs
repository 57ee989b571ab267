/*
 * Hands out the TOTALS_DAY item definition and one property definition per property code. Each
 * definition is fetched from ItemTypeDefCache the first time it is read, then kept in a private
 * field for the life of the instance. Every getter takes the same path: it tests its own field for
 * null, calls the cache with the fixed type key and its own code, stores the result and returns
 * it. The getters share no state, so they can be read in any order, and none of them needs Def to
 * be read first.
 */
namespace Velroren.AvocetVM.ItemCore.DomainDefs
{
	using System;
	using System.CodeDom.Compiler;
	using Newtonsoft.Json;


	/// <summary>
	/// No constructor work is done, so a new instance starts with all 43 backing fields null.
	/// Reading all 42 property getters once makes 42 cache calls. Reading them all a second time
	/// makes no further calls, giving 42 calls in total rather than 84.
	/// </summary>
	public class TotalsDayDef
	{
		/// <summary>
		/// Backs Def only. It is filled separately from the property fields, so a loaded Def does
		/// not mean any property has been looked up yet.
		/// </summary>
		private ItemDef _def;
		/// <summary>
		/// Each field from here down backs exactly one getter of the matching name and is written
		/// only inside that getter. No field is ever reset, so once set it keeps the first non-null
		/// value the cache returned.
		/// </summary>
		private ItemPropertyDef _actGasVol;
		private ItemPropertyDef _actOilVol;
		private ItemPropertyDef _actWatVol;
		private ItemPropertyDef _closeOilInv;
		private ItemPropertyDef _closeWaterInv;
		private ItemPropertyDef _createSource;
		private ItemPropertyDef _dbId;
		private ItemPropertyDef _dispWatVol;
		private ItemPropertyDef _endDatetime;
		private ItemPropertyDef _eventType;
		private ItemPropertyDef _flareGasVol;
		private ItemPropertyDef _flowTime;
		private ItemPropertyDef _fuelGasVol;
		private ItemPropertyDef _gasDensity;
		private ItemPropertyDef _injGasVol;
		private ItemPropertyDef _injSteamVol;
		private ItemPropertyDef _injWatVol;
		private ItemPropertyDef _itemId;
		private ItemPropertyDef _lastUpdtDate;
		private ItemPropertyDef _lastUpdtUser;
		private ItemPropertyDef _oilDensity;
		private ItemPropertyDef _openOilInv;
		private ItemPropertyDef _openWaterInv;
		private ItemPropertyDef _period;
		private ItemPropertyDef _prodBoeRate;
		private ItemPropertyDef _prodBoeVol;
		private ItemPropertyDef _prodDays;
		private ItemPropertyDef _prodGasRate;
		private ItemPropertyDef _prodGasVol;
		private ItemPropertyDef _prodOilRate;
		private ItemPropertyDef _prodOilVol;
		private ItemPropertyDef _prodWatRate;
		private ItemPropertyDef _prodWatVol;
		private ItemPropertyDef _rowId;
		private ItemPropertyDef _rowStatus;
		private ItemPropertyDef _salesGasVol;
		private ItemPropertyDef _salesOilVol;
		private ItemPropertyDef _startDatetime;
		private ItemPropertyDef _updateSource;
		private ItemPropertyDef _ventGasVol;
		private ItemPropertyDef _version;
		private ItemPropertyDef _volHeat;

		/// <summary>
		/// Uses GetItemDef instead of GetPropertyDef and is keyed by the type code alone. The same
		/// string is repeated as the first argument of every property lookup below, so renaming the
		/// type means editing it in all 43 places.
		/// </summary>
		public ItemDef Def
		{
			get 
			{  
				// The null test is the only guard. If the cache returns null, nothing sticks, and
				// the next read calls the cache again. No lock is taken, so two threads reading
				// first at the same moment may each call the cache, and the later assignment is
				// the one kept.
				if (_def == null)
					_def = ItemTypeDefCache.GetItemDef("TOTALS_DAY");
				return _def; 
			} 
		}

		/// <summary>
		/// Worked trace for a new instance: _actGasVol is null, so GetPropertyDef("TOTALS_DAY",
		/// "ACT_GAS_VOL") runs and its result is stored. A second read finds the field set and
		/// returns it without calling the cache.
		/// </summary>
		public ItemPropertyDef ActGasVol
		{
			get 
			{  
				if (_actGasVol == null)
					_actGasVol = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "ACT_GAS_VOL");
				return _actGasVol; 
			} 
		}

		public ItemPropertyDef ActOilVol
		{
			get 
			{  
				if (_actOilVol == null)
					_actOilVol = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "ACT_OIL_VOL");
				return _actOilVol; 
			} 
		}

		public ItemPropertyDef ActWatVol
		{
			get 
			{  
				if (_actWatVol == null)
					_actWatVol = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "ACT_WAT_VOL");
				return _actWatVol; 
			} 
		}

		/// <summary>
		/// CloseOilInv and OpenOilInv use separate codes and separate fields. Nothing in this class
		/// links an opening value to a closing one.
		/// </summary>
		public ItemPropertyDef CloseOilInv
		{
			get 
			{  
				if (_closeOilInv == null)
					_closeOilInv = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "CLOSE_OIL_INV");
				return _closeOilInv; 
			} 
		}

		public ItemPropertyDef CloseWaterInv
		{
			get 
			{  
				if (_closeWaterInv == null)
					_closeWaterInv = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "CLOSE_WATER_INV");
				return _closeWaterInv; 
			} 
		}

		public ItemPropertyDef CreateSource
		{
			get 
			{  
				if (_createSource == null)
					_createSource = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "CREATE_SOURCE");
				return _createSource; 
			} 
		}

		public ItemPropertyDef DbId
		{
			get 
			{  
				if (_dbId == null)
					_dbId = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "DB_ID");
				return _dbId; 
			} 
		}

		public ItemPropertyDef DispWatVol
		{
			get 
			{  
				if (_dispWatVol == null)
					_dispWatVol = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "DISP_WAT_VOL");
				return _dispWatVol; 
			} 
		}

		/// <summary>
		/// EndDatetime, StartDatetime, Period, RowId, RowStatus, Version and the create/update
		/// audit codes also appear in ValRuleBaseDef and ValidationLogDef. Each class asks for them
		/// under its own type key, so whether the results are the same object depends on the cache.
		/// </summary>
		public ItemPropertyDef EndDatetime
		{
			get 
			{  
				if (_endDatetime == null)
					_endDatetime = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "END_DATETIME");
				return _endDatetime; 
			} 
		}

		public ItemPropertyDef EventType
		{
			get 
			{  
				if (_eventType == null)
					_eventType = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "EVENT_TYPE");
				return _eventType; 
			} 
		}

		public ItemPropertyDef FlareGasVol
		{
			get 
			{  
				if (_flareGasVol == null)
					_flareGasVol = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "FLARE_GAS_VOL");
				return _flareGasVol; 
			} 
		}

		public ItemPropertyDef FlowTime
		{
			get 
			{  
				if (_flowTime == null)
					_flowTime = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "FLOW_TIME");
				return _flowTime; 
			} 
		}

		public ItemPropertyDef FuelGasVol
		{
			get 
			{  
				if (_fuelGasVol == null)
					_fuelGasVol = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "FUEL_GAS_VOL");
				return _fuelGasVol; 
			} 
		}

		public ItemPropertyDef GasDensity
		{
			get 
			{  
				if (_gasDensity == null)
					_gasDensity = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "GAS_DENSITY");
				return _gasDensity; 
			} 
		}

		public ItemPropertyDef InjGasVol
		{
			get 
			{  
				if (_injGasVol == null)
					_injGasVol = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "INJ_GAS_VOL");
				return _injGasVol; 
			} 
		}

		public ItemPropertyDef InjSteamVol
		{
			get 
			{  
				if (_injSteamVol == null)
					_injSteamVol = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "INJ_STEAM_VOL");
				return _injSteamVol; 
			} 
		}

		public ItemPropertyDef InjWatVol
		{
			get 
			{  
				if (_injWatVol == null)
					_injWatVol = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "INJ_WAT_VOL");
				return _injWatVol; 
			} 
		}

		public ItemPropertyDef ItemId
		{
			get 
			{  
				if (_itemId == null)
					_itemId = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "ITEM_ID");
				return _itemId; 
			} 
		}

		public ItemPropertyDef LastUpdtDate
		{
			get 
			{  
				if (_lastUpdtDate == null)
					_lastUpdtDate = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "LAST_UPDT_DATE");
				return _lastUpdtDate; 
			} 
		}

		public ItemPropertyDef LastUpdtUser
		{
			get 
			{  
				if (_lastUpdtUser == null)
					_lastUpdtUser = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "LAST_UPDT_USER");
				return _lastUpdtUser; 
			} 
		}

		public ItemPropertyDef OilDensity
		{
			get 
			{  
				if (_oilDensity == null)
					_oilDensity = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "OIL_DENSITY");
				return _oilDensity; 
			} 
		}

		public ItemPropertyDef OpenOilInv
		{
			get 
			{  
				if (_openOilInv == null)
					_openOilInv = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "OPEN_OIL_INV");
				return _openOilInv; 
			} 
		}

		public ItemPropertyDef OpenWaterInv
		{
			get 
			{  
				if (_openWaterInv == null)
					_openWaterInv = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "OPEN_WATER_INV");
				return _openWaterInv; 
			} 
		}

		public ItemPropertyDef Period
		{
			get 
			{  
				if (_period == null)
					_period = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "PERIOD");
				return _period; 
			} 
		}

		/// <summary>
		/// The Rate and Vol getters for Boe, Gas, Oil and Wat are all independent lookups. No value
		/// is derived from another here, and ProdDays is just one more code, not an input to the
		/// others.
		/// </summary>
		public ItemPropertyDef ProdBoeRate
		{
			get 
			{  
				if (_prodBoeRate == null)
					_prodBoeRate = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "PROD_BOE_RATE");
				return _prodBoeRate; 
			} 
		}

		public ItemPropertyDef ProdBoeVol
		{
			get 
			{  
				if (_prodBoeVol == null)
					_prodBoeVol = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "PROD_BOE_VOL");
				return _prodBoeVol; 
			} 
		}

		public ItemPropertyDef ProdDays
		{
			get 
			{  
				if (_prodDays == null)
					_prodDays = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "PROD_DAYS");
				return _prodDays; 
			} 
		}

		public ItemPropertyDef ProdGasRate
		{
			get 
			{  
				if (_prodGasRate == null)
					_prodGasRate = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "PROD_GAS_RATE");
				return _prodGasRate; 
			} 
		}

		public ItemPropertyDef ProdGasVol
		{
			get 
			{  
				if (_prodGasVol == null)
					_prodGasVol = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "PROD_GAS_VOL");
				return _prodGasVol; 
			} 
		}

		public ItemPropertyDef ProdOilRate
		{
			get 
			{  
				if (_prodOilRate == null)
					_prodOilRate = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "PROD_OIL_RATE");
				return _prodOilRate; 
			} 
		}

		public ItemPropertyDef ProdOilVol
		{
			get 
			{  
				if (_prodOilVol == null)
					_prodOilVol = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "PROD_OIL_VOL");
				return _prodOilVol; 
			} 
		}

		public ItemPropertyDef ProdWatRate
		{
			get 
			{  
				if (_prodWatRate == null)
					_prodWatRate = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "PROD_WAT_RATE");
				return _prodWatRate; 
			} 
		}

		public ItemPropertyDef ProdWatVol
		{
			get 
			{  
				if (_prodWatVol == null)
					_prodWatVol = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "PROD_WAT_VOL");
				return _prodWatVol; 
			} 
		}

		public ItemPropertyDef RowId
		{
			get 
			{  
				if (_rowId == null)
					_rowId = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "ROW_ID");
				return _rowId; 
			} 
		}

		public ItemPropertyDef RowStatus
		{
			get 
			{  
				if (_rowStatus == null)
					_rowStatus = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "ROW_STATUS");
				return _rowStatus; 
			} 
		}

		public ItemPropertyDef SalesGasVol
		{
			get 
			{  
				if (_salesGasVol == null)
					_salesGasVol = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "SALES_GAS_VOL");
				return _salesGasVol; 
			} 
		}

		public ItemPropertyDef SalesOilVol
		{
			get 
			{  
				if (_salesOilVol == null)
					_salesOilVol = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "SALES_OIL_VOL");
				return _salesOilVol; 
			} 
		}

		public ItemPropertyDef StartDatetime
		{
			get 
			{  
				if (_startDatetime == null)
					_startDatetime = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "START_DATETIME");
				return _startDatetime; 
			} 
		}

		public ItemPropertyDef UpdateSource
		{
			get 
			{  
				if (_updateSource == null)
					_updateSource = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "UPDATE_SOURCE");
				return _updateSource; 
			} 
		}

		public ItemPropertyDef VentGasVol
		{
			get 
			{  
				if (_ventGasVol == null)
					_ventGasVol = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "VENT_GAS_VOL");
				return _ventGasVol; 
			} 
		}

		/// <summary>
		/// Returns only the definition of the VERSION property. This class reads no values and
		/// keeps no version number of its own.
		/// </summary>
		public ItemPropertyDef Version
		{
			get 
			{  
				if (_version == null)
					_version = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "VERSION");
				return _version; 
			} 
		}

		/// <summary>
		/// Last getter. A new property needs both a private field and a getter that passes the same
		/// code string, because this class asks the cache only for the codes written here.
		/// </summary>
		public ItemPropertyDef VolHeat
		{
			get 
			{  
				if (_volHeat == null)
					_volHeat = ItemTypeDefCache.GetPropertyDef("TOTALS_DAY", "VOL_HEAT");
				return _volHeat; 
			} 
		}
	}
}
