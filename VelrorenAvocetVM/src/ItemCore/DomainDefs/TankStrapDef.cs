/*
 * Gives lazily loaded access to the item definition and fifteen property definitions for the
 * "TANK_STRAP" item type. Each one is fetched from ItemTypeDefCache on first read and then kept in
 * a private field of this instance. Every getter follows the same steps: it checks its backing
 * field for null, makes a single lookup keyed by the type name and one property name, stores the
 * result and returns it. No getter depends on another, so callers may read them in any order, and
 * reading a property does not load the item definition.
 */
using System;


namespace Velroren.AvocetVM.ItemCore.DomainDefs
{
	public class TankStrapDef
	{
		/// <summary>
		/// Null until Def is first read. A null here is how the getter tells that no lookup has
		/// happened yet.
		/// </summary>
		private ItemDef _def;
		/// <summary>
		/// Each property-definition field starts null and is filled only by its own getter. The
		/// cache is per instance, so two TankStrapDef objects each make their own lookups.
		/// </summary>
		private ItemPropertyDef _belowPlateVol;
		private ItemPropertyDef _createSource;
		private ItemPropertyDef _dbId;
		private ItemPropertyDef _endDatetime;
		private ItemPropertyDef _eventType;
		private ItemPropertyDef _fraction;
		private ItemPropertyDef _itemId;
		private ItemPropertyDef _lastUpdtDate;
		private ItemPropertyDef _lastUpdtUser;
		private ItemPropertyDef _period;
		private ItemPropertyDef _rowId;
		private ItemPropertyDef _rowStatus;
		private ItemPropertyDef _startDatetime;
		private ItemPropertyDef _updateSource;
		private ItemPropertyDef _version;

		/// <summary>
		/// If GetItemDef returns null, the field stays null and the lookup repeats on every read,
		/// so a missing definition is never cached.
		/// </summary>
		public ItemDef Def
		{
			get
			{
				if (_def == null)
				{
					_def = ItemTypeDefCache.GetItemDef("TANK_STRAP");
				}
				return _def;
			}
		}

		/// <summary>
		/// The type name string is repeated in every getter rather than shared, so renaming the
		/// item type means changing each literal alike.
		/// </summary>
		public ItemPropertyDef BelowPlateVol
		{
			get
			{
				if (_belowPlateVol == null)
				{
					// The second argument must match a property name the cache holds for this
					// type. Whatever GetPropertyDef returns for the name is stored and passed back
					// without any check.
					_belowPlateVol = ItemTypeDefCache.GetPropertyDef("TANK_STRAP", "BELOW_PLATE_VOL");
				}
				return _belowPlateVol;
			}
		}
		public ItemPropertyDef CreateSource
		{
			get
			{
				if (_createSource == null)
				{
					_createSource = ItemTypeDefCache.GetPropertyDef("TANK_STRAP", "CREATE_SOURCE");
				}
				return _createSource;
			}
		}
		public ItemPropertyDef DbId
		{
			get
			{
				if (_dbId == null)
				{
					_dbId = ItemTypeDefCache.GetPropertyDef("TANK_STRAP", "DB_ID");
				}
				return _dbId;
			}
		}
		public ItemPropertyDef EndDatetime
		{
			get
			{
				if (_endDatetime == null)
				{
					_endDatetime = ItemTypeDefCache.GetPropertyDef("TANK_STRAP", "END_DATETIME");
				}
				return _endDatetime;
			}
		}
		public ItemPropertyDef EventType
		{
			get
			{
				if (_eventType == null)
				{
					_eventType = ItemTypeDefCache.GetPropertyDef("TANK_STRAP", "EVENT_TYPE");
				}
				return _eventType;
			}
		}
		public ItemPropertyDef Fraction
		{
			get
			{
				if (_fraction == null)
				{
					_fraction = ItemTypeDefCache.GetPropertyDef("TANK_STRAP", "FRACTION");
				}
				return _fraction;
			}
		}
		public ItemPropertyDef ItemId
		{
			get
			{
				if (_itemId == null)
				{
					_itemId = ItemTypeDefCache.GetPropertyDef("TANK_STRAP", "ITEM_ID");
				}
				return _itemId;
			}
		}
		public ItemPropertyDef LastUpdtDate
		{
			get
			{
				if (_lastUpdtDate == null)
				{
					_lastUpdtDate = ItemTypeDefCache.GetPropertyDef("TANK_STRAP", "LAST_UPDT_DATE");
				}
				return _lastUpdtDate;
			}
		}
		public ItemPropertyDef LastUpdtUser
		{
			get
			{
				if (_lastUpdtUser == null)
				{
					_lastUpdtUser = ItemTypeDefCache.GetPropertyDef("TANK_STRAP", "LAST_UPDT_USER");
				}
				return _lastUpdtUser;
			}
		}
		public ItemPropertyDef Period
		{
			get
			{
				if (_period == null)
				{
					_period = ItemTypeDefCache.GetPropertyDef("TANK_STRAP", "PERIOD");
				}
				return _period;
			}
		}
		public ItemPropertyDef RowId
		{
			get
			{
				if (_rowId == null)
				{
					_rowId = ItemTypeDefCache.GetPropertyDef("TANK_STRAP", "ROW_ID");
				}
				return _rowId;
			}
		}
		public ItemPropertyDef RowStatus
		{
			get
			{
				if (_rowStatus == null)
				{
					_rowStatus = ItemTypeDefCache.GetPropertyDef("TANK_STRAP", "ROW_STATUS");
				}
				return _rowStatus;
			}
		}
		public ItemPropertyDef StartDatetime
		{
			get
			{
				if (_startDatetime == null)
				{
					_startDatetime = ItemTypeDefCache.GetPropertyDef("TANK_STRAP", "START_DATETIME");
				}
				return _startDatetime;
			}
		}
		public ItemPropertyDef UpdateSource
		{
			get
			{
				if (_updateSource == null)
				{
					_updateSource = ItemTypeDefCache.GetPropertyDef("TANK_STRAP", "UPDATE_SOURCE");
				}
				return _updateSource;
			}
		}
		/// <summary>
		/// Adding a property means adding a field, a getter and its name string. Nothing else in
		/// the class lists the members, so there is nothing further to update.
		/// </summary>
		public ItemPropertyDef Version
		{
			get
			{
				if (_version == null)
				{
					_version = ItemTypeDefCache.GetPropertyDef("TANK_STRAP", "VERSION");
				}
				return _version;
			}
		}
	}
}
