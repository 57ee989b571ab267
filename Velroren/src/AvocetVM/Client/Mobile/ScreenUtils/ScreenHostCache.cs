namespace Velroren.AvocetVM.Client.Mobile.ScreenUtils
{
    using System.Threading.Tasks;

    using Velroren.AvocetVM.Client.Mobile.ScreenHosts;
    using Velroren.AvocetVM.Threading;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;

    /// <summary>
    /// Static cache of screen hosts keyed by screen id, for example a BuildLinkHostId value.
    /// </summary>
    public sealed class ScreenHostCache
    {
        #region Fields

        private static ConcurrentDictionary<string, IScreenHost> _screenHostCache = new ConcurrentDictionary<string, IScreenHost>();

        private static ReaderWriterLockSlim cacheLock = new ReaderWriterLockSlim();

        #endregion

        #region Methods

        /// <summary>
        /// Adds a screen host to the cache using the ScreenId property on the screen as the key.
        /// </summary>
        /// <param name="screenHost">The ScreenHost to be added.</param>
        /// <param name="screenId">screen id used as a key for the screenhost</param>
        public static void AddScreenHost(IScreenHost screenHost, string screenId)
        {
            // A null host is rejected; a null screenId makes TryAdd throw.
            if (screenHost == null)
            {
                throw new System.ArgumentException("Unable to add screen host to the screen host cache.");
            }
            // TryAdd keeps the first host for an id; a later add with the same id is silently
            // ignored.
            _screenHostCache.TryAdd(screenId, screenHost);
        }

        /// <summary>
        /// Get the ScreenHost for the given ScreenId, if the screen is not
        /// in the cache a null value will be returned.
        /// </summary>
        /// <param name="screenId">The ScreenId to be searched for.</param>
        public static IScreenHost GetScreenHost(string screenId)
        {
            _screenHostCache.TryGetValue(screenId, out IScreenHost screenHost);
            return screenHost;
        }

        /// <summary>
        /// Remove a cached ScreenHost using the ScreenId as the key.
        /// </summary>
        /// <param name="screenId">screen id for teh screenhost to be removed.</param>
        public static void DeleteController(string screenId)
        {
            // Removes the host entry only; the removed host is not disposed here.
            _screenHostCache.TryRemove(screenId, out _);            
        }

        /// <summary>
        /// Clear all cached screens.
        /// </summary>
        public static void ClearCache()
        {
            using (new WriterLock(cacheLock))
            {
                // Hosts are disposed in parallel before the dictionary is cleared.
                Parallel.ForEach(_screenHostCache, (cache) =>
                {
                    cache.Value?.Dispose();
                });
                _screenHostCache.Clear();
            }
        }

        /// <summary>
        /// Gets a list of the keys of the screen hosts in the cache.
        /// </summary>
        public static List<string> GetCacheKeys()
        {
            using (new ReaderLock(cacheLock))
            {
                // Snapshot of the keys taken at call time.
                return _screenHostCache.Keys.ToList();
            }
        }

        #endregion
    }
}
