/*
 * Picks the server API version the mobile client talks to and judges whether the app and the
 * server are compatible. An XML metadata file is loaded on first use; it lists appInfo entries,
 * each with an appVersion, a supportedAPIVersion and features, and the highest appVersion is taken
 * as this app's version. SetWebAPIVersion reads the server's Swagger model and takes the server
 * version from its apiVersion field or from the version numbers in its path keys. It then chooses
 * the lower of the server version and the app's supported version and sets the URL prefixes on
 * WebApiClientService. When offline, or on failure, it uses the last version stored in settings.
 * GetURLPrefix(path), IsFeatureCompatible and CheckCompatibility read the state that call leaves
 * behind.
 */
using MobileClientObjectsShared.DataModels.Versioning;
using Velroren.AvocetVM.Client.Mobile.Network;
using Velroren.AvocetVM.Client.Mobile.Settings;
using Velroren.AvocetVM.Web;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Security.Authentication;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Xml.XPath;
using TinyIoC;

namespace MobileClientObjectsShared.Versioning
{
    public class VersionManager : IVersionManager {

        /// <summary>
        /// The version information
        /// </summary>
        private VersionInfo _versionInfo;
        private double _webAPIVersion;
        private SwaggerModel _swaggerModel;
        private INetworkConnectionService _networkConnectionService;
        private ISettingsService _settingsService;
        /// <summary>
        /// Holds the server versions, highest first: one entry when Swagger gives an apiVersion,
        /// otherwise the distinct versions parsed from its paths. It stays null until
        /// SetWebAPIVersion has read a Swagger model.
        /// </summary>
        protected List<double> _availableAPIVersions;

        protected VersionInfo VersionInfo {
            get {
                lock (_lockObject) {
                    // The file is loaded once, under the lock, so concurrent first reads share one
                    // load. A null result is not kept, so the next access reads the file again.
                    return _versionInfo ?? (_versionInfo = LoadVersionInfo(_metaDataFileName));
                }
            }
            set {
                _versionInfo = value;
            }
        }
        
        /// <summary>
        /// The lock object
        /// </summary>
        private readonly object _lockObject = new object();
        private bool _enforceSSLCheck = true;
        private readonly string _metaDataFileName;
        private double _appVersion;
        private bool _isAppVersionSet;

        public VersionManager(string metaDataFileName) {
            _networkConnectionService = TinyIoCContainer.Current.Resolve<INetworkConnectionService>();
            _settingsService = TinyIoCContainer.Current.Resolve<ISettingsService>();
            _metaDataFileName = metaDataFileName;
            SetEnforceSSLCheckValue();

        }

        private double AppVersion {
            get {
                lock (_lockObject) {
                    // A separate flag is used so that a computed version of 0 is still cached.
                    if (!_isAppVersionSet) {
                        _appVersion = GetAppVersion();
                        _isAppVersionSet = true;
                    }
                    return _appVersion;
                }
            }
        }
        private Task _setWebAPIVersionTask;
        public Task SetWebAPIVersionTask {
            get {
                // The task starts only on first read while no version is known. If WebAPIVersion
                // was set some other way first, this returns null.
                if (_setWebAPIVersionTask == null && _webAPIVersion == 0) {
                    _setWebAPIVersionTask = SetWebAPIVersion();
                }
                return _setWebAPIVersionTask;
            }
        }

        public double WebAPIVersion {
            get {
                return _webAPIVersion;
            }
            protected set {
                _webAPIVersion = value;
            }
        }

        protected double GetAppVersion() {
            // Versions are ordered as numbers, so "10.1" ranks above "9.5" even though text order
            // would put it below. An empty AppInfoList makes FirstOrDefault return null and the
            // member access throw.
            return Convert.ToDouble(VersionInfo.AppInfoList.OrderByDescending((key => { return Convert.ToDouble(key.Version, CultureInfo.InvariantCulture); })).FirstOrDefault().Version, CultureInfo.InvariantCulture);
        }

        private string GetURLPrefix(double apiVersion) {
            // Invariant formatting keeps a decimal point in the version, e.g. 2.1 gives
            // "/avocet/v2.1" even under a comma-decimal culture.
            return FormattableString.Invariant($"/avocet/v{apiVersion}");
        }

