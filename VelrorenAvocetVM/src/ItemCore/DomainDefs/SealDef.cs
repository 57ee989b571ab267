/*
 * Exposes the "SEAL" item definition and its property definitions from ItemTypeDefCache. Most of
 * them come both as a lazily cached synchronous property and as an async method. The synchronous
 * getters and DefAsync store the fetched definition in the instance's backing field, so later
 * reads return it without another lookup. The property async methods go through GetValueAsync,
 * which receives the field's current value but cannot write back to it. They reuse a definition
 * only after the matching synchronous getter has filled the field.
 */
using System;
using System.Threading.Tasks;

namespace Velroren.AvocetVM.ItemCore.DomainDefs
{
	public class SealDef
	{
		#region - ItemDef -
		/// <summary>
		/// Shared by Def and DefAsync: whichever runs first fills it, and the other then returns
		/// that same object.
		/// </summary>
		private ItemDef _def;
		public ItemDef Def { 
			get {
				if (_def == null)
				{
					_def = ItemTypeDefCache.GetItemDef("SEAL");
				}
				return _def;
			}
		}
		public async Task<ItemDef> DefAsync()
		{
			if (_def == null)
			{
				// Unlike GetValueAsync, this await has no ConfigureAwait(false), so its
				// continuation resumes on the captured synchronization context if one exists. The
				// result is written into _def for later calls.
				_def = await ItemTypeDefCache.GetItemDefAsync("SEAL");
			}
			return _def;
		}	
		#endregion

		#region - PropertyDefs -
		private ItemPropertyDef _comments;
		public ItemPropertyDef Comments {
			get { 
				if(_comments == null)
				{
					_comments = ItemTypeDefCache.GetPropertyDef("SEAL", "COMMENTS");
				}
				return _comments;
			}
		}
		public async Task<ItemPropertyDef> CommentsAsync()
		{
			// Passes the current _comments value. If that value is null, the fetched definition is
			// returned to the caller but _comments stays null, so a second CommentsAsync call
			// looks it up again.
			return await GetValueAsync(_comments, "SEAL", "COMMENTS");
		}

		private ItemPropertyDef _dbId;
		public ItemPropertyDef DbId {
			get { 
				if(_dbId == null)
				{
					_dbId = ItemTypeDefCache.GetPropertyDef("SEAL", "DB_ID");
				}
				return _dbId;
			}
		}
		public async Task<ItemPropertyDef> DbIdAsync()
		{
			// Example: with _dbId null, two DbIdAsync calls make two GetPropertyDefAsync("SEAL",
			// "DB_ID") calls. If DbId is read first, both calls return the stored definition
			// instead.
			return await GetValueAsync(_dbId, "SEAL", "DB_ID");
		}

		private ItemPropertyDef _endDatetime;
		public ItemPropertyDef EndDatetime {
			get { 
				if(_endDatetime == null)
				{
					_endDatetime = ItemTypeDefCache.GetPropertyDef("SEAL", "END_DATETIME");
				}
				return _endDatetime;
			}
		}
		public async Task<ItemPropertyDef> EndDatetimeAsync()
		{
			return await GetValueAsync(_endDatetime, "SEAL", "END_DATETIME");
		}

		private ItemPropertyDef _eventType;
		public ItemPropertyDef EventType {
			get { 
				if(_eventType == null)
				{
					_eventType = ItemTypeDefCache.GetPropertyDef("SEAL", "EVENT_TYPE");
				}
				return _eventType;
			}
		}
		public async Task<ItemPropertyDef> EventTypeAsync()
		{
			return await GetValueAsync(_eventType, "SEAL", "EVENT_TYPE");
		}

		private ItemPropertyDef _itemId;
		public ItemPropertyDef ItemId {
			get { 
				if(_itemId == null)
				{
					_itemId = ItemTypeDefCache.GetPropertyDef("SEAL", "ITEM_ID");
				}
				return _itemId;
			}
		}
		public async Task<ItemPropertyDef> ItemIdAsync()
		{
			return await GetValueAsync(_itemId, "SEAL", "ITEM_ID");
		}

		private ItemPropertyDef _lastUpdtDate;
		public ItemPropertyDef LastUpdtDate {
			get { 
				if(_lastUpdtDate == null)
				{
					_lastUpdtDate = ItemTypeDefCache.GetPropertyDef("SEAL", "LAST_UPDT_DATE");
				}
				return _lastUpdtDate;
			}
		}
		public async Task<ItemPropertyDef> LastUpdtDateAsync()
		{
			return await GetValueAsync(_lastUpdtDate, "SEAL", "LAST_UPDT_DATE");
		}

		private ItemPropertyDef _lastUpdtUser;
		public ItemPropertyDef LastUpdtUser {
			get { 
				if(_lastUpdtUser == null)
				{
					_lastUpdtUser = ItemTypeDefCache.GetPropertyDef("SEAL", "LAST_UPDT_USER");
				}
				return _lastUpdtUser;
			}
		}
		public async Task<ItemPropertyDef> LastUpdtUserAsync()
		{
			return await GetValueAsync(_lastUpdtUser, "SEAL", "LAST_UPDT_USER");
		}

