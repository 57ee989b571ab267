/*
 * Provides per-instance lazy access to the "SYSTEM_UOM" item definition and its property
 * definitions. Each one is fetched once from ItemTypeDefCache by item-type key and property key,
 * then kept in a private field. The getters are independent: reading one neither triggers nor
 * depends on any other. A null result from the cache is not kept, so that getter retries on its
 * next read. All lookups are synchronous calls made on the reading thread.
 */
using System;

namespace Velroren.AvocetVM.ItemCore.DomainDefs
{
	public class SystemUomDef
	{
		#region - ItemDef -
		private ItemDef _def;
		public ItemDef Def { 
			get {
				if (_def == null)
				{
					_def = ItemTypeDefCache.GetItemDef("SYSTEM_UOM");
				}
				return _def;
			}
		}		
		#endregion

		#region - PropertyDefs -
		/// <summary>
		/// The fields start null and are set only by their own getter.
		/// </summary>
		private ItemPropertyDef _a;
		public ItemPropertyDef A {
			get { 
				if(_a == null)
				{
					// A, B, C and D each map to the property key with the same single letter. The
					// code gives them no further meaning.
					_a = ItemTypeDefCache.GetPropertyDef("SYSTEM_UOM", "A");
				}
				return _a;
			}
		}

		private ItemPropertyDef _b;
		public ItemPropertyDef B {
			get { 
				if(_b == null)
				{
					_b = ItemTypeDefCache.GetPropertyDef("SYSTEM_UOM", "B");
				}
				return _b;
			}
		}

		private ItemPropertyDef _baseUomId;
		public ItemPropertyDef BaseUomId {
			get { 
				if(_baseUomId == null)
				{
					// BaseUomId and UomId are separate definitions, keyed BASE_UOM_ID and UOM_ID.
					// Using one getter in place of the other compiles without complaint, since
					// both return ItemPropertyDef.
					_baseUomId = ItemTypeDefCache.GetPropertyDef("SYSTEM_UOM", "BASE_UOM_ID");
				}
				return _baseUomId;
			}
		}

		private ItemPropertyDef _c;
		public ItemPropertyDef C {
			get { 
				if(_c == null)
				{
					_c = ItemTypeDefCache.GetPropertyDef("SYSTEM_UOM", "C");
				}
				return _c;
			}
		}

		private ItemPropertyDef _catalogName;
		public ItemPropertyDef CatalogName {
			get { 
				if(_catalogName == null)
				{
					// Example: the first CatalogName read, with _catalogName null, calls
					// GetPropertyDef("SYSTEM_UOM", "CATALOG_NAME") and stores the definition.
					// Every later read on that instance returns it directly.
					_catalogName = ItemTypeDefCache.GetPropertyDef("SYSTEM_UOM", "CATALOG_NAME");
				}
				return _catalogName;
			}
		}

		private ItemPropertyDef _d;
		public ItemPropertyDef D {
			get { 
				if(_d == null)
				{
					_d = ItemTypeDefCache.GetPropertyDef("SYSTEM_UOM", "D");
				}
				return _d;
			}
		}

		private ItemPropertyDef _dbId;
		public ItemPropertyDef DbId {
			get { 
				if(_dbId == null)
				{
					_dbId = ItemTypeDefCache.GetPropertyDef("SYSTEM_UOM", "DB_ID");
				}
				return _dbId;
			}
		}

		private ItemPropertyDef _dimensionClass;
		public ItemPropertyDef DimensionClass {
			get { 
				if(_dimensionClass == null)
				{
					// DimensionClass reads the DIMENSION_CLASS key under the same item type. Each
					// getter passes the item-type literal on its own, so that literal must stay
					// identical across all of them.
					_dimensionClass = ItemTypeDefCache.GetPropertyDef("SYSTEM_UOM", "DIMENSION_CLASS");
				}
				return _dimensionClass;
			}
		}

		private ItemPropertyDef _endDatetime;
		public ItemPropertyDef EndDatetime {
			get { 
				if(_endDatetime == null)
				{
					_endDatetime = ItemTypeDefCache.GetPropertyDef("SYSTEM_UOM", "END_DATETIME");
				}
				return _endDatetime;
			}
		}

		private ItemPropertyDef _eventType;
		public ItemPropertyDef EventType {
			get { 
				if(_eventType == null)
				{
					_eventType = ItemTypeDefCache.GetPropertyDef("SYSTEM_UOM", "EVENT_TYPE");
				}
				return _eventType;
			}
		}

		private ItemPropertyDef _itemId;
		public ItemPropertyDef ItemId {
			get { 
				if(_itemId == null)
				{
					_itemId = ItemTypeDefCache.GetPropertyDef("SYSTEM_UOM", "ITEM_ID");
				}
				return _itemId;
			}
		}

		private ItemPropertyDef _lastUpdtDate;
		public ItemPropertyDef LastUpdtDate {
			get { 
				if(_lastUpdtDate == null)
				{
					_lastUpdtDate = ItemTypeDefCache.GetPropertyDef("SYSTEM_UOM", "LAST_UPDT_DATE");
				}
				return _lastUpdtDate;
			}
		}

		private ItemPropertyDef _lastUpdtUser;
		public ItemPropertyDef LastUpdtUser {
			get { 
				if(_lastUpdtUser == null)
				{
					_lastUpdtUser = ItemTypeDefCache.GetPropertyDef("SYSTEM_UOM", "LAST_UPDT_USER");
				}
				return _lastUpdtUser;
			}
		}

		private ItemPropertyDef _name;
		public ItemPropertyDef Name {
			get { 
				if(_name == null)
				{
					// Name returns the definition of the NAME property, not a name string.
					_name = ItemTypeDefCache.GetPropertyDef("SYSTEM_UOM", "NAME");
				}
				return _name;
			}
		}

		private ItemPropertyDef _period;
		public ItemPropertyDef Period {
			get { 
				if(_period == null)
				{
					_period = ItemTypeDefCache.GetPropertyDef("SYSTEM_UOM", "PERIOD");
				}
				return _period;
			}
		}

		private ItemPropertyDef _rowId;
		public ItemPropertyDef RowId {
			get { 
				if(_rowId == null)
				{
					_rowId = ItemTypeDefCache.GetPropertyDef("SYSTEM_UOM", "ROW_ID");
				}
				return _rowId;
			}
		}

		private ItemPropertyDef _rowStatus;
		public ItemPropertyDef RowStatus {
			get { 
				if(_rowStatus == null)
				{
					_rowStatus = ItemTypeDefCache.GetPropertyDef("SYSTEM_UOM", "ROW_STATUS");
				}
				return _rowStatus;
			}
		}

		private ItemPropertyDef _startDatetime;
		public ItemPropertyDef StartDatetime {
			get { 
				if(_startDatetime == null)
				{
					_startDatetime = ItemTypeDefCache.GetPropertyDef("SYSTEM_UOM", "START_DATETIME");
				}
				return _startDatetime;
			}
		}

		private ItemPropertyDef _uomId;
		public ItemPropertyDef UomId {
			get { 
				if(_uomId == null)
				{
					_uomId = ItemTypeDefCache.GetPropertyDef("SYSTEM_UOM", "UOM_ID");
				}
				return _uomId;
			}
		}

		private ItemPropertyDef _version;
		public ItemPropertyDef Version {
			get { 
				if(_version == null)
				{
					// The last getter repeats the same check, fetch and store steps. A new
					// property needs only another field and a getter with its literal keys.
					_version = ItemTypeDefCache.GetPropertyDef("SYSTEM_UOM", "VERSION");
				}
				return _version;
			}
		}
		#endregion
	}
}
