using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Threading;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Resources
{
    /// <summary>
    /// Process-wide cache of the application's resource strings (type and property labels,
    /// screen and mobile texts), keyed by AppId, culture and resource id.
    /// The payload of LoadFromMobileData and of the factory's GetData is a list of pairs: each
    /// entry but the last holds a row set (XML text or XElement: root, schema, then one row per
    /// resource with the attributes ID, CULTURE, SHORT_LABEL and optionally MOBILE_LABEL, which
    /// wins over SHORT_LABEL when not empty); the last entry holds the version string.
    /// </summary>
    public class ResourceCache
    {
        private static SerializableDictionary<ResourceHashKey, ResourceDef> _resCache;
        private static SerializableDictionary<AppIdCultureKey, string> _versionCache;
        private static ReaderWriterLockSlim _lock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
        private static ResourceCacheFactoryBase _factory = new ResourceCacheFactoryBase();

        static ResourceCache()
        {
            ResetCacheCollections();
        }

        public static ResourceCacheFactoryBase ResourceCacheFactory
        {
            get { return _factory; }
            set { _factory = value; }
        }

        public static void AddResource(string appId, ResourceDef resourceDef)
        {
            using (new WriterLock(_lock))
            {
                _resCache[new ResourceHashKey(appId, resourceDef.Culture, resourceDef.ID)] = resourceDef;
            }
        }

        /// <summary>
        /// The resource of the given id in the current culture, or null.
        /// </summary>
        public static ResourceDef GetResourceDef(string appId, string id)
        {
            ResourceDef resourceDef;
            using (new ReaderLock(_lock))
            {
                _resCache.TryGetValue(new ResourceHashKey(appId, ThreadUtils.CurrentCulture.Name, id), out resourceDef);
            }
            return resourceDef;
        }

        /// <summary>
        /// The label of the given id for the current application and culture, or null.
        /// </summary>
        public static string GetString(string id)
        {
            ResourceDef resourceDef = GetResourceDef(DataConfig.AppId, id);
            return resourceDef == null ? null : resourceDef.ShortLabel;
        }

        public static Task<string> GetStringAsync(string id)
        {
            return Task.FromResult(GetString(id));
        }

        /// <summary>
        /// Loads the application's resources from the factory when none are held for it yet.
        /// </summary>
        public static void EnsureCacheLoaded(string appId)
        {
            bool loaded;
            using (new ReaderLock(_lock))
            {
                loaded = _resCache.Keys.Any(key => key.AppId == appId);
            }
            if (!loaded)
            {
                _InternalLoad(appId, _factory.GetData());
            }
        }

        public static void LoadFromMobileData(List<NameValuePair> data)
        {
            string appId = DataConfig.AppId;
            if (data != null && !string.IsNullOrEmpty(appId))
            {
                _InternalLoad(appId, data);
            }
        }

        /// <summary>
        /// Replaces the resources of the application in the payload's cultures and stores its
        /// version.
        /// </summary>
        private static void _InternalLoad(string appId, List<NameValuePair> data)
        {
            if (data == null || data.Count < 1)
                return;

            List<ResourceDef> resourceDefs = new List<ResourceDef>();
            for (int i = 0; i < data.Count - 1; i++)
            {
                XElement root = data[i].Value is string
                    ? XElement.Parse((string)data[i].Value)
                    : data[i].Value as XElement;
                if (root == null)
                    continue;

                XmlCompressedReader reader = new XmlCompressedReader(root);
                while (reader.Read())
                {
                    XElement row = reader.GetElement();
                    string mobileLabel = row.SafeAttr("MOBILE_LABEL");
                    resourceDefs.Add(new ResourceDef(
                        row.SafeAttr("CULTURE"),
                        row.SafeAttr("ID"),
                        string.IsNullOrEmpty(mobileLabel) ? row.SafeAttr("SHORT_LABEL") : mobileLabel));
                }
            }

            using (new WriterLock(_lock))
            {
                HashSet<string> cultures = new HashSet<string>(resourceDefs.Select(def => def.Culture));
                foreach (ResourceHashKey key in _resCache.Keys.Where(k => k.AppId == appId && cultures.Contains(k.Culture)).ToList())
                {
                    _resCache.Remove(key);
                }
                foreach (ResourceDef resourceDef in resourceDefs)
                {
                    _resCache[new ResourceHashKey(appId, resourceDef.Culture, resourceDef.ID)] = resourceDef;
                }
                _versionCache[new AppIdCultureKey(appId)] = data[data.Count - 1].Value as string;
            }
        }

        public static void ClearMemoryCache()
        {
            ResetCacheCollections();
        }

        private static void ResetCacheCollections()
        {
            _resCache = new SerializableDictionary<ResourceHashKey, ResourceDef>(ResourceHashKey.GetComparer());
            _versionCache = new SerializableDictionary<AppIdCultureKey, string>(AppIdCultureKey.GetComparer());
        }

        /// <summary>
        /// Empty when no app id is set or no version is known; never null.
        /// </summary>
        public static string Version
        {
            get
            {
                string version = null;
                string appId = DataConfig.AppId;
                if (!string.IsNullOrEmpty(appId))
                {
                    using (new ReaderLock(_lock))
                    {
                        _versionCache.TryGetValue(new AppIdCultureKey(appId), out version);
                    }
                }
                return version ?? string.Empty;
            }
        }

        #region Local storage

        /// <summary>
        /// Returns false when the file gives nothing; on any error the collections are reset so
        /// the cache is empty rather than partly restored.
        /// </summary>
        public static bool LoadFromLocalCache()
        {
            try
            {
                using (new WriterLock(_lock))
                {
                    var list = SerializationUtils.DeserializeFromFile<List<NameValuePair>>(Constants.ResourceCacheFile);
                    if (list == null)
                        return false;
                    // Entry 0 is the resource cache and entry 1 the version cache, as written by
                    // WriteToLocalCache.
                    _resCache = list[0].Value as SerializableDictionary<ResourceHashKey, ResourceDef>;
                    _versionCache = list[1].Value as SerializableDictionary<AppIdCultureKey, string>;
                    if (_resCache == null || _versionCache == null)
                    {
                        ResetCacheCollections();
                        return false;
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

        public static void WriteToLocalCache()
        {
            using (new ReaderLock(_lock))
            {
                SerializationUtils.SerializeToFile(new List<NameValuePair>()
                {
                    new NameValuePair("resCache", _resCache),
                    new NameValuePair("versionCache", _versionCache),
                }, Constants.ResourceCacheFile);
                StorageUtils.SaveString(Constants.ResourceCacheVersionFile, Version);
            }
        }

        public static void DumpLocalCache()
        {
            using (new WriterLock(_lock))
            {
                ResetCacheCollections();
                StorageUtils.DeleteFile(Constants.ResourceCacheVersionFile);
                StorageUtils.DeleteFile(Constants.ResourceCacheFile);
            }
        }

        #endregion
    }
}
