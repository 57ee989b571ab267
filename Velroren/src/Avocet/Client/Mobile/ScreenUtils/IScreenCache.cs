using System;
using Velroren.AvocetVM.Client.Mobile.Screens;

namespace Velroren.Avocet.Client.Mobile.ScreenUtils
{
    /// <summary>
    /// Keeps screens by id so that navigation reuses them instead of building new ones.
    /// </summary>
    public interface IScreenCache
    {
        /// <summary>
        /// Loads the screen given a screen. If a screen with the same id has already 
        /// been loaded then it is replaced if the 'do not replace' flag is false
        /// </summary>
        /// <param name="screen">Screen.</param>
        /// <param name="forceReplace">Forces replacement with a new screen object</param>
        void LoadScreen(IScreen screen, bool forceReplace = false);
        

        /// <summary>
        /// Returns an already existing screen. A NullReferenceException is
        /// raised if the screen cannot be found
        /// </summary>
        /// <returns>The screen.</returns>
        /// <param name="screenId">Screen id.</param>
        IScreen GetScreen(string screenId);

        /// <summary>
        /// Deletes the screen given a screen id. This is only used if we explicitly
        /// need to dispose a cached screen. Normally screens are disposed by Android
        /// </summary>
        /// <param name="screenId">Screen id.</param>
        void DeleteScreen(string screenId);

        /// <summary>
        /// Call this to completely clear out all cached screens. Currently used by the
        /// general settings screen to completely reset the cache
        /// </summary>
        void ClearCache();
    }
}
