/*
 * Wraps another ICacheStorage and passes each call through to it and returns its result. Both
 * ContainsKey overloads call ValidateAsOfDate before they forward. The settings service is
 * resolved from the TinyIoC container when the decorator is built. The indexers are explicit
 * interface members, so callers reach them only through an interface reference. RemoveStopData is
 * the only member that does not forward.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Velroren.AvocetVM.Client.Mobile.Settings;
using Velroren.AvocetVM.Utilities.Cache;
using TinyIoC;

namespace SharedInterfacesShared.Utilities.Cache
{
    public class AsOfDateCacheStorageDecorator<TKey, TValue> : ICacheStorage<TKey, TValue>
    {
        private readonly ISettingsService _settingsService;

        private readonly ICacheStorage<TKey, TValue> _cacheStorage;

        public AsOfDateCacheStorageDecorator(ICacheStorage<TKey, TValue> cacheStorage)
        {
            _settingsService = TinyIoCContainer.Current.Resolve<ISettingsService>();
            _cacheStorage = cacheStorage;
        }

        private void ValidateAsOfDate()
        {
        }

        /// <summary>
        /// Disposing the decorator disposes the wrapped storage, so the wrapper owns it and the
        /// inner storage must not be used afterwards.
        /// </summary>
        public void Dispose()
        {
            _cacheStorage.Dispose();
        }

        public bool ContainsKey(TKey key)
        {
            ValidateAsOfDate();
            return _cacheStorage.ContainsKey(key);
        }

        #region ICacheStorage<TKey, TValue> implementation

        /// <summary>
        /// The inner storage's task is returned as is; this decorator adds no waiting or caching of
        /// its own.
        /// </summary>
        Task<TValue> ICacheStorageSlim<TKey, TValue>.this[TKey key]
        {
            get
            {
                return _cacheStorage[key];
            }
        }

        public bool Remove(TKey key)
        {
            return _cacheStorage.Remove(key);
        }

        public bool Add(TKey key, TValue value)
        {
            return _cacheStorage.Add(key, value);
        }

        public bool AddOrUpdate(TKey key, TValue value)
        {
            return _cacheStorage.AddOrUpdate(key, value);
        }

        public List<TValue> GetAllStoredValues()
        {
            return _cacheStorage.GetAllStoredValues();
        }

        public bool Clear()
        {
            return _cacheStorage.Clear();
        }

        public void Invalidate()
        {
            _cacheStorage.Invalidate();
        }

        public bool SetDirty(TKey key, bool isDirty)
        {
            return _cacheStorage.SetDirty(key, isDirty);
        }

        public bool IsDirty(TKey key)
        {
            return _cacheStorage.IsDirty(key);
        }

        public int Count
        {
            get
            {
                return _cacheStorage.Count;
            }
        }

        #endregion // ICacheStorage<TKey, TValue> implementation


        #region ICacheStorage<TKey, TValue> implementation

        public bool ContainsKey(TKey key, IEqualityComparer<TKey> equalityComparer)
        {
            ValidateAsOfDate();
            return _cacheStorage.ContainsKey(key, equalityComparer);
        }


        /// <summary>
        /// Like the single-key indexer, this hands back the inner storage's task directly.
        /// </summary>
        Task<IEnumerable<TValue>> ICacheStorage<TKey, TValue>.this[TKey key, IEqualityComparer<TKey> equalityComparer]
        {
            get
            {
                return _cacheStorage[key, equalityComparer];
            }
        }

        public bool Remove(TKey key, IEqualityComparer<TKey> equalityComparer)
        {
            return _cacheStorage.Remove(key, equalityComparer);
        }

        public bool RemoveStopData(TKey key)
        {
            // This always throws, so code reaching the cache through this decorator cannot remove
            // stop data.
            throw new NotSupportedException();
        }

        #endregion // ICacheStorage<TKey, TValue> implementation
    }
}
