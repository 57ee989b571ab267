/*
 * Gives lazy, per-instance access to the item definition of the "GAS_ANALYSIS" type and to the
 * definitions of its properties. Each one is resolved through ItemTypeDefCache by a type code and,
 * for properties, a property code. Every getter follows one pattern: it tests its own backing
 * field, calls the cache only while that field is null, stores the result and returns it. No
 * getter reads another's field, so they may be called in any order, and nothing is fetched until
 * first read.
 */
using System;

namespace Velroren.AvocetVM.ItemCore.DomainDefs
{
	/// <summary>
	/// There is no constructor logic, so on a fresh instance every backing field is null. The first
	/// read of each property makes one cache call, and later reads reuse the stored value as long
	/// as that call returned non-null.
	/// </summary>
	public class GasAnalysisDef
	{
		/// <summary>
		/// Each field is written only inside its own getter, so it holds either null or whatever
		/// the cache last returned for that code pair. _def holds the item-level definition,
		/// separate from the property-level fields that follow.
		/// </summary>
		private ItemDef _def;
		private ItemPropertyDef _condOil;
		private ItemPropertyDef _condWater;
		private ItemPropertyDef _createSource;
		private ItemPropertyDef _dbId;
		private ItemPropertyDef _density;
		private ItemPropertyDef _endDatetime;
		private ItemPropertyDef _eventType;
		private ItemPropertyDef _hcDewpoint;
		private ItemPropertyDef _itemId;
		private ItemPropertyDef _lastUpdtDate;
		private ItemPropertyDef _lastUpdtUser;
		private ItemPropertyDef _massHeat;
		private ItemPropertyDef _period;
		private ItemPropertyDef _plusComp;
		private ItemPropertyDef _plusDensity;
		private ItemPropertyDef _pressure;
		private ItemPropertyDef _rowId;
		private ItemPropertyDef _rowStatus;
		private ItemPropertyDef _sampleOff;
		private ItemPropertyDef _sampleOn;
		private ItemPropertyDef _sampleVol;
		private ItemPropertyDef _startDatetime;
		private ItemPropertyDef _temperature;
		private ItemPropertyDef _updateSource;
		private ItemPropertyDef _validAnalysis;
		private ItemPropertyDef _vaporPressure;
		private ItemPropertyDef _version;
		private ItemPropertyDef _viscosity;
		private ItemPropertyDef _volHeat;
		private ItemPropertyDef _watDewpoint;
		
		public ItemDef Def
		{
			get {
				// A null result from GetItemDef is stored as null. The check then passes again on
				// the next read and the lookup repeats, so only a non-null result is kept for the
				// life of the instance.
				if (_def == null) {
					// This type code must match the first argument given to GetPropertyDef in
					// every getter below, since they all describe the same item type. Changing it
					// means editing each literal by hand.
					_def = ItemTypeDefCache.GetItemDef("GAS_ANALYSIS");
				}
				return _def;
			}
		}
		
		public ItemPropertyDef CondOil
		{
			get {
				if (_condOil == null) {
					// The type code and the property code are passed as two separate arguments,
					// not joined into one string.
					_condOil = ItemTypeDefCache.GetPropertyDef("GAS_ANALYSIS","COND_OIL");
				}
				return _condOil;
			}
		}
		
		public ItemPropertyDef CondWater
		{
			get {
				if (_condWater == null) {
					_condWater = ItemTypeDefCache.GetPropertyDef("GAS_ANALYSIS","COND_WATER");
				}
				return _condWater;
			}
		}
		
		public ItemPropertyDef CreateSource
		{
			get {
				if (_createSource == null) {
					_createSource = ItemTypeDefCache.GetPropertyDef("GAS_ANALYSIS","CREATE_SOURCE");
				}
				return _createSource;
			}
		}
		
		public ItemPropertyDef DbId
		{
			get {
				if (_dbId == null) {
					_dbId = ItemTypeDefCache.GetPropertyDef("GAS_ANALYSIS","DB_ID");
				}
				return _dbId;
			}
		}
		
