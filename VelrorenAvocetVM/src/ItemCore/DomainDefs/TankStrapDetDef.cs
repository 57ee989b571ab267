/*
 * Gives lazily loaded access to the item definition and twenty-two property definitions for the
 * "TANK_STRAP_DET" item type. It uses the same pattern as the "TANK_STRAP" class, but with its own
 * type name and a larger property set. Each getter checks its private field for null, asks
 * ItemTypeDefCache once using the type name and its property name, stores the result on this
 * instance and returns it. Getters share no state beyond their own field, so they can be read in
 * any order. Nothing is loaded at construction; the first read of each member does the work.
 */
using System;


namespace Velroren.AvocetVM.ItemCore.DomainDefs
{
	public class TankStrapDetDef
	{
		/// <summary>
		/// Stays null until Def is read. A null from GetItemDef leaves it null, so the lookup is
		/// retried on the next read instead of being remembered as missing.
		/// </summary>
		private ItemDef _def;
		/// <summary>
		/// There is one backing field per property, and all start null. Because they are instance
		/// fields, each TankStrapDetDef object makes its own first-read lookups.
		/// </summary>
		private ItemPropertyDef _createSource;
		private ItemPropertyDef _dbId;
		private ItemPropertyDef _endDatetime;
		private ItemPropertyDef _endFrac;
		private ItemPropertyDef _endFt;
		private ItemPropertyDef _endHt;
		private ItemPropertyDef _endIn;
		private ItemPropertyDef _eventType;
		private ItemPropertyDef _incVol;
		private ItemPropertyDef _itemId;
		private ItemPropertyDef _lastUpdtDate;
		private ItemPropertyDef _lastUpdtUser;
		private ItemPropertyDef _period;
		private ItemPropertyDef _rowId;
		private ItemPropertyDef _rowStatus;
		private ItemPropertyDef _stHt;
		private ItemPropertyDef _stVolume;
		private ItemPropertyDef _startDatetime;
		private ItemPropertyDef _uniqueId;
		private ItemPropertyDef _updateSource;
		private ItemPropertyDef _version;
		private ItemPropertyDef _volume;

		/// <summary>
		/// Passes only the type name, unlike the property getters, which pass the type name plus a
		/// property name.
		/// </summary>
		public ItemDef Def
		{
			get
			{
				if (_def == null)
				{
					_def = ItemTypeDefCache.GetItemDef("TANK_STRAP_DET");
				}
				return _def;
			}
		}

