/*
 * Loads the mobile client's reference-data caches after login, each from a web API or from the
 * device's local copy, and can wipe them all. LoadCachesAfterLogin first calls
 * CheckUpToDateCaches, which sends the stored cache-version map to the server and records which
 * cache types the server confirms as current. CalculatePriority then picks Local for those types
 * and Server for the rest. Each Load method hands its endpoint and its cache's apply, write and
 * local-load delegates to LoadCacheUsingWebAPI, either directly or through
 * LoadVersionedCacheUsingWebAPI, which unwraps a versioned envelope and records its version. When
 * every load has finished, the version map is saved to settings so the next login can verify it.
 */
using MobileClientObjectsShared.Settings;
using Velroren.AvocetVM.Calculation;
using Velroren.AvocetVM.Client.Mobile.Caching;
using Velroren.AvocetVM.Client.Mobile.Settings;
using Velroren.AvocetVM.Config;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.Security;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Web;
using Velroren.AvocetVM.Client.Mobile.Network;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml.Linq;
using SharedInterfaces.CacheContracts;
using MobileClientObjectsShared.Caching;
using MobileClientObjectsShared.Versioning;
using TinyIoC;

namespace Velroren.AvocetVM.Client.Shell.ClientCache
{
    /// <summary>
    /// All members are static, so the version map, the up-to-date set and the item-type load task
    /// are shared by every caller in the process.
    /// </summary>
    public class MobileCacheManager
    {
        /// <summary>
        /// The ALLOW_SAVE_PASSWORD feature decides which response shape is requested and which
        /// ApplicationIdCache method applies it. The final false asks for the first server call
        /// without authentication. This load is not versioned, so it never touches _cacheVersions.
        /// </summary>
        public static async Task LoadApplicationIds(MobileCachePriority priority)
        {
            if (TinyIoCContainer.Current.Resolve<IVersionManager>().IsFeatureCompatible("ALLOW_SAVE_PASSWORD"))
            {
                await LoadCacheUsingWebAPI<IList<KeyValuePair<string, List<KeyValuePair<string, string>>>>>(
                    WebApiClientService.AvocetMobileUriPrefix + "/authentication/AppIds", HttpMethod.Get, null,
                    ApplicationIdCache.SetApplicationIdsAndFeatures, ApplicationIdCache.WriteToLocalCache, ApplicationIdCache.LoadFromLocalCache, priority, false);
            }
            else
            {
                await LoadCacheUsingWebAPI<IList<StringPair>>(
                    WebApiClientService.AvocetMobileUriPrefix + "/authentication/AppIds", HttpMethod.Get, null,
                    ApplicationIdCache.ApplyApplicationIds, ApplicationIdCache.WriteToLocalCache, ApplicationIdCache.LoadFromLocalCache, priority, false);
            }
            
        }

        public static bool DumpAllLocalCaches()
        {
            try
            {
                // Resolved outside the null check below, so a null settings service throws here
                // and the method returns false.
                var settingsService = TinyIoCContainer.Current.Resolve<ISettingsService>();
                if (settingsService.LastApplicationId?.Key != null)
                {
                    // AppId is set from the last application id before the four dumps that follow,
                    // so it is already in place when they run.
                    DataConfig.AppId = settingsService.LastApplicationId?.Key;
                    SecurityCache.DumpLocalCache();
                    SystemConstantCache.DumpLocalCache();
                    UiConfigCache.DumpLocalCache();
                    UnitConverterCache.DumpLocalCache();
                }

                // These caches, and the files below, are cleared whether or not a last application
                // id is known.
                CodeListCache.DumpLocalCache();
                ConfigCache.ClearCache();
                ItemSubTypeDefCache.DumpLocalCache();
                ItemTypeDefCache.DumpLocalCache();
                ResourceCache.DumpLocalCache();
                TinyIoCContainer.Current.Resolve<ISourceColorCache>().DumpLocalCache();

                var folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                // Unlike the other files, this path is not combined with the personal folder.
                // File.Delete does not throw when a file is absent, so missing caches do not make
                // the method fail.
                File.Delete(Constants.ConfigXmlCacheFile);
                File.Delete(Path.Combine(folder, Constants.MobileLegacyCacheDB));
                File.Delete(Path.Combine(folder, Constants.TransactionDataCache));
                File.Delete(Path.Combine(folder, Constants.RawStopDataCache));
                File.Delete(Path.Combine(folder, Constants.RouteAndStopCache));
                File.Delete(Path.Combine(folder, Constants.SaveQueue));
                File.Delete(Path.Combine(folder, Constants.ReferenceItemCache));
                File.Delete(Path.Combine(folder, Constants.SourceColorCacheFile));

                // Runs last, so the stored versions are cleared only after every cache and file
                // has been removed.
                _SetSettingsCacheVersionToEmpty(settingsService);
                return true;
            }
            catch (Exception)
            {
                // Any failure stops the remaining dumps and deletes, and the stored version map is
                // left as it was.
                return false;
            }
        }