		private ItemPropertyDef _period;
		public ItemPropertyDef Period {
			get { 
				if(_period == null)
				{
					// Reading Period once before calling PeriodAsync fills _period. After that,
					// PeriodAsync returns that object without touching the cache.
					_period = ItemTypeDefCache.GetPropertyDef("SEAL", "PERIOD");
				}
				return _period;
			}
		}
		public async Task<ItemPropertyDef> PeriodAsync()
		{
			return await GetValueAsync(_period, "SEAL", "PERIOD");
		}

		private ItemPropertyDef _rowId;
		public ItemPropertyDef RowId {
			get { 
				if(_rowId == null)
				{
					_rowId = ItemTypeDefCache.GetPropertyDef("SEAL", "ROW_ID");
				}
				return _rowId;
			}
		}
		public async Task<ItemPropertyDef> RowIdAsync()
		{
			return await GetValueAsync(_rowId, "SEAL", "ROW_ID");
		}

		private ItemPropertyDef _rowStatus;
		public ItemPropertyDef RowStatus {
			get { 
				if(_rowStatus == null)
				{
					_rowStatus = ItemTypeDefCache.GetPropertyDef("SEAL", "ROW_STATUS");
				}
				return _rowStatus;
			}
		}
		public async Task<ItemPropertyDef> RowStatusAsync()
		{
			return await GetValueAsync(_rowStatus, "SEAL", "ROW_STATUS");
		}

		private ItemPropertyDef _sealOff;
		public ItemPropertyDef SealOff {
			get { 
				if(_sealOff == null)
				{
					_sealOff = ItemTypeDefCache.GetPropertyDef("SEAL", "SEAL_OFF");
				}
				return _sealOff;
			}
		}
		public async Task<ItemPropertyDef> SealOffAsync()
		{
			return await GetValueAsync(_sealOff, "SEAL", "SEAL_OFF");
		}

		private ItemPropertyDef _sealOn;
		public ItemPropertyDef SealOn {
			get { 
				if(_sealOn == null)
				{
					_sealOn = ItemTypeDefCache.GetPropertyDef("SEAL", "SEAL_ON");
				}
				return _sealOn;
			}
		}
		public async Task<ItemPropertyDef> SealOnAsync()
		{
			return await GetValueAsync(_sealOn, "SEAL", "SEAL_ON");
		}

		private ItemPropertyDef _sealPoint;
		public ItemPropertyDef SealPoint {
			get { 
				if(_sealPoint == null)
				{
					_sealPoint = ItemTypeDefCache.GetPropertyDef("SEAL", "SEAL_POINT");
				}
				return _sealPoint;
			}
		}
		public async Task<ItemPropertyDef> SealPointAsync()
		{
			return await GetValueAsync(_sealPoint, "SEAL", "SEAL_POINT");
		}

		private ItemPropertyDef _startDatetime;
		public ItemPropertyDef StartDatetime {
			get { 
				if(_startDatetime == null)
				{
					_startDatetime = ItemTypeDefCache.GetPropertyDef("SEAL", "START_DATETIME");
				}
				return _startDatetime;
			}
		}
		public async Task<ItemPropertyDef> StartDatetimeAsync()
		{
			return await GetValueAsync(_startDatetime, "SEAL", "START_DATETIME");
		}

		private ItemPropertyDef _ticketNo;
		public ItemPropertyDef TicketNo {
			get { 
				if(_ticketNo == null)
				{
					// A null result from the cache leaves the field null, so the next read of this
					// getter retries the lookup.
					_ticketNo = ItemTypeDefCache.GetPropertyDef("SEAL", "TICKET_NO");
				}
				return _ticketNo;
			}
		}

		private ItemPropertyDef _ticketRowId;
		public ItemPropertyDef TicketRowId {
			get { 
				if(_ticketRowId == null)
				{
					_ticketRowId = ItemTypeDefCache.GetPropertyDef("SEAL", "TICKET_ROW_ID");
				}
				return _ticketRowId;
			}
		}
		public async Task<ItemPropertyDef> TicketRowIdAsync()
		{
			return await GetValueAsync(_ticketRowId, "SEAL", "TICKET_ROW_ID");
		}

		private ItemPropertyDef _version;
		public ItemPropertyDef Version {
			get { 
				if(_version == null)
				{
					_version = ItemTypeDefCache.GetPropertyDef("SEAL", "VERSION");
				}
				return _version;
			}
		}
		public async Task<ItemPropertyDef> VersionAsync()
		{
			return await GetValueAsync(_version, "SEAL", "VERSION");
		}

		/// <summary>
		/// Resolves one property definition asynchronously. It returns value unchanged when it is
		/// non-null; otherwise it awaits GetPropertyDefAsync for the given item type and property.
		/// Because value is passed by value, assigning the fetched definition to it changes only
		/// the local copy, never the caller's backing field.
		/// </summary>
		private async Task<ItemPropertyDef> GetValueAsync(ItemPropertyDef value, string itemType, string property)
		{
			if (value == null)
			{
				// ConfigureAwait(false) lets the continuation run without returning to the
				// captured context. The only work after it is returning value.
				value = await ItemTypeDefCache.GetPropertyDefAsync(itemType, property).ConfigureAwait(false);
			}
			return value;
		}
		#endregion
	}
}
