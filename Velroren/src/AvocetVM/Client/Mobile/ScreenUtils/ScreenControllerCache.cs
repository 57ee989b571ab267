namespace Velroren.AvocetVM.Client.Mobile.ScreenUtils
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using Velroren.AvocetVM.Client.Mobile.ScreenControllers;
    using Velroren.AvocetVM.Threading;

    /// <summary>
    /// Represents the cache for ScreenController objects. The cache is thread
    /// safe using a ReaderWriter lock.
    /// </summary>
    public sealed class ScreenControllerCache
    {
        #region Fields

        /// <summary>
        /// Keys are ScreenIds of the form "itemId-screenDefId" built by
        /// ScreenCoordinator.BuildScreenId.
        /// </summary>
        private static ConcurrentDictionary<string, IScreenController> _screenControllerCache = new ConcurrentDictionary<string, IScreenController>();

        private static ReaderWriterLockSlim cacheLock = new ReaderWriterLockSlim();

        #endregion

        #region Methods

        /// <summary>
        /// Adds a screen controller to the cache, the ScreenId property on the screen control is used
        /// as the key into the cache.
        /// </summary>
        /// <param name="controller">The ScreenConttoller to be added.</param>
        /// <param name="forceReplace">Forced an existing cached controller to be replaced</param>
        public static void LoadController(IScreenController controller, bool forceReplace = false)
        {
            // An empty ScreenId would make an unusable key, so it is rejected before touching the
            // cache.
            if (string.IsNullOrEmpty(controller.ScreenId))
            {
                throw new ArgumentException("Unable to add controller to the screen controller cache. The referenced screen must have a valid IScreen object with an assigned ScreenID");
            }
            // Same keep-unless-forced rule as ScreenCache.LoadScreen.
            if (!_screenControllerCache.ContainsKey(controller.ScreenId) | forceReplace)
            {
                _screenControllerCache.AddOrUpdate(
                    controller.ScreenId,
                    controller,
                    (cachekey, existingValue) =>
                    {
                        return controller;
                    });
            }
        }

        /// <summary>
        /// Get the ScreenController for the given ScreenId, if the controller is not
        /// in the cache a null value will be returned.
        /// </summary>
        /// <param name="screenId">The ScreenId to be searched for</param>
        /// <returns>the controll if found else NULL</returns>
        public static IScreenController GetController(string screenId)
        {
            _screenControllerCache.TryGetValue(screenId, out IScreenController controller);
            return controller;
        }

        /// <summary>
        /// Remove a cached controller using the ScreenId as the key.
        /// </summary>
        /// <param name="screenId">The ScreenId to be removed from the cache</param>
        public static void DeleteController(string screenId)
        {
            _screenControllerCache.TryRemove(screenId, out _);
        }

        /// <summary>
        /// Clear all cached controllers.
        /// </summary>
        public static void ClearCache()
        {
            using (new WriterLock(cacheLock))
            {
                // Controllers are disposed in parallel, so their Dispose must tolerate running on
                // worker threads at the same time.
                Parallel.ForEach(_screenControllerCache, (cache) =>
                {
                    cache.Value?.Dispose();
                });
                _screenControllerCache.Clear();
            }
        }

        /// <summary>
        /// Gets a list of the keys of the screen controllers in the cache.
        /// </summary>
        public static List<string> GetCacheKeys()
        {
            using (var readerLock = new ReaderLock(cacheLock))
            {
                // Returns a snapshot; controllers added or removed afterwards are not reflected in
                // it.
                return _screenControllerCache.Keys.ToList();
            }
        }

        public static List<string> GetCacheKeys(DataModels.RoutesAndStops.Stop stop)
        {
            // A null stop or a stop with no items yields an empty list rather than every key.
            if (stop == null || !stop.StopItems.Any())
            {
                return new List<string>();
            }

            using (var readerLock = new ReaderLock(cacheLock))
            {
                return _screenControllerCache.Keys.ToList().FindAll(key =>
                {
                    // A key starts with its item id and '-' (ScreenCoordinator.BuildScreenId), so
                    // "A1-S2-LINKHOST" matches item "A1", and so does "W-1-S2" item "W-1".
                    return stop.StopItems.Any(s => key.StartsWith(s.ItemId + "-", StringComparison.Ordinal));
                });
            }
        }

        #endregion
    }
}