        private static void _SetSettingsCacheVersionToEmpty(ISettingsService settingsService)
        {
            // An empty dictionary is stored as JSON rather than as an empty value, so it still
            // deserializes to a map. That map has no entries, so no cache type can be reported up
            // to date.
            var cacheString = SerializationUtils.SerializeToString(new Dictionary<string, string>(), SerializationTypeEnum.Json);
            settingsService.CacheVersionDictionary = cacheString;
        }

        /// <summary>
        /// Maps a cache type name to the version string the server sent for it. CheckUpToDateCaches
        /// fills it from settings, each versioned server load updates it, and LoadCachesAfterLogin
        /// saves it back to settings.
        /// </summary>
        private static Dictionary<string, string> _cacheVersions = new Dictionary<string, string>();

        // CheckUpToDateCaches replaces _cacheVersions, so the writes lock this fixed object instead.
        private static readonly object _cacheVersionsLock = new object();

        /// <summary>
        /// Cache types the server confirmed as current. CalculatePriority reads it, and it is only
        /// ever added to, in CheckUpToDateCaches.
        /// </summary>
        private static HashSet<string> _upToDateCaches = new HashSet<string>();

        #region Cache type values

        /// <summary>
        /// These names must match the CacheType values the server returns, because
        /// CalculatePriority looks them up in _upToDateCaches, which is filled from those server
        /// values.
        /// </summary>
        private const string CACHE_TYPE_CONFIG = "Config";

        private const string CACHE_TYPE_ITEM_TYPES = "ItemTypes";

        private const string CACHE_TYPE_UI_CONFIG = "UIConfig";

        private const string CACHE_TYPE_CODE_LIST = "CodeList";

        private const string CACHE_TYPE_ITEM_SUBTYPES = "ItemSubtypes";

        private const string CACHE_TYPE_RESOURCE = "Resource";

        private const string CACHE_TYPE_SECURITY = "Security";

        private const string CACHE_TYPE_UNITS = "Units";

        private const string CACHE_TYPE_CONSTANTS = "Constants";

        private const string CACHE_TYPE_SOURCE_COLOR = "SourceColor";

        #endregion

