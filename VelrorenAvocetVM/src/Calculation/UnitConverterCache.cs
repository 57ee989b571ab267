/*
 * Keeps process-wide lookups of units of measure and their texts, property classes,
 * property-to-unit maps, unit sets and per-item unit maps, with AppId as part of every key, and
 * converts values between units that share a base unit. Data comes in six versioned components. On
 * the server a factory supplies versions and data, and GetDataIfVersionMismatch compares them with
 * the versions held here and with a caller's versions, reloads stale components through
 * _InternalLoad and returns only what the caller lacks. Clients fill the same collections from
 * such a package, from a local serialized file, from XML bytes or from a service request. Loaders
 * take a shared recursive reader/writer lock for writing and most lookups take it for reading. A
 * conversion finds both units valid at a date in the configured catalog, then applies one
 * four-coefficient fraction and optional rounding.
 */
namespace Velroren.AvocetVM.Calculation
{
    using Velroren.AvocetVM.Config;
    using Velroren.AvocetVM.Data;
    using Velroren.AvocetVM.ItemCore;
    using Velroren.AvocetVM.Security;
    using Velroren.AvocetVM.Threading;
    using Velroren.AvocetVM.Utilities;
    using Velroren.AvocetVM.Web;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.Contracts;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Xml.Linq;
    using System.Xml.Serialization;

    /// <summary>
    /// Every member is static, so one set of collections serves the whole process and the AppId
    /// inside each key keeps applications apart.
    /// </summary>
    public class UnitConverterCache
    {
        /// <summary>
        /// Catalog name received by EnsureCacheLoaded. Only GetUomAsync reads it; every other
        /// lookup asks ConfigCache for the catalog of the current AppId.
        /// </summary>
        private static string catalog;

        //<AppId, <UomId, Uom>>
        private static SerializableDictionary<UnitConverterKey, List<UnitOfMeasure>> _uomLookup = new SerializableDictionary<UnitConverterKey, List<UnitOfMeasure>>();

        //<AppId, <BaseUomId, Uom>>
        private static SerializableDictionary<UnitConverterBaseUomKey, List<UnitConverterKey>> _relatedLookup = new SerializableDictionary<UnitConverterBaseUomKey, List<UnitConverterKey>>();

        //<AppId, Culture, <UomId, Text>>
        private static SerializableDictionary<UnitConverterCultureKey, string> _textLookup = new SerializableDictionary<UnitConverterCultureKey, string>();

        //<AppId, <MAP_CONTEXT, Lookup based on Classification Code to PropertyClassUomMap>>
        private static SerializableDictionary<string, PropertyClassUomMapContainer> _propertyClassUomMapLookup = new SerializableDictionary<string, PropertyClassUomMapContainer>();

        //<AppId, UomSetName, <PropertyClassName, UomId>>
        private static SerializableDictionary<UnitConverterSetKey, UomSet> _uomSetLookup = new SerializableDictionary<UnitConverterSetKey, UomSet>();

        //<AppId, <CacheComponent, Version>>
        private static SerializableDictionary<UnitConverterVersionKey, string> _versionCache = new SerializableDictionary<UnitConverterVersionKey, string>();

        //<AppId, Culture, <pclName, PropertyClass>>
        private static SerializableDictionary<UnitConverterPropertyClassKey, PropertyClass> _propertyClassLookup = new SerializableDictionary<UnitConverterPropertyClassKey, PropertyClass>();

        //<AppId, ItemId, TypeName/TransType, PropertyName/TransSubType>
        private static SerializableDictionary<UnitConverterItemKey, List<ItemUomMap>> _itemUomMapLookup = new SerializableDictionary<UnitConverterItemKey, List<ItemUomMap>>();

        //CacheLock protects all of the static collections after initialization
        private static ReaderWriterLockSlim _lock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

        /// <summary>
        /// Source of component versions and data for GetDataIfVersionMismatch, which always calls
        /// GetData on it, so it must be assigned through UnitConverterCacheFactory before any
        /// version check runs.
        /// </summary>
        private static UnitConverterCacheFactoryBase _factory;

        /// <summary>
        /// Built on first use by either LoadCacheFromXmlBytes or GetCacheXmlBytes and then reused
        /// by both.
        /// </summary>
        private static XmlSerializer xmlCacheSer = null;

        /// <summary>
        /// Number of versioned components. It sizes the version lists and indicator arrays, and the
        /// ComponentIndices values run from 0 to 5 within it.
        /// </summary>
        public const int ComponentCount = 6;

        /// <summary>
        /// Two package slots per component, one for data and one for version, so a full package has
        /// 2 × 6 = 12 entries.
        /// </summary>
        public const int DataCount = 12;

        public const string DefaultPropertyContext = "DEFAULT";

        /// <summary>
        /// Position of each component in version lists and indicator arrays. Component i keeps its
        /// data in package slot 2i and its version in slot 2i + 1, so UomSet (3) uses slots 6 and
        /// 7.
        /// </summary>
        public class ComponentIndices
        {
            public const int Main = 0;
            public const int Text = 1;
            public const int PropertyUomMap = 2;
            public const int UomSet = 3;
            public const int PropertyClass = 4;
            public const int ItemUomMap = 5;
        }

