/*
 * Holds one static flag recording whether the client cache is loaded; only SetCacheState changes
 * it.
 */
using Velroren.AvocetVM.Utilities;
using System.Xml.Serialization;

namespace Velroren.AvocetVM.Client.Shell.ClientCache
{
    public class CacheManager
    {
        public enum CacheState { Unloaded, Loaded };
        /// <summary>
        /// Starts as Unloaded, the enum's default value.
        /// </summary>
        private static CacheState cacheState;

        static CacheManager()
        {
            
        }

        /// <summary>
        /// Set the cache state flag
        /// </summary>
        public static void SetCacheState(CacheState state){ CacheManager.cacheState = state; }
    }
}