        public static Task LoadCachesAfterLogin(Action<Tuple<int, int>> reportProgressAction, MobileCachePriority priority = MobileCachePriority.Server)
        {
            // The work runs on the thread pool, so the caller gets a task back at once.
            return Task.Run(async () =>
            {
                // This must finish before the task list is built, because each CalculatePriority
                // call reads _upToDateCaches.
                await CheckUpToDateCaches().ConfigureAwait(false);

                try
                {
                    // Each load starts while the list is being built. The item-type load must come
                    // before the subtype load, because LoadItemSubTypeCache awaits the
                    // _LoadItemTypeDefCache task that LoadItemTypeDefCache assigns.
                    var cacheLoadTasks = new List<Task>
                    {
                        LoadItemTypeDefCache(CalculatePriority(CACHE_TYPE_ITEM_TYPES)),
                        LoadItemSubTypeCache(CalculatePriority(CACHE_TYPE_ITEM_SUBTYPES)),
                        LoadConfigCache(CalculatePriority(CACHE_TYPE_CONFIG)),
                        LoadUiConfigCache(CalculatePriority(CACHE_TYPE_UI_CONFIG)),
                        LoadCodeLists(CalculatePriority(CACHE_TYPE_CODE_LIST)),
                        LoadResourceCache(CalculatePriority(CACHE_TYPE_RESOURCE)),
                        LoadSecurityCache(CalculatePriority(CACHE_TYPE_SECURITY)),
                        LoadUnitConverterCache(CalculatePriority(CACHE_TYPE_UNITS)),
                        LoadSystemConstantCache(CalculatePriority(CACHE_TYPE_CONSTANTS))
                    };

                    // The source-color cache is loaded only when the server version supports the
                    // SOURCE_COLOR feature.
                    if (GetSourceColorFeatureCompatible())
                    {
                        cacheLoadTasks.Add(LoadSourceColorCache(CalculatePriority(CACHE_TYPE_SOURCE_COLOR)));
                    }
                    
                    if (reportProgressAction != null)
                    {
                        // The first report is (0, total). Each task's continuation then counts the
                        // tasks completed so far. For example, with 10 tasks, after three have
                        // completed a report of (3, 10) is sent.
                        reportProgressAction.Invoke(new Tuple<int, int>(0, cacheLoadTasks.Count()));
                        // The ContinueWith function is called once any of the tasks are complete and updates the progress bar
                        // by passing the number of done tasks (that are complete) and the total number of tasks to be complete
                        foreach (var t in cacheLoadTasks)
                        {
                            t.ContinueWith(task => { reportProgressAction(new Tuple<int, int>(cacheLoadTasks.Count(x => x.IsCompleted), cacheLoadTasks.Count())); }, TaskContinuationOptions.RunContinuationsAsynchronously);
                        }
                    }

                    // If any load throws, for example when no data is available, this await throws
                    // too and the version map is not saved.
                    await Task.WhenAll(cacheLoadTasks).ConfigureAwait(false);
                    SetFeaturesSettingFlags();
                    // Cache types that were loaded locally keep the version _cacheVersions already
                    // held. Server-loaded types carry the version recorded by
                    // LoadVersionedCacheUsingWebAPI.
                    var cacheString = await _cacheVersions.SerializeToStringAsync(SerializationTypeEnum.Json).ConfigureAwait(false);
                    var settingsService = TinyIoCContainer.Current.Resolve<ISettingsService>();
                    if (settingsService != null)
                    {
                        settingsService.CacheVersionDictionary = cacheString;
                    }
                }
                catch (Exception)
                {
                    throw;
                }
            });
        }

        public static async Task CheckUpToDateCaches()
        {

            string cacheVersions = null;
            var settingsService = TinyIoCContainer.Current.Resolve<ISettingsService>();
            if (settingsService != null)
            {
                cacheVersions = settingsService.CacheVersionDictionary;
            }

            var networkConnectionService = TinyIoCContainer.Current.Resolve<INetworkConnectionService>();
            // Verification needs a stored map and a network connection. Otherwise _cacheVersions
            // and _upToDateCaches stay as they were, and every cache loads with Server priority.
            if (!string.IsNullOrEmpty(cacheVersions) && networkConnectionService.IsOnline)
            {
                try
                {
                    _cacheVersions = await cacheVersions.DeserializeFromStringAsync<Dictionary<string, string>>(
                        SerializationTypeEnum.Json).ConfigureAwait(false);
                    // One entry is built per stored cache type. It carries that type's version,
                    // and its Cache flag is left at its default of false.
                    var versionsCheck = new List<VersionedCacheData<bool>>();
                    _cacheVersions.ForEach(kvp =>
                    {
                        versionsCheck.Add(new VersionedCacheData<bool>()
                        {
                            CacheType = kvp.Key,
                            CacheVersion = kvp.Value
                        });
                    });

                    // The server answers with the same entries, where Cache is true for each type
                    // whose stored version is still current.
                    versionsCheck = await WebApiClientService.CallMethodAs<List<VersionedCacheData<bool>>>(
                        WebApiClientService.AvocetMobileUriPrefix + "/cacheVersion/Verify",
                        To.Dict(new {parameterList = versionsCheck}),
                        HttpMethod.Post,
                        WebApiClient.JsonMime,
                        WebApiClient.JsonMime, true).ConfigureAwait(false);
                    versionsCheck.ForEach(vc =>
                    {
                        // For example, if {"Config":"12","Units":"4"} is stored and the server
                        // returns true only for Config, Config loads locally and Units loads from
                        // the server.
                        if (vc.Cache)
                        {
                            _upToDateCaches.Add(vc.CacheType);
                        }
                    });
                }
                catch (Exception)
                {
                    // If any issue, we just won't have any up-to-date caches.  Move on.
                    _cacheVersions = new Dictionary<string, string>();
                }
            }
        }

