/*
 * Provides the OIL_ANALYSIS item definition and one property definition per key of that type,
 * loaded lazily from ItemTypeDefCache and cached in per-instance fields. Every getter reads its
 * field, calls GetPropertyDef with OIL_ANALYSIS and its own key only while the field is null, then
 * stores and returns the result. Getters share no state beyond the cache itself, so they can be
 * read in any order, and nothing is loaded until first asked for.
 */
using System;

namespace Velroren.AvocetVM.ItemCore.DomainDefs
{
    /// <summary>
    /// Keys such as ROW_ID, ROW_STATUS, DB_ID and LAST_UPDT_USER get no special handling: each is a
    /// plain lazy lookup like every other key here.
    /// </summary>
    public class OilAnalysisDef
    {
		/// <summary>
		/// Null until Def is first read and GetItemDef returns a non-null result under
		/// OIL_ANALYSIS.
		/// </summary>
		private ItemDef _def = null;

		public ItemDef Def { get { if (_def == null) { _def = ItemTypeDefCache.GetItemDef( "OIL_ANALYSIS"); } return _def; } }

		/// <summary>
		/// Twenty-five backing fields, one per getter, each null until its getter first receives a
		/// non-null definition.
		/// </summary>
		private ItemPropertyDef _bswMassFrac = null;
		private ItemPropertyDef _bswVolFrac = null;
		private ItemPropertyDef _createSource = null;
		private ItemPropertyDef _dbId = null;
		private ItemPropertyDef _density = null;
		private ItemPropertyDef _endDatetime = null;
		private ItemPropertyDef _eventType = null;
		private ItemPropertyDef _itemId = null;
		private ItemPropertyDef _lastUpdtDate = null;
		private ItemPropertyDef _lastUpdtUser = null;
		private ItemPropertyDef _molMass = null;
		private ItemPropertyDef _period = null;
		private ItemPropertyDef _plusComp = null;
		private ItemPropertyDef _plusDensity = null;
		private ItemPropertyDef _pressure = null;
		private ItemPropertyDef _rowId = null;
		private ItemPropertyDef _rowStatus = null;
		private ItemPropertyDef _salinity = null;
		private ItemPropertyDef _sampleOff = null;
		private ItemPropertyDef _sampleOn = null;
		private ItemPropertyDef _sampleVol = null;
		private ItemPropertyDef _startDatetime = null;
		private ItemPropertyDef _temperature = null;
		private ItemPropertyDef _updateSource = null;
		private ItemPropertyDef _version = null;

