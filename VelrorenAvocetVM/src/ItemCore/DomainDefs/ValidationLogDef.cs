/*
 * Supplies the VALIDATION_LOG item definition and 24 property definitions. Each is fetched from
 * ItemTypeDefCache on its first read, using the type key and a fixed property code, and the stored
 * field is returned on every later read. It follows the same pattern as ValRuleBaseDef but with
 * its own key. So a code the two share, such as ROW_ID, is still a separate lookup and a separate
 * cached field here. Reads can come in any order, and no getter depends on another.
 */
namespace Velroren.AvocetVM.ItemCore.DomainDefs
{
	using System;
	using System.CodeDom.Compiler;
	using Newtonsoft.Json;


	/// <summary>
	/// Holds definitions, not log entries. No member here reads or writes any row's values.
	/// </summary>
	public class ValidationLogDef
	{
		private ItemDef _def;
		private ItemPropertyDef _createSource;
		private ItemPropertyDef _dbId;
		private ItemPropertyDef _endDatetime;
		private ItemPropertyDef _eventGroupId;
		private ItemPropertyDef _eventType;
		private ItemPropertyDef _itemId;
		private ItemPropertyDef _lastUpdtDate;
		private ItemPropertyDef _lastUpdtUser;
		private ItemPropertyDef _message;
		private ItemPropertyDef _period;
		private ItemPropertyDef _processId;
		private ItemPropertyDef _propertyName;
		private ItemPropertyDef _refRowId;
		private ItemPropertyDef _rowId;
		private ItemPropertyDef _rowStatus;
		private ItemPropertyDef _startDatetime;
		private ItemPropertyDef _status;
		private ItemPropertyDef _typeName;
		private ItemPropertyDef _updateSource;
		private ItemPropertyDef _validDatetime;
		private ItemPropertyDef _validRuleId;
		private ItemPropertyDef _validRowId;
		private ItemPropertyDef _validator;
		private ItemPropertyDef _version;

		public ItemDef Def
		{
			get 
			{  
				if (_def == null)
					_def = ItemTypeDefCache.GetItemDef("VALIDATION_LOG");
				return _def; 
			} 
		}

		/// <summary>
		/// CREATE_SOURCE, like every code in this class, is paired with the type key at each call
		/// rather than held in a shared constant. A typo in either string goes to the cache as
		/// written.
		/// </summary>
		public ItemPropertyDef CreateSource
		{
			get 
			{  
				if (_createSource == null)
					_createSource = ItemTypeDefCache.GetPropertyDef("VALIDATION_LOG", "CREATE_SOURCE");
				return _createSource; 
			} 
		}

		public ItemPropertyDef DbId
		{
			get 
			{  
				if (_dbId == null)
					_dbId = ItemTypeDefCache.GetPropertyDef("VALIDATION_LOG", "DB_ID");
				return _dbId; 
			} 
		}

		public ItemPropertyDef EndDatetime
		{
			get 
			{  
				if (_endDatetime == null)
					_endDatetime = ItemTypeDefCache.GetPropertyDef("VALIDATION_LOG", "END_DATETIME");
				return _endDatetime; 
			} 
		}

		public ItemPropertyDef EventGroupId
		{
			get 
			{  
				if (_eventGroupId == null)
					_eventGroupId = ItemTypeDefCache.GetPropertyDef("VALIDATION_LOG", "EVENT_GROUP_ID");
				return _eventGroupId; 
			} 
		}

		public ItemPropertyDef EventType
		{
			get 
			{  
				if (_eventType == null)
					_eventType = ItemTypeDefCache.GetPropertyDef("VALIDATION_LOG", "EVENT_TYPE");
				return _eventType; 
			} 
		}

		public ItemPropertyDef ItemId
		{
			get 
			{  
				if (_itemId == null)
					_itemId = ItemTypeDefCache.GetPropertyDef("VALIDATION_LOG", "ITEM_ID");
				return _itemId; 
			} 
		}

		public ItemPropertyDef LastUpdtDate
		{
			get 
			{  
				if (_lastUpdtDate == null)
					_lastUpdtDate = ItemTypeDefCache.GetPropertyDef("VALIDATION_LOG", "LAST_UPDT_DATE");
				return _lastUpdtDate; 
			} 
		}

		public ItemPropertyDef LastUpdtUser
		{
			get 
			{  
				if (_lastUpdtUser == null)
					_lastUpdtUser = ItemTypeDefCache.GetPropertyDef("VALIDATION_LOG", "LAST_UPDT_USER");
				return _lastUpdtUser; 
			} 
		}

		public ItemPropertyDef Message
		{
			get 
			{  
				if (_message == null)
					_message = ItemTypeDefCache.GetPropertyDef("VALIDATION_LOG", "MESSAGE");
				return _message; 
			} 
		}