		/// <summary>
		/// The type literal here and in every getter below must equal the one in Def, since each
		/// lookup is keyed by it independently.
		/// </summary>
		public ItemPropertyDef CreateSource
		{
			get
			{
				if (_createSource == null)
				{
					_createSource = ItemTypeDefCache.GetPropertyDef("TANK_STRAP_DET", "CREATE_SOURCE");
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
					_dbId = ItemTypeDefCache.GetPropertyDef("TANK_STRAP_DET", "DB_ID");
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
					_endDatetime = ItemTypeDefCache.GetPropertyDef("TANK_STRAP_DET", "END_DATETIME");
				}
				return _endDatetime;
			}
		}
		public ItemPropertyDef EndFrac
		{
			get
			{
				if (_endFrac == null)
				{
					// EndFrac, EndFt, EndHt and EndIn are four separate cached lookups, and
					// reading one does not fetch the others.
					_endFrac = ItemTypeDefCache.GetPropertyDef("TANK_STRAP_DET", "END_FRAC");
				}
				return _endFrac;
			}
		}
		public ItemPropertyDef EndFt
		{
			get
			{
				if (_endFt == null)
				{
					_endFt = ItemTypeDefCache.GetPropertyDef("TANK_STRAP_DET", "END_FT");
				}
				return _endFt;
			}
		}
		public ItemPropertyDef EndHt
		{
			get
			{
				if (_endHt == null)
				{
					_endHt = ItemTypeDefCache.GetPropertyDef("TANK_STRAP_DET", "END_HT");
				}
				return _endHt;
			}
		}
		public ItemPropertyDef EndIn
		{
			get
			{
				if (_endIn == null)
				{
					_endIn = ItemTypeDefCache.GetPropertyDef("TANK_STRAP_DET", "END_IN");
				}
				return _endIn;
			}
		}
		public ItemPropertyDef EventType
		{
			get
			{
				if (_eventType == null)
				{
					_eventType = ItemTypeDefCache.GetPropertyDef("TANK_STRAP_DET", "EVENT_TYPE");
				}
				return _eventType;
			}
		}
		public ItemPropertyDef IncVol
		{
			get
			{
				if (_incVol == null)
				{
					// The property name string is the only thing that sets this getter apart from
					// the rest. A copied getter whose string is left unchanged would return
					// another property's definition under this name.
					_incVol = ItemTypeDefCache.GetPropertyDef("TANK_STRAP_DET", "INC_VOL");
				}
				return _incVol;
			}
		}
		public ItemPropertyDef ItemId
		{
			get
			{
				if (_itemId == null)
				{
					_itemId = ItemTypeDefCache.GetPropertyDef("TANK_STRAP_DET", "ITEM_ID");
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
					_lastUpdtDate = ItemTypeDefCache.GetPropertyDef("TANK_STRAP_DET", "LAST_UPDT_DATE");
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
					_lastUpdtUser = ItemTypeDefCache.GetPropertyDef("TANK_STRAP_DET", "LAST_UPDT_USER");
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
					_period = ItemTypeDefCache.GetPropertyDef("TANK_STRAP_DET", "PERIOD");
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
					_rowId = ItemTypeDefCache.GetPropertyDef("TANK_STRAP_DET", "ROW_ID");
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
					_rowStatus = ItemTypeDefCache.GetPropertyDef("TANK_STRAP_DET", "ROW_STATUS");
				}
				return _rowStatus;
			}
		}
		public ItemPropertyDef StHt
		{
			get
			{
				if (_stHt == null)
				{
					// StHt and StVolume are looked up by "ST_HT" and "ST_VOLUME" exactly as
					// written, so the cache must hold the names with these spellings.
					_stHt = ItemTypeDefCache.GetPropertyDef("TANK_STRAP_DET", "ST_HT");
				}
				return _stHt;
			}
		}
		public ItemPropertyDef StVolume
		{
			get
			{
				if (_stVolume == null)
				{
					_stVolume = ItemTypeDefCache.GetPropertyDef("TANK_STRAP_DET", "ST_VOLUME");
				}
				return _stVolume;
			}
		}
		public ItemPropertyDef StartDatetime
		{
			get
			{
				if (_startDatetime == null)
				{
					_startDatetime = ItemTypeDefCache.GetPropertyDef("TANK_STRAP_DET", "START_DATETIME");
				}
				return _startDatetime;
			}
		}
		public ItemPropertyDef UniqueId
		{
			get
			{
				if (_uniqueId == null)
				{
					_uniqueId = ItemTypeDefCache.GetPropertyDef("TANK_STRAP_DET", "UNIQUE_ID");
				}
				return _uniqueId;
			}
		}
		public ItemPropertyDef UpdateSource
		{
			get
			{
				if (_updateSource == null)
				{
					_updateSource = ItemTypeDefCache.GetPropertyDef("TANK_STRAP_DET", "UPDATE_SOURCE");
				}
				return _updateSource;
			}
		}
		public ItemPropertyDef Version
		{
			get
			{
				if (_version == null)
				{
					_version = ItemTypeDefCache.GetPropertyDef("TANK_STRAP_DET", "VERSION");
				}
				return _version;
			}
		}
		public ItemPropertyDef Volume
		{
			get
			{
				if (_volume == null)
				{
					// Adding a property means adding a field, a getter and its name string here.
					// Nothing else in the class lists the members.
					_volume = ItemTypeDefCache.GetPropertyDef("TANK_STRAP_DET", "VOLUME");
				}
				return _volume;
			}
		}
	}
}
