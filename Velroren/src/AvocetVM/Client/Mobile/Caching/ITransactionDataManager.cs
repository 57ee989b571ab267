using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Velroren.AvocetVM.Client.Mobile.Caching.CacheDataKeys;
using Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops;
using Velroren.AvocetVM.Client.Mobile.Offline;
using Velroren.AvocetVM.ItemCore.ItemSecurity;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Utilities.Cache;
using Velroren.AvocetVM.Validation;

namespace Velroren.AvocetVM.Client.Mobile.Caching
{
    /// <summary>
    /// Holds memory and SQL caches for stop data, transaction tables, item security and validation,
    /// keyed by stop and transaction.
    /// </summary>
    public interface ITransactionDataManager
    {
        /// <summary>
        /// The memory cache sits in front of RawStopDataSqlCache; reads should try it first and
        /// both should be cleared together.
        /// </summary>
        ICacheManagerSlim<RawStopItemDataCacheKey, List<NameValuePair>> RawStopDataMemoryCache { get; set; }

        CacheManager<RawStopItemDataCacheKey, List<NameValuePair>> RawStopDataSqlCache { get; set; }

        CacheManagerSlim<TransactionDataCacheKey, DataTable> TransactionDataMemoryCache { get; set; }

        CacheManagerSlim<TransactionDataCacheKey, DataTable> TransactionDataSqlCache { get; set; }

        CacheManagerSlim<TransactionDataCacheKey, ItemSecurityManager> ItemSecurityCache { get; set; }

        CacheManagerSlim<TransactionDataCacheKey, DataTable> ValidationErrorCache { get; set; }

        /// <summary>
        /// Validation configuration is keyed separately from transaction data, because several
        /// transactions can share one ValidationManager.
        /// </summary>
        CacheManagerSlim<ValidationDataCacheKey, ValidationManager> ValidationConfigCache { get; set; }

        /// <summary>
        /// Gets the stop item data from raw stop item cache.
        /// </summary>
        /// <returns>The stop item data from raw stop item cache.</returns>
        /// <param name="stopId">Stop identifier.</param>
        /// <param name="stopItems">Stop items.</param>
        Task<List<List<NameValuePair>>> GetStopDataFromRawStopItemCache(string stopId, IList<ItemSelection> stopItems);

        /// <summary>
        /// Updates the transaction storage.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="value">Value.</param>
        void UpdateTransactionStorage(TransactionDataCacheKey key, DataTable value);

        /// <summary>
        /// Removes the transcation cache.
        /// </summary>
        /// <param name="transcationKey">Transcation key.</param>
        /// <param name="validationkey">Validationkey.</param>
        void RemoveTranscationCache(TransactionDataCacheKey transcationKey, ValidationDataCacheKey validationkey);

        /// <summary>
        /// Clears the cache.
        /// </summary>
        void ClearCache();

        /// <summary>
        /// Clears the transaction cache.
        /// </summary>
        void ClearTransactionCache();

        /// <summary>
        /// Invalidates all caches.
        /// </summary>
        void InvalidateAllCaches();

        /// <summary>
        /// Returns bool if table is dirty(Invalid) or doesn't exist.
        /// </summary>
        /// <returns><c>true</c>, if any cache invalid was ised, <c>false</c> otherwise.</returns>
        /// <param name="transkey">Transkey.</param>
        /// <param name="validationKey">Validation key.</param>
        bool IsAnyCacheInvalid(TransactionDataCacheKey transkey, ValidationDataCacheKey validationKey = null);

        /// <summary>
        /// Pushes all pending offline transactions through the given saving service; the overload
        /// limits this to one stop.
        /// </summary>
        Task AutoSavePendingTransactions(IOfflineSavingService offlineSavingService);

        Task AutoSavePendingTransactions(Stop stop, IOfflineSavingService offlineSavingService);

        /// <summary>
        /// Determines whether there have the pending transactions for save the specified stop.
        /// </summary>
        /// <returns>The pending transactions for save.</returns>
        /// <param name="stop">Stop.</param>
        Task<bool> HasPendingTransactionsForSave(Stop stop);

        /// <summary>
        /// Discards the pending transactions.
        /// </summary>
        /// <returns>The pending transactions.</returns>
        /// <param name="stop">Stop.</param>
        Task<bool> DiscardChanges(Stop stop);
    }
}
