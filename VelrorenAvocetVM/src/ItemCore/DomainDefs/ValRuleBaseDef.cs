/*
 * Serves the VAL_RULE_BASE item definition and 17 of its property definitions. Each is loaded from
 * ItemTypeDefCache the first time its getter runs and then kept in the matching private field. The
 * getters share nothing but the fixed type key, so they can be read in any order.
 */
namespace Velroren.AvocetVM.ItemCore.DomainDefs
{
	using System;
	using System.CodeDom.Compiler;
	using Newtonsoft.Json;


	/// <summary>
	/// Each instance keeps its own backing fields. Two instances each make their own first call per
	/// property, so reusing one instance saves lookups.
	/// </summary>
	public class ValRuleBaseDef
	{
		private ItemDef _def;
		private ItemPropertyDef _createSource;
		private ItemPropertyDef _dbId;
		private ItemPropertyDef _endDatetime;
		private ItemPropertyDef _eventType;
		private ItemPropertyDef _itemId;
		private ItemPropertyDef _lastUpdtDate;
		private ItemPropertyDef _lastUpdtUser;
		private ItemPropertyDef _level;
		private ItemPropertyDef _period;
		private ItemPropertyDef _propertyName;
		private ItemPropertyDef _rowId;
		private ItemPropertyDef _rowStatus;
		private ItemPropertyDef _startDatetime;
		private ItemPropertyDef _typeName;
		private ItemPropertyDef _uniqueId;
		private ItemPropertyDef _updateSource;
		private ItemPropertyDef _version;

		public ItemDef Def
		{
			get 
			{  
				// Keyed by VAL_RULE_BASE alone, the same string every property getter passes
				// first. Renaming the type means editing all 18 occurrences.
				if (_def == null)
					_def = ItemTypeDefCache.GetItemDef("VAL_RULE_BASE");
				return _def; 
			} 
		}

		public ItemPropertyDef CreateSource
		{
			get 
			{  
				if (_createSource == null)
					_createSource = ItemTypeDefCache.GetPropertyDef("VAL_RULE_BASE", "CREATE_SOURCE");
				return _createSource; 
			} 
		}

		public ItemPropertyDef DbId
		{
			get 
			{  
				if (_dbId == null)
					_dbId = ItemTypeDefCache.GetPropertyDef("VAL_RULE_BASE", "DB_ID");
				return _dbId; 
			} 
		}

		public ItemPropertyDef EndDatetime
		{
			get 
			{  
				if (_endDatetime == null)
					_endDatetime = ItemTypeDefCache.GetPropertyDef("VAL_RULE_BASE", "END_DATETIME");
				return _endDatetime; 
			} 
		}

		public ItemPropertyDef EventType
		{
			get 
			{  
				if (_eventType == null)
					_eventType = ItemTypeDefCache.GetPropertyDef("VAL_RULE_BASE", "EVENT_TYPE");
				return _eventType; 
			} 
		}

		public ItemPropertyDef ItemId
		{
			get 
			{  
				if (_itemId == null)
					_itemId = ItemTypeDefCache.GetPropertyDef("VAL_RULE_BASE", "ITEM_ID");
				return _itemId; 
			} 
		}

		public ItemPropertyDef LastUpdtDate
		{
			get 
			{  
				if (_lastUpdtDate == null)
					_lastUpdtDate = ItemTypeDefCache.GetPropertyDef("VAL_RULE_BASE", "LAST_UPDT_DATE");
				return _lastUpdtDate; 
			} 
		}

		public ItemPropertyDef LastUpdtUser
		{
			get 
			{  
				if (_lastUpdtUser == null)
					_lastUpdtUser = ItemTypeDefCache.GetPropertyDef("VAL_RULE_BASE", "LAST_UPDT_USER");
				return _lastUpdtUser; 
			} 
		}

		public ItemPropertyDef Level
		{
			get 
			{  
				if (_level == null)
					_level = ItemTypeDefCache.GetPropertyDef("VAL_RULE_BASE", "LEVEL");
				return _level; 
			} 
		}

		public ItemPropertyDef Period
		{
			get 
			{  
				if (_period == null)
					_period = ItemTypeDefCache.GetPropertyDef("VAL_RULE_BASE", "PERIOD");
				return _period; 
			} 
		}

		/// <summary>
		/// PropertyName and TypeName return definitions only. This class never calls the cache with
		/// any value those properties hold.
		/// </summary>
		public ItemPropertyDef PropertyName
		{
			get 
			{  
				if (_propertyName == null)
					_propertyName = ItemTypeDefCache.GetPropertyDef("VAL_RULE_BASE", "PROPERTY_NAME");
				return _propertyName; 
			} 
		}

		public ItemPropertyDef RowId
		{
			get 
			{  
				if (_rowId == null)
					_rowId = ItemTypeDefCache.GetPropertyDef("VAL_RULE_BASE", "ROW_ID");
				return _rowId; 
			} 
		}

		public ItemPropertyDef RowStatus
		{
			get 
			{  
				if (_rowStatus == null)
					_rowStatus = ItemTypeDefCache.GetPropertyDef("VAL_RULE_BASE", "ROW_STATUS");
				return _rowStatus; 
			} 
		}

		public ItemPropertyDef StartDatetime
		{
			get 
			{  
				if (_startDatetime == null)
					_startDatetime = ItemTypeDefCache.GetPropertyDef("VAL_RULE_BASE", "START_DATETIME");
				return _startDatetime; 
			} 
		}

		public ItemPropertyDef TypeName
		{
			get 
			{  
				if (_typeName == null)
					_typeName = ItemTypeDefCache.GetPropertyDef("VAL_RULE_BASE", "TYPE_NAME");
				return _typeName; 
			} 
		}

		/// <summary>
		/// UNIQUE_ID is its own code with its own field, separate from ROW_ID and ITEM_ID. Nothing
		/// here ties the three together.
		/// </summary>
		public ItemPropertyDef UniqueId
		{
			get 
			{  
				if (_uniqueId == null)
					_uniqueId = ItemTypeDefCache.GetPropertyDef("VAL_RULE_BASE", "UNIQUE_ID");
				return _uniqueId; 
			} 
		}

		public ItemPropertyDef UpdateSource
		{
			get 
			{  
				if (_updateSource == null)
					_updateSource = ItemTypeDefCache.GetPropertyDef("VAL_RULE_BASE", "UPDATE_SOURCE");
				return _updateSource; 
			} 
		}

		/// <summary>
		/// As in every getter here, a null from the cache is not kept, so Version asks again on
		/// each read until a non-null definition comes back.
		/// </summary>
		public ItemPropertyDef Version
		{
			get 
			{  
				if (_version == null)
					_version = ItemTypeDefCache.GetPropertyDef("VAL_RULE_BASE", "VERSION");
				return _version; 
			} 
		}
	}
}
