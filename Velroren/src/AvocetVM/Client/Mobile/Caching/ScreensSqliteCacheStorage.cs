using SharedInterfacesShared;
using SharedInterfacesShared.Threading;
using SharedInterfacesShared.Utilities.Cache;
using SQLite;
using Velroren.AvocetVM.Client.Mobile.Caching.CacheDataKeys;
using Velroren.AvocetVM.Utilities.Cache;
using Velroren.AvocetVM.Utilities;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Text;
using System.IO;

namespace Velroren.AvocetVM.Client.Mobile.Caching
{
    /// <summary>
    /// Screen data is read per stop from SQLite and held in a concurrent dictionary keyed by stop.
    /// </summary>
    public class ScreensSqliteCacheStorage : ICacheStorage<StopCacheKey, List<RawStopItemDataCacheKey>>, ICacheStorageSlim<StopCacheKey, List<RawStopItemDataCacheKey>>, IDisposable
    {
        private readonly string _databaseName, _databasePath;
        private readonly string _databasePassword;
        private readonly string _key;
        private readonly ConcurrentDictionary<StopCacheKey, List<RawStopItemDataCacheKey>> _cache = new ConcurrentDictionary<StopCacheKey, List<RawStopItemDataCacheKey>>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ScreensSqliteCacheStorage"/> class.
        /// </summary>
        /// <param name="databaseName">The name of the database to use for the stop screen data storage.</param>
        /// <param name="databasePassword">The password for the database connection</param>
        public ScreensSqliteCacheStorage(String databaseName, String databasePassword)
        {
            _databaseName = databaseName;
            // The database file lives in the app's personal folder under the given name.
            _databasePath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), _databaseName);
            _databasePassword = databasePassword;
            // Connections are pooled by this key, so two storages with the same database name
            // share one connection.
            _key = "SqliteCacheStorage-" + databaseName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScreensSqliteCacheStorage"/> class.
        /// </summary>
        /// <param name="databaseName">The name of the database to use for the stop screen data storage.</param>
        /// <param name="databasePath">The storage path for the database</param>
        /// <param name="databasePassword">The password for the database connection</param>
        public ScreensSqliteCacheStorage(String databaseName, String databasePath, String databasePassword)
        {
            _databaseName = databaseName;
            _databasePath = databasePath;
            _databasePassword = databasePassword;
            _key = "SqliteCacheStorage-" + databaseName;
        }