		public ItemPropertyDef Density
		{
			get {
				if (_density == null) {
					_density = ItemTypeDefCache.GetPropertyDef("GAS_ANALYSIS","DENSITY");
				}
				return _density;
			}
		}
		
		public ItemPropertyDef EndDatetime
		{
			get {
				if (_endDatetime == null) {
					_endDatetime = ItemTypeDefCache.GetPropertyDef("GAS_ANALYSIS","END_DATETIME");
				}
				return _endDatetime;
			}
		}
		
		public ItemPropertyDef EventType
		{
			get {
				if (_eventType == null) {
					_eventType = ItemTypeDefCache.GetPropertyDef("GAS_ANALYSIS","EVENT_TYPE");
				}
				return _eventType;
			}
		}
		
		public ItemPropertyDef HcDewpoint
		{
			get {
				if (_hcDewpoint == null) {
					_hcDewpoint = ItemTypeDefCache.GetPropertyDef("GAS_ANALYSIS","HC_DEWPOINT");
				}
				return _hcDewpoint;
			}
		}
		
		public ItemPropertyDef ItemId
		{
			get {
				if (_itemId == null) {
					// The property name follows the code with underscores dropped and each word
					// capitalized, so ITEM_ID becomes ItemId.
					_itemId = ItemTypeDefCache.GetPropertyDef("GAS_ANALYSIS","ITEM_ID");
				}
				return _itemId;
			}
		}
		
		public ItemPropertyDef LastUpdtDate
		{
			get {
				if (_lastUpdtDate == null) {
					// Abbreviations in the code carry over to the name as they are, so
					// LAST_UPDT_DATE becomes LastUpdtDate, not a spelled-out form.
					_lastUpdtDate = ItemTypeDefCache.GetPropertyDef("GAS_ANALYSIS","LAST_UPDT_DATE");
				}
				return _lastUpdtDate;
			}
		}
		
		public ItemPropertyDef LastUpdtUser
		{
			get {
				if (_lastUpdtUser == null) {
					_lastUpdtUser = ItemTypeDefCache.GetPropertyDef("GAS_ANALYSIS","LAST_UPDT_USER");
				}
				return _lastUpdtUser;
			}
		}
		
		public ItemPropertyDef MassHeat
		{
			get {
				if (_massHeat == null) {
					_massHeat = ItemTypeDefCache.GetPropertyDef("GAS_ANALYSIS","MASS_HEAT");
				}
				return _massHeat;
			}
		}
		
		public ItemPropertyDef Period
		{
			get {
				if (_period == null) {
					// This uses the same lazy pattern as the other getters. Its backing field is
					// private to this class, so a GasMeterDef instance does its own separate
					// lookup for its PERIOD code.
					_period = ItemTypeDefCache.GetPropertyDef("GAS_ANALYSIS","PERIOD");
				}
				return _period;
			}
		}
		
		public ItemPropertyDef PlusComp
		{
			get {
				if (_plusComp == null) {
					_plusComp = ItemTypeDefCache.GetPropertyDef("GAS_ANALYSIS","PLUS_COMP");
				}
				return _plusComp;
			}
		}
		
		public ItemPropertyDef PlusDensity
		{
			get {
				if (_plusDensity == null) {
					_plusDensity = ItemTypeDefCache.GetPropertyDef("GAS_ANALYSIS","PLUS_DENSITY");
				}
				return _plusDensity;
			}
		}
		
		public ItemPropertyDef Pressure
		{
			get {
				if (_pressure == null) {
					_pressure = ItemTypeDefCache.GetPropertyDef("GAS_ANALYSIS","PRESSURE");
				}
				return _pressure;
			}
		}
		
		public ItemPropertyDef RowId
		{
			get {
				if (_rowId == null) {
					// Reads of RowId and RowStatus are independent: fetching one never fills the
					// other's field.
					_rowId = ItemTypeDefCache.GetPropertyDef("GAS_ANALYSIS","ROW_ID");
				}
				return _rowId;
			}
		}
		
