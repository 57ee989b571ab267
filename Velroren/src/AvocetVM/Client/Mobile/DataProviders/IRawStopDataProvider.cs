using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Velroren.AvocetVM.Client.Mobile.Caching.CacheDataKeys;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Client.Mobile.DataProviders
{
    /// <summary>
    /// Returns stop readings as rows of name-value pairs for a date window and an as-of date,
    /// either from the cache or downloaded.
    /// </summary>
    public interface IRawStopDataProvider
    {
        /// <summary>
        /// Gets the raw stop data.
        /// </summary>
        /// <returns>The raw stop data.</returns>
        /// <param name="key">Key.</param>
        Task<List<List<NameValuePair>>> GetRawStopData(RawStopItemDataCacheKey key);

        /// <summary>
        /// from and to bound the reading period, asOf fixes the data snapshot; an empty itemId
        /// means all items at the stop.
        /// </summary>
        Task<List<List<NameValuePair>>> GetRawStopData(DateTime from, DateTime to, DateTime asOf, string stopId, string changeInterval, string itemId = "");

        /// <summary>
        /// Gets the raw stop item data.
        /// </summary>
        /// <returns>The raw stop item data.</returns>
        /// <param name="key">Key.</param>
        /// <param name="forceRefresh">If true then the raw stop item data is downloaded, otherwise it is read from the cache</param>
        Task<List<NameValuePair>> GetRawStopItemData(RawStopItemDataCacheKey key, bool forceRefresh = false);

        /// <summary>
        /// Single-item form of the overload above; the itemId is required here.
        /// </summary>
        Task<List<NameValuePair>> GetRawStopItemData(DateTime from, DateTime to, DateTime asOf, string stopId, string itemId, string changeInterval);
    }
}
