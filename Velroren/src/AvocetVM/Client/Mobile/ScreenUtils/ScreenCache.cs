namespace Velroren.AvocetVM.Client.Mobile.ScreenUtils
{
    using System.Threading.Tasks;

    using Velroren.AvocetVM.Client.Mobile.Screens;
    using Velroren.AvocetVM.Threading;
    using System.Collections.Concurrent;
    using System.Threading;

    /// <summary>
    /// Static cache of screens keyed by ScreenId, shared by the whole process until ClearCache
    /// runs.
    /// </summary>
    public sealed class ScreenCache
    {
        #region Fields

        private static ConcurrentDictionary<string, IScreen> _screenCache = new ConcurrentDictionary<string, IScreen>();

        private static ReaderWriterLockSlim cacheLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

        #endregion

        #region Methods

        /// <summary>
        /// Adds a screen to the cache, the ScreenId property on the screen is used
        /// as the key into the cache.
        /// </summary>
        /// <param name="screen">The screen to be cached.</param>
        /// <param name="forceReplace">Force any existing cached value to be replaced.</param>
        public static void LoadScreen(IScreen screen, bool forceReplace = false)
        {
            // Non-short-circuit OR; without forceReplace an existing entry is kept, and the
            // ContainsKey check and the add are not atomic together.
            if (!_screenCache.ContainsKey(screen.ScreenId) | forceReplace)
            {
                _screenCache.AddOrUpdate(screen.ScreenId,
                                         screen,
                                         (cachekey, existingValue) =>
                                         {
                                             return screen;
                                         });
            }
        }

        /// <summary>
        /// Get the IScreen for the given ScreenId, if the controller is not
        /// in the cache a null value will be returned.
        /// </summary>
        /// <param name="screenId">The ScreenId to be searched for</param>
        /// <returns>The requested screen if found else null</returns>
        public static IScreen GetScreen(string screenId)
        {
            _screenCache.TryGetValue(screenId, out IScreen screen);
            return screen;
        }

        /// <summary>
        /// Remove a cached controller using the ScreenId as the key.
        /// </summary>
        /// <param name="screenId">The ScreenId to be removed from the cache</param>
        public static void DeleteScreen(string screenId)
        {
            _screenCache.TryRemove(screenId, out _);
        }

        /// <summary>
        /// Clear all cached screens.
        /// </summary>
        public static void ClearCache()
        {
            using (new WriterLock(cacheLock))
            {
                // Each cached screen is disposed before the dictionary is emptied, so a caller
                // still holding a screen from GetScreen gets a disposed object.
                Parallel.ForEach(_screenCache, ( cache ) =>
                {
                    cache.Value?.Dispose();
                });
                _screenCache.Clear();
            }
        }

        #endregion
    }
}