        private string GetAvocetMobileURLPrefix(double apiVersion) {
            return FormattableString.Invariant($"/avocet/mobile/v{apiVersion}");
        }

        /// <summary>
        /// With versions [3, 2.5] and path "items", it tries "/avocet/mobile/v3/items" and then
        /// "/avocet/mobile/v2.5/items", returning the first key present in the Swagger paths. It
        /// returns empty when offline, before versions are known, or when no key matches.
        /// </summary>
        public string GetURLPrefix(string path) {
            if (_networkConnectionService.IsOnline && _availableAPIVersions != null) {
                foreach (var apiVersion in _availableAPIVersions) {
                    var urlPrefix = FormattableString.Invariant($"{GetAvocetMobileURLPrefix(apiVersion)}/{path}");
                    Velroren.AvocetVM.Web.PathItem pathItem = null;
                    if (_swaggerModel.paths.TryGetValue(urlPrefix, out pathItem)) {
                        return urlPrefix;
                    }
                }
            }
            return string.Empty;
        }

        private void SetEnforceSSLCheckValue() {
            _enforceSSLCheck = _settingsService.EnforceSSLCheck;
        }

        public async Task SetWebAPIVersion() {
            try {
                if (_networkConnectionService.IsOnline) {

                    // The client is initialized only when it has no Swagger model. A version
                    // already known gives versioned prefixes; otherwise the prefixes are empty.
                    if (WebApiClientService.WebApiClient?.SwaggerModel == null)
                    {
                        if (_webAPIVersion != 0)
                        {
                            await WebApiClientService.Initialize(null, null, null, GetURLPrefix(_webAPIVersion), GetAvocetMobileURLPrefix(_webAPIVersion), _enforceSSLCheck).ConfigureAwait(false);
                        }
                        else
                        {
                            await WebApiClientService.Initialize(null, null, null, "", "", _enforceSSLCheck).ConfigureAwait(false);
                        }
                    }
                    
                    var availableVersions = new List<double>();                    
                    _swaggerModel = await WebApiClientService.WebApiClient.GetSwagger().ConfigureAwait(false);
                    if (!string.IsNullOrEmpty(_swaggerModel.apiVersion)) {
                        double d;
                        // If apiVersion doesn't parse, d stays 0, which the rest of the class
                        // treats as an unknown version.
                        double.TryParse(_swaggerModel.apiVersion, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out d);
                        _webAPIVersion = d;
                        availableVersions.Add(_webAPIVersion);
                        _availableAPIVersions = availableVersions;
                        _settingsService.LastAccessWebAPIVersion = _webAPIVersion;
                    }
                    else {
                        var availableAPIs = _swaggerModel.paths.Keys.ToList();
                        foreach (var api in availableAPIs) {
                            double d;
                            // "/avocet/mobile/v2.5/items" splits into "", "2.5", ""; the first
                            // piece that is neither "." nor blank parses to 2.5. A path with no
                            // digits gives 0.
                            var apiSplit = Regex.Split(api, @"[^0-9\.]+");
                            double.TryParse(apiSplit.Where(c => c != "." && c.Trim() != "").FirstOrDefault(), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out d);
                            availableVersions.Add(d);
                        }
                        // Sorting highest first makes the first entry the newest server version. A
                        // 0 taken from a path without a version comes first only if every path
                        // gave 0.
                        _availableAPIVersions = availableVersions.Distinct().OrderByDescending((d) => { return d; }).ToList();
                        _webAPIVersion = _availableAPIVersions.FirstOrDefault();
                        _settingsService.LastAccessWebAPIVersion = _webAPIVersion;         
                    }
                    // The prefixes sent to the client use the lower of the server version and the
                    // app's supported version, so the app never calls a newer API than it
                    // declares.
                    var apiCompatibilityVersion = SetCompatibleWebApiVersion();
                    WebApiClientService.SetUriPrefix(GetURLPrefix(apiCompatibilityVersion), GetAvocetMobileURLPrefix(apiCompatibilityVersion));

                } else {

                    // Offline, the version comes from settings and the client's prefixes stay as
                    // they were.
                    _webAPIVersion = _settingsService.LastAccessWebAPIVersion;

                }
            }
            catch (Exception ex) {
                // Any failure falls back to the stored version. Only failures whose inner
                // exception is an authentication or socket error reach the caller.
                _webAPIVersion = _settingsService.LastAccessWebAPIVersion;
                if (ex.InnerException is AuthenticationException || ex.InnerException is SocketException)
                    throw ex;

            }

        }

