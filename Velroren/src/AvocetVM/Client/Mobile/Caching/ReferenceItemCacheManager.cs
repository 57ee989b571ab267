using Velroren.AvocetVM.Security;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Utilities.Cache;
using Velroren.AvocetVM.Client.Mobile.Caching.CacheDataKeys;
using Velroren.AvocetVM.Client.Mobile.DataProviders;
using Velroren.AvocetVM.Client.Mobile.Caching;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace Velroren.AvocetVM.Client.Mobile.Caching
{
	/// <summary>
	/// Represents a simple Cache Manager Implementation for Reference Item Caches.
	/// </summary>
	public class ReferenceItemCacheManager : IReferenceItemCacheManager
	{
		/// <summary>
		/// The Cache of Data that is stored on the Mobile device as a SQLite Database
		/// </summary>
        public CacheManager<ReferenceItemCacheKey, ReferenceItem> ReferenceItemSqlCache { get; set; }

		/// <summary>
		/// Initializes a new instance of the ReferenceItemCacheManager class.
		/// </summary>
		public ReferenceItemCacheManager(string databasePassword)
		{
			// Remote data comes through the provider and is persisted in the password-protected
			// SQLite store named by Constants.ReferenceItemCache.
			this.ReferenceItemSqlCache = new CacheManager<ReferenceItemCacheKey, ReferenceItem>(
                    new ReferenceItemDataProvider(),
					new SqliteCacheStorage<ReferenceItemCacheKey, ReferenceItem>(Constants.ReferenceItemCache, databasePassword),
				"ReferenceItemSqlCache ");
		}

        /// <summary>
        /// Resets a cache for reference items with the remote data.
        /// </summary>
        /// <param name="routeId">The ID of the route whose reference information should be primed into the cache.</param>
        /// <param name="forceRefresh">Whether or not a refresh should be forced.</param>
        public async Task PrimeReferenceItemCacheForRoute(string routeId, bool forceRefresh)
        {
            // A forced refresh empties every cached reference item, not just this route's, before
            // priming.
            if (forceRefresh)
            {
                this.ClearCache();
            }

            // Prime the cache with the items referenced by this route
            var key = new ReferenceItemCacheKey(null, routeId, null);
            await this.ReferenceItemSqlCache.PrimeCache(key, new ReferenceItemRouteKeyComparer(), forceRefresh).ConfigureAwait(false);
        }

        /// <summary>
        /// Gets the reference items for the given route.
        /// </summary>
        /// <param name="routeId">The ID of the route for which to get the reference items.</param>
        public async Task<IEnumerable<ReferenceItem>> GetReferenceItemsForRoute(string routeId)
        {
            // Get the items for this route
            var key = new ReferenceItemCacheKey(null, routeId, null);
            // The false flag is passed through unchanged. Its meaning belongs to
            // CacheManager.GetValues.
            return await this.ReferenceItemSqlCache.GetValues(key, new ReferenceItemRouteKeyComparer(), false);
        }

		/// <summary>
        /// Gets the reference items defined as the reference destinations for a last-used selection from items
        /// of the given id.
		/// </summary>
		/// <param name="fromItemId">The ID of the from item.</param>
        /// <param name="sourceType">The type of the source item being modified.</param>
		/// <param name="sourceProperty">The property of the source item being modified.</param>
		/// <param name="filterGroup">The filters to apply on the items.</param>
		public async Task<IEnumerable<ReferenceItem>> GetReferenceItemsForFromItemIdAsync(string fromItemId, string sourceType, string sourceProperty, FilterEntryGroup filterGroup)
		{
			var key = new ReferenceItemCacheKey(null, fromItemId, null);
			IEnumerable<ReferenceItem> referenceItems = null;
            // Any failure reading the cache is treated as no data, so callers receive null instead
            // of an exception.
            try
            {
                referenceItems = await this.ReferenceItemSqlCache.GetValues(key, new ReferenceItemRouteKeyComparer(), false);
            }
            catch(Exception)
            {
                referenceItems = null;
            }

            if (referenceItems != null)
			{
				// Apply the valid types and the filters (mandatory fields ignored)
				var itemReferenceDef = await ItemTypeDefCache.GetReferenceDefAsync(sourceType, sourceProperty);
				// Only items whose ItemType is listed in the reference definition's ValidTypes
				// remain. An empty ValidTypes list yields no items.
				referenceItems = referenceItems
					.Where(item => itemReferenceDef.ValidTypes.Any(x => x == item.ItemSelection.ItemType));

				// A null filter group means no user filtering, only the type restriction.
				if (filterGroup != null)
				{
					// The filters are deferred LINQ, evaluated each time the result is enumerated.
					referenceItems = referenceItems
						.Where(item => item.MatchesFilter(filterGroup));
				}
			}

			return referenceItems;
		}

		/// <summary>
		/// Gets the reference items to sort and filter.
		/// </summary>
		/// <param name="sourceType">The type of the source item.</param>
		/// <param name="sourceProperty">The source property.</param>
		/// <param name="filterGroup">The filter group.</param>
		public async Task<IEnumerable<ReferenceItem>> GetFilteredReferenceItems(string sourceType, string sourceProperty, FilterEntryGroup filterGroup)
		{
			// Reads every stored reference item on a worker thread, regardless of route.
			IEnumerable<ReferenceItem> filteredItems = await Task.Run(() => this.ReferenceItemSqlCache.GetAllStoredValues()).ConfigureAwait(false);

			if (filteredItems != null)
			{
				// Apply the valid types and the filters (mandatory fields ignored)
				var itemReferenceDef = ItemTypeDefCache.GetReferenceDef(sourceType, sourceProperty);
				List<string> validTypes = itemReferenceDef.ValidTypes;
				filteredItems = filteredItems
					.Where(item => validTypes.Any(x => x == item.ItemSelection.ItemType));

				if (filterGroup != null)
				{
					filteredItems = filteredItems
						.Where(item => item.MatchesFilter(filterGroup));
				}
			}

			// Null is returned unchanged when the store gives no values.
			return filteredItems;
		}

        public void ClearCache()
        {
            this.ReferenceItemSqlCache.Clear();
        }

        public void InvalidateCaches()
        {
            this.ReferenceItemSqlCache.Invalidate();
        }
	}
}
