/*
 * Wraps a ResourceManager in a ResMgrMobileCore stored in a static field, so constructing any
 * ResMgr registers it for the static string lookups. Lookups must come after at least one
 * construction; until then each static method throws.
 */
#region Using Directives

using System;
using Velroren.AvocetVM.Resources;
using System.Resources;

#endregion

namespace Velroren.AvocetVM.Client.Resources
{
    public sealed class ResMgr
    {
        /// <summary>
        /// Shared by every instance. Each constructor call replaces the core that all static
        /// callers use from then on.
        /// </summary>
        private static ResMgrMobileCore _resMgrMobileCore;
        public ResMgr(ResourceManager resourceManager)
        {
            _resMgrMobileCore = new ResMgrMobileCore(resourceManager);
        }

        public static string GetString(string key)
        {
            return GetString(key, string.Empty);
        }

        /// <summary>
        /// Both lookups check registration themselves and hand the key, default and any format
        /// arguments straight to the core.
        /// </summary>
        public static string GetString(string key, string defaultValue)
        {
            if (_resMgrMobileCore == null)
            {
                throw new Exception("ResourceManager is not registered");
            }
            return _resMgrMobileCore.GetString(key, defaultValue);
        }

        public static string GetStringFormat(string key, string defaultValue, params object[] formatStringObjects)
        {
            if (_resMgrMobileCore == null)
            {
                throw new Exception("ResourceManager is not registered");
            }
            return _resMgrMobileCore.GetStringFormat(key, defaultValue, formatStringObjects);
        }
    }
}
