#region Using Directives

using System;
using System.Globalization;
using System.Resources;

#endregion

namespace Velroren.AvocetVM.Resources
{
    /// <summary>
    /// Looks up localized strings: first the application's resources sent by the server
    /// (ResourceCache: type and property labels, screen texts), then the app's own resource set
    /// for the current UI culture, when one is given. A key that neither holds gives the default
    /// value passed by the caller.
    /// </summary>
    public class ResMgrMobileCore
    {
        private readonly ResourceManager _resourceManager;

        public ResMgrMobileCore(ResourceManager resourceManager)
        {
            _resourceManager = resourceManager;
        }

        public string GetString(string key, string defaultValue)
        {
            string value = ResourceCache.GetString(key);
            if (string.IsNullOrEmpty(value) && _resourceManager != null)
            {
                value = _resourceManager.GetString(key, CultureInfo.CurrentUICulture);
            }
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }

        public string GetStringFormat(string key, string defaultValue, object[] formatStringObjects)
        {
            return string.Format(GetString(key, defaultValue), formatStringObjects);
        }
    }
}
