/*
 * Builds and coordinates the caches for stop transaction data, and runs save, discard and pending
 * checks over open screen controllers. Raw stop data sits in a SQLite-backed manager fed by
 * RawStopDataProvider, with a memory manager in front. Transaction tables follow the same
 * two-layer shape, but their provider reads from the raw-data memory cache. Item security,
 * validation errors and validation config are memory-only, and each has a provider built on the
 * raw-data cache (item security also uses the transaction cache), so they depend on the layers
 * constructed before them. The clear and invalidate methods reach across these layers and the
 * screen data cache resolved from TinyIoC, while the save-related methods work only through
 * ScreenControllerCache controllers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Velroren.AvocetVM.Client.Mobile.Caching.CacheDataKeys;
using Velroren.AvocetVM.Utilities.Cache;

using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Validation;
using Velroren.AvocetVM.ItemCore.ItemSecurity;
using Velroren.AvocetVM.Client.Mobile.DataProviders;
using Velroren.AvocetVM.Config;
using Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops;
using Velroren.AvocetVM.Client.Mobile.Offline;
using Velroren.AvocetVM.Client.Mobile.ScreenUtils;
using Velroren.AvocetVM.UI;

namespace Velroren.AvocetVM.Client.Mobile.Caching
{
    public class TransactionDataManager : ITransactionDataManager
    {
        public ICacheManagerSlim<RawStopItemDataCacheKey, List<NameValuePair>> RawStopDataMemoryCache { get; set; }
        public CacheManager<RawStopItemDataCacheKey, List<NameValuePair>> RawStopDataSqlCache { get; set; }
        public CacheManagerSlim<TransactionDataCacheKey, DataTable> TransactionDataMemoryCache { get; set; }
        public CacheManagerSlim<TransactionDataCacheKey, DataTable> TransactionDataSqlCache { get; set; }
        public CacheManagerSlim<TransactionDataCacheKey, ItemSecurityManager> ItemSecurityCache { get; set; }
        public CacheManagerSlim<TransactionDataCacheKey, DataTable> ValidationErrorCache { get; set; }
        public CacheManagerSlim<ValidationDataCacheKey, ValidationManager> ValidationConfigCache { get; set; }

        public TransactionDataManager(string databasePassword)
        {
            // Construction order matters: each later provider receives a manager built above it,
            // so moving a line up would pass null.
            RawStopDataSqlCache = new CacheManager<RawStopItemDataCacheKey, List<NameValuePair>>((new RawStopDataProvider()),
               new SqliteCacheStorage<RawStopItemDataCacheKey, List<NameValuePair>>(Constants.RawStopDataCache, databasePassword), "RawStopDataSqlCache");

            RawStopDataMemoryCache = new CacheManagerSlim<RawStopItemDataCacheKey, List<NameValuePair>>(RawStopDataSqlCache, new MemoryCacheStorage<RawStopItemDataCacheKey, List<NameValuePair>>(), "RawStopDataMemoryCache");

            TransactionDataSqlCache =
                new CacheManagerSlim<TransactionDataCacheKey, DataTable>((new TransactionDataProvider(RawStopDataMemoryCache)),
                    new SqliteCacheStorage<TransactionDataCacheKey, DataTable>(Constants.TransactionDataCache, databasePassword), "TransactionDataSqlCache");

            TransactionDataMemoryCache = new CacheManagerSlim<TransactionDataCacheKey, DataTable>(TransactionDataSqlCache, new MemoryCacheStorage<TransactionDataCacheKey, DataTable>(), "TransactionDataMemoryCache");

            // Keyed like the transaction cache, so RemoveTranscationCache and IsAnyCacheInvalid
            // can use one TransactionDataCacheKey for both.
            ItemSecurityCache = new CacheManagerSlim<TransactionDataCacheKey, ItemSecurityManager>((new ItemSecurityDataProvider(RawStopDataMemoryCache, TransactionDataMemoryCache)), new MemoryCacheStorage<TransactionDataCacheKey, ItemSecurityManager>(), "ItemSecurityCache");

            ValidationErrorCache = new CacheManagerSlim<TransactionDataCacheKey, DataTable>((new ValidationErrorProvider(RawStopDataMemoryCache)), new MemoryCacheStorage<TransactionDataCacheKey, DataTable>(), "ValidationErrorCache");

            ValidationConfigCache = new CacheManagerSlim<ValidationDataCacheKey, ValidationManager>((new ValidationDataProvider(RawStopDataMemoryCache)), new MemoryCacheStorage<ValidationDataCacheKey, ValidationManager>(), "ValidationConfigCache");
        }

        /// <summary>
        /// Collects the non-empty raw data lists for every item of a stop, with one lookup per
        /// screen that the item's type maps to. Results come in item order, then screen order. It
        /// reads RawStopDataSqlCache directly rather than the memory manager.
        /// </summary>
        public async Task<List<List<NameValuePair>>> GetStopDataFromRawStopItemCache(string stopId, IList<ItemSelection> stopItems)
        {
            List<List<NameValuePair>> stopDataItems = new List<List<NameValuePair>>();
            foreach (ItemSelection stopItem in stopItems)
            {
                var screenIds = UiConfigCache.GetScreenIdsForItemType(stopItem.ItemType);

                foreach (var screenId in screenIds)
                {
                    var rawStopItemDataCacheKey = new RawStopItemDataCacheKey(screenId, stopItem.ItemId, stopId);

                    // An exception for one screen key is caught and that key is skipped, so the
                    // remaining lookups still run; an item with two screens, one of them throwing,
                    // contributes just the other screen's list.
                    try
                    {
                        var rawStopItemData =
                            await RawStopDataSqlCache.GetValue(rawStopItemDataCacheKey);

                        if (rawStopItemData != null && rawStopItemData.Any())
                        {
                            stopDataItems.Add(rawStopItemData);
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }

            return stopDataItems;
        }

        public void UpdateTransactionStorage(TransactionDataCacheKey key, DataTable value)
        {
            TransactionDataSqlCache.PersistInStorage(key, value);
        }

        public void RemoveTranscationCache(TransactionDataCacheKey transcationKey, ValidationDataCacheKey validationkey)
        {
            // Drops the transaction, item security and validation config entries for these keys at
            // every cache level.
            TransactionDataMemoryCache.RemoveFromCache(transcationKey, CacheLevel.AllStorages);
            ItemSecurityCache.RemoveFromCache(transcationKey, CacheLevel.AllStorages);
            ValidationConfigCache.RemoveFromCache(validationkey, CacheLevel.AllStorages);
        }

        public void ClearCache()
        {
            // Raw stop data and screen data are cleared only at the DataProvider level, while the
            // derived caches are cleared at all storages.
            RawStopDataMemoryCache.Clear(CacheLevel.DataProvider);
            TransactionDataMemoryCache.Clear(CacheLevel.AllStorages);
            ValidationErrorCache.Clear(CacheLevel.AllStorages);
            ValidationConfigCache.Clear(CacheLevel.AllStorages);
            ItemSecurityCache.Clear(CacheLevel.AllStorages);
            // ScreensDataManager comes from the global TinyIoC container rather than a field, so
            // this clears whichever instance the container returns.
            TinyIoC.TinyIoCContainer.Current.Resolve<ScreensDataManager>().ScreenDataMemoryCache.Clear(CacheLevel.DataProvider);
        }

        public void ClearTransactionCache()
        {
            // Only the Storage level is cleared here, unlike ClearCache, which uses AllStorages
            // for this same manager.
            TransactionDataMemoryCache.Clear(CacheLevel.Storage);
        }

        public void InvalidateAllCaches()
        {
            // Uses the same levels as ClearCache for these managers, calling Invalidate in place
            // of Clear.
            RawStopDataMemoryCache.Invalidate(CacheLevel.DataProvider);
            TransactionDataMemoryCache.Invalidate(CacheLevel.AllStorages);
            ItemSecurityCache.Invalidate(CacheLevel.AllStorages);
            ValidationConfigCache.Invalidate(CacheLevel.AllStorages);

            TinyIoC.TinyIoCContainer.Current.Resolve<ScreensDataManager>().ScreenDataMemoryCache.Invalidate(CacheLevel.DataProvider);
        }

        public bool IsAnyCacheInvalid(TransactionDataCacheKey transkey, ValidationDataCacheKey validationKey = null)
        {
            var isDirty = false;

            // Short-circuits: if the transaction entry is dirty, ItemSecurityCache is not queried.
            // Without a validationKey, only the two transaction-keyed caches are checked.
            if (TransactionDataMemoryCache.IsDirty(transkey) || ItemSecurityCache.IsDirty(transkey))
                return true;

            if (validationKey != null && ValidationConfigCache.IsDirty(validationKey))
                return true;

            // Reached only when no check returned true, so this is always false.
            return isDirty;
        }

        /// <summary>
        /// Checks if there any validation errors in the transaction
        /// </summary>
        /// <param name="offlineSavingService"></param>
        /// <returns></returns>
        public async Task<bool> HasValidationError(IOfflineSavingService offlineSavingService)
        {
            return await Task<bool>.Run(() =>
            {
                // Every changed screen is checked, and any one that fails is reported; with no
                // changed screens it returns false.
                bool noErrors = true;
                // GetCacheKeys without a stop covers every cached controller.
                List<string> cacheKeys = ScreenControllerCache.GetCacheKeys();
                foreach (var key in cacheKeys)
                {
                    var screenController = ScreenControllerCache.GetController(key);

                    if (screenController.HasDataChanged())
                    {
                        // &= does not short-circuit, so CanSaveData runs on every changed
                        // controller even after one fails; for example, results true, false, true
                        // leave noErrors false.
                        noErrors &= screenController.CanSaveData();
                    }
                }

                // Inverted so that true means at least one changed screen cannot be saved.
                return !noErrors;
            });
        }

        /// <summary>
        /// Autosave all pending transactions
        /// </summary>
        /// <param name="offlineSavingService"></param>
        /// <returns></returns>
        public Task AutoSavePendingTransactions(IOfflineSavingService offlineSavingService)
        {
            return Task.Run(async () =>
            {
                // Offline saving is paused while screens save and resumed afterwards, even if a
                // save throws.
                await offlineSavingService.PauseProcess(true);
                try
                {

                var cacheKeys = ScreenControllerCache.GetCacheKeys();
                foreach (var key in cacheKeys)
                {
                    var screenController = ScreenControllerCache.GetController(key);

                    // Controllers with IsDirty set are left alone, and CanSaveData runs only for
                    // changed, non-dirty ones; saves run one at a time in the order GetCacheKeys
                    // returns.
                    if (screenController.HasDataChanged() && !screenController.IsDirty
                        && screenController.CanSaveData())
                    {
                        await screenController.SaveData();
                    }
                }

                }
                finally
                {
                    await offlineSavingService.PauseProcess(false);
                }

            });
        }

        /// <summary>
        /// Same as the overload above, but limited to the controllers that ScreenControllerCache
        /// returns for this stop.
        /// </summary>
        public Task AutoSavePendingTransactions(Stop stop, IOfflineSavingService offlineSavingService)
        {
            return Task.Run(async () =>
            {
                await offlineSavingService.PauseProcess(true);
                try
                {

                var cacheKeys = ScreenControllerCache.GetCacheKeys(stop);
                foreach (var key in cacheKeys)
                {
                    var screenController = ScreenControllerCache.GetController(key);

                    if (screenController.HasDataChanged() && !screenController.IsDirty 
                        && screenController.CanSaveData())
                    {
                        await screenController.SaveData();
                    }
                }

                }
                finally
                {
                    await offlineSavingService.PauseProcess(false);
                }
            });
        }

        /// <summary>
        /// Checks if there are any pending transactions
        /// </summary>
        /// <param name="stop"></param>
        /// <returns></returns>
        public Task<bool> HasPendingTransactionsForSave(Stop stop)
        {
            return Task.Run(() =>
            {
                var cacheKeys = ScreenControllerCache.GetCacheKeys(stop);
                foreach (var key in cacheKeys)
                {
                    var screenController = ScreenControllerCache.GetController(key);

                    // Uses the same changed and not-IsDirty test as autosave but skips
                    // CanSaveData, so it can report true for a stop whose screens autosave would
                    // not save.
                    if (screenController.HasDataChanged() && !screenController.IsDirty)
                    {
                        return true;
                    }
                }

                return false;
            });
        }

        /// <summary>
        /// Discards each changed, non-dirty controller of the stop; the result is always false,
        /// whatever was discarded.
        /// </summary>
        public Task<bool> DiscardChanges(Stop stop)
        {
            return Task.Run(() =>
            {
                var cacheKeys = ScreenControllerCache.GetCacheKeys(stop);
                foreach (var key in cacheKeys)
                {
                    var screenController = ScreenControllerCache.GetController(key);

                    if (screenController.HasDataChanged() && !screenController.IsDirty)
                    {
                        screenController.DiscardData();
                    }
                }

                return false;
            });
        }
    }
}