        /// <summary>
        /// Gets the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>Returns whether the cache contains a value for the given <paramref name="key"/>.</returns>
        public bool ContainsKey(StopCacheKey key)
        {
            List<RawStopItemDataCacheKey> results;

            try
            {
                // Obtain a lock for these particular criteria
                lock (NamedLocker.GetLock(_databaseName))
                {
                    this._TryExecuteQuery(key, out results);
                }
                return results.Any();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Determines whether the specified key is dirty.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>Returns whether the cached value is dirty.</returns>
        public bool IsDirty(StopCacheKey key)
        {
            // The query and the dirty check run under the same per-database lock.
            lock (NamedLocker.GetLock(_databaseName))
            {
                List<RawStopItemDataCacheKey> results;
                this._TryExecuteQuery(key, out results);
                if (results != null && results.Count > 0)
                {
                    // A stop counts as dirty when any one of its rows is dirty. A stop with no
                    // rows is never dirty.
                    return results.Any(result => result.IsDirty);
                }

                return false;
            }
        }

        /// <summary>
        /// Gets the <see cref="System.Threading.Tasks.Task{System.Collections.Generic.List{RawStopItemDataCacheKey}}"/> with the specified key.
        /// </summary>
        /// <value>
        /// The <see cref="System.Threading.Tasks.Task{System.Collections.Generic.List{RawStopItemDataCacheKey}}"/>.
        /// </value>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        Task<List<RawStopItemDataCacheKey>> ICacheStorageSlim<StopCacheKey, List<RawStopItemDataCacheKey>>.this[StopCacheKey key]
        {
            get
            {
                return Task.Run(() =>
                {
                    lock (NamedLocker.GetLock(_databaseName))
                    {
                        List<RawStopItemDataCacheKey> results;
                        _TryExecuteQuery(key, out results);
                        if (results == null || results.Count == 0)
                        {
                            return null;
                        }

                        // Taking the list out of the in-memory dictionary means the next read of
                        // this key queries the database again.
                        _cache.TryRemove(key, out results);

                        return results;
                    }
                });
            }
        }

        /// <summary>
        /// TryExecute the Query against the database using the given StopCacheKey key.
        /// </summary>
        /// <param name="key">The key to use to query the database.</param>
        /// <param name="results">The structure of results, to return after the execution of the query.</param>
        /// <returns>Whether the query executed successfully.</returns>
        private bool _TryExecuteQuery(StopCacheKey key, out List<RawStopItemDataCacheKey> results)
        {
            // Serves from the in-memory dictionary first. The database is queried only on a miss.
            if (!_cache.TryGetValue(key, out results))
            {
                var connection = SqliteConnectionManager.GetConnection(_key, _databaseName, _databasePassword);
                // The stop key's ToString() is matched against the StopId column. The table name
                // is the row type's name.
                results = connection.Query<RawStopItemDataCacheKey>("SELECT * FROM " + typeof(RawStopItemDataCacheKey).Name + " WHERE StopId = ?", key.ToString());

                List<RawStopItemDataCacheKey> valuesToCache = results;
                // An empty result is cached as well, so later lookups for that stop skip the
                // database until the entry is removed.
                _cache.AddOrUpdate(key, results, (cachekey, existingValue) => valuesToCache);
            }

            // Always reports success. Query failures surface as exceptions, not as false.
            return true;
        }

        /// <summary>
        /// Removes the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>True if the value is removed.</returns>
        /// <exception cref="System.NotImplementedException"></exception>
        public bool Remove(StopCacheKey key)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Adds the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <returns>True if the value is added.</returns>
        /// <exception cref="System.NotImplementedException"></exception>
        public bool Add(StopCacheKey key, List<RawStopItemDataCacheKey> value)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Adds a new value at the specified key overwriting any previous value.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <returns>True if the value is added.</returns>
        public bool AddOrUpdate(StopCacheKey key, List<RawStopItemDataCacheKey> value)
        {
            // Nothing is stored. Writes are accepted and dropped by this storage.
            return true;
        }

        /// <summary>
        /// Gets all the stored values from the cache manager.
        /// </summary>
        /// <returns>All the stored values.</returns>
        /// <exception cref="System.NotImplementedException"></exception>
        public List<List<RawStopItemDataCacheKey>> GetAllStoredValues()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The rows belong to the raw stop data storage, so only what was read from it is
        /// forgotten; the next lookup queries the database again.
        /// </summary>
        public bool Clear()
        {
            _cache.Clear();
            return true;
        }

        public void Invalidate()
        {
            _cache.Clear();
        }

        /// <summary>
        /// Sets whether the value at the specified key is dirty.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="isDirty">Whether the item is dirty.</param>
        /// <returns>Whether the value is set.</returns>
        public bool SetDirty(StopCacheKey key, bool isDirty)
        {
            // Dirty flags are not written here. IsDirty reads them only from the stored rows.
            return true;
        }

        /// <summary>
        /// Gets the count of items in the cache.
        /// </summary>
        /// <value>
        /// The count of items in the cache.
        /// </value>
        public int Count { get; }

        /// <summary>
        /// Determines whether the cache contains the key specified by using the provided equality comparer.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="equalityComparer">The equality comparer.</param>
        /// <returns>Whether the cache contains the key specified by using the provided equality comparer.</returns>
        public bool ContainsKey(StopCacheKey key, IEqualityComparer<StopCacheKey> equalityComparer)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets the <see cref="System.Collections.Generic.IEnumerable{System.Collections.Generic.List{RawStopItemDataCacheKey}}"/> with the specified key.
        /// </summary>
        /// <value>
        /// The <see cref="System.Collections.Generic.IEnumerable{System.Collections.Generic.List{RawStopItemDataCacheKey}}"/>.
        /// </value>
        /// <param name="key">The key.</param>
        /// <param name="equalityComparer">The equality comparer.</param>
        /// <returns></returns>
        /// <exception cref="System.NotImplementedException"></exception>
        Task<IEnumerable<List<RawStopItemDataCacheKey>>> ICacheStorage<StopCacheKey, List<RawStopItemDataCacheKey>>.this[StopCacheKey key, IEqualityComparer<StopCacheKey> equalityComparer]
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Removes the specified using the provided equality comparer.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="equalityComparer">The equality comparer.</param>
        /// <returns>Whether the value is removed.</returns>
        public bool Remove(StopCacheKey key, IEqualityComparer<StopCacheKey> equalityComparer)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Method to dispose all objects we hold on to and not needed anymore
        /// </summary>
        public void Dispose()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Removes the stop out of the temporary storage database
        /// </summary>
        /// <param name="key"></param>
        /// <returns>Returns a bool whether removing was successful.</returns>
        public bool RemoveStopData(StopCacheKey key)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Prints a debugging message
        /// </summary>
        /// <param name="message"></param>
        /// <param name="method"></param>
        /// <param name="parameters"></param>
        [Conditional("DEBUG")]
        protected void DebugPrint(string message, string method, params string[] parameters)
        {
            // Only DEBUG builds compile calls to this. The joined text goes nowhere beyond the
            // builder.
            StringBuilder sb = new StringBuilder();
            if ((parameters != null) && (parameters.GetCount() > 0))
            {
                sb.Append(parameters[0]);

                for (int index = 1; index < parameters.GetCount(); ++index)
                    sb.Append(", ").Append(parameters[index]);
            }
        }

    }
}