		public ItemPropertyDef Period
		{
			get 
			{  
				if (_period == null)
					_period = ItemTypeDefCache.GetPropertyDef("VALIDATION_LOG", "PERIOD");
				return _period; 
			} 
		}

		public ItemPropertyDef ProcessId
		{
			get 
			{  
				if (_processId == null)
					_processId = ItemTypeDefCache.GetPropertyDef("VALIDATION_LOG", "PROCESS_ID");
				return _processId; 
			} 
		}

		public ItemPropertyDef PropertyName
		{
			get 
			{  
				if (_propertyName == null)
					_propertyName = ItemTypeDefCache.GetPropertyDef("VALIDATION_LOG", "PROPERTY_NAME");
				return _propertyName; 
			} 
		}

		/// <summary>
		/// RefRowId, RowId and ValidRowId are three distinct codes with three distinct fields.
		/// Nothing in this class maps one to another, so choose the getter by the exact code
		/// needed.
		/// </summary>
		public ItemPropertyDef RefRowId
		{
			get 
			{  
				if (_refRowId == null)
					_refRowId = ItemTypeDefCache.GetPropertyDef("VALIDATION_LOG", "REF_ROW_ID");
				return _refRowId; 
			} 
		}

		public ItemPropertyDef RowId
		{
			get 
			{  
				if (_rowId == null)
					_rowId = ItemTypeDefCache.GetPropertyDef("VALIDATION_LOG", "ROW_ID");
				return _rowId; 
			} 
		}

		public ItemPropertyDef RowStatus
		{
			get 
			{  
				if (_rowStatus == null)
					_rowStatus = ItemTypeDefCache.GetPropertyDef("VALIDATION_LOG", "ROW_STATUS");
				return _rowStatus; 
			} 
		}

		public ItemPropertyDef StartDatetime
		{
			get 
			{  
				if (_startDatetime == null)
					_startDatetime = ItemTypeDefCache.GetPropertyDef("VALIDATION_LOG", "START_DATETIME");
				return _startDatetime; 
			} 
		}

		public ItemPropertyDef Status
		{
			get 
			{  
				if (_status == null)
					_status = ItemTypeDefCache.GetPropertyDef("VALIDATION_LOG", "STATUS");
				return _status; 
			} 
		}

		public ItemPropertyDef TypeName
		{
			get 
			{  
				if (_typeName == null)
					_typeName = ItemTypeDefCache.GetPropertyDef("VALIDATION_LOG", "TYPE_NAME");
				return _typeName; 
			} 
		}

		public ItemPropertyDef UpdateSource
		{
			get 
			{  
				if (_updateSource == null)
					_updateSource = ItemTypeDefCache.GetPropertyDef("VALIDATION_LOG", "UPDATE_SOURCE");
				return _updateSource; 
			} 
		}

		/// <summary>
		/// Separate from StartDatetime and EndDatetime; each of the three has its own cached field
		/// and its own cache call.
		/// </summary>
		public ItemPropertyDef ValidDatetime
		{
			get 
			{  
				if (_validDatetime == null)
					_validDatetime = ItemTypeDefCache.GetPropertyDef("VALIDATION_LOG", "VALID_DATETIME");
				return _validDatetime; 
			} 
		}

		public ItemPropertyDef ValidRuleId
		{
			get 
			{  
				if (_validRuleId == null)
					_validRuleId = ItemTypeDefCache.GetPropertyDef("VALIDATION_LOG", "VALID_RULE_ID");
				return _validRuleId; 
			} 
		}

		public ItemPropertyDef ValidRowId
		{
			get 
			{  
				if (_validRowId == null)
					_validRowId = ItemTypeDefCache.GetPropertyDef("VALIDATION_LOG", "VALID_ROW_ID");
				return _validRowId; 
			} 
		}

		/// <summary>
		/// There is no try/catch, so whatever the cache returns or throws for the code VALIDATOR
		/// reaches the caller unchanged.
		/// </summary>
		public ItemPropertyDef Validator
		{
			get 
			{  
				if (_validator == null)
					_validator = ItemTypeDefCache.GetPropertyDef("VALIDATION_LOG", "VALIDATOR");
				return _validator; 
			} 
		}

		/// <summary>
		/// A new instance that reads Def and all 24 property getters makes 25 cache calls. Reading
		/// them again makes none, as long as each first call returned non-null.
		/// </summary>
		public ItemPropertyDef Version
		{
			get 
			{  
				if (_version == null)
					_version = ItemTypeDefCache.GetPropertyDef("VALIDATION_LOG", "VERSION");
				return _version; 
			} 
		}
	}
}
