/*
 * Gives typed, lazily resolved access to the item definition for "PROD_TEST_DT" and to its
 * property definitions, fetched from ItemTypeDefCache by item-type key and property key. Each
 * getter checks its private backing field, calls the cache only when that field is null, stores
 * the result and returns it, so later reads on the same instance skip the lookup. The fields
 * belong to the instance, so a new ProdTestDtDef starts empty and repeats each lookup once. The
 * getters share no state with one another and can be read in any order.
 */
using System;

namespace Velroren.AvocetVM.ItemCore.DomainDefs
{
	public class ProdTestDtDef
	{
		#region - ItemDef -
		/// <summary>
		/// Null until Def is first read. It also stays null if the cache returns null, and in that
		/// case the next read tries the lookup again.
		/// </summary>
		private ItemDef _def;
		public ItemDef Def { 
			get {
				if (_def == null)
				{
					// This item-type key must match the one passed in every property lookup below.
					// All of them are literal strings, so the compiler cannot check that they
					// agree.
					_def = ItemTypeDefCache.GetItemDef("PROD_TEST_DT");
				}
				return _def;
			}
		}		
		#endregion

		#region - PropertyDefs -
		/// <summary>
		/// Each backing field below belongs to one getter and is written only by that getter.
		/// </summary>
		private ItemPropertyDef _createSource;
		public ItemPropertyDef CreateSource {
			get { 
				if(_createSource == null)
				{
					// The first argument is the item-type key and the second is the property key.
					// Swapping them or mistyping either one still compiles.
					_createSource = ItemTypeDefCache.GetPropertyDef("PROD_TEST_DT", "CREATE_SOURCE");
				}
				return _createSource;
			}
		}

		private ItemPropertyDef _dataSeries;
		public ItemPropertyDef DataSeries {
			get { 
				if(_dataSeries == null)
				{
					_dataSeries = ItemTypeDefCache.GetPropertyDef("PROD_TEST_DT", "DATA_SERIES");
				}
				return _dataSeries;
			}
		}

		private ItemPropertyDef _dbId;
		public ItemPropertyDef DbId {
			get { 
				if(_dbId == null)
				{
					_dbId = ItemTypeDefCache.GetPropertyDef("PROD_TEST_DT", "DB_ID");
				}
				return _dbId;
			}
		}

		private ItemPropertyDef _endDatetime;
		public ItemPropertyDef EndDatetime {
			get { 
				if(_endDatetime == null)
				{
					_endDatetime = ItemTypeDefCache.GetPropertyDef("PROD_TEST_DT", "END_DATETIME");
				}
				return _endDatetime;
			}
		}

		private ItemPropertyDef _eventType;
		public ItemPropertyDef EventType {
			get { 
				if(_eventType == null)
				{
					_eventType = ItemTypeDefCache.GetPropertyDef("PROD_TEST_DT", "EVENT_TYPE");
				}
				return _eventType;
			}
		}

		private ItemPropertyDef _flwGasVolRt;
		public ItemPropertyDef FlwGasVolRt {
			get { 
				if(_flwGasVolRt == null)
				{
					// Worked trace: the first FlwGasVolRt read finds _flwGasVolRt null, calls
					// GetPropertyDef("PROD_TEST_DT", "FLW_GAS_VOL_RT") and keeps the result. A
					// second read returns that stored object with no cache call.
					_flwGasVolRt = ItemTypeDefCache.GetPropertyDef("PROD_TEST_DT", "FLW_GAS_VOL_RT");
				}
				return _flwGasVolRt;
			}
		}

		private ItemPropertyDef _flwOilVolRt;
		public ItemPropertyDef FlwOilVolRt {
			get { 
				if(_flwOilVolRt == null)
				{
					_flwOilVolRt = ItemTypeDefCache.GetPropertyDef("PROD_TEST_DT", "FLW_OIL_VOL_RT");
				}
				return _flwOilVolRt;
			}
		}

		private ItemPropertyDef _flwWatVolRt;
		public ItemPropertyDef FlwWatVolRt {
			get { 
				if(_flwWatVolRt == null)
				{
					_flwWatVolRt = ItemTypeDefCache.GetPropertyDef("PROD_TEST_DT", "FLW_WAT_VOL_RT");
				}
				return _flwWatVolRt;
			}
		}

		private ItemPropertyDef _gasDensity;
		public ItemPropertyDef GasDensity {
			get { 
				if(_gasDensity == null)
				{
					_gasDensity = ItemTypeDefCache.GetPropertyDef("PROD_TEST_DT", "GAS_DENSITY");
				}
				return _gasDensity;
			}
		}

		private ItemPropertyDef _gasMassRt;
		public ItemPropertyDef GasMassRt {
			get { 
				if(_gasMassRt == null)
				{
					_gasMassRt = ItemTypeDefCache.GetPropertyDef("PROD_TEST_DT", "GAS_MASS_RT");
				}
				return _gasMassRt;
			}
		}

		private ItemPropertyDef _itemId;
		public ItemPropertyDef ItemId {
			get { 
				if(_itemId == null)
				{
					// ItemId resolves the property definition named ITEM_ID. It is ItemPropertyDef
					// metadata, not an item or an identifier value.
					_itemId = ItemTypeDefCache.GetPropertyDef("PROD_TEST_DT", "ITEM_ID");
				}
				return _itemId;
			}
		}