        /// <summary>
        /// Fills the collections from a service response only while the unit lookup is missing or
        /// empty; once units are loaded it returns true at once without a request. The response is
        /// read by position: 0 the unit list, 1 the catalog name, 2 the text map, 3 the property
        /// classes, 4 the property-to-unit map container. If slot 0 is not a unit list it returns
        /// false and changes nothing. An optional slot that is null or of another type leaves its
        /// collection as it was.
        /// </summary>
        public static async Task<bool> EnsureCacheLoaded()
        {
            if (_uomLookup == null || _uomLookup.Count == 0)
            {
                var cacheData = await ServiceRequestCache.RequestAsync<List<NameValuePair>>("unit-converter-cache/get");
                string appId = DataConfig.AppId;
                var uomList = cacheData[0].Value as List<UnitOfMeasure>;
                if (null == uomList)
                {
                    return false;
                }
                // All rebuilding happens under the write lock, so readers never see a lookup half
                // filled. An existing collection is cleared in place and a missing one is created.
                using (var writeLock = new WriterLock(UnitConverterCache._lock))
                {
                    if (_uomLookup == null)
                    {
                        UnitConverterCache._uomLookup = new SerializableDictionary<UnitConverterKey, List<UnitOfMeasure>>();
                    }
                    else
                    {
                        UnitConverterCache._uomLookup.Clear();
                    }

                    if (_relatedLookup == null)
                    {
                        UnitConverterCache._relatedLookup = new SerializableDictionary<UnitConverterBaseUomKey, List<UnitConverterKey>>();
                    }
                    else
                    {
                        UnitConverterCache._relatedLookup.Clear();
                    }
                    // Records that share an Id go into one list under one key, so two records with
                    // Id "ft" give a two-entry list. The list keeps response order, and
                    // _GetUomCore scans it from first to last.
                    foreach (var uom in uomList)
                    {
                        UnitConverterKey uomKey = new UnitConverterKey(appId, uom.Id);
                        List<UnitOfMeasure> uoms;
                        if (!_uomLookup.TryGetValue(uomKey, out uoms))
                        {
                            uoms = new List<UnitOfMeasure>();
                            _uomLookup.Add(uomKey, uoms);
                        }
                        uoms.Add(uom);
                    }
                    // Must come after the unit loop, because the related lookup is derived from
                    // the first record of each unit list.
                    _BuildRelatedLookup();

                    // Assigned even when slot 1 is not a string. The catalog then becomes null,
                    // and GetUomAsync matches only units whose catalog name is also null.
                    UnitConverterCache.catalog = cacheData[1].Value as string;
                    var textLookup = cacheData[2].Value as Dictionary<string, string>;
                    if (null != textLookup)
                    {
                        if (_textLookup == null)
                        {
                            UnitConverterCache._textLookup = new SerializableDictionary<UnitConverterCultureKey, string>();
                        }
                        else
                        {
                            UnitConverterCache._textLookup.Clear();
                        }
                        foreach (var textKVP in textLookup)
                        {
                            // Text keys here carry no culture. A later entry with the same key
                            // overwrites the earlier one through the indexer instead of throwing.
                            var key = new UnitConverterCultureKey(appId, textKVP.Key);
                            UnitConverterCache._textLookup[key] = textKVP.Value;
                        }
                    }

                    var pclList = cacheData[3].Value as List<PropertyClass>;
                    if (null != pclList)
                    {
                        if (_propertyClassLookup == null)
                        {
                            UnitConverterCache._propertyClassLookup = new SerializableDictionary<UnitConverterPropertyClassKey, PropertyClass>();
                        }
                        else
                        {
                            UnitConverterCache._propertyClassLookup.Clear();
                        }
                        foreach (var pcl in pclList)
                        {
                            // Keyed by AppId and class name through the two-argument key. A
                            // repeated name overwrites the earlier class.
                            var key = new UnitConverterPropertyClassKey(appId, pcl.Name);
                            UnitConverterCache._propertyClassLookup[key] = pcl;
                        }
                    }

                    var propertyClassUomMapLookup = cacheData[4].Value as PropertyClassUomMapContainer;
                    if (null != propertyClassUomMapLookup)
                    {
                        if (null == _propertyClassUomMapLookup)
                        {
                            _propertyClassUomMapLookup = new SerializableDictionary<string, PropertyClassUomMapContainer>();
                        }
                        else
                        {
                            _propertyClassUomMapLookup.Clear();
                        }
                        // The whole container is stored under the AppId alone, so one container
                        // serves every map context of that AppId.
                        _propertyClassUomMapLookup.Add(appId, propertyClassUomMapLookup);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Awaits the load but ignores its result, so after a failed load the lookup runs against
        /// whatever is cached and may return null. Unlike GetUom, it matches against the catalog
        /// name received from the service, not the one ConfigCache reports.
        /// </summary>
        public static async Task<UnitOfMeasure> GetUomAsync(string uomId)
        {
            await EnsureCacheLoaded();
            string appId = DataConfig.AppId;
            UnitOfMeasure result;
            using (new ReaderLock(UnitConverterCache._lock))
            {
                result = _GetUomCore(new UnitConverterKey(appId, uomId), UnitConverterCache.catalog, DateTime.Now);
            }
            return result;
        }

        /// <summary>
        /// Throws instead of returning an empty value, so the public entry points that call it fail
        /// at once when no AppId is configured.
        /// </summary>
        private static string _TryGetValidAppId(string methodName)
        {
            string appId = DataConfig.AppId;
            if (string.IsNullOrEmpty(appId))
            {
                throw new Exception(string.Format("Cannot call {0} without a valid AppId.", methodName));
            }
            return appId;
        }

        /// <summary>
        /// Builds the version-cache context of a component: its index, followed by the current
        /// culture name when the component is culture-specific. Component 1 under culture "fr-FR"
        /// gives "1fr-FR" and component 0 gives "0", so Text and PropertyClass versions are kept
        /// per culture.
        /// </summary>
        private static string _GetVersionContextCore(int cacheComponent)
        {
            string result = cacheComponent.ToString();
            if (_IsCultureSpecific(cacheComponent))
            {
                result += ThreadUtils.CurrentCulture.Name;
            }
            return result;
        }

        /// <summary>
        /// Only Text and PropertyClass count as culture-specific. ItemUomMap and any index outside
        /// the switch keep the initial false.
        /// </summary>
        private static bool _IsCultureSpecific(int cacheComponent)
        {
            bool result = false;
            switch (cacheComponent)
            {
                case ComponentIndices.Main:
                case ComponentIndices.PropertyUomMap:
                case ComponentIndices.UomSet:
                    result = false;
                    break;
                case ComponentIndices.Text:
                case ComponentIndices.PropertyClass:
                    result = true;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Returns one version string per component, in ComponentIndices order, with an empty
        /// string for any component that has no entry. A version list read from the file can have
        /// any length, because it is whatever the comma split produced. A missing file shows up as
        /// KeyNotFoundException and falls through to the in-memory versions.
        /// </summary>
        private static List<string> _GetVersion(string appId, bool useVersionFile = true)
        {
            // First check whether the cache file already has the Version file
            if (useVersionFile && _versionCache.Count == 0)
            {
                try
                {
                    // A saved version file wins while the in-memory version cache is empty, so
                    // versions are known before the cache itself is loaded. The version check
                    // skips it, since the file does not say what this process holds.
                    string versionStr = StorageUtils.LoadString(Constants.UnitConverterCacheVersionFile);
                    if (versionStr != null)
                    {
                        List<string> vers = versionStr.Split(',').ToList();
                        if (vers.Count > 0)
                        {
                            return vers;
                        }
                    }
                }
                catch (KeyNotFoundException)
                {
                    // File not found, no problem!
                }
            }

            // Read under the shared lock because loaders edit _versionCache while holding the
            // write lock.
            var result = new List<string>(ComponentCount);
            using (new ReaderLock(UnitConverterCache._lock))
            {
                for (int i = 0; i < ComponentCount; i++)
                {
                    string version;
                    var context = _GetVersionContextCore(i);
                    if (!_versionCache.TryGetValue(new UnitConverterVersionKey(appId, context), out version))
                    {
                        version = string.Empty;
                    }
                    result.Add(version);
                }
            }
            return result;
        }

        /// <summary>
        /// Throws when no AppId is configured. WriteToLocalCache joins this list with commas to
        /// make the version file.
        /// </summary>
        public static List<string> Version
        {
            get
            {               
                string appId = _TryGetValidAppId("Version");
                return _GetVersion(appId);
            }
        }

        /// <summary>
        /// Slot layout of the twelve-entry package that _InternalLoad reads and
        /// _GetFilterFactoryData blanks. A null version slot makes _InternalLoad skip that
        /// component entirely, whatever its data slot holds.
        /// </summary>
        public class DataIndices
        {
            public const int MainData = 0;
            public const int MainVersion = 1;
            public const int TextData = 2;
            public const int TextVersion = 3;
            public const int PropertyUomMapData = 4;
            public const int PropertyUomMapVersion = 5;
            public const int UomSetData = 6;
            public const int UomSetVersion = 7;
            public const int PropertyClassData = 8;
            public const int PropertyClassVersion = 9;
            public const int ItemUomMapData = 10;
            public const int ItemUomMapVersion = 11;
        }

        /// <summary>
        /// For every component whose indicator is false, both its data slot and its version slot
        /// are replaced by pairs that keep the key and content type but carry null. For example,
        /// indicators {false, true, true, true, true, true} blank slots 0 and 1 (Main) and pass
        /// Text through in slots 2 and 3.
        /// </summary>
        private static List<NameValuePair> _GetFilterFactoryData(List<NameValuePair> factoryData, bool[] indicators)
        {
            // The list is copied and each skipped slot gets a new empty pair, so the pairs shared
            // with factoryData and with any other filtered copy made from it keep their values.
            var result = new List<NameValuePair>(factoryData);
            for (int i = 0; i < indicators.Length; i++)
            {
                if (!indicators[i])
                {
                    int dataIndexA = -1;
                    int dataIndexB = -1;
                    switch (i)
                    {
                        case ComponentIndices.Main:
                            dataIndexA = DataIndices.MainData;
                            dataIndexB = DataIndices.MainVersion;
                            break;
                        case ComponentIndices.PropertyUomMap:
                            dataIndexA = DataIndices.PropertyUomMapData;
                            dataIndexB = DataIndices.PropertyUomMapVersion;
                            break;
                        case ComponentIndices.UomSet:
                            dataIndexA = DataIndices.UomSetData;
                            dataIndexB = DataIndices.UomSetVersion;
                            break;
                        case ComponentIndices.PropertyClass:
                            dataIndexA = DataIndices.PropertyClassData;
                            dataIndexB = DataIndices.PropertyClassVersion;
                            break;
                        case ComponentIndices.ItemUomMap:
                            dataIndexA = DataIndices.ItemUomMapData;
                            dataIndexB = DataIndices.ItemUomMapVersion;
                            break;
                        case ComponentIndices.Text:
                            dataIndexA = DataIndices.TextData;
                            dataIndexB = DataIndices.TextVersion;
                            break;
                    }
                    // Blanking the version slot is what makes _InternalLoad ignore the component.
                    // Blanking the data slot as well keeps the payload out of a package sent to a
                    // caller.
                    result[dataIndexA] = new NameValuePair(result[dataIndexA].Key, result[dataIndexA].ContentType, null);
                    result[dataIndexB] = new NameValuePair(result[dataIndexB].Key, result[dataIndexB].ContentType, null);
                }
            }
            return result;
        }

        /// <summary>
        /// True as soon as any indicator is set. An empty array gives false.
        /// </summary>
        private static bool _HasTrueIndicator(bool[] indicators)
        {
            bool result = false;
            foreach (bool indicator in indicators)
            {
                if (indicator)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Marks each position where the two version lists disagree. A position past the end of
        /// either list counts as a mismatch, and two strings that are both null or empty count as
        /// equal. For example, X = {"a", "b"} and Y = {"a", "c", "d"} give {false, true, true}; an
        /// empty X against three factory versions gives all true.
        /// </summary>
        private static bool[] _GetLoadIndicators(List<string> versionX, List<string> versionY)
        {
            int versionLen = Math.Max(versionY.Count, versionX.Count);
            bool[] result = new bool[versionLen];
            for (int i = 0; i < versionLen; i++)
            {
                bool versionMismatch = true;
                if (i < versionX.Count && i < versionY.Count)
                {
                    if (versionX[i] == versionY[i] ||
                       (string.IsNullOrEmpty(versionX[i]) && string.IsNullOrEmpty(versionY[i])))
                    {
                        versionMismatch = false;
                    }
                }
                result[i] = versionMismatch;
            }
            return result;
        }

        /// <summary>
        /// An empty caller list makes every component a mismatch for the caller, so the returned
        /// package carries every component the factory supplies.
        /// </summary>
        public static List<NameValuePair> GetDataIfVersionMismatch()
        {
            return GetDataIfVersionMismatch(new List<string>());
        }

        /// <summary>
        /// Splits on commas, the format WriteToLocalCache saves. An empty string becomes one empty
        /// entry, which equals an empty factory version at position 0; a null string throws before
        /// any comparison.
        /// </summary>
        public static List<NameValuePair> GetDataIfVersionMismatch(string currentVersions)
        {            
            return GetDataIfVersionMismatch(new List<string>(currentVersions.Split(',')));
        }

        /// <summary>
        /// Each element's ToString gives its version text, so a null element throws before any
        /// comparison.
        /// </summary>
        public static List<NameValuePair> GetDataIfVersionMismatch(object[] currentVersion)
        {
            var verStrings = new List<string>();
            currentVersion.ForEach(delegate(object cv)
            {
                    verStrings.Add(cv.ToString());
            });
            return GetDataIfVersionMismatch(verStrings);
        }

        /// <summary>
        /// Derives client's cached version number and compares to server's version number.  If a version number mismatch is discovered, this methods updates
        /// the local data and sends back a package of name-value pairs containing updated data.
        /// </summary>
        /// <param name="currentVersion">UnitConverter cache value types' version number, eg. {"18405.131223.123456", "18405.131223.123456"}</param>
        /// <param name="forceRefresh">Forces refresh if set to true.</param>
        /// <returns></returns>
        public static List<NameValuePair> GetDataIfVersionMismatch(string[] currentVersion, bool forceRefresh = false)
        {
            return GetDataIfVersionMismatch(new List<string>(currentVersion), forceRefresh);
        }

        /// <summary>
        /// Server-side entry: for web clients it throws when called from another tier, and it needs
        /// a valid AppId. Two indicator sets are built, one comparing this process's versions with
        /// the factory's and one comparing the caller's versions with the factory's. forceRefresh
        /// sets both sets to all true, so everything is fetched, reloaded here and returned.
        /// </summary>
        public static List<NameValuePair> GetDataIfVersionMismatch(List<string> currentVersion, bool forceRefresh = false)
        {
            _EnsureCorrectContext(TierEnum.Server, "GetDataIfVersionMismatch");
            string appId = _TryGetValidAppId("GetDataIfVersionMismatch");

            bool[] contextIndicators = new bool[ComponentCount];
            bool[] currentIndicators = new bool[ComponentCount];
            if (forceRefresh)
            {
                contextIndicators.DefaultArrayTo(true);
                currentIndicators.DefaultArrayTo(true);
            }
            else
            {
                var contextVersions = _GetVersion(appId, false);
                var factoryVersions = _factory.GetVersion();

                // contextIndicators decide what this process reloads; currentIndicators decide
                // what the caller receives.
                contextIndicators = _GetLoadIndicators(contextVersions, factoryVersions);
                currentIndicators = _GetLoadIndicators(currentVersion, factoryVersions);
            }

            return _GetDataIfVersionMismatch(appId, contextIndicators, currentIndicators);
        }

        /// <summary>
        /// Asks the factory once for the union of both needs. If this process is stale only on Main
        /// and the caller only on Text, one request fetches Main and Text together. Stale local
        /// components are loaded from one filtered copy and the caller receives a separately
        /// filtered copy, or null when the caller is already current.
        /// </summary>
        private static List<NameValuePair> _GetDataIfVersionMismatch(string appId, bool[] contextIndicators, bool[] currentIndicators)
        {
            List<NameValuePair> result = null;
            var dataIndicators = new bool[contextIndicators.Length];
            for (int i = 0; i < contextIndicators.Length; i++)
            {
                dataIndicators[i] = contextIndicators[i] || currentIndicators[i];
            }
            var factoryData = _factory.GetData(dataIndicators);

            if (_HasTrueIndicator(contextIndicators))
            {
                // Only the components this process lacks are applied. The others are blanked in
                // its copy, so _InternalLoad skips them and leaves their content alone.
                _InternalLoad(appId, _GetFilterFactoryData(factoryData, contextIndicators));
            }

            // Filter data for what the client doesn't need to save memory on network traffic
            if (_HasTrueIndicator(currentIndicators))
            {
                // The process-side filter above leaves factoryData as it was, so a component the
                // process already holds still reaches a caller that lacks it.
                result = _GetFilterFactoryData(factoryData, currentIndicators);
            }
            return result;
        }

        /// <summary>
        /// Flushes the UnitConverterCache.
        /// </summary>
        public static void DumpLocalCache()
        {
            // Needs a valid AppId. Under the write lock, each component's data is dropped: whole
            // collections on a client, and only this AppId's entries on a server, narrowed to the
            // current culture for Text and PropertyClass. Its version entry is removed too, so the
            // next version check sees the component as stale. The two local files are deleted
            // afterwards, outside the lock.
            string appId = _TryGetValidAppId("DumpLocalCache");
            using (new WriterLock(UnitConverterCache._lock))
            {
                _DumpCache(appId, ComponentIndices.Main);
                _DumpVersionCache(new UnitConverterVersionKey(appId, _GetVersionContextCore(ComponentIndices.Main)));
                _DumpCache(appId, ComponentIndices.PropertyUomMap);
                _DumpVersionCache(new UnitConverterVersionKey(appId, _GetVersionContextCore(ComponentIndices.PropertyUomMap)));  
                _DumpCache(appId, ComponentIndices.UomSet);
                _DumpVersionCache(new UnitConverterVersionKey(appId, _GetVersionContextCore(ComponentIndices.UomSet)));
                _DumpCache(appId, ComponentIndices.PropertyClass);
                _DumpVersionCache(new UnitConverterVersionKey(appId, _GetVersionContextCore(ComponentIndices.PropertyClass)));

                _DumpCache(appId, ComponentIndices.Text);
                _DumpVersionCache(new UnitConverterVersionKey(appId, _GetVersionContextCore(ComponentIndices.Text)));
                _DumpCache(appId, ComponentIndices.ItemUomMap);
                _DumpVersionCache(new UnitConverterVersionKey(appId, _GetVersionContextCore(ComponentIndices.ItemUomMap)));
            }

            // Remove the cache files as well.
            StorageUtils.DeleteFile(Constants.UnitConverterCacheVersionFile);
            StorageUtils.DeleteFile(Constants.UnitConverterCacheFile);
        }

        /// <summary>
        /// Maps a component to its collections and removal rule. Main covers both the unit lookup
        /// and the related lookup derived from it, and Text and PropertyClass are narrowed to the
        /// current culture name.
        /// </summary>
        private static void _DumpCache(string appId, int componentIndex)
        {
            switch (componentIndex)
            {
                case ComponentIndices.Main:
                    _DumpCacheCore(appId, _uomLookup);
                    _DumpCacheCore(appId, _relatedLookup);
                    break;
                case ComponentIndices.PropertyUomMap:
                    _DumpCacheCore(appId, _propertyClassUomMapLookup);
                    break;
                case ComponentIndices.UomSet:
                    _DumpCacheCore(appId, _uomSetLookup);
                    break;
                case ComponentIndices.PropertyClass:
                    _DumpCacheCore(appId, ThreadUtils.CurrentCulture.Name, _propertyClassLookup);
                    break;
                case ComponentIndices.Text:
                    _DumpCacheCore<UnitConverterCultureKey, string>(appId, ThreadUtils.CurrentCulture.Name, _textLookup);
                    break;
                case ComponentIndices.ItemUomMap:
                    _DumpCacheCore(appId, _itemUomMapLookup);
                    break;
            }
        }

        //Dump cache if appId matches
        private static void _DumpCacheCore<T>(string appId, SerializableDictionary<string, T> cache)
        {
            // A client clears the whole collection and a server removes only the entry keyed by
            // this AppId; any other tier leaves the collection untouched.
            TierEnum tier = FactoryContext.Tier;
            switch (tier)
            {
                case TierEnum.Client:
                    cache.Clear();
                    break;
                case TierEnum.Server:
                    cache.Remove(appId);
                    break;
            }
        }

        private static void _DumpCacheCore<T, U>(string appId, SerializableDictionary<T, U> cache) where T : IAppIdKey
        {
            // Same tier rule for keys that carry an AppId. Matching keys are gathered first and
            // removed in a second pass, because removing entries while enumerating Keys breaks the
            // enumeration of a standard Dictionary.
            TierEnum tier = FactoryContext.Tier;
            switch (tier)
            {
                case TierEnum.Client:
                    cache.Clear();
                    break;
                case TierEnum.Server:
                    var removeKeys = new List<T>();
                    foreach (T key in cache.Keys)
                    {
                        if (key.AppId == appId)
                        {
                            removeKeys.Add(key);
                        }
                    }
                    foreach (T rKey in removeKeys)
                    {
                        cache.Remove(rKey);
                    }
                    break;
            }
        }

        //Dump cache if appId and culture matches
        private static void _DumpCacheCore<T, U> (string appId, string culture, SerializableDictionary<T, U> cache) where T : IAppIdCultureKey
        {
            // As above, but a server removes only keys that match both AppId and culture. With
            // culture "de-DE", an entry of the same AppId stored under "en-US" stays.
            TierEnum tier = FactoryContext.Tier;
            switch (tier)
            {
                case TierEnum.Client:
                    cache.Clear();
                    break;
                case TierEnum.Server:
                    var removeKeys = new List<T>();
                    foreach (T key in cache.Keys)
                    {
                        if (key.AppId == appId && key.Culture == culture)
                        {
                            removeKeys.Add(key);
                        }
                    }
                    foreach (T rKey in removeKeys)
                    {
                        cache.Remove(rKey);
                    }
                    break;
            }
        }

        private static void _DumpVersionCache(UnitConverterVersionKey versionKey)
        {
            // Only the Client and Server tiers drop the version entry. Under any other tier the
            // entry stays, and _InternalLoad's assignment that follows simply overwrites it.
            TierEnum tier = FactoryContext.Tier;
            if (tier == TierEnum.Client || tier == TierEnum.Server)
            {
                _versionCache.Remove(versionKey);
            }
        }

        /// <summary>
        /// Exposes the factory that GetDataIfVersionMismatch reads versions and data from; it must
        /// hold a factory before any such call.
        /// </summary>
        public static UnitConverterCacheFactoryBase UnitConverterCacheFactory
        {
            get
            {
                return UnitConverterCache._factory;
            }
            set
            {
                UnitConverterCache._factory = value;
            }
        }

        /// <summary>
        /// Loads the supplied unit conversion catalog data into the cache.
        /// </summary>
        /// <param name="data">The data contained in the catalog.</param>
        public static void LoadFromData(List<NameValuePair> data)
        {
            // A null package is ignored. Otherwise, for web clients it must run on the client
            // tier, a missing AppId throws, and the package is applied component by component
            // through _InternalLoad.
            if (null != data)
            {
                _EnsureCorrectContext(TierEnum.Client, "LoadFromData");
                string appId = _TryGetValidAppId("LoadFromData");
                _InternalLoad(appId, data);
            }
        }

        /// <summary>
        /// Assumes that you have logged in already.
        /// </summary>
        /// <param name="data"></param>
        public static void LoadFromMobileData(List<NameValuePair> data)
        {
            // Works like LoadFromData, but a null or empty AppId makes it return without loading
            // instead of throwing.
            if (null != data)
            {
                _EnsureCorrectContext(TierEnum.Client, "LoadFromData");
                string appId;
                if (_TryGetValidAppId("LoadFromMobileData", out appId))
                {
                    _InternalLoad(appId, data);
                }
            }
        }

        /// <summary>
        /// Non-throwing variant: returns false for a null or empty AppId and still passes that
        /// value out.
        /// </summary>
        private static bool _TryGetValidAppId(string methodName, out string appId)
        {
            appId = DataConfig.AppId;
            if (string.IsNullOrEmpty(appId))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Replaces every collection with an empty one, version cache included. Unlike
        /// DumpLocalCache it leaves the files on disk, so LoadFromLocalCache can restore from them
        /// afterwards.
        /// </summary>
        public static void ClearMemoryCache()
        {
            ResetCacheCollections();
        }

        private static void ResetCacheCollections()
        {
            UnitConverterCache._uomLookup = new SerializableDictionary<UnitConverterKey, List<UnitOfMeasure>>();
            UnitConverterCache._relatedLookup = new SerializableDictionary<UnitConverterBaseUomKey, List<UnitConverterKey>>();
            UnitConverterCache._propertyClassUomMapLookup = new SerializableDictionary<string, PropertyClassUomMapContainer>();
            UnitConverterCache._uomSetLookup = new SerializableDictionary<UnitConverterSetKey, UomSet>();
            UnitConverterCache._propertyClassLookup = new SerializableDictionary<UnitConverterPropertyClassKey, PropertyClass>();
            UnitConverterCache._itemUomMapLookup = new SerializableDictionary<UnitConverterItemKey, List<ItemUomMap>>();
            UnitConverterCache._textLookup = new SerializableDictionary<UnitConverterCultureKey, string>();
            UnitConverterCache._versionCache = new SerializableDictionary<UnitConverterVersionKey, string>();
        }

        /// <summary>
        /// Groups unit keys by base unit, taken from the first record of each list. A key already
        /// listed is not added again, so entries of an AppId that was not cleared stay single.
        /// </summary>
        private static void _BuildRelatedLookup()
        {
            // An empty unit list is skipped because it has no first record to read a base unit
            // from. For example, keys "ft" and "in" whose first records both name base "m" end up
            // in one list under (AppId, "m").
            foreach (var uomKVP in _uomLookup)
            {
                if (uomKVP.Value.Count > 0)
                {
                    var uom = uomKVP.Value[0];
                    var baseId = new UnitConverterBaseUomKey(uomKVP.Key.AppId, uom.BaseUomId);
                    List<UnitConverterKey> relatedUoms;
                    if (!_relatedLookup.TryGetValue(baseId, out relatedUoms))
                    {
                        relatedUoms = new List<UnitConverterKey>();
                        _relatedLookup.Add(baseId, relatedUoms);
                    }
                    if (!relatedUoms.Contains(uomKVP.Key))
                    {
                        relatedUoms.Add(uomKVP.Key);
                    }
                }
            }
        }

        /// <summary>
        /// Restores collections from the serialized file under the write lock. Each recognized pair
        /// replaces its collection outright, and a value of the wrong type becomes an empty
        /// collection. Pairs absent from the file leave the current collection in place. A null
        /// file result returns false with nothing changed, while any exception empties every
        /// collection and returns false.
        /// </summary>
        public static bool LoadFromLocalCache()
        {
            try
            {
                using (new WriterLock(UnitConverterCache._lock))
                {
                    List<NameValuePair> tuple = SerializationUtils.DeserializeFromFile<List<NameValuePair>>(Constants.UnitConverterCacheFile, false);
                    if (null == tuple)
                    {
                        return false;
                    }
                    string appId = DataConfig.AppId;
                    foreach (NameValuePair tEl in tuple)
                    {
                        // These names must match the ones WriteToLocalCache writes: "UomMap"
                        // carries the unit sets and "BaseUomIdMap" carries the property classes.
                        if (tEl.Key == "Main")
                        {
                            UnitConverterCache._uomLookup = tEl.Value as SerializableDictionary<UnitConverterKey, List<UnitOfMeasure>>;
                            if (null == UnitConverterCache._uomLookup)
                            {
                                UnitConverterCache._uomLookup = new SerializableDictionary<UnitConverterKey, List<UnitOfMeasure>>();
                            }
                            // The related lookup is not saved to the file. It is cleared for this
                            // AppId (entirely on a client) and rebuilt from the restored units.
                            _DumpCacheCore(appId, _relatedLookup);
                            _BuildRelatedLookup();
                        }
                        else if (tEl.Key == "PropertyClassUomMap")
                        {
                            UnitConverterCache._propertyClassUomMapLookup = tEl.Value as SerializableDictionary<string, PropertyClassUomMapContainer>;
                            if (null == UnitConverterCache._propertyClassUomMapLookup)
                            {
                                UnitConverterCache._propertyClassUomMapLookup = new SerializableDictionary<string, PropertyClassUomMapContainer>();
                            }
                        }
                        else if (tEl.Key == "UomMap")
                        {
                            UnitConverterCache._uomSetLookup = tEl.Value as SerializableDictionary<UnitConverterSetKey, UomSet>;
                            if (null == UnitConverterCache._uomSetLookup)
                            {
                                UnitConverterCache._uomSetLookup = new SerializableDictionary<UnitConverterSetKey, UomSet>();
                            }
                        }
                        else if (tEl.Key == "BaseUomIdMap")
                        {
                            UnitConverterCache._propertyClassLookup = tEl.Value as SerializableDictionary<UnitConverterPropertyClassKey, PropertyClass>;
                            if (null == UnitConverterCache._propertyClassLookup)
                            {
                                UnitConverterCache._propertyClassLookup = new SerializableDictionary<UnitConverterPropertyClassKey, PropertyClass>();
                            }
                        }
                        else if (tEl.Key == "ItemUomMap")
                        {
                            UnitConverterCache._itemUomMapLookup = tEl.Value as SerializableDictionary<UnitConverterItemKey, List<ItemUomMap>>;
                            if (null == UnitConverterCache._itemUomMapLookup)
                            {
                                UnitConverterCache._itemUomMapLookup = new SerializableDictionary<UnitConverterItemKey, List<ItemUomMap>>();
                            }
                        }
                        else if (tEl.Key == "Text")
                        {
                            UnitConverterCache._textLookup = tEl.Value as SerializableDictionary<UnitConverterCultureKey, string>;
                            if (null == UnitConverterCache._textLookup)
                            {
                                UnitConverterCache._textLookup = new SerializableDictionary<UnitConverterCultureKey, string>();
                            }
                        }
                        else if (tEl.Key == "Version")
                        {
                            UnitConverterCache._versionCache = tEl.Value as SerializableDictionary<UnitConverterVersionKey, string>;
                            if (null == UnitConverterCache._versionCache)
                            {
                                UnitConverterCache._versionCache = new SerializableDictionary<UnitConverterVersionKey, string>();
                            }
                        }
                    }
                    return true;
                }
            }
            catch (Exception)
            {
                ResetCacheCollections();
                return false;
            }
        }

        /// <summary>
        /// For web clients this must run on the client tier. Under the read lock it serializes
        /// seven collections, all except the related lookup, which is rebuilt on load. It then
        /// saves the per-component versions as one comma-joined string, so {"v1", "", "v3", …}
        /// becomes "v1,,v3,…". Reading Version here takes the read lock again inside this one,
        /// which the lock's recursion policy allows.
        /// </summary>
        public static void WriteToLocalCache()
        {
            try
            {
                _EnsureCorrectContext(TierEnum.Client, "WriteToLocalCache");
                using (new ReaderLock(UnitConverterCache._lock))
                {
                    List<NameValuePair> serializeData = new List<NameValuePair>() 
                { 
                    new NameValuePair("Main", UnitConverterCache._uomLookup),
                    new NameValuePair("PropertyClassUomMap", UnitConverterCache._propertyClassUomMapLookup),
                    new NameValuePair("UomMap", UnitConverterCache._uomSetLookup),
                    new NameValuePair("BaseUomIdMap", UnitConverterCache._propertyClassLookup),
                    new NameValuePair("ItemUomMap", UnitConverterCache._itemUomMapLookup),
                    new NameValuePair("Text", UnitConverterCache._textLookup),
                    new NameValuePair("Version", UnitConverterCache._versionCache)
                };

                    // Write cache file
                    SerializationUtils.SerializeToFile(serializeData, Constants.UnitConverterCacheFile, false);

                    // Write ver cache file
                    string verStr = String.Join(",", UnitConverterCache.Version);
                    StorageUtils.SaveString(Constants.UnitConverterCacheVersionFile, verStr);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// This method works and throws no exceptions if you are already logged in. DataConfig.AppId must be valid for this method to work.
        /// </summary>
        /// <param name="xmlByteArr"></param>
        public static void LoadCacheFromXmlBytes(byte[] xmlByteArr)
        {
            // Deserializes a container from the bytes and has it restore its entries for the
            // current AppId into the existing collections. The whole step runs under the write
            // lock, so readers see either the old state or the restored one.
            try
            {
                using (new WriterLock(UnitConverterCache._lock))
                {
                    if (xmlCacheSer == null)
                    {
                        xmlCacheSer = new XmlSerializer(typeof(UnitConverterCacheSerContainer));
                    }
                    MemoryStream reader = new MemoryStream(xmlByteArr);
                    UnitConverterCacheSerContainer cacheContainer = (UnitConverterCacheSerContainer)xmlCacheSer.Deserialize(reader);
                    reader.Dispose();

                    cacheContainer.RestoreByAppId(_uomLookup, _relatedLookup, _textLookup, _propertyClassUomMapLookup, _uomSetLookup,
                        _versionCache, _propertyClassLookup, _itemUomMapLookup, DataConfig.AppId);
                }
            }
            catch (Exception)
            {
                // Ignore exceptions. Normal for exceptions to happen.
            }
        }

        /// <summary>Get xml for caches in the container.</summary>
        /// <param name="appId">AppId we want xml for.</param>
        /// <returns>Byte array containing cache xml.</returns>
        public static byte[] GetCacheXmlBytes(string appId)
        {
            // Packs the entries of the given AppId into a container under the read lock and
            // returns the container's XML as bytes; any exception reaches the caller. After the
            // loop over the configured cultures, the thread culture is set back to the value it
            // had on entry.
            byte[] xmlByteArr = null;
            try
            {
                var cultures = ConfigCache.GetCultures(DataConfig.AppId);
                var curCulture = ThreadUtils.CurrentCulture;
                foreach (KeyValuePair<string, string> kvp in cultures)
                {
                    var culture = CultureUtils.GetCorrectedCulture(kvp.Key);
                    ThreadUtils.CurrentCulture = culture;
                }
                ThreadUtils.CurrentCulture = curCulture;

                using (new ReaderLock(UnitConverterCache._lock))
                {
                    var cacheContainer = new UnitConverterCacheSerContainer();
                    cacheContainer.AddByAppId(_uomLookup, _relatedLookup, _textLookup, _propertyClassUomMapLookup, _uomSetLookup,
                        _versionCache, _propertyClassLookup, _itemUomMapLookup, appId);

                    if (xmlCacheSer == null)
                    {
                        xmlCacheSer = new XmlSerializer(typeof(UnitConverterCacheSerContainer));
                    }
                    var textWriter = new MemoryStream();
                    xmlCacheSer.Serialize(textWriter, cacheContainer);
                    xmlByteArr = textWriter.ToArray();
                    textWriter.Dispose();
                }
            }
            catch (Exception)
            {
                throw;
            }
            return xmlByteArr;
        }

        /// <summary>
        /// Tier checks apply only when the client type is Web. Other client types pass whatever
        /// FactoryContext.Tier reports.
        /// </summary>
        private static void _EnsureCorrectContext(TierEnum tierEnum, string methodName)
        {
            if ((DataConfig.ClientType == ClientTypeEnum.Web) && FactoryContext.Tier != tierEnum)
            {
                throw new Exception(string.Format("Cannot call this method from this tier.  Method={0}.  Tier={1}.", methodName, FactoryContext.Tier));
            }
        }

        /// <summary>
        /// Applies a twelve-slot package for one AppId under the write lock, one component at a
        /// time. A null version slot skips the component, and a version equal to the cached one
        /// also skips it. Otherwise the new version is recorded first, and only when the data slot
        /// is non-null is the old content dropped and rebuilt from XML. So a new version that
        /// arrives with null data updates the version and keeps the old content.
        /// </summary>
        private static void _InternalLoad(string appId, List<NameValuePair> data)
        {
            using (new WriterLock(UnitConverterCache._lock))
            {
                // Main
                if (data[DataIndices.MainVersion].Value != null)
                {
                    string version = data[DataIndices.MainVersion].Value as string;
                    var key = new UnitConverterVersionKey(appId, _GetVersionContextCore(ComponentIndices.Main));
                    string cacheVersion;
                    _versionCache.TryGetValue(key, out cacheVersion);
                    if (version != cacheVersion)
                    {
                        _DumpVersionCache(key);
                        _versionCache[key] = version;
                        if (data[DataIndices.MainData].Value != null)
                        {
                            XElement element = null;
                            // Exact type test: a string is parsed as XML, and any other value goes
                            // through an as-cast to XElement, which gives null for other types.
                            if (data[DataIndices.MainData].Value.GetType() == typeof(string))
                            {                                
                                element = XElement.Parse((string)data[DataIndices.MainData].Value);
                            }
                            else
                            {
                                element = data[DataIndices.MainData].Value as XElement;
                            }
                            XmlCompressedReader reader = new XmlCompressedReader(element);
                            // Cleared after the reader is built and before any record is read, so
                            // this AppId's units (all units on a client) come from this package
                            // alone.
                            _DumpCache(appId, ComponentIndices.Main);
                            while (reader.Read())
                            {
                                UnitOfMeasure unit = new UnitOfMeasure(reader);
                                UnitConverterKey uomKey = new UnitConverterKey(appId, unit.Id);
                                List<UnitOfMeasure> uomList;
                                if (!_uomLookup.TryGetValue(uomKey, out uomList))
                                {
                                    uomList = new List<UnitOfMeasure>();
                                    _uomLookup.Add(uomKey, uomList);
                                }
                                uomList.Add(unit);
                            }

                            // put each cache list of uom's into order
                            foreach (List<UnitOfMeasure> unitList in _uomLookup.Values)
                            {
                                // The sort decides which record _GetUomCore meets first when
                                // several records of one key are valid on the same date and in the
                                // same catalog. It runs over every list in the lookup, including
                                // those of other AppIds.
                                unitList.Sort(UnitOfMeasure.OrderByDate);
                            }

                            // update related lookup from the uom lookup
                            _BuildRelatedLookup();
                        }
                    }
                }
                // PropertyClassUomMapContainer
                if (data[DataIndices.PropertyUomMapVersion].Value != null)
                {
                    string version = data[DataIndices.PropertyUomMapVersion].Value as string;
                    var key = new UnitConverterVersionKey(appId, _GetVersionContextCore(ComponentIndices.PropertyUomMap));
                    string cacheVersion;
                    _versionCache.TryGetValue(key, out cacheVersion);
                    if (version != cacheVersion)
                    {
                        _DumpVersionCache(key);
                        _versionCache[key] = version;

                        if (data[DataIndices.PropertyUomMapData].Value != null)
                        {   
                            _DumpCache(appId, ComponentIndices.PropertyUomMap);
                            XElement element = null;
                            if (data[DataIndices.PropertyUomMapData].Value.GetType() == typeof(string))
                            {
                                element = XElement.Parse((string)data[DataIndices.PropertyUomMapData].Value);
                            }
                            else
                            {
                                element = data[DataIndices.PropertyUomMapData].Value as XElement;
                            }
                            XmlCompressedReader reader = new XmlCompressedReader(element);
                            while (reader.Read())
                            {
                                string map = reader.GetAttribute("PROP_UOM_MAP_CONTEXT");
                                string propertyClass = reader.GetAttribute("PROP_UOM_MAP_PROPERTY_CLASS");
                                string uomId = reader.GetAttribute("PROP_UOM_MAP_UOM_ID");
                                bool isDefault;
                                // A missing or unparsable PROP_UOM_MAP_IS_DEFAULT attribute counts
                                // as false.
                                if (!bool.TryParse(reader.GetAttribute("PROP_UOM_MAP_IS_DEFAULT"), out isDefault))
                                {
                                    isDefault = false;
                                }

                                PropertyClassUomMapContainer propertyClassUomMapContainer;
                                // There is one container per AppId, created with the context of
                                // the first record read. Later records of any context go into that
                                // same container, each map carrying its own context.
                                if (!_propertyClassUomMapLookup.TryGetValue(appId, out propertyClassUomMapContainer))
                                {
                                    propertyClassUomMapContainer = new PropertyClassUomMapContainer(map);
                                    _propertyClassUomMapLookup.Add(appId, propertyClassUomMapContainer);
                                }

                                propertyClassUomMapContainer.LoadValue(propertyClass, new PropertyClassUomMap(map, uomId, isDefault));
                            }
                        }
                    }

                }
                // UomSet
                if (data[DataIndices.UomSetVersion].Value != null)
                {
                    string version = data[DataIndices.UomSetVersion].Value as string;
                    var key = new UnitConverterVersionKey(appId, _GetVersionContextCore(ComponentIndices.UomSet));
                    string cacheVersion;
                    _versionCache.TryGetValue(key, out cacheVersion);
                    if (version != cacheVersion)
                    {
                        _DumpVersionCache(key);
                        _versionCache[key] = version;

                        if (data[DataIndices.UomSetData].Value != null)
                        {
                            _DumpCache(appId, ComponentIndices.UomSet);
                            XElement element = null;
                            if (data[DataIndices.UomSetData].Value.GetType() == typeof(string))
                            {
                                element = XElement.Parse((string)data[DataIndices.UomSetData].Value);
                            }
                            else
                            {
                                element = data[DataIndices.UomSetData].Value as XElement;
                            }
                            XmlCompressedReader reader = new XmlCompressedReader(element);

                            while (reader.Read())
                            {
                                string uomSetName = reader.GetAttribute("UOM_SET_NAME");
                                string propertyClass = reader.GetAttribute("UOM_SET_PROPERTY_CLASS");
                                string uomId = reader.GetAttribute("UOM_SET_UOM_ID");

                                // Records are grouped by set name. The first record of a name
                                // creates the set, and every record adds its
                                // property-class-to-unit pair through LoadValue.
                                UnitConverterSetKey uomSetKey = new UnitConverterSetKey(appId, uomSetName);
                                UomSet uomSet;
                                if (!_uomSetLookup.TryGetValue(uomSetKey, out uomSet))
                                {
                                    uomSet = new UomSet(uomSetName);
                                    _uomSetLookup.Add(uomSetKey, uomSet);
                                }
                                uomSet.LoadValue(propertyClass, uomId);
                            }
                        }
                    }
                }
                // PropertyClassLookup
                if (data[DataIndices.PropertyClassVersion].Value != null)
                {
                    string version = data[DataIndices.PropertyClassVersion].Value as string;
                    var key = new UnitConverterVersionKey(appId, _GetVersionContextCore(ComponentIndices.PropertyClass));
                    string cacheVersion;
                    _versionCache.TryGetValue(key, out cacheVersion);
                    if (version != cacheVersion)
                    {
                        _DumpVersionCache(key);
                        _versionCache[key] = version;

                        if (data[DataIndices.PropertyClassData].Value != null)
                        {
                            XElement element = null;
                            if (data[DataIndices.PropertyClassData].Value.GetType() == typeof(string))
                            {
                                element = XElement.Parse((string)data[DataIndices.PropertyClassData].Value);
                            }
                            else
                            {
                                element = data[DataIndices.PropertyClassData].Value as XElement;
                            }
                            XmlCompressedReader reader = new XmlCompressedReader(element);
                            _DumpCache(appId, ComponentIndices.PropertyClass);
                            while (reader.Read())
                            {
                                string code = reader.GetAttribute("CODE");
                                string codeText = reader.GetAttribute("CODE_TEXT");
                                string hidden = reader.GetAttribute("HIDDEN");
                                string parent = reader.GetAttribute("PARENT");
                                string culture = reader.GetAttribute("CULTURE");

                                // A record is left out when HIDDEN is exactly "True" or when
                                // PARENT is missing or empty. The key includes the record's own
                                // CULTURE, and a repeated key overwrites the earlier class.
                                if (hidden != bool.TrueString && !string.IsNullOrEmpty(parent))
                                {
                                    UnitConverterPropertyClassKey key2 = new UnitConverterPropertyClassKey(appId, code, culture);
                                    _propertyClassLookup[key2] = new PropertyClass(code, codeText, parent);
                                }

                            }
                        }
                    }
                }
                // Item UOM map
                if (data[DataIndices.ItemUomMapVersion].Value != null)
                {
                    string version = data[DataIndices.ItemUomMapVersion].Value as string;
                    var key = new UnitConverterVersionKey(appId, _GetVersionContextCore(ComponentIndices.ItemUomMap));
                    string cacheVersion;
                    _versionCache.TryGetValue(key, out cacheVersion);
                    if (version != cacheVersion)
                    {
                        _DumpVersionCache(key);
                        _versionCache[key] = version;

                        if (data[DataIndices.ItemUomMapData].Value != null)
                        {
                            _DumpCache(appId, ComponentIndices.ItemUomMap);
                            XElement element = null;
                            if (data[DataIndices.ItemUomMapData].Value.GetType() == typeof(string))
                            {
                                element = XElement.Parse((string)data[DataIndices.ItemUomMapData].Value);
                            }
                            else
                            {
                                element = data[DataIndices.ItemUomMapData].Value as XElement;
                            }
                            XmlCompressedReader reader = new XmlCompressedReader(element);
                            while (reader.Read())
                            {
                                string itemId = reader.GetAttribute("ITEM_UOM_MAP_ITEM_ID");
                                string transType = reader.GetAttribute("ITEM_UOM_MAP_TRANS_TYPE");
                                string transProperty = reader.GetAttribute("ITEM_UOM_MAP_TRANS_PROPERTY");
                                List<ItemUomMap> itemUomMaps;
                                // Keyed by AppId, item, transaction type and property. Several
                                // records for one key accumulate in load order, unsorted, and
                                // GetItemUomMap scans them in that order.
                                UnitConverterItemKey key2 = new UnitConverterItemKey(appId, itemId, transType, transProperty);
                                if (!_itemUomMapLookup.TryGetValue(key2, out itemUomMaps))
                                {
                                    itemUomMaps = new List<ItemUomMap>();
                                    _itemUomMapLookup.Add(key2, itemUomMaps);
                                }
                                // The whole element is passed on, so ItemUomMap reads its own
                                // fields, such as the Start and End that GetItemUomMap compares.
                                itemUomMaps.Add(new ItemUomMap(reader.GetElement()));
                            }
                        }
                    }
                }
                // Text
                if (data[DataIndices.TextVersion].Value != null)
                {
                    string version = data[DataIndices.TextVersion].Value as string;
                    var key = new UnitConverterVersionKey(appId, _GetVersionContextCore(ComponentIndices.Text));
                    string cacheVersion;
                    _versionCache.TryGetValue(key, out cacheVersion);
                    if (version != cacheVersion)
                    {
                        _DumpVersionCache(key);
                        _versionCache[key] = version;

                        if (data[DataIndices.TextData].Value != null)
                        {
                            XElement element = null;
                            if (data[DataIndices.TextData].Value.GetType() == typeof(string))
                            {
                                element = XElement.Parse((string)data[DataIndices.TextData].Value);
                            }
                            else
                            {
                                element = data[DataIndices.TextData].Value as XElement;
                            }
                            XmlCompressedReader reader = new XmlCompressedReader(element);
                            _DumpCache(appId, ComponentIndices.Text);
                            while (reader.Read())
                            {
                                string code = reader.GetAttribute("CODE");
                                string codeText = reader.GetAttribute("CODE_TEXT");

                                // The comparison is ordinal against "True", so only that exact
                                // text hides a record and "true" in other casing is still loaded.
                                if (reader.GetAttribute("HIDDEN") != bool.TrueString)
                                {
                                    // Text keys hold no culture, so when several visible records
                                    // share a code the last one wins.
                                    UnitConverterCultureKey id = new UnitConverterCultureKey(appId, code);
                                    _textLookup[id] = codeText;
                                }

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Perform a unit conversion
        /// </summary>
        /// <param name="conversion">The unit conversion to perform.</param>
        /// <param name="value">The value to convert.</param>
        /// <param name="scale">The number of decimal places to round the result. If null, full precision
        /// will be returned.</param>
        /// <returns>The converted value.</returns>
        public static decimal? Convert(UnitConversion conversion, decimal? value, int? scale = null)
        {
            return _Convert(conversion, value, scale);
        }

        /// <summary>
        /// Returns the value unchanged when it is null or when both unit names are equal. Otherwise
        /// it resolves both units as of asOfDate in the AppId's configured catalog; a missing pair,
        /// or units with different bases, throws VmLogicalException.
        /// </summary>
        public static decimal? Convert(UnitValue unitValue, string toUnit, DateTime asOfDate)
        {
            decimal? result = unitValue.Value;
            if (unitValue.Value != null && unitValue.Uom != toUnit)
            {
                string appId = DataConfig.AppId;
                string catalogName = ConfigCache.GetUnitConversionCatalog(appId);
                result = _Convert(_GetConversion(new UnitConverterKey(appId, unitValue.Uom),
                                                 new UnitConverterKey(appId, toUnit),
                                                 catalogName,
                                                 asOfDate
                        ),
                        unitValue.Value);
            }
            return result;
        }

        /// <summary>
        /// Converts a value between the fromUnit and the toUnit.
        /// </summary>
        /// <param name="fromUnit">The unit to convert from.</param>
        /// <param name="toUnit">The value to convert to.</param>
        /// <param name="asOfDate">The date from which to derive the conversions from.</param>
        /// <param name="value">The value to convert.</param>
        /// <returns>The converted value or null if value is null.</returns>
        public static decimal? Convert(string fromUnit, string toUnit, DateTime asOfDate, decimal? value)
        {
            decimal? result = value;
            // Also returns the value unchanged when either unit name is null or empty, so only a
            // real pair of different units is looked up.
            if (value != null && !string.IsNullOrEmpty(fromUnit) && !string.IsNullOrEmpty(toUnit) && fromUnit != toUnit)
            {
                string appId = DataConfig.AppId;
                string catalogName = ConfigCache.GetUnitConversionCatalog(appId);
                result = _Convert(_GetConversion(new UnitConverterKey(appId, fromUnit),
                                                 new UnitConverterKey(appId, toUnit),
                                                 catalogName,
                                                 asOfDate
                        ),
                        value);
            }
            return result;
        }

        /// <summary>
        /// Uses the current time and passes decimals on for rounding. Only equal unit names skip
        /// the lookup, so a null value between two different units still needs a known conversion,
        /// or VmLogicalException is thrown.
        /// </summary>
        public static decimal? Convert(string fromUnit, string toUnit, decimal? value, int? decimals = null)
        {
            decimal? result = value;
            if (fromUnit != toUnit)
            {
                string appId = DataConfig.AppId;
                string catalogName = ConfigCache.GetUnitConversionCatalog(appId);
                result = _Convert(_GetConversion(new UnitConverterKey(appId, fromUnit),
                                                 new UnitConverterKey(appId, toUnit),
                                                 catalogName,
                                                 DateTime.Now
                        ),
                        value,
                        decimals);
            }

            return result;
        }

        /// <summary>
        /// Reading each unit's A, B, C and D as the map x → (A + B·x) / (C + D·x), the combined
        /// fraction applies From's map and then the inverse of To's map in one step. For example,
        /// From A=0, B=1000, C=1, D=0 and To A=0, B=1, C=1, D=0 give the coefficients 0, 1000, 1
        /// and 0, so 2.5 becomes (0 + 2.5·1000) / (1 + 0) = 2500. A null value, or any null
        /// coefficient, yields null.
        /// </summary>
        private static decimal? _Convert(UnitConversion conversion, decimal? value, int? decimals = null)
        {
            // Only the public overload that takes a UnitConversion can pass null here, because the
            // other callers get their conversion from _GetConversion, which throws first.
            if (null == conversion)
            {
                throw new ArgumentNullException("conversion", "The unit conversion you have requested could not be found");
            }
            decimal? result = null;
            if (value != null)
            {
                // These four are, in order, the constant and slope of the numerator and the
                // constant and slope of the denominator of the combined fraction.
                decimal? stitchedConversion = (conversion.To.C * conversion.From.A) - (conversion.To.A * conversion.From.C);
                decimal? conversionFactor = (conversion.To.C * conversion.From.B) - (conversion.To.A * conversion.From.D);
                decimal? constantOffset = (conversion.To.B * conversion.From.C) - (conversion.To.D * conversion.From.A);
                decimal? conversionIntercept = (conversion.To.B * conversion.From.D) - (conversion.To.D * conversion.From.B);

                try
                {
                    // Decimal overflow in the coefficients or in this division throws
                    // OverflowException. It is not caught and reaches the caller.
                    result = (stitchedConversion + (value * conversionFactor))
                           / (constantOffset + (value * conversionIntercept));
                }
                catch (DivideByZeroException)
                {
                    // This may occur when the denominator is 0; the result is null
                    result = null;
                }

                // Rounding happens only when a scale was requested and a result exists. A negative
                // scale is treated as zero places, not as rounding to tens or hundreds.
                if (null != decimals && null != result)
                {
                    if (decimals < 0)
                    {
                        result = MathUtils.Round(result, 0, MathUtils.MidpointRounding.AwayFromZero);
                    }
                    else
                    {
                        result = MathUtils.Round(result, (int)decimals, MathUtils.MidpointRounding.AwayFromZero);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Estimates how many decimal places the target unit needs. The ratio of two combined
        /// coefficients approximates the multiplier, and the multiplier's base-10 exponent, rounded
        /// up, is subtracted from scaleFrom. With the 1000-to-1 conversion above the ratio is 1000
        /// / 1 = 1000, log10 gives 3, and scale 4 becomes 1; the reverse direction gives 0.001, so
        /// scale 4 becomes 7. A null conversion or scale returns scaleFrom unchanged.
        /// </summary>
        public static int? GetAdjustedScale(UnitConversion conversion, int? scaleFrom)
        {
            int? result = scaleFrom;
            if (null != conversion && null != scaleFrom)
            {
                // These equal the numerator slope and the denominator constant of _Convert's
                // fraction, that is, its conversionFactor and constantOffset. When both units have
                // A = 0 and D = 0, their ratio is exactly the conversion's slope.
                decimal? stitchedConversion = (conversion.To.C * conversion.From.B) - (conversion.To.A * conversion.From.D);
                decimal? conversionIntercept = (conversion.To.B * conversion.From.C) - (conversion.To.D * conversion.From.A);

                decimal approximateMultiplier = 1;
                if (stitchedConversion > 0 && conversionIntercept > 0)
                {
                    // If either part is zero, negative or null, the multiplier stays at 1 and the
                    // scale is left unchanged.
                    approximateMultiplier = (decimal)(stitchedConversion / conversionIntercept);
                }
                result = scaleFrom - _GetScaleAdjustment(approximateMultiplier);
            }
            return result;
        }

        public static int GetScaleAdjustment(decimal approximateMultiplier)
        {
            return _GetScaleAdjustment(approximateMultiplier);
        }

        /// <summary>
        /// Returns the ceiling of log10 of the multiplier: 250 gives 2.398, so 3; 1 gives 0; 0.0254
        /// gives -1.595, so -1. For zero or negative input Log10 returns negative infinity or NaN,
        /// and Convert.ToInt32 then throws OverflowException.
        /// </summary>
        private static int _GetScaleAdjustment(decimal approximateMultiplier)
        {
            var multiplierL10 = System.Math.Log10(System.Convert.ToDouble(approximateMultiplier));
            if (multiplierL10 >= 0)
            {
                multiplierL10 = System.Math.Ceiling(multiplierL10);
            }
            else
            {
                multiplierL10 = System.Math.Ceiling(multiplierL10);
            }
            var scaleAdjustment = System.Convert.ToInt32(multiplierL10);
            return scaleAdjustment;
        }

        /// <summary>
        /// Retrieves the unit of measure display text. Supports localization.
        /// </summary>
        /// <param name="uomId">System UOM ID</param>
        /// <param name="defaultIfNotFound">Value to return if display text cannot be found.</param>
        /// <returns></returns>
        public static string GetDisplayText(string uomId, string defaultIfNotFound)
        {
            return _GetDisplayText(uomId, defaultIfNotFound);
        }

        /// <summary>
        /// Retrieves the unit of measure display text. Supports localization.
        /// </summary>
        /// <param name="uomId">System UOM ID</param>
        /// <returns></returns>
        public static string GetDisplayText(string uomId)
        {
            return _GetDisplayText(uomId, null);
        }

        /// <summary>
        /// Finds the unit valid now in the AppId's configured catalog, then looks up its text. A
        /// unit that exists without a text entry yields its own Id, and a unit that is not found
        /// yields defaultIfNotFound. A null AppId yields null even when a default is given. So "ft"
        /// with no text returns "ft", and an unknown "zz" with default "-" returns "-".
        /// </summary>
        private static string _GetDisplayText(string uomId, string defaultIfNotFound)
        {
            string appId = DataConfig.AppId;
            string catalog = ConfigCache.GetUnitConversionCatalog(appId);
            string result = null;
            if (appId != null)
            {
                using (new ReaderLock(UnitConverterCache._lock))
                {
                    result = _GetDisplayTextCore(_GetUomCore(new UnitConverterKey(appId, uomId), catalog, DateTime.Now)) ?? defaultIfNotFound;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns null when AppId is missing, when the property class is empty or unknown, or when
        /// no map for it is flagged as default.
        /// </summary>
        public static string GetDefaultDisplayUom(string propertyClass)
        {
            string result = null;
            PropertyClassUomMapContainer wellEquipTypeClassUomMapContainer;
            if (DataConfig.AppId != null && !string.IsNullOrEmpty(propertyClass) && _propertyClassUomMapLookup.TryGetValue(DataConfig.AppId, out wellEquipTypeClassUomMapContainer))
            {
                List<PropertyClassUomMap> uomMapList;
                if (wellEquipTypeClassUomMapContainer.InternalDictionary.TryGetValue(propertyClass, out uomMapList))
                {
                    // Find returns the first match, so if several maps are flagged as default the
                    // one loaded earliest wins.
                    PropertyClassUomMap uomMap = uomMapList.Find(prop => prop.IsDefault);
                    if (uomMap != null)
                    {
                        result = uomMap.UomId;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns null when the current AppId has no set of that name.
        /// </summary>
        public static UomSet GetUomSet(string uomSetName)
        {
            UomSet uomSet = null;
            using (new ReaderLock(UnitConverterCache._lock))
            {
                _uomSetLookup.TryGetValue(new UnitConverterSetKey(DataConfig.AppId, uomSetName), out uomSet);
            }
            return uomSet;
        }

        #region UOMSetOverrides

        /// <summary>
        /// If the user's selected uom set has a uom for the property class, then that uom is returned. Else, returns the default display uom
        /// </summary>
        /// <param name="propertyClass"></param>
        /// <returns></returns>
        public static string GetDisplayUomFromSelectedUOMSet(string propertyClass)
        {
            if (UserSettingsCache.UomSetName != null)
            {
                UomSet selectedUomSet = GetUomSet(UserSettingsCache.UomSetName);
                if (selectedUomSet != null && selectedUomSet[propertyClass] != null)
                {
                    return selectedUomSet[propertyClass];
                }
            }
            return GetDefaultDisplayUom(propertyClass);
        }

        /// <summary>
        /// Lists only the set names of the current AppId, in the lookup's key order.
        /// </summary>
        public static List<string> GetUomSetNames()
        {
            List<string> uomSetNames = new List<string>();
            string currentAppId = DataConfig.AppId;
            using (new ReaderLock(UnitConverterCache._lock))
            {
                foreach (UnitConverterSetKey key in _uomSetLookup.Keys)
                {
                    if (key.AppId == currentAppId)
                    {
                        uomSetNames.Add(key.Name);
                    }
                }
            }
            return uomSetNames;
        }
        #endregion

        public static string GetDisplayText(UnitOfMeasure uom)
        {
            return _GetDisplayTextCore(uom);
        }

        private static string _GetDisplayTextCore(UnitOfMeasure uom)
        {
            string result = null;
            // A null unit yields null, which lets _GetDisplayText substitute its default value.
            if (null != uom)
            {
                string text;
                //Try to get Display text from DB, if not found, use Id as display text
                if (_textLookup.TryGetValue(new UnitConverterCultureKey(DataConfig.AppId, uom.Id), out text))
                {
                    result = text;
                }
                else
                {
                    result = uom.Id;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the first map of the key whose range contains asOfDate, start inclusive and end
        /// exclusive, so a map ending exactly at asOfDate is not chosen. Returns null when no map
        /// of the key covers the date.
        /// </summary>
        public static ItemUomMap GetItemUomMap(string itemId, string typeName, string propertyName, DateTime asOfDate)
        {
            UnitConverterItemKey key = new UnitConverterItemKey(DataConfig.AppId, itemId, typeName, propertyName);
            ItemUomMap result = null;
            using (new ReaderLock(UnitConverterCache._lock))
            {
                List<ItemUomMap> itemUomMaps;
                if (_itemUomMapLookup.TryGetValue(key, out itemUomMaps))
                {
                    foreach (var itemUomMap in itemUomMaps)
                    {
                        if (itemUomMap.Start <= asOfDate && itemUomMap.End > asOfDate)
                        {
                            result = itemUomMap;
                            break;
                        }
                    }
                }
            }
            return result;
        }
        

        /// <summary>
        /// Returns the container loaded for the current AppId, or null when AppId is missing or no
        /// container was loaded.
        /// </summary>
        public static PropertyClassUomMapContainer GetPropertyClassUomMapContainer()
        {
            PropertyClassUomMapContainer result = null;
            if (DataConfig.AppId != null)
            {
                using (new ReaderLock(UnitConverterCache._lock))
                {
                    _propertyClassUomMapLookup.TryGetValue(DataConfig.AppId, out result);
                }
            }
            return result;
        }

        /// <summary>
        /// The key is built from AppId and name only, the same form EnsureCacheLoaded uses. Without
        /// an AppId the answer is false.
        /// </summary>
        public static bool PropertyClassExists(string propertyClassName)
        {
            bool result = false;
            if (DataConfig.AppId != null) 
            {
                using (new ReaderLock(UnitConverterCache._lock))
                {
                    result = _propertyClassLookup.ContainsKey(new UnitConverterPropertyClassKey(DataConfig.AppId, propertyClassName));
                }
            }
            return result;
        }

        /// <summary>
        /// Same key form as PropertyClassExists. Returns null without an AppId or for an unknown
        /// name.
        /// </summary>
        public static PropertyClass GetPropertyClass(string propertyClassName)
        {
            PropertyClass result = null;
            if (DataConfig.AppId != null)
            {
                using (new ReaderLock(UnitConverterCache._lock))
                {
                    _propertyClassLookup.TryGetValue(new UnitConverterPropertyClassKey(DataConfig.AppId, propertyClassName), out result);
                }
            }
            return result;
        }

        /// <summary>
        /// Filters by AppId and by the current thread culture name, so classes loaded under another
        /// culture are left out.
        /// </summary>
        public static List<PropertyClass> GetPropertyClasses()
        {
            List<PropertyClass> result = new List<PropertyClass>();
            string appId = DataConfig.AppId;
            string culture = ThreadUtils.CurrentCulture.Name;
            using (new ReaderLock(UnitConverterCache._lock))
            {
                foreach (var kvp in _propertyClassLookup)
                {
                    if (kvp.Key.AppId == appId && kvp.Key.Culture == culture)
                    {
                        result.Add(kvp.Value);
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Returns each base unit id that has at least one unit of the current AppId, as grouped by
        /// _BuildRelatedLookup.
        /// </summary>
        public static List<string> GetBaseUomIds()
        {
            List<string> baseUomIds = new List<string>();
            string appId = DataConfig.AppId;
            using (new ReaderLock(UnitConverterCache._lock))
            {
                foreach (var key in _relatedLookup.Keys)
                {
                    if (key.AppId == appId)
                    {
                        baseUomIds.Add(key.BaseUomId);
                    }
                }
            }
            return baseUomIds;
        }

        /// <summary>
        /// Returns null when the unit is not found at the current time. The unit lookup and the
        /// listing each take the lock on their own, unlike GetRelatedUnitOfMeasures, which holds
        /// one lock across both.
        /// </summary>
        public static List<UnitOfMeasure> GetRelatedUoms(string uomId)
        {
            UnitOfMeasure sourceUom = GetUom(uomId);
            if (null == sourceUom)
            {
                return null;
            }
            return GetByBaseUomId(sourceUom.BaseUomId);
        }

        /// <summary>
        /// uomPropertyClass must not be null. Its BaseUomId alone selects the units.
        /// </summary>
        public static List<UnitOfMeasure> GetUomsByPropertyClass(PropertyClass uomPropertyClass)
        {
            return GetByBaseUomId(uomPropertyClass.BaseUomId);
        }

        public static List<UnitOfMeasure> GetByBaseUomId(string baseUomId)
        {
            string appId = DataConfig.AppId;
            string catalogName = ConfigCache.GetUnitConversionCatalog(appId);
            return _GetByBaseUomId(appId, baseUomId, catalogName);
        }

        /// <summary>
        /// Returns an empty list, not null, for an unknown unit. One read lock covers both finding
        /// the unit and listing its relatives, and the recursive lock policy allows the nested lock
        /// taken inside _GetByBaseUomId.
        /// </summary>
        public static List<UnitOfMeasure> GetRelatedUnitOfMeasures(string uomId)
        {            
            List<UnitOfMeasure> results = new List<UnitOfMeasure>();
            string appId = DataConfig.AppId;
            string catalogName = ConfigCache.GetUnitConversionCatalog(appId);
            using (new ReaderLock(UnitConverterCache._lock))
            {
                UnitOfMeasure sourceUom = _GetUomCore(new UnitConverterKey(appId, uomId), catalogName, DateTime.Now);
                if (null != sourceUom)
                {
                    results = _GetByBaseUomId(appId, sourceUom.BaseUomId, catalogName);
                }
            }
            return results;
        }

        /// <summary>
        /// Resolves each related key to its record valid now in the given catalog. Keys with no
        /// such record are left out, so the result can be shorter than the related entry.
        /// </summary>
        private static List<UnitOfMeasure> _GetByBaseUomId(string appId, string baseUomId, string catalogName)
        {
            List<UnitOfMeasure> results = new List<UnitOfMeasure>();
            List<UnitConverterKey> relatedUoms;
            if (_relatedLookup.TryGetValue(new UnitConverterBaseUomKey(appId, baseUomId), out relatedUoms))
            {
                using (new ReaderLock(UnitConverterCache._lock))
                {
                    foreach (var uomKey in relatedUoms)
                    {
                        var relatedUom = _GetUomCore(uomKey, catalogName, DateTime.Now);
                        if (null != relatedUom)
                        {
                            results.Add(relatedUom);
                        }
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Derive UnitConversion object used to convert between the fromUnit and toUnit.
        /// </summary>
        /// <param name="fromUnit">The unit to convert from.</param>
        /// <param name="toUnit">The unit to convert to.</param>
        /// <returns>The unit conversion.</returns>
        public static UnitConversion GetConversion(string fromUnit, string toUnit)
        {
            string appId = DataConfig.AppId;
            string catalogName = ConfigCache.GetUnitConversionCatalog(appId);
            // Throws VmLogicalException, never returns null, when either unit is unknown at the
            // current time or the two units have different bases.
            return _GetConversion(new UnitConverterKey(appId, fromUnit), new UnitConverterKey(appId, toUnit), catalogName, DateTime.Now);
        }

        public static UnitOfMeasure GetUom(string uomId)
        {
            string appId = DataConfig.AppId;
            string catalogName = ConfigCache.GetUnitConversionCatalog(appId);
            UnitOfMeasure result;
            using (new ReaderLock(UnitConverterCache._lock))
            {
                result = _GetUomCore(new UnitConverterKey(appId, uomId), catalogName, DateTime.Now);
            }
            return result;
        }

        /// <summary>
        /// Every caller shown holds the read lock around this call. It returns the first record in
        /// the key's list with Start ≤ date &lt; End and a matching catalog name. With records
        /// valid for [January, June) and [June, December), a date in June selects the second
        /// record; a date outside every range returns null.
        /// </summary>
        private static UnitOfMeasure _GetUomCore(UnitConverterKey key, string catalogName, DateTime date)
        {
            UnitOfMeasure result = null;
            List<UnitOfMeasure> uomList;
            if (_uomLookup.TryGetValue(key, out uomList))
            {
                foreach (var uom in uomList)
                {
                    if (date >= uom.Start && date < uom.End && uom.CatalogName == catalogName)
                    {
                        result = uom;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Turns a null result from the non-throwing lookup into VmLogicalException that names both
        /// units. A null key is shown as "???" in the message.
        /// </summary>
        private static UnitConversion _GetConversion(UnitConverterKey fromKey, UnitConverterKey toKey, string catalogName, DateTime date)
        {
            UnitConversion result = _GetConversionSafe(fromKey, toKey, catalogName, date);

            // Conversion is null
            if (null == result)
            {
                var fromUnit = fromKey != null ? fromKey.UomId : "???";
                var toUnit = toKey != null ? toKey.UomId : "???";
                throw new VmLogicalException(string.Format("The unit conversion from {0} to {1} you have requested could not be found", fromUnit, toUnit));
            }
            return result;
        }

        /// <summary>
        /// Returns null unless both units exist at the date in the catalog and share a BaseUomId,
        /// so a conversion is never built between units of different bases.
        /// </summary>
        private static UnitConversion _GetConversionSafe(UnitConverterKey fromKey, UnitConverterKey toKey, string catalogName, DateTime date)
        {
            UnitConversion result = null;
            try
            {
                using (new ReaderLock(UnitConverterCache._lock))
                {
                    UnitOfMeasure fromUom = _GetUomCore(fromKey, catalogName, date);
                    UnitOfMeasure toUom = _GetUomCore(toKey, catalogName, date);
                    if (null != fromUom && null != toUom && fromUom.BaseUomId == toUom.BaseUomId)
                    {
                        result = new UnitConversion(fromUom, toUom);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            return result;
        }

        /// <summary>
        /// Returns one record per unit key: the one valid now in the configured catalog of the
        /// current AppId.
        /// </summary>
        public static List<UnitOfMeasure> GetAll()
        {
            List<UnitOfMeasure> results = new List<UnitOfMeasure>();
            string catalog = ConfigCache.GetUnitConversionCatalog(DataConfig.AppId);
            using (new ReaderLock(UnitConverterCache._lock))
            {
                foreach (var key in _uomLookup.Keys)
                {
                    UnitOfMeasure uom = _GetUomCore(key, catalog, DateTime.Now);
                    if (null != uom)
                    {
                        results.Add(uom);
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Runs a full version check first, so stale components are reloaded in this process, and
        /// then reports the versions. The empty caller list asks the factory for every component,
        /// and the returned package is discarded.
        /// </summary>
        public static List<string> GetVersion()
        {
            GetDataIfVersionMismatch();
            return Version;
        }

        /// <summary>
        /// Refreshes as GetVersion does, then builds named pairs: the units valid now ordered by
        /// Start, the catalog name, an Id-to-text map, the current culture's property classes and
        /// the AppId's map container.
        /// </summary>
        public static List<NameValuePair> GetAllForWeb()
        {
            GetDataIfVersionMismatch();
            List<NameValuePair> result = new List<NameValuePair>();
            List<UnitOfMeasure> unitList = GetAll().OrderBy(unit => unit.Start).ToList();
            result.Add(new NameValuePair("AllUnits", unitList));

            //The conversion catalog must be done before retrieving the texts!
            result.Add(new NameValuePair("Catalog", ConfigCache.GetUnitConversionCatalog(DataConfig.AppId)));

            Dictionary<string, string> text = new Dictionary<string, string>();
            foreach (var unit in unitList)
            {
                // GetDisplayText falls back to the unit's Id, and every unit here was found valid
                // now, so each unit gets an entry.
                text[unit.Id] = GetDisplayText(unit.Id);
            }
            result.Add(new NameValuePair("Texts", text));

            result.Add(new NameValuePair("PropertyClasses", GetPropertyClasses()));
            result.Add(new NameValuePair("UomMapContainer", GetPropertyClassUomMapContainer()));

            return result;
        }

        /// <summary>
        /// Refreshes, then returns the units valid now ordered by Start. Like the other refreshing
        /// entry points, it throws for web clients that are not on the server tier.
        /// </summary>
        public static List<UnitOfMeasure> GetAllUnits()
        {
            GetDataIfVersionMismatch();
            List<UnitOfMeasure> allUnits = GetAll().OrderBy(unit => unit.Start).ToList();
            return allUnits;
        }
    }
}
