/*
 * Keeps per-stop screen data in two cache levels: a SQLite-backed CacheManager filled by a
 * ScreenDataProvider, and an in-memory CacheManagerSlim layered on top of it. The second
 * constructor takes a ready-made memory cache only, so ScreenDataSqlCache stays null on that path.
 */
using Velroren.AvocetVM.Utilities.Cache;
using Velroren.AvocetVM.Client.Mobile.Caching.CacheDataKeys;
using MobileClientObjectsShared.DataProviders;
using System.Collections.Generic;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Client.Mobile.Caching
{
    public class ScreensDataManager
    {
        public CacheManager<StopCacheKey, List<RawStopItemDataCacheKey>> ScreenDataSqlCache { get; set; }
        public CacheManagerSlim<StopCacheKey, List<RawStopItemDataCacheKey>> ScreenDataMemoryCache { get; set; }

        public ScreensDataManager(string databasePassword)
        {
            this.ScreenDataSqlCache = new CacheManager<StopCacheKey, List<RawStopItemDataCacheKey>>(
                new ScreenDataProvider(),
                new ScreensSqliteCacheStorage(Constants.RawStopDataCache, databasePassword),
                "ScreenDataSqlCache");

            // The memory cache receives the SQL cache in the place where the SQL cache receives
            // its data provider, so the SQL cache has to be built first or null would be passed.
            this.ScreenDataMemoryCache = new CacheManagerSlim<StopCacheKey, List<RawStopItemDataCacheKey>>(
                this.ScreenDataSqlCache,
                new MemoryCacheStorage<StopCacheKey, List<RawStopItemDataCacheKey>>(),
                "ScreenDataMemoryCache");
        }

        public ScreensDataManager(CacheManagerSlim<StopCacheKey, List<RawStopItemDataCacheKey>> screenDataMemoryCache)
        {
            this.ScreenDataMemoryCache = screenDataMemoryCache;
        }
    }
}
