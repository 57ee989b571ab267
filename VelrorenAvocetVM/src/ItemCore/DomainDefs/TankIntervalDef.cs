
/*
 * Exposes the "TANK_INTERVAL" item type and its property definitions as lazily cached getters over
 * private fields that start null. On first read, each getter calls ItemTypeDefCache.GetItemDef or
 * GetPropertyDef with the literal type key, stores the result and returns the stored object
 * afterwards. A null result is not cached, so the next read looks it up again. The class offers
 * synchronous access only, and its fields are separate from TankDef's even where the property
 * names match.
 */
namespace Velroren.AvocetVM.ItemCore.DomainDefs
{
	public class TankIntervalDef
	{
		// Private item definition definition
		private ItemDef _def;

		// Private item property definition definitions
		private ItemPropertyDef _createSource;
		private ItemPropertyDef _dbId;
		private ItemPropertyDef _endDatetime;
		private ItemPropertyDef _eventGroupId;
		private ItemPropertyDef _eventType;
		private ItemPropertyDef _intervalId;
		private ItemPropertyDef _itemId;
		private ItemPropertyDef _lastUpdtDate;
		private ItemPropertyDef _lastUpdtUser;
		/// <summary>
		/// The five level fields are separate lookups with separate keys, so reading Level does not
		/// load LevelFrac, LevelFracDiv, LevelFt or LevelIn.
		/// </summary>
		private ItemPropertyDef _level;
		private ItemPropertyDef _levelFrac;
		private ItemPropertyDef _levelFracDiv;
		private ItemPropertyDef _levelFt;
		private ItemPropertyDef _levelIn;
		private ItemPropertyDef _period;
		private ItemPropertyDef _rowId;
		private ItemPropertyDef _rowStatus;
		private ItemPropertyDef _startDatetime;
		private ItemPropertyDef _updateSource;
		private ItemPropertyDef _version;

		/// <summary>
		/// Asks for "TANK_INTERVAL", so this returns a different item definition from TankDef.Def,
		/// which asks for "TANK".
		/// </summary>
		public ItemDef Def
		{
			get
			{
				return _def = _def == null ?
					ItemTypeDefCache.GetItemDef("TANK_INTERVAL") : _def;
			}
		}

		public ItemPropertyDef CreateSource
		{
			get
			{
				return _createSource = _createSource == null ?
					ItemTypeDefCache.GetPropertyDef("TANK_INTERVAL", "CREATE_SOURCE") : _createSource;
			}
		}

		public ItemPropertyDef DbId
		{
			get
			{
				return _dbId = _dbId == null ?
					ItemTypeDefCache.GetPropertyDef("TANK_INTERVAL", "DB_ID") : _dbId;
			}
		}

		public ItemPropertyDef EndDatetime
		{
			get
			{
				return _endDatetime = _endDatetime == null ?
					ItemTypeDefCache.GetPropertyDef("TANK_INTERVAL", "END_DATETIME") : _endDatetime;
			}
		}

		public ItemPropertyDef EventGroupId
		{
			get
			{
				return _eventGroupId = _eventGroupId == null ?
					ItemTypeDefCache.GetPropertyDef("TANK_INTERVAL", "EVENT_GROUP_ID") : _eventGroupId;
			}
		}

		public ItemPropertyDef EventType
		{
			get
			{
				return _eventType = _eventType == null ?
					ItemTypeDefCache.GetPropertyDef("TANK_INTERVAL", "EVENT_TYPE") : _eventType;
			}
		}

		public ItemPropertyDef IntervalId
		{
			get
			{
				return _intervalId = _intervalId == null ?
					ItemTypeDefCache.GetPropertyDef("TANK_INTERVAL", "INTERVAL_ID") : _intervalId;
			}
		}

		public ItemPropertyDef ItemId
		{
			get
			{
				return _itemId = _itemId == null ?
					ItemTypeDefCache.GetPropertyDef("TANK_INTERVAL", "ITEM_ID") : _itemId;
			}
		}

		public ItemPropertyDef LastUpdtDate
		{
			get
			{
				return _lastUpdtDate = _lastUpdtDate == null ?
					ItemTypeDefCache.GetPropertyDef("TANK_INTERVAL", "LAST_UPDT_DATE") : _lastUpdtDate;
			}
		}

		public ItemPropertyDef LastUpdtUser
		{
			get
			{
				return _lastUpdtUser = _lastUpdtUser == null ?
					ItemTypeDefCache.GetPropertyDef("TANK_INTERVAL", "LAST_UPDT_USER") : _lastUpdtUser;
			}
		}


		public ItemPropertyDef Level
		{
			get
			{
				return _level = _level == null ?
					ItemTypeDefCache.GetPropertyDef("TANK_INTERVAL", "LEVEL") : _level;
			}
		}

		public ItemPropertyDef LevelFrac
		{
			get
			{
				return _levelFrac = _levelFrac == null ?
					ItemTypeDefCache.GetPropertyDef("TANK_INTERVAL", "LEVEL_FRAC") : _levelFrac;
			}
		}

		/// <summary>
		/// The key is the shortened "LVL_FRAC_DIV", not spelled like the property name.
		/// </summary>
		public ItemPropertyDef LevelFracDiv
		{
			get
			{
				return _levelFracDiv = _levelFracDiv == null ?
					ItemTypeDefCache.GetPropertyDef("TANK_INTERVAL", "LVL_FRAC_DIV") : _levelFracDiv;
			}
		}

		public ItemPropertyDef LevelFt
		{
			get
			{
				return _levelFt = _levelFt == null ?
					ItemTypeDefCache.GetPropertyDef("TANK_INTERVAL", "LEVEL_FT") : _levelFt;
			}
		}

		public ItemPropertyDef LevelIn
		{
			get
			{
				return _levelIn = _levelIn == null ?
					ItemTypeDefCache.GetPropertyDef("TANK_INTERVAL", "LEVEL_IN") : _levelIn;
			}
		}


		public ItemPropertyDef Period
		{
			get
			{
				return _period = _period == null ?
					ItemTypeDefCache.GetPropertyDef("TANK_INTERVAL", "PERIOD") : _period;
			}
		}

		public ItemPropertyDef RowId
		{
			get
			{
				return _rowId = _rowId == null ?
					ItemTypeDefCache.GetPropertyDef("TANK_INTERVAL", "ROW_ID") : _rowId;
			}
		}

		public ItemPropertyDef RowStatus
		{
			get
			{
				return _rowStatus = _rowStatus == null ?
					ItemTypeDefCache.GetPropertyDef("TANK_INTERVAL", "ROW_STATUS") : _rowStatus;
			}
		}

		public ItemPropertyDef StartDatetime
		{
			get
			{
				return _startDatetime = _startDatetime == null ?
					ItemTypeDefCache.GetPropertyDef("TANK_INTERVAL", "START_DATETIME") : _startDatetime;
			}
		}

		public ItemPropertyDef UpdateSource
		{
			get
			{
				return _updateSource = _updateSource == null ?
					ItemTypeDefCache.GetPropertyDef("TANK_INTERVAL", "UPDATE_SOURCE") : _updateSource;
			}
		}

		/// <summary>
		/// Getters can be read in any order, because none depends on another having been read
		/// first. Like the others, a null result from the "VERSION" lookup leaves _version null and
		/// is fetched again on the next read.
		/// </summary>
		public ItemPropertyDef Version
		{
			get
			{
				return _version = _version == null ?
					ItemTypeDefCache.GetPropertyDef("TANK_INTERVAL", "VERSION") : _version;
			}
		}
	}
}
