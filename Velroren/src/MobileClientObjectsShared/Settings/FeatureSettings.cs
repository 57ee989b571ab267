/*
 * Answers feature switches and builds the report address for the last used application, reading
 * ConfigCache with the key from ISettingsService.LastApplicationId. The settings service is
 * resolved from the TinyIoC container in the constructor, so it must be registered before
 * construction. EnableSourceTypeColorDisplay keeps whatever SetEnableSourceTypeColorDisplay last
 * computed and is false before the first call.
 */
using Velroren.AvocetVM.Client.Mobile.Settings;
using Velroren.AvocetVM.Config;
using System;

namespace MobileClientObjectsShared.Settings
{
    public class FeatureSettings : IFeatureSettings
    {
        private bool _enableSourceTypeColorDisplay;
        private ISettingsService _settingsService;
        public bool EnableSourceTypeColorDisplay
        {
            get { return _enableSourceTypeColorDisplay; }
        }

        public FeatureSettings()
        {
            _settingsService = TinyIoC.TinyIoCContainer.Current.Resolve<ISettingsService>();
        }

        /// <summary>
        /// Sets whether source type colors are displayed
        /// </summary>
        public bool SetEnableSourceTypeColorDisplay()
        {
            // Resolved on each call rather than in the constructor, so these only need to be
            // registered by the time this method runs.
            var versionManager = TinyIoC.TinyIoCContainer.Current.Resolve<Versioning.IVersionManager>();
            var sourceColorCache = TinyIoC.TinyIoCContainer.Current.Resolve<Caching.ISourceColorCache>();

            // Three conditions must all hold: API support for SOURCE_COLOR, the
            // enableSourceTypeColorDisplay config flag, and an available source colour cache. The
            // && stops at the first false one, so later checks are not queried.
            _enableSourceTypeColorDisplay = (versionManager.IsFeatureCompatible("SOURCE_COLOR") && ConfigCache.IsMobileFeatureEnable(_settingsService.LastApplicationId.Key, "enableSourceTypeColorDisplay") && sourceColorCache.IsSourceCacheAvailable());
            return _enableSourceTypeColorDisplay;
        }

        public bool IsReportsEnable()
        {
            return ConfigCache.IsMobileFeatureEnable(_settingsService.LastApplicationId.Key, "enableReports");
        }

        public string GetReportUrl()
        {
            var reportServerUrl = ConfigCache.GetReportServerUrl(_settingsService.LastApplicationId.Key);
            var reportServerService = ConfigCache.GetReportServerService(_settingsService.LastApplicationId.Key);
            var reportPath = ConfigCache.GetDefaultReportPath(_settingsService.LastApplicationId.Key);

            string reportUrl = string.Empty;

            // Each part loses its leading and trailing slashes and is joined with a single '/'.
            // Example: "srv/", "/svc/" and "/a/b/" give "srv/svc/a/b". With no server URL the
            // result starts with '/', as in "/svc/a/b". All three empty gives an empty string.
            if (!string.IsNullOrEmpty(reportServerUrl)) { reportUrl = reportServerUrl.Trim('/') ?? ""; }

            if (!string.IsNullOrEmpty(reportServerService))
            {
                reportUrl = reportUrl + "/" + reportServerService.Trim('/');
            }

            if (!string.IsNullOrEmpty(reportPath))
            {
                reportUrl = reportUrl + "/" + reportPath.Trim('/');
            }

            return reportUrl;
        }
    }
}