        public static Task LoadConfigCache(MobileCachePriority priority)
        {
            // The payload is an XML string. If parsing fails, the exception goes through
            // LoadCacheUsingWebAPI's rethrow and fails the login load.
            return LoadVersionedCacheUsingWebAPI<string>(
                    WebApiClientService.AvocetMobileUriPrefix + "/config/Versioned", HttpMethod.Get,
                    null, data => ConfigCache.SetConfig(XElement.Parse(data)), ConfigCache.WriteToLocalCache, ConfigCache.LoadFromLocalCache, priority);
        }

        public static Task LoadUiConfigCache(MobileCachePriority priority)
        {
            return LoadVersionedCacheUsingWebAPI<List<NameValuePair>>(
                    WebApiClientService.AvocetMobileUriPrefix + "/uiconfig/DataVersioned", HttpMethod.Get,
                    null, UiConfigCache.CacheCombinedUiConfigDoc, UiConfigCache.WriteToLocalCache, UiConfigCache.LoadFromLocalCache, priority);
        }

        public static Task LoadItemTypeDefCache(MobileCachePriority priority)
        {
            // The task is kept in a field so that LoadItemSubTypeCache can wait for item types to
            // be applied first.
            _LoadItemTypeDefCache = LoadVersionedCacheUsingWebAPI<TypeDefinitions>(
                    WebApiClientService.AvocetMobileUriPrefix + "/typeDef/itemDefsVersioned", HttpMethod.Get,
                    null, ItemTypeDefCache.ApplyTypeDefinitions, ItemTypeDefCache.WriteToLocalCache, ItemTypeDefCache.LoadFromLocalCache, priority);
            return _LoadItemTypeDefCache;
        }


        // Added to allow us to ensure the items are in the cache before attempting to read from it
        private static Task _LoadItemTypeDefCache;
        private static Task _LoadItemSubtypeDefCache;
        /// <summary>
        /// Subtype definitions are loaded only after item-type definitions have loaded. If the
        /// item-type load fails, that await rethrows and subtypes are not loaded. If this method is
        /// called before LoadItemTypeDefCache, the awaited field is null and the await throws.
        /// </summary>
        public static async Task LoadItemSubTypeCache(MobileCachePriority priority)
        {
            await _LoadItemTypeDefCache.ConfigureAwait(false);
            _LoadItemSubtypeDefCache = LoadVersionedCacheUsingWebAPI<List<SubTypeDefinition>>(
                WebApiClientService.AvocetMobileUriPrefix + "/itemSubTypeDef/jsonDataVersioned", HttpMethod.Get,
                null, ItemSubTypeDefCache.LoadSubtypeDefinitions, ItemSubTypeDefCache.WriteToLocalCache, ItemSubTypeDefCache.LoadFromLocalCache, priority);
            await _LoadItemSubtypeDefCache;
        }

        public static Task LoadCodeLists(MobileCachePriority priority)
        {
            return LoadVersionedCacheUsingWebAPI<IList<CodeListCacheToken>>(
                    WebApiClientService.AvocetMobileUriPrefix + "/codelist/DataVersioned", HttpMethod.Get,
                    null, CodeListCache.LoadMobileCodeLists, CodeListCache.WriteToLocalCache, CodeListCache.LoadFromLocalCache, priority);
        }

        public static Task LoadResourceCache(MobileCachePriority priority)
        {
            return LoadVersionedCacheUsingWebAPI<List<NameValuePair>>(
                    WebApiClientService.AvocetMobileUriPrefix + "/resource/DataVersioned",
                    HttpMethod.Get, null, ResourceCache.LoadFromMobileData, ResourceCache.WriteToLocalCache, ResourceCache.LoadFromLocalCache, priority);
        }