		/// <summary>
		/// BSW_MASS_FRAC and BSW_VOL_FRAC are separate keys, so the two getters cache two
		/// independent definitions.
		/// </summary>
		public ItemPropertyDef BswMassFrac {
			get { if (_bswMassFrac == null)  {_bswMassFrac = ItemTypeDefCache.GetPropertyDef("OIL_ANALYSIS", "BSW_MASS_FRAC"); }return _bswMassFrac;}
		}
		public ItemPropertyDef BswVolFrac {
			get { if (_bswVolFrac == null)  {_bswVolFrac = ItemTypeDefCache.GetPropertyDef("OIL_ANALYSIS", "BSW_VOL_FRAC"); }return _bswVolFrac;}
		}
		public ItemPropertyDef CreateSource {
			get { if (_createSource == null)  {_createSource = ItemTypeDefCache.GetPropertyDef("OIL_ANALYSIS", "CREATE_SOURCE"); }return _createSource;}
		}
		public ItemPropertyDef DbId {
			get { if (_dbId == null)  {_dbId = ItemTypeDefCache.GetPropertyDef("OIL_ANALYSIS", "DB_ID"); }return _dbId;}
		}
		public ItemPropertyDef Density {
			get { if (_density == null)  {_density = ItemTypeDefCache.GetPropertyDef("OIL_ANALYSIS", "DENSITY"); }return _density;}
		}
		/// <summary>
		/// END_DATETIME and START_DATETIME are looked up separately; reading one does not load the
		/// other.
		/// </summary>
		public ItemPropertyDef EndDatetime {
			get { if (_endDatetime == null)  {_endDatetime = ItemTypeDefCache.GetPropertyDef("OIL_ANALYSIS", "END_DATETIME"); }return _endDatetime;}
		}
		public ItemPropertyDef EventType {
			get { if (_eventType == null)  {_eventType = ItemTypeDefCache.GetPropertyDef("OIL_ANALYSIS", "EVENT_TYPE"); }return _eventType;}
		}
		/// <summary>
		/// ITEM_ID is a property key within OIL_ANALYSIS; this getter returns that property's
		/// definition, which is a separate object from the item definition returned by Def.
		/// </summary>
		public ItemPropertyDef ItemId {
			get { if (_itemId == null)  {_itemId = ItemTypeDefCache.GetPropertyDef("OIL_ANALYSIS", "ITEM_ID"); }return _itemId;}
		}
		public ItemPropertyDef LastUpdtDate {
			get { if (_lastUpdtDate == null)  {_lastUpdtDate = ItemTypeDefCache.GetPropertyDef("OIL_ANALYSIS", "LAST_UPDT_DATE"); }return _lastUpdtDate;}
		}
		public ItemPropertyDef LastUpdtUser {
			get { if (_lastUpdtUser == null)  {_lastUpdtUser = ItemTypeDefCache.GetPropertyDef("OIL_ANALYSIS", "LAST_UPDT_USER"); }return _lastUpdtUser;}
		}
		public ItemPropertyDef MolMass {
			get { if (_molMass == null)  {_molMass = ItemTypeDefCache.GetPropertyDef("OIL_ANALYSIS", "MOL_MASS"); }return _molMass;}
		}
		public ItemPropertyDef Period {
			get { if (_period == null)  {_period = ItemTypeDefCache.GetPropertyDef("OIL_ANALYSIS", "PERIOD"); }return _period;}
		}
		public ItemPropertyDef PlusComp {
			get { if (_plusComp == null)  {_plusComp = ItemTypeDefCache.GetPropertyDef("OIL_ANALYSIS", "PLUS_COMP"); }return _plusComp;}
		}
		public ItemPropertyDef PlusDensity {
			get { if (_plusDensity == null)  {_plusDensity = ItemTypeDefCache.GetPropertyDef("OIL_ANALYSIS", "PLUS_DENSITY"); }return _plusDensity;}
		}
		public ItemPropertyDef Pressure {
			get { if (_pressure == null)  {_pressure = ItemTypeDefCache.GetPropertyDef("OIL_ANALYSIS", "PRESSURE"); }return _pressure;}
		}
		public ItemPropertyDef RowId {
			get { if (_rowId == null)  {_rowId = ItemTypeDefCache.GetPropertyDef("OIL_ANALYSIS", "ROW_ID"); }return _rowId;}
		}
		public ItemPropertyDef RowStatus {
			get { if (_rowStatus == null)  {_rowStatus = ItemTypeDefCache.GetPropertyDef("OIL_ANALYSIS", "ROW_STATUS"); }return _rowStatus;}
		}
		public ItemPropertyDef Salinity {
			get { if (_salinity == null)  {_salinity = ItemTypeDefCache.GetPropertyDef("OIL_ANALYSIS", "SALINITY"); }return _salinity;}
		}
		/// <summary>
		/// SAMPLE_OFF, SAMPLE_ON and SAMPLE_VOL are three separate lookups, each cached in its own
		/// field.
		/// </summary>
		public ItemPropertyDef SampleOff {
			get { if (_sampleOff == null)  {_sampleOff = ItemTypeDefCache.GetPropertyDef("OIL_ANALYSIS", "SAMPLE_OFF"); }return _sampleOff;}
		}
		public ItemPropertyDef SampleOn {
			get { if (_sampleOn == null)  {_sampleOn = ItemTypeDefCache.GetPropertyDef("OIL_ANALYSIS", "SAMPLE_ON"); }return _sampleOn;}
		}
		public ItemPropertyDef SampleVol {
			get { if (_sampleVol == null)  {_sampleVol = ItemTypeDefCache.GetPropertyDef("OIL_ANALYSIS", "SAMPLE_VOL"); }return _sampleVol;}
		}
		public ItemPropertyDef StartDatetime {
			get { if (_startDatetime == null)  {_startDatetime = ItemTypeDefCache.GetPropertyDef("OIL_ANALYSIS", "START_DATETIME"); }return _startDatetime;}
		}
		public ItemPropertyDef Temperature {
			get { if (_temperature == null)  {_temperature = ItemTypeDefCache.GetPropertyDef("OIL_ANALYSIS", "TEMPERATURE"); }return _temperature;}
		}
		/// <summary>
		/// CREATE_SOURCE and UPDATE_SOURCE are distinct keys with their own fields, so loading one
		/// leaves the other null until read.
		/// </summary>
		public ItemPropertyDef UpdateSource {
			get { if (_updateSource == null)  {_updateSource = ItemTypeDefCache.GetPropertyDef("OIL_ANALYSIS", "UPDATE_SOURCE"); }return _updateSource;}
		}
		/// <summary>
		/// With using System in scope, an unqualified Version inside OilAnalysisDef names this
		/// property, so code added here that needs System.Version must qualify it.
		/// </summary>
		public ItemPropertyDef Version {
			get { if (_version == null)  {_version = ItemTypeDefCache.GetPropertyDef("OIL_ANALYSIS", "VERSION"); }return _version;}
		}
	}
}