		public ItemPropertyDef RowStatus
		{
			get {
				if (_rowStatus == null) {
					_rowStatus = ItemTypeDefCache.GetPropertyDef("GAS_ANALYSIS","ROW_STATUS");
				}
				return _rowStatus;
			}
		}
		
		public ItemPropertyDef SampleOff
		{
			get {
				if (_sampleOff == null) {
					_sampleOff = ItemTypeDefCache.GetPropertyDef("GAS_ANALYSIS","SAMPLE_OFF");
				}
				return _sampleOff;
			}
		}
		
		public ItemPropertyDef SampleOn
		{
			get {
				if (_sampleOn == null) {
					_sampleOn = ItemTypeDefCache.GetPropertyDef("GAS_ANALYSIS","SAMPLE_ON");
				}
				return _sampleOn;
			}
		}
		
		public ItemPropertyDef SampleVol
		{
			get {
				if (_sampleVol == null) {
					_sampleVol = ItemTypeDefCache.GetPropertyDef("GAS_ANALYSIS","SAMPLE_VOL");
				}
				return _sampleVol;
			}
		}
		
		public ItemPropertyDef StartDatetime
		{
			get {
				if (_startDatetime == null) {
					_startDatetime = ItemTypeDefCache.GetPropertyDef("GAS_ANALYSIS","START_DATETIME");
				}
				return _startDatetime;
			}
		}
		
		public ItemPropertyDef Temperature
		{
			get {
				if (_temperature == null) {
					_temperature = ItemTypeDefCache.GetPropertyDef("GAS_ANALYSIS","TEMPERATURE");
				}
				return _temperature;
			}
		}
		
		public ItemPropertyDef UpdateSource
		{
			get {
				if (_updateSource == null) {
					_updateSource = ItemTypeDefCache.GetPropertyDef("GAS_ANALYSIS","UPDATE_SOURCE");
				}
				return _updateSource;
			}
		}
		
		public ItemPropertyDef ValidAnalysis
		{
			get {
				if (_validAnalysis == null) {
					_validAnalysis = ItemTypeDefCache.GetPropertyDef("GAS_ANALYSIS","VALID_ANALYSIS");
				}
				return _validAnalysis;
			}
		}
		
		public ItemPropertyDef VaporPressure
		{
			get {
				if (_vaporPressure == null) {
					_vaporPressure = ItemTypeDefCache.GetPropertyDef("GAS_ANALYSIS","VAPOR_PRESSURE");
				}
				return _vaporPressure;
			}
		}
		
		public ItemPropertyDef Version
		{
			get {
				if (_version == null) {
					// On an instance where this getter is never read, the cache is never asked for
					// VERSION.
					_version = ItemTypeDefCache.GetPropertyDef("GAS_ANALYSIS","VERSION");
				}
				return _version;
			}
		}
		
		public ItemPropertyDef Viscosity
		{
			get {
				if (_viscosity == null) {
					_viscosity = ItemTypeDefCache.GetPropertyDef("GAS_ANALYSIS","VISCOSITY");
				}
				return _viscosity;
			}
		}
		
		public ItemPropertyDef VolHeat
		{
			get {
				if (_volHeat == null) {
					_volHeat = ItemTypeDefCache.GetPropertyDef("GAS_ANALYSIS","VOL_HEAT");
				}
				return _volHeat;
			}
		}
		
		public ItemPropertyDef WatDewpoint
		{
			get {
				if (_watDewpoint == null) {
					// This is the last property of the type. Adding a property means adding a
					// backing field, a getter with the same null check, and a new literal pair
					// that uses "GAS_ANALYSIS".
					_watDewpoint = ItemTypeDefCache.GetPropertyDef("GAS_ANALYSIS","WAT_DEWPOINT");
				}
				return _watDewpoint;
			}
		}
	}
}