        public static Task LoadSecurityCache(MobileCachePriority priority)
        {
            // The factory and the read-only roles are set before the load whatever the priority. A
            // principal whose identity is not an Identity passes a null user id.
            SecurityCache.SecurityCacheFactory = new SecurityCacheFactoryMobile();

            var identity = ThreadUtils.CurrentPrincipal.Identity as Identity;
            SecurityCache.InitReadOnlyRoles(identity?.UserItemId); 

            return LoadVersionedCacheUsingWebAPI<List<NameValuePair>>(
                    WebApiClientService.AvocetMobileUriPrefix + "/security/DataVersioned",
                    HttpMethod.Get, null, SecurityCache.LoadFromData, SecurityCache.WriteToLocalCache, SecurityCache.LoadFromLocalCache, priority);
        }

        public static Task LoadUnitConverterCache(MobileCachePriority priority)
        {
            var settingsService = TinyIoCContainer.Current.Resolve<ISettingsService>();
            // isCultureChanged is sent only when it is true; otherwise the request carries no
            // extra parameters.
            var additionalParameters = To.Dict(new {isCultureChanged = settingsService.IsCultureChanged});

            return LoadVersionedCacheUsingWebAPI<List<NameValuePair>>(
                    WebApiClientService.AvocetMobileUriPrefix + "/units/DataVersioned",
                    HttpMethod.Get, settingsService.IsCultureChanged ? additionalParameters : null, UnitConverterCache.LoadFromMobileData, UnitConverterCache.WriteToLocalCache, UnitConverterCache.LoadFromLocalCache, priority);
        }

        public static Task LoadSystemConstantCache(MobileCachePriority priority)
        {
            return LoadVersionedCacheUsingWebAPI<List<NameValuePair>>(
                    WebApiClientService.AvocetMobileUriPrefix + "/constants/DataVersioned",
                    HttpMethod.Get, null, SystemConstantCache.LoadFromMobileData, SystemConstantCache.WriteToLocalCache, SystemConstantCache.LoadFromLocalCache, priority);
        }

        private static Task LoadSourceColorCache(MobileCachePriority priority)
        {
            var sourceColorCache = TinyIoCContainer.Current.Resolve<ISourceColorCache>();
            var versionManager = TinyIoCContainer.Current.Resolve<IVersionManager>();
            // The version manager supplies the full URL. An empty result means the server offers
            // no such endpoint, so the load is skipped as already complete.
            var path = versionManager.GetURLPrefix("SourceColor/DataVersioned");
            if (string.IsNullOrEmpty(path))
            {
                return Task.CompletedTask;
            }

            // This uses the unversioned loader, so no source-color version is ever recorded in
            // _cacheVersions, even though CalculatePriority is asked about this type.
            return LoadCacheUsingWebAPI<SourceColorCacheContract>(
                path,
                HttpMethod.Get, null, sourceColorCache.LoadFromMobileData, sourceColorCache.WriteToLocalCache, sourceColorCache.LoadFromLocalCache, priority, true);
        }

