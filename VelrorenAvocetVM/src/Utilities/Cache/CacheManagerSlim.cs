using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Velroren.AvocetVM.Utilities.Cache
{
    /// <summary>
    /// One level of a cache chain: a value is served from this level's storage while it is there
    /// and not dirty, otherwise it comes from the data provider (often the next level's cache
    /// manager) and is stored here. A provider that can merge gets the stored value to merge into
    /// what it fetches.
    /// </summary>
    public class CacheManagerSlim<TKey, TValue> : ICacheManagerSlim<TKey, TValue> where TKey : CacheKeyBase, new()
    {
        /// <summary>
        /// Guards reads and writes of this level's storage; not held while the provider fetches.
        /// </summary>
        protected readonly SemaphoreSlim _semaphoreSlim = new SemaphoreSlim(1, 1);
        private readonly ICacheDataProviderSlim<TKey, TValue> _dataProviderSlim;
        private readonly ICacheStorageSlim<TKey, TValue> _storageSlim;
        private readonly string _debugName;

        public CacheManagerSlim(ICacheDataProviderSlim<TKey, TValue> dataProvider, ICacheStorageSlim<TKey, TValue> cacheStorage, string debugName = "")
        {
            _dataProviderSlim = dataProvider;
            _storageSlim = cacheStorage;
            _debugName = debugName;
        }

        /// <summary>
        /// When the provider fails, a value still stored here (dirty or not) is returned instead
        /// of the error. A null from the provider is returned but not stored.
        /// </summary>
        public async Task<TValue> GetValue(TKey key, bool forceRefresh = false)
        {
            bool hasStored;
            TValue stored = default(TValue);
            await _semaphoreSlim.WaitAsync().ConfigureAwait(false);
            try
            {
                hasStored = _storageSlim.ContainsKey(key);
                if (hasStored)
                {
                    stored = await _storageSlim[key].ConfigureAwait(false);
                    if (!forceRefresh && !_storageSlim.IsDirty(key))
                    {
                        return stored;
                    }
                }
            }
            finally
            {
                _semaphoreSlim.Release();
            }

            TValue value;
            try
            {
                var merger = _dataProviderSlim as ICacheDataMerger<TKey, TValue>;
                value = hasStored && merger != null
                    ? await merger.MergeValue(key, stored, forceRefresh).ConfigureAwait(false)
                    : await _dataProviderSlim.GetValue(key, forceRefresh).ConfigureAwait(false);
            }
            catch (Exception)
            {
                if (hasStored)
                {
                    return stored;
                }
                throw;
            }

            if (value != null)
            {
                PersistInStorage(key, value);
            }
            return value;
        }

        public async Task<bool> PrimeCache(TKey key, bool forceRefresh)
        {
            return await GetValue(key, forceRefresh).ConfigureAwait(false) != null;
        }

        /// <summary>
        /// The stored value replaces any earlier one and is no longer dirty.
        /// </summary>
        public void PersistInStorage(TKey key, TValue value)
        {
            _semaphoreSlim.Wait();
            try
            {
                _storageSlim.AddOrUpdate(key, value);
                _storageSlim.SetDirty(key, false);
            }
            finally
            {
                _semaphoreSlim.Release();
            }
        }

        public List<TValue> GetAllStoredValues(bool getSecondaryStorageValues = false)
        {
            var values = _storageSlim.GetAllStoredValues();
            if (getSecondaryStorageValues && NextLevel != null)
            {
                values.AddRange(NextLevel.GetAllStoredValues(true));
            }
            return values;
        }

        public void RemoveFromCache(TKey key, CacheLevel levelsDeep = CacheLevel.All)
        {
            if (ReachesThisLevel(levelsDeep))
            {
                _storageSlim.Remove(key);
            }
            if (ReachesNextLevel(levelsDeep))
            {
                NextLevel.RemoveFromCache(key, LevelsBelow(levelsDeep));
            }
        }

        public void Invalidate(CacheLevel levelsDeep = CacheLevel.All)
        {
            if (ReachesThisLevel(levelsDeep))
            {
                _storageSlim.Invalidate();
            }
            if (ReachesNextLevel(levelsDeep))
            {
                NextLevel.Invalidate(LevelsBelow(levelsDeep));
            }
        }

        public void Clear(CacheLevel levelsDeep = CacheLevel.All)
        {
            if (ReachesThisLevel(levelsDeep))
            {
                _storageSlim.Clear();
            }
            if (ReachesNextLevel(levelsDeep))
            {
                NextLevel.Clear(LevelsBelow(levelsDeep));
            }
        }

        public bool HasKey(TKey key)
        {
            return _storageSlim.ContainsKey(key);
        }

        public bool IsDirty(TKey key)
        {
            return _storageSlim.IsDirty(key);
        }

        public void SetDirty(TKey key, CacheLevel levelsDeep = CacheLevel.All)
        {
            if (ReachesThisLevel(levelsDeep))
            {
                _storageSlim.SetDirty(key, true);
            }
            if (ReachesNextLevel(levelsDeep))
            {
                NextLevel.SetDirty(key, LevelsBelow(levelsDeep));
            }
        }

        public void Dispose()
        {
            _storageSlim.Dispose();
        }

        public override string ToString()
        {
            return _debugName;
        }

        /// <summary>
        /// The next level of the chain, when the data provider is itself a cache.
        /// </summary>
        private ICacheManagerSlim<TKey, TValue> NextLevel
        {
            get { return _dataProviderSlim as ICacheManagerSlim<TKey, TValue>; }
        }

        /// <summary>
        /// Every level but None reaches this level's storage.
        /// </summary>
        private static bool ReachesThisLevel(CacheLevel levelsDeep)
        {
            return levelsDeep != CacheLevel.None;
        }

        /// <summary>
        /// Secondary reaches one level down; AllStorages, DataProvider and All reach every level
        /// down the chain. The rest (Primary, Storage, Static, MiddleLevelOnly) stop here.
        /// </summary>
        private bool ReachesNextLevel(CacheLevel levelsDeep)
        {
            return NextLevel != null
                && (levelsDeep == CacheLevel.Secondary || levelsDeep == CacheLevel.AllStorages
                    || levelsDeep == CacheLevel.DataProvider || levelsDeep == CacheLevel.All);
        }

        private static CacheLevel LevelsBelow(CacheLevel levelsDeep)
        {
            return levelsDeep == CacheLevel.Secondary ? CacheLevel.Primary : levelsDeep;
        }
    }
}