		private ItemPropertyDef _lastUpdtDate;
		public ItemPropertyDef LastUpdtDate {
			get { 
				if(_lastUpdtDate == null)
				{
					_lastUpdtDate = ItemTypeDefCache.GetPropertyDef("PROD_TEST_DT", "LAST_UPDT_DATE");
				}
				return _lastUpdtDate;
			}
		}

		private ItemPropertyDef _lastUpdtUser;
		public ItemPropertyDef LastUpdtUser {
			get { 
				if(_lastUpdtUser == null)
				{
					_lastUpdtUser = ItemTypeDefCache.GetPropertyDef("PROD_TEST_DT", "LAST_UPDT_USER");
				}
				return _lastUpdtUser;
			}
		}

		private ItemPropertyDef _oilDensity;
		public ItemPropertyDef OilDensity {
			get { 
				if(_oilDensity == null)
				{
					_oilDensity = ItemTypeDefCache.GetPropertyDef("PROD_TEST_DT", "OIL_DENSITY");
				}
				return _oilDensity;
			}
		}

		private ItemPropertyDef _oilMassRt;
		public ItemPropertyDef OilMassRt {
			get { 
				if(_oilMassRt == null)
				{
					_oilMassRt = ItemTypeDefCache.GetPropertyDef("PROD_TEST_DT", "OIL_MASS_RT");
				}
				return _oilMassRt;
			}
		}

		private ItemPropertyDef _period;
		public ItemPropertyDef Period {
			get { 
				if(_period == null)
				{
					_period = ItemTypeDefCache.GetPropertyDef("PROD_TEST_DT", "PERIOD");
				}
				return _period;
			}
		}

		private ItemPropertyDef _press;
		public ItemPropertyDef Press {
			get { 
				if(_press == null)
				{
					_press = ItemTypeDefCache.GetPropertyDef("PROD_TEST_DT", "PRESS");
				}
				return _press;
			}
		}

		private ItemPropertyDef _rowId;
		public ItemPropertyDef RowId {
			get { 
				if(_rowId == null)
				{
					// RowId and RowStatus resolve definitions for the ROW_ID and ROW_STATUS keys.
					// They return ItemPropertyDef metadata, never values read from a stored row.
					_rowId = ItemTypeDefCache.GetPropertyDef("PROD_TEST_DT", "ROW_ID");
				}
				return _rowId;
			}
		}

		private ItemPropertyDef _rowStatus;
		public ItemPropertyDef RowStatus {
			get { 
				if(_rowStatus == null)
				{
					_rowStatus = ItemTypeDefCache.GetPropertyDef("PROD_TEST_DT", "ROW_STATUS");
				}
				return _rowStatus;
			}
		}

		private ItemPropertyDef _sampleId;
		public ItemPropertyDef SampleId {
			get { 
				if(_sampleId == null)
				{
					_sampleId = ItemTypeDefCache.GetPropertyDef("PROD_TEST_DT", "SAMPLE_ID");
				}
				return _sampleId;
			}
		}

		private ItemPropertyDef _sampleTime;
		public ItemPropertyDef SampleTime {
			get { 
				if(_sampleTime == null)
				{
					_sampleTime = ItemTypeDefCache.GetPropertyDef("PROD_TEST_DT", "SAMPLE_TIME");
				}
				return _sampleTime;
			}
		}

		private ItemPropertyDef _startDatetime;
		public ItemPropertyDef StartDatetime {
			get { 
				if(_startDatetime == null)
				{
					_startDatetime = ItemTypeDefCache.GetPropertyDef("PROD_TEST_DT", "START_DATETIME");
				}
				return _startDatetime;
			}
		}

		private ItemPropertyDef _temp;
		public ItemPropertyDef Temp {
			get { 
				if(_temp == null)
				{
					// If the cache returns null, _temp stays null, and each later Temp read goes
					// back to the cache until a non-null definition comes back.
					_temp = ItemTypeDefCache.GetPropertyDef("PROD_TEST_DT", "TEMP");
				}
				return _temp;
			}
		}

		private ItemPropertyDef _updateSource;
		public ItemPropertyDef UpdateSource {
			get { 
				if(_updateSource == null)
				{
					_updateSource = ItemTypeDefCache.GetPropertyDef("PROD_TEST_DT", "UPDATE_SOURCE");
				}
				return _updateSource;
			}
		}

		private ItemPropertyDef _version;
		public ItemPropertyDef Version {
			get { 
				if(_version == null)
				{
					_version = ItemTypeDefCache.GetPropertyDef("PROD_TEST_DT", "VERSION");
				}
				return _version;
			}
		}

		private ItemPropertyDef _watDensity;
		public ItemPropertyDef WatDensity {
			get { 
				if(_watDensity == null)
				{
					_watDensity = ItemTypeDefCache.GetPropertyDef("PROD_TEST_DT", "WAT_DENSITY");
				}
				return _watDensity;
			}
		}

		private ItemPropertyDef _watMassRt;
		public ItemPropertyDef WatMassRt {
			get { 
				if(_watMassRt == null)
				{
					// To add a property, add a new backing field and a getter with its own literal
					// key. No other member in this class needs to change.
					_watMassRt = ItemTypeDefCache.GetPropertyDef("PROD_TEST_DT", "WAT_MASS_RT");
				}
				return _watMassRt;
			}
		}
		#endregion
	}
}
