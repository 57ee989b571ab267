#region Using Directives

using System;
using System.Resources;

#endregion

namespace Velroren.AvocetVM.Resources
{
    /// <summary>
    /// Static access to localized strings for the core. Constructing an instance registers the
    /// app's resource manager for all callers, and the last instance constructed wins. Until one
    /// is registered, lookups use the server resources (ResourceCache) and the callers' defaults,
    /// so the core also runs where no app resources exist.
    /// </summary>
    public sealed class ResMgr
    {
        private static ResMgrMobileCore _resMgrMobileCore = new ResMgrMobileCore(null);
        public ResMgr(ResourceManager resourceManager)
        {
            _resMgrMobileCore = new ResMgrMobileCore(resourceManager);
        }

        public static string GetString(string key)
        {
            return GetString(key, string.Empty);
        }

        public static string GetString(string key, string defaultValue)
        {
            return _resMgrMobileCore.GetString(key, defaultValue);
        }

        public static string GetStringFormat(string key, string defaultValue, params object[] formatStringObjects)
        {
            return _resMgrMobileCore.GetStringFormat(key, defaultValue, formatStringObjects);
        }
    }
}