        /// <summary>
        /// Gets data from the server when priority allows and the device is online, swallowing any
        /// error from that call. With no data, it tries the local copy and returns if that
        /// succeeds, without applying data or writing it back. Otherwise it tries the server again,
        /// this time letting errors propagate. Data from the server is applied, and then written to
        /// the local cache.
        /// </summary>
        private static async Task LoadCacheUsingWebAPI<T>(string path, HttpMethod method,
            Dictionary<string, object> parameters, Action<T> loadFromDataAction,
            Action writeToLocalCacheAction, Func<bool> loadFromLocalCacheAction, MobileCachePriority priority, bool needAuth = true)
        {
            var network = TinyIoCContainer.Current.Resolve<INetworkConnectionService>();
            var loadedFromLocalCache = false;
            var cacheData = default(T);
            try
            {
                if (priority != MobileCachePriority.Local)
                {
                    if (network.IsOnline)
                    {
                        cacheData = await WebApiClientService.CallMethodAs<T>(
                            path,
                            parameters,
                            method,
                            WebApiClient.JsonMime,
                            WebApiClient.JsonMime,
                            needAuth).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception)
            {
            }

            // For reference types the default is null, so an empty list from the server counts as
            // data and is applied.
            if (Equals(cacheData, default(T)))
            {
                try
                {
                    // The delay is awaited even with Local priority, where nothing has been
                    // awaited yet. The local load therefore runs after the method has returned its
                    // task to the caller, not synchronously inside it.
                    await Task.Delay(10).ConfigureAwait(false);
                    // A local load that returns false, or one that throws and is logged, falls
                    // through to a server call.
                    if (loadFromLocalCacheAction())
                    {
                        loadedFromLocalCache = true;
                        return;
                    }
                }
                catch (Exception)
                {
                    Debug.WriteLine("Failure loading from local cache for " + path);
                }

                if (network.IsOnline)
                {
                    // This retry always requests authentication, whatever needAuth was. An
                    // exception here is not caught, so it reaches the caller.
                    cacheData = await WebApiClientService.CallMethodAs<T>(
                        path,
                        parameters,
                        method,
                        WebApiClient.JsonMime,
                        WebApiClient.JsonMime,
                        true).ConfigureAwait(false);
                }
            }

            if (Equals(cacheData, default(T)))
            {
                // The error reaches LoadCachesAfterLogin through Task.WhenAll and stops the whole
                // login load.
                throw new Exception("No Data Available for " + path + " cannot load application");
            }

            try
            {
                loadFromDataAction(cacheData);
            }
            catch (Exception err)
            {
                Debug.WriteLine("loadFromDataAction for '" + path + "'");
                Debug.WriteLine(err);
                // Failures applying data are logged and then rethrown, so the data is not written
                // to the local cache.
                throw;
            }

            try
            {
                // By this point the data always came from the server, because a successful local
                // load has already returned.
                if (!loadedFromLocalCache)
                {
                    writeToLocalCacheAction?.Invoke();
                }
            }
            catch (Exception)
            {
                // A failed write is only logged; the cache stays loaded in memory.
                Debug.WriteLine("Failure writing to local cache for " + path);
            }
        }

        private static Task LoadVersionedCacheUsingWebAPI<T>(string path, HttpMethod method,
            Dictionary<string, object> additionalParameters, Action<T> loadFromDataAction,
            Action writeToLocalCacheAction, Func<bool> loadFromLocalCacheAction, MobileCachePriority priority)
        {
            // The server wraps each cache's data in an envelope with its CacheType and
            // CacheVersion. The inner Cache value is passed on to the caller's apply delegate.
            return LoadCacheUsingWebAPI<VersionedCacheData<T>>(path, method, additionalParameters,
                versionedCacheData =>
                {
                    // Records the version the server sent, so the next login can verify it. This
                    // runs only on server loads, because the local path returns before
                    // loadFromDataAction is called. The caches load in parallel, so the write is locked.
                    lock (_cacheVersionsLock)
                    {
                        _cacheVersions[versionedCacheData.CacheType] = versionedCacheData.CacheVersion;
                    }
                    loadFromDataAction.Invoke(versionedCacheData.Cache);
                }, writeToLocalCacheAction, loadFromLocalCacheAction, priority);
        }

        private static MobileCachePriority CalculatePriority(string cacheName)
        {
            // A type counts as up to date only if the server confirmed it. For example, a
            // confirmed "Config" gets Local, while an unknown type or a failed check gives Server.
            if (!_upToDateCaches.Contains(cacheName))
            {
                return MobileCachePriority.Server;
            }

            return MobileCachePriority.Local;
        }

        private static bool GetSourceColorFeatureCompatible()
        {
            return TinyIoCContainer.Current.Resolve<IVersionManager>().IsFeatureCompatible("SOURCE_COLOR");
        }

        private static void SetFeaturesSettingFlags()
        {
            // This is called only after every cache load has finished.
            TinyIoCContainer.Current.Resolve<IFeatureSettings>().SetEnableSourceTypeColorDisplay();
        }
    }
}
