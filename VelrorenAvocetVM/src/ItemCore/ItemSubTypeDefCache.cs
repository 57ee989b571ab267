/*
 * Caches sub-type definitions in static dictionaries keyed by application id, current thread
 * culture name and sub-type name, alongside a per-application version string. Entries arrive from
 * web API calls in the async methods, from a server-tier factory on demand, from raw
 * XML-plus-version payloads, or from a serialized local file. Both dictionaries are shared
 * process-wide and guarded by one recursive reader-writer lock. The stored version lets GetRawData
 * skip refetching when a caller already holds current data, and WriteToLocalCache and
 * LoadFromLocalCache persist the dictionaries as a two-entry list whose order must match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Xml.Linq;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Threading;
using Velroren.AvocetVM.Web;
using System.Threading.Tasks;
using System.Net.Http;

namespace Velroren.AvocetVM.ItemCore
{
    public class ItemSubTypeDefCache
    {
        #region Private Fields

        /// <summary>
        /// Source of server-side loading, raw data, versions and saves; replaceable through
        /// ItemSubTypeDefCacheFactory, so whichever instance is set when a call is made is the one
        /// used.
        /// </summary>
        private static ItemSubTypeDefCacheFactoryBase cacheFactory = new ItemSubTypeDefCacheFactoryBase();
        /// <summary>
        /// Created in the static constructor; every read or write of the two dictionaries below is
        /// meant to go through it.
        /// </summary>
        private static System.Threading.ReaderWriterLockSlim _lock = null;
        private static SerializableDictionary<ItemTypeHashKey, SubTypeDefinition> subTypeCache;
        private static SerializableDictionary<AppIdCultureKey, string> versionCache;

        #endregion
        #region Public CacheFactory

        public static ItemSubTypeDefCacheFactoryBase ItemSubTypeDefCacheFactory
        {
            get { return ItemSubTypeDefCache.cacheFactory; }
            set { ItemSubTypeDefCache.cacheFactory = value; }
        }

        #endregion
        #region async web api implementation

        /// <summary>
        /// Looks up the cache for the current app and culture and, on a miss, asks the web API and
        /// caches the answer; an empty name throws, but a null name is not checked here.
        /// </summary>
        public async static Task<SubTypeDefinition> GetSubTypeDefAsync(string subType)
        {
            var key = new ItemTypeHashKey(DataConfig.AppId, ThreadUtils.CurrentCulture.Name, subType);
            // The key is built before this check, so the empty name still reaches the key
            // constructor first.
            if (subType == string.Empty)
                throw new System.ArgumentOutOfRangeException("subType", "Invalid SubType (Empty String)");
            SubTypeDefinition subTypeDef = null;
            using (new ReaderLock(_lock))
            {
                subTypeCache.TryGetValue(key, out subTypeDef);
            }
            // A miss goes to the web service, and a non-null result is stored under the writer
            // lock.
            if (subTypeDef == null)
            {
                subTypeDef = await FetchSubTypeDefinition(subType);
                if (subTypeDef != null)
                {
                    using (new WriterLock(_lock))
                    {
                        // Uses the indexer rather than AddSubTypeDefinition, so a fetched value
                        // replaces whatever another caller stored for the same key in the
                        // meantime.
                        subTypeCache[key] = subTypeDef;
                    }
                }
            }
            return subTypeDef;
        }

        /// <summary>
        /// Resolves the item type first, then keeps every cached definition whose BaseType equals
        /// that item's Type; entries for any app or culture are included, and nothing is fetched
        /// for sub-types not already cached.
        /// </summary>
        public async static Task<List<SubTypeDefinition>> GetSubTypeDefsAsync(string itemType)
        {
            var itemDef = await ItemTypeDefCache.GetItemDefAsync(itemType);
            List<SubTypeDefinition> definitions = new List<SubTypeDefinition>();
            foreach (var def in subTypeCache.Values)
            {
                if (def.BaseType == itemDef.Type)
                    definitions.Add(def);
            }
            return definitions;
        }

        /// <summary>
        /// Fetches the full list and feeds each entry through AddSubTypeDefinition, which keeps an
        /// existing non-null entry, then returns the fetched array itself rather than the cache
        /// contents.
        /// </summary>
        public async static Task<SubTypeDefinition[]> GetSubTypeDefsAsync()
        {
            var subtypes = await FetchSubTypeDefinitions();
            foreach (var subtype in subtypes)
            {
                AddSubTypeDefinition(subtype);
            }
            return subtypes;
        }

        private async static Task<SubTypeDefinition> FetchSubTypeDefinition(string subType)
        {
            try
            {
                // The sub-type is sent both in the URL path and as a parameter dictionary; any
                // failure propagates unchanged to the caller.
                return await WebApiClientService.CallMethodAs<SubTypeDefinition>(WebApiClientService.AvocetUriPrefix + "/ItemSubTypeDef/SubTypeDef/" + subType, To.Dict(new { subType }));
            }
            catch
            {
                throw;
            }
        }

        private async static Task<SubTypeDefinition[]> FetchSubTypeDefinitions()
        {
            try
            {
                return await WebApiClientService.CallMethodAs<SubTypeDefinition[]>(WebApiClientService.AvocetUriPrefix + "/ItemSubTypeDef/All", null);
            }
            catch { throw; }
        }
        #endregion

        #region static initializer

        static ItemSubTypeDefCache()
        {
            // Recursion support is required: LoadSubtypeDefinitions holds the writer lock while
            // AddSubTypeDefinition takes it again, and LoadSubType calls DumpCacheContext under
            // the writer lock it already holds.
            _lock = new System.Threading.ReaderWriterLockSlim(System.Threading.LockRecursionPolicy.SupportsRecursion);
            subTypeCache = new SerializableDictionary<ItemTypeHashKey, SubTypeDefinition>
                (ItemTypeHashKey.GetComparer());
            versionCache = new SerializableDictionary<AppIdCultureKey, string>(AppIdCultureKey.GetComparer());
        }

        #endregion ///static initializer

        #region public methods ///

        /// <summary>
        /// Synchronous lookup that only reads the cache; it never fetches, so a miss for the
        /// current app and culture raises ConfigurationException.
        /// </summary>
        public static SubTypeDefinition GetSubTypeDef(string subType)
        {
            var key = new ItemTypeHashKey(DataConfig.AppId, ThreadUtils.CurrentCulture.Name, subType);

            try
            {
                if (subType == string.Empty)
                    throw new System.ArgumentOutOfRangeException("subType", "Invalid SubType (Empty String)");
                SubTypeDefinition subTypeDef = null;
                using (new ReaderLock(_lock))
                {
                    subTypeCache.TryGetValue(key, out subTypeDef);
                }
                if (subTypeDef == null)
                    throw new ConfigurationException(string.Format("Could not find the specified SubType: {0}.", subType));
                return subTypeDef;
            }
            catch (Exception e)
            {
                throw;
            }
        }

        public static void LoadSubtypeDefinitions(List<SubTypeDefinition> subtypeDefinitions)
        {
            // Converts to an array and defers to the array overload, so both overloads behave
            // identically.
            LoadSubtypeDefinitions(subtypeDefinitions.ToArray());
        }

        /// <summary>
        /// Takes the writer lock for the whole batch so readers see either none or all of the
        /// definitions added; the lock re-entered by AddSubTypeDefinition relies on the recursion
        /// policy.
        /// </summary>
        public static void LoadSubtypeDefinitions(SubTypeDefinition[] subtypeDefinitions)
        {
            using (new WriterLock(_lock))
            {
                foreach (SubTypeDefinition defInfo in subtypeDefinitions)
                {
                    ItemSubTypeDefCache.AddSubTypeDefinition(defInfo);
                }
            }
        }

        /// <summary>
        /// First writer wins: a key that already holds a non-null definition is left unchanged, so
        /// adding two definitions with the same name under the same app and culture keeps the
        /// first.
        /// </summary>
        public static void AddSubTypeDefinition(SubTypeDefinition subTypeDefinition)
        {
            var key = new ItemTypeHashKey(DataConfig.AppId, ThreadUtils.CurrentCulture.Name, subTypeDefinition.SubTypeName);
            using (new WriterLock(_lock))
            {
                if (!subTypeCache.ContainsKey(key) || subTypeCache[key] == null)
                    subTypeCache[key] = subTypeDefinition;
            }
        }

        /// <summary>
        /// Triggers a server-tier load if needed, then returns only entries for the current app id
        /// and culture whose BaseType matches itemType; an empty array means no match.
        /// </summary>
        public static SubTypeDefinition[] GetSubTypeDefs(string itemType)
        {
            _LoadCacheIfNecessary();
            List<SubTypeDefinition> subTypes = new List<SubTypeDefinition>();
            try
            {
                using (new ReaderLock(_lock))
                {
                    foreach (var v in subTypeCache)
                    {
                        var k = v.Key;
                        if (DataConfig.AppId == k.AppId
                            && ThreadUtils.CurrentCulture.Name == k.Culture
                            && v.Value.BaseType == itemType)
                            subTypes.Add(v.Value);
                    }
                }
            }
            catch (Exception e)
            {
                throw;
            }
            return subTypes.ToArray();
        }
        /// <summary>
        /// Same filter as the overload above without the BaseType test, returning every definition
        /// for the current app and culture.
        /// </summary>
        public static SubTypeDefinition[] GetSubTypeDefs()
        {
            _LoadCacheIfNecessary();
            List<SubTypeDefinition> subTypes = new List<SubTypeDefinition>();
            try
            {
                using (new ReaderLock(_lock))
                {
                    foreach (var v in subTypeCache)
                    {
                        var k = v.Key;
                        if (DataConfig.AppId == k.AppId
                            && ThreadUtils.CurrentCulture.Name == k.Culture)
                            subTypes.Add(v.Value);
                    }
                }
            }
            catch (Exception e)
            {
                throw;
            }
            return subTypes.ToArray();
        }

        /// <summary>
        /// Only on the server tier, and only when no cached key matches the current app and
        /// culture, asks the factory to load sub-types for the current app; other tiers rely on
        /// cache contents put there by other calls.
        /// </summary>
        private static void _LoadCacheIfNecessary()
        {
            if (FactoryContext.Tier == TierEnum.Server)
            {
                if (!subTypeCache.Any(subTypeDef => subTypeDef.Key.AppId == DataConfig.AppId
                    && subTypeDef.Key.Culture == ThreadUtils.CurrentCulture.Name))
                {
                    try
                    {
                        using (new WriterLock(_lock))
                        {
                            cacheFactory.LoadSubTypes(DataConfig.AppId);
                        }
                    }
                    catch (Exception e) { throw; }
                }
            }
        }

        /// <summary>
        /// Server-tier forced refresh: drops the current app and culture's entries and version,
        /// then reloads through the factory, all under one writer lock so readers never see the
        /// emptied state.
        /// </summary>
        private static void LoadSubType(string subType)
        {
            if (FactoryContext.Tier == TierEnum.Server)
            {
                try
                {
                    using (new WriterLock(_lock))
                    {
                        DumpCacheContext();
                        cacheFactory.LoadSubTypes(DataConfig.AppId);
                    }
                }
                catch (Exception e) { throw; }
            }
        }

        /// <summary>
        /// Both client-type branches use the same test: raw data is fetched when the caller's
        /// version is null, empty or different from the factory's version; with a matching
        /// non-empty version the result is null.
        /// </summary>
        public static List<NameValuePair> GetRawData(string appId, string existingVer)
        {
            List<NameValuePair> data = null;
            if (DataConfig.ClientType == ClientTypeEnum.WinFormsDataEngine)
            {
                if (cacheFactory.GetSubTypeVersion() != existingVer || String.IsNullOrEmpty(existingVer))
                    data = cacheFactory.GetRawData(appId);
            }
            else
            {
                if (cacheFactory.GetSubTypeVersion() != existingVer || String.IsNullOrEmpty(existingVer))
                    data = cacheFactory.GetRawData(appId);
            }
            return data;
        }

        /// <summary>
        /// Builds the XML mapping LoadSubTypesFromRawData depends on: root element SubType, Id read
        /// from attribute id, FilterDefinition from element FilterDef, and FilterElements arrays
        /// holding FilterEntryGroup or FilterEntry items, with groups able to nest further groups
        /// or entries.
        /// </summary>
        public static XmlAttributeOverrides GetDefaultSubTypeDefinitionOverrides()
        {
            XmlAttributeOverrides overrides = new XmlAttributeOverrides();
            XUtils.AppendRootAttributeOverride(overrides, typeof(SubTypeDefinition), "SubType");
            XUtils.AppendAttributeAttributeOverride(overrides, typeof(SubTypeDefinition), "Id", "id");
            XUtils.AppendElementAttributeOverride(overrides, typeof(SubTypeDefinition), "FilterDefinition", "FilterDef");
            List<XmlArrayItemAttribute> arrayTypes = new List<XmlArrayItemAttribute>();
            arrayTypes.Add(new XmlArrayItemAttribute("FilterEntryGroup", typeof(Data.FilterEntryGroup)) { IsNullable = true });
            arrayTypes.Add(new XmlArrayItemAttribute("FilterEntry", typeof(Data.FilterEntry)) { IsNullable = true });
            XUtils.AppendArrayAttributeOverride(overrides, typeof(SubTypeFilterDefinition), "FilterElements", "ArrayOfFilterEntry", arrayTypes);
            XUtils.AppendArrayAttributeOverride(overrides, typeof(Data.FilterEntryGroup), "FilterElements", "FilterElements", arrayTypes);
            return overrides;
        }

        /// <summary>
        /// Expects every entry except the last to be an XML payload, either as a string or an
        /// XElement, and the last to be the version string; fewer than two entries is treated as
        /// nothing to load and changes nothing.
        /// </summary>
        public static void LoadSubTypesFromRawData(List<NameValuePair> dataArr)
        {
            if (dataArr == null || dataArr.Count < 2)
                return;

            XmlAttributeOverrides overrides = ItemSubTypeDefCache.GetDefaultSubTypeDefinitionOverrides();
            ItemTypeHashKey key = new ItemTypeHashKey();
            // With three entries, indices 0 and 1 are parsed as XML and index 2 is read below as
            // the version.
            for (int x = 0; x < dataArr.Count - 1; x++)
            {
                XElement elem = null;
                if (dataArr[x].Value.GetType() == typeof(string))
                {
                    elem = XElement.Parse((string)dataArr[x].Value);
                }
                else
                {
                    elem = dataArr[x].Value as XElement;
                }
                // Only direct SubType children of each payload element are deserialized.
                List<SubTypeDefinition> subTypeDefs = XUtils.Deserialize<SubTypeDefinition>(elem.Elements("SubType"), false, overrides);
                foreach (SubTypeDefinition def in subTypeDefs)
                {
                    key = new ItemTypeHashKey(DataConfig.AppId, ThreadUtils.CurrentCulture.Name, def.SubTypeName);
                    using (new WriterLock(_lock))
                    {
                        // Overwrites existing entries, unlike AddSubTypeDefinition, so raw data
                        // always replaces earlier definitions under the same key.
                        subTypeCache[key] = def;
                    }
                }
            }
            string ver = (string)dataArr[dataArr.Count - 1].Value;
            // The version is keyed by app id alone, so one version applies to the app regardless
            // of the culture its definitions were cached under.
            AppIdCultureKey vKey = new AppIdCultureKey(DataConfig.AppId);
            using (new WriterLock(_lock))
            {
                versionCache[vKey] = ver;
            }
        }

        public static void SaveSubTypeDefChanges(string datasetSchema, string datasetDiff)
        {
            // Passes the schema and diff straight to the factory; the in-memory cache is not
            // updated here.
            cacheFactory.SaveSubTypeDefChanges(datasetSchema, datasetDiff);
        }

        /// <summary>
        /// Removes only entries for the current app id and culture, leaving other apps and cultures
        /// cached, and drops the app's stored version.
        /// </summary>
        public static void DumpCacheContext()
        {
            List<ItemTypeHashKey> keys = new List<ItemTypeHashKey>();
            var appId = DataConfig.AppId;
            var cult = ThreadUtils.CurrentCulture.Name;
            keys = new List<ItemTypeHashKey>();
            using (new WriterLock(_lock))
            {
                foreach (var v in subTypeCache)
                {
                    var k = v.Key;
                    if (k.Culture == cult
                        && k.AppId == appId)
                        keys.Add(v.Key);
                }
                // Keys are collected first and removed in a separate pass because removing from a
                // dictionary while enumerating it throws.
                foreach (var k in keys)
                {
                    subTypeCache.Remove(k);
                }

                AppIdCultureKey key = new AppIdCultureKey(DataConfig.AppId);
                try
                {
                    versionCache.Remove(key);
                }
                catch (Exception e) { }
            }
        }

        /// <summary>
        /// Clears memory and deletes both cache files, then reloads from raw data; when existingVer
        /// equals the factory's non-empty version, GetRawData returns null and nothing is loaded
        /// back.
        /// </summary>
        public static void ReloadCache(string existingVer)
        {
            DumpLocalCache();
            LoadSubTypesFromRawData(ItemSubTypeDefCache.GetRawData(DataConfig.AppId, existingVer));
        }

        /// <summary>
        /// Empties memory for every app and culture but, unlike DumpLocalCache, leaves the files on
        /// disk.
        /// </summary>
        public static void ClearMemoryCache()
        {
            ResetCacheCollections();
        }

        /// <summary>
        /// Replaces both dictionaries with new empty ones using the same key comparers as the
        /// static constructor.
        /// </summary>
        private static void ResetCacheCollections()
        {
            subTypeCache = new SerializableDictionary<ItemTypeHashKey, SubTypeDefinition>
                (ItemTypeHashKey.GetComparer());
            versionCache = new SerializableDictionary<AppIdCultureKey, string>(AppIdCultureKey.GetComparer());
        }

        #endregion ///public methods

        #region ICacheStore Members

        /// <summary>
        /// Reads the two-entry list written by WriteToLocalCache, index 0 holding the sub-type
        /// dictionary and index 1 the version dictionary; returns false when the file yields null,
        /// and on any exception resets both dictionaries before returning false.
        /// </summary>
        public static bool LoadFromLocalCache()
        {
            try
            {
                using (new WriterLock(_lock))
                {
                    var dict = SerializationUtils.DeserializeFromFile<List<NameValuePair>>(Constants.ItemSubTypeDefCacheFile);
                    if (dict == null)
                        return false;
                    subTypeCache = dict[0].Value as SerializableDictionary<ItemTypeHashKey, SubTypeDefinition>;
                    versionCache = dict[1].Value as SerializableDictionary<AppIdCultureKey, string>;
                    return true;
                }
            }
            catch (Exception e)
            {
                ResetCacheCollections();
                return false;
            }
        }

        /// <summary>
        /// Writes the dictionaries in the order LoadFromLocalCache expects, then stores the current
        /// version in its own file, which _GetVersion falls back on when the in-memory version is
        /// missing.
        /// </summary>
        public static void WriteToLocalCache()
        {
            try
            {
                using (new ReaderLock(_lock))
                {
                    SerializationUtils.SerializeToFile(new List<NameValuePair>() 
                    {       
                        new NameValuePair("subTypeCache", subTypeCache),
                        new NameValuePair("versionCache", versionCache),
                    }, Constants.ItemSubTypeDefCacheFile);
                    StorageUtils.SaveString(Constants.ItemSubTypeDefCacheVersionFile, SubTypeCacheVer);
                }
            }
            catch (Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// Empties memory for all apps and cultures and deletes the version file and the cache file
        /// under the writer lock.
        /// </summary>
        public static void DumpLocalCache()
        {
            try
            {
                using (new WriterLock(_lock))
                {
                    ResetCacheCollections();
                    StorageUtils.DeleteFile(Constants.ItemSubTypeDefCacheVersionFile);
                    StorageUtils.DeleteFile(Constants.ItemSubTypeDefCacheFile);
                }
            }
            catch (Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the current app's version, or an empty string when no app id is configured.
        /// </summary>
        public static string SubTypeCacheVer
        {
            get
            {
                string appId;
                if (_TryGetValidAppId("Version", out appId))
                    return _GetVersion(appId);
                return String.Empty;
            }
        }

        /// <summary>
        /// Checks the in-memory version first and falls back to the version file; a
        /// KeyNotFoundException from that load is swallowed, and any null result, including when
        /// versionCache is null, becomes an empty string.
        /// </summary>
        private static string _GetVersion(string appId)
        {
            string result = null;
            using (new ReaderLock(_lock))
            {
                if (versionCache != null)
                {
                    if (!versionCache.TryGetValue(new AppIdCultureKey(appId), out result))
                    {
                        try
                        {
                            result = StorageUtils.LoadString(Constants.ItemSubTypeDefCacheVersionFile);
                        }
                        catch (KeyNotFoundException) { }
                    }
                }
            }
            return result ?? String.Empty;
        }

        /// <summary>
        /// The method name argument is not used; the result depends only on whether
        /// DataConfig.AppId is null or empty.
        /// </summary>
        private static bool _TryGetValidAppId(string methodName, out string appId)
        {
            appId = DataConfig.AppId;
            return !String.IsNullOrEmpty(appId);
        }
        #endregion
    }
}
