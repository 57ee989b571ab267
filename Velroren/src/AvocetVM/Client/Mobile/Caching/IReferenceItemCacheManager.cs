using System.Collections.Generic;
using System.Threading.Tasks;
using Velroren.AvocetVM.Client.Mobile.Caching.CacheDataKeys;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.Utilities.Cache;

namespace Velroren.AvocetVM.Client.Mobile.Caching
{
    /// <summary>
    /// Caches reference lookup items per route, in memory and in SQL storage.
    /// </summary>
    public interface IReferenceItemCacheManager
    {
        /// <summary>
        /// The SQL-backed store that PrimeReferenceItemCacheForRoute fills; ClearCache only empties
        /// the in-memory layer.
        /// </summary>
        CacheManager<ReferenceItemCacheKey, ReferenceItem> ReferenceItemSqlCache { get; set; }

        /// <summary>
        /// Primes the reference item cache for a given route.
        /// </summary>
        /// <param name="routeId">Route identifier.</param>
        /// <param name="forceRefresh">Forces refresh.</param>
        Task PrimeReferenceItemCacheForRoute(string routeId, bool forceRefresh);

        /// <summary>
        /// Gets the reference items for route.
        /// </summary>
        /// <returns>The reference items for route.</returns>
        /// <param name="routeId">The Route id.</param>
        Task<IEnumerable<ReferenceItem>> GetReferenceItemsForRoute(string routeId);

        /// <summary>
        /// Gets the filtered reference items given an optional filter parameter.
        /// </summary>
        /// <returns>The filtered reference items.</returns>
        /// <param name="sourceType">The Source type to get reference items from.</param>
        /// <param name="sourceProperty">The Source property to get reference items from.</param>
        /// <param name="filterGroup">An optional filter group.</param>
        Task<IEnumerable<ReferenceItem>> GetFilteredReferenceItems(string sourceType, string sourceProperty, FilterEntryGroup filterGroup);

        /// <summary>
        /// Gets the reference items for stop identifier.
        /// </summary>
        /// <returns>The reference items for stop identifier.</returns>
        Task<IEnumerable<ReferenceItem>> GetReferenceItemsForFromItemIdAsync(string fromItemId,
                                                                        string sourceType,
                                                                        string sourceProperty,
                                                                        FilterEntryGroup filterGroup);

        /// <summary>
        /// Clears in-memory cache.
        /// </summary>
        void ClearCache();

        /// <summary>
        /// Invalidates the caches.
        /// </summary>
        void InvalidateCaches();
    }
}