        /// <summary>
        /// With supported 2 and server 3 it returns 2; with supported 3 and server 2.5 it returns
        /// 2.5. An unknown server version (0) gives 0, and an app version missing from the file
        /// gives a supported version of 0, which is returned.
        /// </summary>
        protected double SetCompatibleWebApiVersion() {
            double apiCompatibilityVersion = 0;
            double supportedAPIVersion = GetSupportedAPIVersion(AppVersion);

            if (_webAPIVersion != 0) {
                if (supportedAPIVersion < _webAPIVersion) {
                    apiCompatibilityVersion = supportedAPIVersion;
                }
                else if (supportedAPIVersion >= _webAPIVersion) {
                    apiCompatibilityVersion = _webAPIVersion;
                }
            }
            return apiCompatibilityVersion;
        }

        public bool IsFeatureCompatible(string featureId) {
            // Only the first appInfo in file order that lists the feature counts. The id
            // comparison is case-sensitive.
            var featureAppInfoList = VersionInfo.AppInfoList.Where(af => af.Features.Any(f => f.Id.Equals(featureId))).ToList();
            if (featureAppInfoList.Count <= 0)
                return false;
            double supportedAPIVersion;
            double.TryParse(featureAppInfoList.FirstOrDefault().SupportedAPIVersion, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out supportedAPIVersion);
            // The feature is compatible when the server version is at least the version that entry
            // requires. An unknown server version (0) always gives false.
            if (_webAPIVersion != 0 && supportedAPIVersion <= _webAPIVersion)
                return true;

            return false;
        }

        /// <summary>
        /// With supported 2 and server 3 it returns NeedAppUpdate; with supported 3 and server 2 it
        /// returns NeedAPIUpdate. An unknown server version counts as Compatible.
        /// </summary>
        public Compatibility CheckCompatibility() {
            double supportedAPIVersion = GetSupportedAPIVersion(AppVersion);
            if (_webAPIVersion != 0) {
                if (supportedAPIVersion < _webAPIVersion)
                    return Compatibility.NeedAppUpdate;
                else if (supportedAPIVersion > _webAPIVersion)
                    return Compatibility.NeedAPIUpdate;
                else
                    return Compatibility.Compatible;
            }
            return Compatibility.Compatible;
        }

        protected double GetSupportedAPIVersion(double appVersion) {
            double apiVersion;
            // The file's appVersion is compared as a number, so "2.0" matches 2; 0 is returned when
            // no entry matches.
            double.TryParse(VersionInfo.AppInfoList.Where(app => Convert.ToDouble(app.Version, CultureInfo.InvariantCulture) == appVersion).FirstOrDefault()?.SupportedAPIVersion, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out apiVersion);
            return apiVersion;
        }


        /// <summary>
        /// This is overridable, so the data can come from somewhere other than a file path.
        /// </summary>
        protected virtual VersionInfo LoadVersionInfo(string metaDataFileName) {
           
                XDocument versionDoc = XDocument.Load(metaDataFileName);
                return _LoadXmlData(versionDoc);
            
        }

        protected VersionInfo _LoadXmlData(XDocument versionDoc) {
            // A missing appVersion, supportedAPIVersion, id or title attribute makes .Value throw.
            var vList = from versionInfo in versionDoc.Descendants("versionInfo")
                        select new VersionInfo {
                            AppInfoList = (from appInfo in versionInfo.Descendants("appInfo")
                                           select new AppInfo
                                           {
                                               Version = appInfo.Attribute("appVersion").Value,
                                               SupportedAPIVersion = appInfo.Attribute("supportedAPIVersion").Value,
                                               Features = (from feature in appInfo.Descendants("feature")
                                                           select new Feature
                                                           {
                                                               Id = feature.Attribute("id").Value,
                                                               Title = feature.Attribute("title").Value
                                                           }).ToList()
                                           }).ToList()
                        };
            
            // Only the first versionInfo element is used. A document with none returns null.
            return vList.FirstOrDefault();
        }

    }
}
