/*
 * Cache data provider for stop keys that always returns empty data. GetValue yields an empty list,
 * and both GetValues overloads yield a sequence holding one empty list. None of the parameters are
 * read, and each result is built on a thread-pool task through Task.Run. Dispose has nothing to
 * release.
 */
using Velroren.AvocetVM.Client.Mobile.Caching.CacheDataKeys;
using Velroren.AvocetVM.Client.Screens;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Utilities.Cache;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace MobileClientObjectsShared.DataProviders
{
    public class ScreenDataProvider : ICacheDataProvider<StopCacheKey, List<RawStopItemDataCacheKey>>
    {
        public Task<List<RawStopItemDataCacheKey>> GetValue(StopCacheKey key, bool forceRefresh = false)
        {
            return Task.Run(() => new List<RawStopItemDataCacheKey>());            
        }

        /// <summary>
        /// The comparer and forceRefresh are not used, and the sequence always has exactly one
        /// element, which is an empty list.
        /// </summary>
        public Task<IEnumerable<List<RawStopItemDataCacheKey>>> GetValues(StopCacheKey key, IEqualityComparer<StopCacheKey> equalityComparer, bool forceRefresh = false)
        {
            return Task.Run(() => new List<List<RawStopItemDataCacheKey>>
            {
                new List<RawStopItemDataCacheKey>()
            } as IEnumerable<List<RawStopItemDataCacheKey>>);
        }

        /// <summary>
        /// Gives the same result as the overload above; the cancellation source is never observed,
        /// so cancelling it does not affect the task.
        /// </summary>
        public Task<IEnumerable<List<RawStopItemDataCacheKey>>> GetValues(StopCacheKey key, IEqualityComparer<StopCacheKey> equalityComparer, CancellationTokenSource cts,
            bool forceRefresh = false)
        {
            return Task.Run(() => new List<List<RawStopItemDataCacheKey>>
            {
                new List<RawStopItemDataCacheKey>()
            } as IEnumerable<List<RawStopItemDataCacheKey>>);
        }

        public void Dispose()
        {
        }
    }
}
