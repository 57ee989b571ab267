using System;
using System.IO;
using System.Net.Http;
using System.Linq;
using System.Data;
using System.Globalization;
using System.Collections;
using System.Xml.Serialization;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Velroren.AvocetVM;
using Velroren.AvocetVM.BusinessInvoker;
using Velroren.AvocetVM.Config;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.Threading;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Web;
#if SILVERLIGHT
using Velroren.AvocetVM.SharedSilverlight;
#else
using Wintellect.PowerCollections;
#endif

namespace Velroren.AvocetVM.ItemCore
{
    #region " Class ItemTypeDefCache "

    public class ItemTypeDefCache : IItemTypeDefCache
    {
        private static bool cacheWasLoaded = false;

        private static ItemTypeDefCacheFactoryBase cacheFactory = new ItemTypeDefCacheFactoryBase();



        private static ReaderWriterLockSlim _lock = null;

        // need all this on base class so the different tiers can all share the same cache (i.e. caching web svc)
        private static SerializableDictionary<ItemTypeHashKey, SerializableDictionary<LinkTypeHashKey, ItemLinkDef>> linkCache = null;

        private static SerializableDictionary<ItemTypeHashKey, ItemDef> typeCache = null;

        private static SerializableDictionary<ItemTypeHashKey, SerializableDictionary<string, ItemPropertyDef>> propertyCache = null;

        private static SerializableDictionary<ItemTypeHashKey, SerializableDictionary<string, ItemReferenceDef>> refCache = null;

        private static SerializableDictionary<ItemTypeHashKey, SerializableDictionary<TransactionLinkTypeHashKey, TransactionLinkDef>> transLinkCache = null;

        private static SerializableDictionary<ItemTypeHashKey, ItemDef> typeInUseCache = null;

        private static SerializableDictionary<ItemTypeHashKey, List<string>> propertyInUseCache = null;

        private static SerializableDictionary<string /*AppId*/, string /*AppId*/> versionInUseCache = null;

        private static SerializableDictionary<AppIdCultureKey, string /*Ver*/> versionCache = null;
        private static long propCnt = 0;

        private static System.Threading.Timer versionTimer = null;

        static ItemTypeDefCache()
        {
            new ItemTypeHashKey();

            _lock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

            linkCache = new SerializableDictionary<ItemTypeHashKey, SerializableDictionary<LinkTypeHashKey, ItemLinkDef>>(ItemTypeHashKey.GetComparer());
            typeCache = new SerializableDictionary<ItemTypeHashKey, ItemDef>(ItemTypeHashKey.GetComparer());
            propertyCache = new SerializableDictionary<ItemTypeHashKey, SerializableDictionary<string, ItemPropertyDef>>(ItemTypeHashKey.GetComparer());
            refCache = new SerializableDictionary<ItemTypeHashKey, SerializableDictionary<string, ItemReferenceDef>>(ItemTypeHashKey.GetComparer());
            transLinkCache = new SerializableDictionary<ItemTypeHashKey, SerializableDictionary<TransactionLinkTypeHashKey, TransactionLinkDef>>(ItemTypeHashKey.GetComparer());
            versionCache = new SerializableDictionary<AppIdCultureKey, string>(AppIdCultureKey.GetComparer());
            typeInUseCache = new SerializableDictionary<ItemTypeHashKey, ItemDef>(ItemTypeHashKey.GetComparer());
            propertyInUseCache = new SerializableDictionary<ItemTypeHashKey, List<string>>(ItemTypeHashKey.GetComparer());
            versionInUseCache = new SerializableDictionary<string, string>();

            // Only the non-web server tiers poll for type version changes
            if (FactoryContext.Tier == TierEnum.Server
                && CallContextWebSafe.HostType != "AsyncASPNet"
                && CallContextWebSafe.HostType != "MixedASPNet"
                && CallContextWebSafe.HostType != "ASPNet"
                && CallContextWebSafe.HostType != "WebAPI")
            {
                int interval = MiscUtils.SafeIntParse(ConfigCache.GetRawValueSafe("global/itemTypeDefVersionCheckInterval", "1"));
                interval = interval * 60 * 1000;

                versionTimer = new System.Threading.Timer(new TimerCallback(CheckItemDefCacheVer), null, 60000, interval);
            }
        }

        public ItemTypeDefCache()
        {
        }

        public static async Task<ItemDef> GetItemDefAsync(string itemType)
        {
            if (String.IsNullOrEmpty(itemType))
                return null;

            ItemDef retVal = null;

            if (!TryGetItemDef(itemType, out retVal))
            {
                TypeDefinitions cacheResult = await FetchTypeDefinitions(new List<string> { itemType }).ConfigureAwait(false);

                if (cacheResult != null)
                {
                    ApplyTypeDefinitions(cacheResult);
                    TryGetItemDef(itemType, out retVal);
                }
            }

            return retVal;
        }

        public static Task<List<ItemDef>> GetItemDefsAsync(params string[] itemTypes)
        {
            return GetItemDefsAsync(new List<string>(itemTypes));
        }

        public static async Task<List<ItemDef>> GetItemDefsAsync(List<string> itemTypes)
        {
            if (itemTypes == null || itemTypes.Count == 0)
                return null;

            List<ItemDef> retVal = new List<ItemDef>();
            List<string> typesToFetch = new List<string>();

            foreach (string itemType in itemTypes)
            {
                ItemDef cachedItemDef;
                if (!TryGetItemDef(itemType, out cachedItemDef))
                {
                    typesToFetch.Add(itemType);
                }
            }

            if (typesToFetch.Count > 0)
            {
                ApplyTypeDefinitions(await FetchTypeDefinitions(typesToFetch).ConfigureAwait(false));
            }

            foreach (string itemType in itemTypes)
            {
                ItemDef cachedItemDef;
                if (TryGetItemDef(itemType, out cachedItemDef))
                {
                    retVal.Add(cachedItemDef);
                }
            }

            return retVal;
        }

        public static async Task<ItemLinkDef> GetItemLinkDefAsync(string linkType, string fromType, string toType)
        {
            ItemLinkDef retVal;
            if (!TryGetItemLinkDef(linkType, fromType, toType, null, out retVal))
            {
                ApplyTypeDefinitions(await FetchTypeDefinitions(new List<string> { linkType }).ConfigureAwait(false));

                TryGetItemLinkDef(linkType, fromType, toType, null, out retVal);
            }

            return retVal;
        }

        public static async Task<SerializableDictionary<LinkTypeHashKey, ItemLinkDef>> GetItemLinkDefsAsync(string linkType)
        {
            SerializableDictionary<LinkTypeHashKey, ItemLinkDef> links;
            if (!TryGetItemLinkDefs(linkType, out links))
            {
                ApplyTypeDefinitions(await FetchTypeDefinitions(new List<string> { linkType }).ConfigureAwait(false));

                TryGetItemLinkDefs(linkType, out links);
            }

            return links;
        }

        public static async Task<ItemPropertyDef> GetPropertyDefAsync(string itemType, string property)
        {
            ItemPropertyDef retVal;
            if (!TryGetPropertyDef(itemType, property, false, out retVal))
            {
                ApplyTypeDefinitions(await FetchTypeDefinitions(new List<string> { itemType }).ConfigureAwait(false));

                TryGetPropertyDef(itemType, property, false, out retVal);
            }

            return retVal;
        }

        public static async Task<SerializableDictionary<string, ItemPropertyDef>> GetPropertyDefsAsync(string itemType)
        {
            SerializableDictionary<string, ItemPropertyDef> retVal;
            if (!TryGetPropertyDefs(itemType, out retVal))
            {
                ApplyTypeDefinitions(await FetchTypeDefinitions(new List<string> { itemType }).ConfigureAwait(false));

                TryGetPropertyDefs(itemType, out retVal);
            }

            return retVal;
        }

        public static async Task<ItemReferenceDef> GetReferenceDefAsync(string itemType, string property)
        {
            ItemReferenceDef retVal = null;
            if (!TryGetReferenceDef(itemType, property, out retVal))
            {
                ApplyTypeDefinitions(await FetchTypeDefinitions(new List<string> { itemType }).ConfigureAwait(false));

                TryGetReferenceDef(itemType, property, out retVal);
            }

            return retVal;
        }

        public static async Task<TransactionLinkDef> GetTransactionLinkDefAsync(string linkType, string fromType, string toType)
        {
            TransactionLinkDef retVal;
            if (!TryGetTransactionLinkDef(linkType, fromType, toType, out retVal))
            {
                ApplyTypeDefinitions(await FetchTypeDefinitions(new List<string> { linkType }).ConfigureAwait(false));

                TryGetTransactionLinkDef(linkType, fromType, toType, out retVal);
            }

            return retVal;
        }

        public static async Task<SerializableDictionary<TransactionLinkTypeHashKey, TransactionLinkDef>> GetTransactionLinkDefsAsync(string linkType)
        {
            SerializableDictionary<TransactionLinkTypeHashKey, TransactionLinkDef> transLinks;
            if (!TryGetTransactionLinkDefs(linkType, out transLinks))
            {
                ApplyTypeDefinitions(await FetchTypeDefinitions(new List<string> { linkType }).ConfigureAwait(false));

                TryGetTransactionLinkDefs(linkType, out transLinks);
            }

            return transLinks;
        }

        public static async Task<string> GetPropertyLabelAsync(string type, string property)
        {
            await GetItemDefAsync(type).ConfigureAwait(false);

            return await ResourceCache.GetStringAsync(
                $"TYPE.{type}.{property}").ConfigureAwait(false);
        }

        public static async Task<string> GetTypeLabelAsync(string type)
        {
            return await ResourceCache.GetStringAsync($"TYPE.{type}").ConfigureAwait(false);
        }

        public static void ApplyTypeDefinitions(TypeDefinitions result)
        {
            if (result == null)
                return;

            ItemTypeHashKey itemTypeHashKey;

            if (result.ItemDefs != null)
            {
                foreach (ItemDef itemDef in result.ItemDefs)
                {
                    itemTypeHashKey = new ItemTypeHashKey(
                        DataConfig.AppId,
                        ThreadUtils.CurrentCulture.Name,
                        itemDef.Type);

                    using (var writeLock = new WriterLock(_lock))
                    {
                        typeCache[itemTypeHashKey] = itemDef;
                    }
                }
            }

            if (result.ItemLinkDefs != null)
            {
                foreach (ItemLinkDef itemLinkDef in result.ItemLinkDefs)
                {
                    ItemTypeHashKey itemTypeHashKeyForLink = new ItemTypeHashKey(
                        DataConfig.AppId,
                        ThreadUtils.CurrentCulture.Name,
                        itemLinkDef.Type);

                    LinkTypeHashKey linkTypeHashKey = new LinkTypeHashKey(
                        DataConfig.AppId,
                        ThreadUtils.CurrentCulture.Name,
                        itemLinkDef.Type,
                        itemLinkDef.FromType,
                        itemLinkDef.ToType,
                        itemLinkDef.ConnType);

                    using (var writeLock = new WriterLock(_lock))
                    {
                        if (!linkCache.ContainsKey(itemTypeHashKeyForLink) || linkCache[itemTypeHashKeyForLink] == null)
                        {
                            linkCache[itemTypeHashKeyForLink] = new SerializableDictionary<LinkTypeHashKey, ItemLinkDef>();
                        }

                        linkCache[itemTypeHashKeyForLink][linkTypeHashKey] = itemLinkDef;
                    }
                }
            }

            if (result.ItemPropertyDefs != null)
            {
                foreach (ItemPropertyDef itemPropertyDef in result.ItemPropertyDefs)
                {
                    ItemTypeHashKey itemTypeHashKeyForProperty = new ItemTypeHashKey(
                        DataConfig.AppId,
                        ThreadUtils.CurrentCulture.Name,
                        itemPropertyDef.Datatype);

                    using (var writeLock = new WriterLock(_lock))
                    {
                        if (!propertyCache.ContainsKey(itemTypeHashKeyForProperty) || propertyCache[itemTypeHashKeyForProperty] == null)
                        {
                            propertyCache[itemTypeHashKeyForProperty] = new SerializableDictionary<string, ItemPropertyDef>();
                        }

                        propertyCache[itemTypeHashKeyForProperty][itemPropertyDef.Name] = itemPropertyDef;
                    }
                }
            }

            if (result.ItemReferenceDefs != null)
            {
                foreach (ItemReferenceDef itemRefDef in result.ItemReferenceDefs)
                {
                    ItemTypeHashKey itemTypeHashKeyForRef = new ItemTypeHashKey(
                        DataConfig.AppId,
                        ThreadUtils.CurrentCulture.Name,
                        itemRefDef.FromType);

                    using (var writeLock = new WriterLock(_lock))
                    {
                        if (!refCache.ContainsKey(itemTypeHashKeyForRef) || refCache[itemTypeHashKeyForRef] == null)
                        {
                            refCache[itemTypeHashKeyForRef] = new SerializableDictionary<string, ItemReferenceDef>();
                        }

                        refCache[itemTypeHashKeyForRef][itemRefDef.FromProperty] = itemRefDef;
                    }
                }
            }

            if (result.TransactionLinkDefs != null)
            {
                foreach (TransactionLinkDef transLinkDef in result.TransactionLinkDefs)
                {
                    ItemTypeHashKey itemTypeHashKeyForTransLink = new ItemTypeHashKey(
                        DataConfig.AppId,
                        ThreadUtils.CurrentCulture.Name,
                        transLinkDef.Type);

                    TransactionLinkTypeHashKey transLinkTypeHashKey = new TransactionLinkTypeHashKey(
                        DataConfig.AppId,
                        ThreadUtils.CurrentCulture.Name,
                        transLinkDef.Type,
                        transLinkDef.FromType,
                        transLinkDef.ToType);

                    using (var writeLock = new WriterLock(_lock))
                    {
                        if (!transLinkCache.ContainsKey(itemTypeHashKeyForTransLink) || transLinkCache[itemTypeHashKeyForTransLink] == null)
                        {
                            transLinkCache[itemTypeHashKeyForTransLink] = new SerializableDictionary<TransactionLinkTypeHashKey, TransactionLinkDef>();
                        }

                        transLinkCache[itemTypeHashKeyForTransLink][transLinkTypeHashKey] = transLinkDef;
                    }
                }
            }

            if (result.ResourceDefs != null)
            {
                foreach (ResourceDef resourceDef in result.ResourceDefs)
                {
                    ResourceCache.AddResource(
                        DataConfig.AppId,
                        resourceDef);
                }
            }

            if (result.SubTypeDefinitions != null)
            {
                foreach (SubTypeDefinition std in result.SubTypeDefinitions)
                {
                    ItemSubTypeDefCache.AddSubTypeDefinition(std);
                }
            }

            if (cacheWasLoaded)
            {
                WriteToLocalCache();
            }
            else
            {
                cacheWasLoaded = true;
            }
        }

        private static Task<TypeDefinitions> FetchTypeDefinitions(List<string> itemTypes)
        {
            return WebApiClientService.CallMethodAs<TypeDefinitions>(
                $"{WebApiClientService.AvocetUriPrefix}/typeDef/fullTypes",
                new Dictionary<string, object>
                {
                        { "types", itemTypes }
                },
                HttpMethod.Post,
                "application/json",
                "application/json",
                true);
        }

        public static ItemTypeDefCacheFactoryBase ItemTypeDefCacheFactory
        {
            get { return cacheFactory; }
            set { cacheFactory = value; }
        }

        public ItemDef GetItemDefWrapper(string typeName)
        {
            return ItemTypeDefCache.GetItemDef(typeName);
        }

        public static ItemDef GetItemDef(string typeName)
        {
#pragma warning disable 4014
            Task<ItemDef> task = GetItemDefAsync(typeName);
#pragma warning restore 4014

            task.Wait();

            return task.Result;
        }

        public static ItemDef GetItemDef(string typeName, bool inUse)
        {
            ItemTypeHashKey itemTypeHashKey = new ItemTypeHashKey(
                DataConfig.AppId,
                ThreadUtils.CurrentCulture.Name,
                typeName);
            ItemDef itemDef;
            try
            {
                if (typeName == string.Empty)
                {
                    throw new ItemDefMissingException(typeName, "Invalid Item Type (Empty String)");
                }

                using (new ReaderLock(_lock))
                {
                    if (!typeCache.TryGetValue(itemTypeHashKey, out itemDef))
                    {
                        itemDef = null;
                    }
                }

                if (itemDef == null)
                {
                    LoadType(typeName);

                    using (new ReaderLock(_lock))
                    {
                        if (!typeCache.TryGetValue(itemTypeHashKey, out itemDef))
                        {
                            itemDef = null;
                        }
                    }
                }

                if (itemDef == null)
                {
                    throw new ItemDefMissingException(typeName);
                }
            }
            catch (Exception)
            {
                throw;
            }

            // Client tiers cache all types, so - must check inUse cache to make sure type is used...
            // Let's do this for ALL tiers since we may call this method from within a SaveTrans 
            // that had multiple Instances of the same Link type - that would cause likely cause the
            // last instance committed to be loaded last in our cache which may cause the call to
            // GetItemDef(typeName) to assume the type is valid.
            if (inUse && versionInUseCache.ContainsKey(itemTypeHashKey.AppId) && !typeInUseCache.ContainsKey(itemTypeHashKey))
            {
                // The type was not found in the inUse cache, so it does not count!
                itemDef = null;
            }

            return itemDef;

        }

        public static bool TryGetItemDef(string itemType, out ItemDef itemDef)
        {
            return TryGetItemDef(itemType, false, out itemDef);
        }

        public static bool TryGetItemDef(string itemType, bool inUse, out ItemDef itemDef)
        {
            itemDef = null;
            if (!String.IsNullOrEmpty(itemType))
            {
                ItemTypeHashKey itemTypeHashKey = new ItemTypeHashKey(
                DataConfig.AppId,
                ThreadUtils.CurrentCulture.Name,
                itemType);

                try
                {
                    using (new ReaderLock(_lock))
                    {
                        if (!typeCache.TryGetValue(itemTypeHashKey, out itemDef))
                        {
                            itemDef = null;
                        }
                    }

                    if (itemDef == null)
                    {
                        LoadType(itemType);

                        using (new ReaderLock(_lock))
                        {
                            if (!typeCache.TryGetValue(itemTypeHashKey, out itemDef))
                            {
                                itemDef = null;
                            }
                        }
                    }

                    // Client tiers cache all types, so - must check inUse cache to make sure type is used...
                    if (itemDef != null && inUse)
                    {
                        if (versionInUseCache.ContainsKey(itemTypeHashKey.AppId) && !typeInUseCache.ContainsKey(itemTypeHashKey))
                        {
                            // The type was not found in the inUse cache, so it does not count!
                            itemDef = null;
                        }
                    }
                }
                catch (Exception)
                {
                    throw;
                }
            }

            return (itemDef != null);
        }

        public static string GetPropertyTableSafe(string typeName, string defaultTableName)
        {
            string retval = "";
            ItemDef itemDef;
            if (TryGetItemDef(typeName, out itemDef))
            {
                retval = itemDef.PropertyTableName;
            }
            if (String.IsNullOrEmpty(retval))
            {
                retval = defaultTableName;
            }

            return retval;
        }

        public static string GetPropertyTableName(string typeName)
        {
            string retval = "";
            ItemDef itemDef;
            if (TryGetItemDef(typeName, out itemDef))
            {
                retval = itemDef.PropertyTableName;
            }
            if (retval == "")
            {
                throw new VmLogicalException(String.Format("Could not resolve table for Item Type ({0})", typeName));
            }

            return retval;
        }

        public static ItemDef[] GetItemDefs()
        {
            return GetItemDefs(false);
        }

        public static ItemDef[] GetItemDefs(bool inUse)
        {
            EnsureCacheLoaded(DataConfig.AppId);

            List<ItemDef> None = new List<ItemDef>();

            try
            {
                if (inUse && IsInUseCacheLoadedForAppId(DataConfig.AppId))
                {
                    using (new ReaderLock(_lock))
                    {
                        foreach (KeyValuePair<ItemTypeHashKey, ItemDef> kvp in typeInUseCache)
                        {
                            ItemTypeHashKey itemTypeHashKey = kvp.Key;
                            if (DataConfig.AppId == itemTypeHashKey.AppId
                                && ThreadUtils.CurrentCulture.Name == itemTypeHashKey.Culture)
                            {
                                None.Add(typeCache[itemTypeHashKey]);
                            }
                        }
                    }
                }
                else
                {
                    using (new ReaderLock(_lock))
                    {
                        foreach (KeyValuePair<ItemTypeHashKey, ItemDef> kvp in typeCache)
                        {
                            ItemTypeHashKey itemTypeHashKey = kvp.Key;
                            if (DataConfig.AppId == itemTypeHashKey.AppId
                                && ThreadUtils.CurrentCulture.Name == itemTypeHashKey.Culture)
                            {
                                None.Add(kvp.Value);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return None.ToArray();
        }

        public static ItemDef[] GetTransactionDefs()
        {
            return GetTransactionDefs(false);
        }

        public static ItemDef[] GetTransactionDefs(bool inUse)
        {
            List<ItemDef> retval = new List<ItemDef>();
            foreach (ItemDef itemDef in GetItemDefs(inUse))
            {
                if (itemDef.TypeClass == "TRANSACTION")
                {
                    retval.Add(itemDef);
                }
            }
            return retval.ToArray();
        }

        public static ItemDef GetTransactionDef(string eventType)
        {
            foreach (ItemDef itemDef in GetItemDefs())
            {
                if (itemDef.TypeClass == "TRANSACTION" && itemDef.Type == eventType)
                {
                    return itemDef;
                }
            }

            return null;
        }

        public static DataTable GetItemDefTable()
        {
            return GetItemDefTable(false);
        }

        public static DataTable GetItemDefTable(bool inUse)
        {
            if (!IsCacheLoadedForAppId(DataConfig.AppId))
            {
                throw new Exception("Types not loaded");
            }

            DataTable dt = null;
            try
            {
                ItemDef itemDef;
                string appId = DataConfig.AppId;
                string cult = ThreadUtils.CurrentCulture.Name;

                dt = new DataTable();
                dt.Columns.Add("TYPE", typeof(System.String));
                dt.Columns.Add("SHORT_LABEL", typeof(System.String));

                if (inUse && IsInUseCacheLoadedForAppId(appId))
                {
                    using (new ReaderLock(_lock))
                    {
                        foreach (KeyValuePair<ItemTypeHashKey, ItemDef> kvp in typeInUseCache)
                        {
                            ItemTypeHashKey itemTypeHashKey = kvp.Key;

                            if (itemTypeHashKey.AppId == appId
                                && itemTypeHashKey.Culture == cult)
                            {
                                itemDef = typeCache[itemTypeHashKey];
                                dt.Rows.Add(
                                    new object[]
                                    {
                                    itemDef.Type,
                                    itemDef.Label
                                    });
                            }
                        }
                    }
                }
                else
                {
                    using (new ReaderLock(_lock))
                    {
                        foreach (KeyValuePair<ItemTypeHashKey, ItemDef> kvp in typeCache)
                        {
                            if (kvp.Key.AppId == appId
                                && kvp.Key.Culture == cult)
                            {
                                itemDef = kvp.Value;

                                dt.Rows.Add(
                                    new object[]
                                    {
                                    itemDef.Type,
                                    itemDef.Label
                                    });
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return dt;
        }

        private static void LoadType(string itemType)
        {
            if ((FactoryContext.Tier == TierEnum.Server))
            {
                try
                {
                    EnsureCacheLoaded(DataConfig.AppId);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        public static DataTable GetPropertyDefsTable(string itemType)
        {
            return GetPropertyDefsTable(itemType, false);
        }

        public static DataTable GetPropertyDefsTable(string itemType, bool inUse)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("TYPE", typeof(System.String));
            dt.Columns.Add("PROPERTY_NAME", typeof(System.String));
            dt.Columns.Add("LABEL", typeof(System.String));
            foreach (ItemPropertyDef itemPropDef in GetPropertyDefs(itemType, inUse).Values)
            {
                dt.Rows.Add(
                    new object[]
                    {
                    itemPropDef.Datatype,
                    itemPropDef.Name,
                    itemPropDef.Label
                    });
            }

            return dt;
        }

        public static List<ItemPropertyDef> GetPropertyDefsOrdered()
        {
            return GetPropertyDefsOrdered(false);
        }

        public static List<ItemPropertyDef> GetPropertyDefsOrdered(bool inUse)
        {
            List<ItemPropertyDef> retval = new List<ItemPropertyDef>();
            foreach (ItemDef itemDef in GetItemDefs(inUse))
            {
                retval.AddRange(GetPropertyDefsOrdered(itemDef.Type, inUse));
            }

            return retval;
        }

        public static List<ItemPropertyDef> GetPropertyDefsOrdered(string itemType)
        {
            return GetPropertyDefsOrdered(itemType, false);
        }

        public static List<ItemPropertyDef> GetPropertyDefsOrdered(string itemType, bool inUse)
        {
            SerializableDictionary<string, ItemPropertyDef> props;
            List<ItemPropertyDef> retval = null;

            try
            {
                props = GetPropertyDefs(itemType, inUse);

                if (props != null)
                {
                    retval = new List<ItemPropertyDef>(props.Count);

                    int propCount = 0;
                    long minPropCounter = 9999000;
                    long minHiddenPropCounter = 999999999000;
                    SortedList sortedList = new SortedList();
                    foreach (ItemPropertyDef itemPropDef in props.Values)
                    {
                        // Handle Hidden Props
                        if (itemPropDef.Hidden)
                        {
                            sortedList.Add(
                                    minHiddenPropCounter.ToString("0000000000"), // Pad order with 10 0s now to break ties with regular props
                                    itemPropDef
                                );

                            minHiddenPropCounter++;
                        }
                        else
                        {
                            if (itemPropDef.SortOrder > 0)
                            {
                                sortedList.Add(
                                    itemPropDef.SortOrder.ToString("0000000000") + itemPropDef.Name, // Pad order with 10 0s to break ties with status then name
                                    itemPropDef
                                    );
                            }
                            else
                            {
                                sortedList.Add(
                                    minPropCounter.ToString("0000000000"), // Pad order with 10 0s to break ties with status then name
                                    itemPropDef
                                    );

                                minPropCounter++;
                            }

                            propCount++;
                        }
                    }

                    foreach (ItemPropertyDef itemPropDef in sortedList.Values)
                    {
                        // Transfer from sorted list to the outgoing var:
                        retval.Add(itemPropDef);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return retval;
        }

        private static List<string> _GetTypeHierarchy(string itemType)
        {
            List<string> typeHierarchy = _GetTypeAncestors(itemType);

            // Add this type
            typeHierarchy.Add(itemType);

            return typeHierarchy;
        }

        public static List<string> GetTypeAncestors(string typeName)
        {
            return _GetTypeAncestors(typeName);
        }

        private static List<string> _GetTypeAncestors(string typeName)
        {
            List<string> rtrn = new List<string>();

            ItemDef currentItemTypeDef = GetItemDef(typeName);

            while (!string.IsNullOrEmpty(currentItemTypeDef.BaseType ))
            {
                currentItemTypeDef = GetItemDef(currentItemTypeDef.BaseType);

                rtrn.Add(currentItemTypeDef.Type);
            }

            rtrn.Reverse();

            return rtrn;
        }

        // Polymorphic Property Deff
        public static bool TryGetPropertyDefs(string itemType, out SerializableDictionary<string, ItemPropertyDef> propertyDefs)
        {
            return TryGetPropertyDefs(itemType, false, out propertyDefs);
        }

        public static bool TryGetPropertyDefs(string itemType, bool inUse, out SerializableDictionary<string, ItemPropertyDef> propertyDefs)
        {
            ItemTypeHashKey itemTypeHashKey = new ItemTypeHashKey(
                DataConfig.AppId,
                ThreadUtils.CurrentCulture.Name,
                itemType);

            SerializableDictionary<string, ItemPropertyDef> props = null;
            try
            {
                if (itemType == string.Empty)
                {
                    throw new Exception("Invalid Item Type (Empty String)");
                }

                if (inUse && IsInUseCacheLoadedForAppId(itemTypeHashKey.AppId))
                {
                    using (new ReaderLock(_lock))
                    {
                        List<string> propertyKeys = new List<string>();
                        if (propertyInUseCache.TryGetValue(itemTypeHashKey, out propertyKeys))
                        {
                            props = new SerializableDictionary<string, ItemPropertyDef>();
                            foreach (string property in propertyKeys)
                            {
                                props[property] = propertyCache[itemTypeHashKey][property];
                            }
                        }
                    }
                }
                else
                {
                    using (new ReaderLock(_lock))
                    {
                        if (!propertyCache.TryGetValue(itemTypeHashKey, out props))
                        {
                            props = null;
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            bool returnValue = false;
            if (props == null)
            {
                propertyDefs = null;
                returnValue = false;
            }
            else
            {
                using (new ReaderLock(_lock))
                {
                    propertyDefs = new SerializableDictionary<string, ItemPropertyDef>(props);
                    returnValue = true;
                }
            }

            return returnValue;
        }

        public static SerializableDictionary<string, ItemPropertyDef> GetPropertyDefs(string itemType)
        {
#pragma warning disable 4014
            Task<SerializableDictionary<string, ItemPropertyDef>> task = GetPropertyDefsAsync(itemType);
#pragma warning restore 4014

            task.Wait();

            return task.Result;
        }

        public static SerializableDictionary<string, ItemPropertyDef> GetPropertyDefs(string itemType, bool inUse)
        {
            ItemTypeHashKey itemTypeHashKey = new ItemTypeHashKey(
                DataConfig.AppId,
                ThreadUtils.CurrentCulture.Name,
                itemType);

            SerializableDictionary<string, ItemPropertyDef> props = null;

            EnsureCacheLoaded(DataConfig.AppId);

            try
            {
                if (itemType == string.Empty)
                {
                    throw new Exception("Invalid Item Type (Empty String)");
                }

                if (inUse && IsInUseCacheLoadedForAppId(itemTypeHashKey.AppId))
                {
                    using (new ReaderLock(_lock))
                    {
                        List<string> propertyKeys = new List<string>();
                        if (propertyInUseCache.TryGetValue(itemTypeHashKey, out propertyKeys))
                        {
                            props = new SerializableDictionary<string, ItemPropertyDef>();
                            foreach (string property in propertyKeys)
                            {
                                props[property] = propertyCache[itemTypeHashKey][property];
                            }
                        }
                    }
                }
                else
                {
                    using (new ReaderLock(_lock))
                    {
                        if (!propertyCache.TryGetValue(itemTypeHashKey, out props))
                        {
                            props = null;
                        }
                    }
                }

                if (props == null)
                {
                    throw new Exception(
                        string.Format("Invalid Item Type ({0})", itemType));
                }
            }
            catch (Exception)
            {
                throw;
            }

            return new SerializableDictionary<string, ItemPropertyDef>(props);
        }

        public static bool TryGetPropertyDef(string itemType, string property, out ItemPropertyDef propDef)
        {
            return TryGetPropertyDef(itemType, property, false, out propDef);
        }

        public static bool TryGetPropertyDef(string itemType, string property, bool inUse, out ItemPropertyDef propDef)
        {
            bool retval = false;

            ItemTypeHashKey itemTypeHashKey = new ItemTypeHashKey(
                DataConfig.AppId,
                ThreadUtils.CurrentCulture.Name,
                itemType);

            propDef = null;

            EnsureCacheLoaded(DataConfig.AppId);

            try
            {
                if (!string.IsNullOrEmpty(itemType))
                {
                    SerializableDictionary<string, ItemPropertyDef> typeProp;

                    using (new ReaderLock(_lock))
                    {
                        if (propertyCache.TryGetValue(itemTypeHashKey, out typeProp))
                        {
                            typeProp.TryGetValue(property, out propDef);
                        }
                    }
                }

                // Client tiers cache all types, so - must check inUse cache to make sure type is used...
                if ((propDef != null && inUse) && versionInUseCache.ContainsKey(itemTypeHashKey.AppId))
                {
                    if (!propertyInUseCache.ContainsKey(itemTypeHashKey) ||
                        !propertyInUseCache[itemTypeHashKey].Contains(propDef.Name))
                    {
                        // The type was not found in the inUse cache, so it does not count!
                        propDef = null;
                    }
                }

                retval = (propDef != null);
            }
            catch (Exception)
            {
                throw;
            }

            return retval;
        }

        public static ItemPropertyDef GetPropertyDef(string itemType, string property)
        {
            ItemPropertyDef propDef;

            if (!TryGetPropertyDef(itemType, property, false, out propDef))
            {
#pragma warning disable 4014
                Task<ItemPropertyDef> task = GetPropertyDefAsync(itemType, property);
#pragma warning restore 4014

                task.Wait();

                propDef = task.Result;
            }

            return propDef;
        }

        public static ItemPropertyDef GetPropertyDef(string itemType, string property, bool inUse)
        {
            EnsureCacheLoaded(DataConfig.AppId);

            ItemTypeHashKey itemTypeHashKey = new ItemTypeHashKey(
                DataConfig.AppId,
                ThreadUtils.CurrentCulture.Name,
                itemType);

            ItemPropertyDef propDef;
            try
            {
                if (itemType == string.Empty)
                {
                    throw new Exception("Invalid Item Type (Empty String)");
                }
                else
                {
                    if (itemType == "ANY")
                    {
                        // Type ANY properties are not in the cache, so just build one up
                        // as we should expect all properties to exist on ANY.
                        propDef = new ItemPropertyDef
                        {
                            Datatype = "ANY",
                            Name = property
                        };
                    }
                    else
                    {
                        SerializableDictionary<string, ItemPropertyDef> typeProp;

                        using (new ReaderLock(_lock))
                        {
                            if (!propertyCache.TryGetValue(itemTypeHashKey, out typeProp))
                            {
                                typeProp = null;
                            }
                        }

                        if (typeProp == null)
                        {
                            throw new ItemDefMissingException(itemType);
                        }
                        if (!typeProp.TryGetValue(property, out propDef))
                        {
                            propDef = null;
                        }
                    }
                }

                if (propDef == null)
                {
                    throw new ItemPropertyDefMissingException(itemType, property);
                }
            }
            catch (Exception)
            {
                throw;
            }

            // Client tiers cache all types, so - must check inUse cache to make sure type is used...
            if (inUse && versionInUseCache.ContainsKey(itemTypeHashKey.AppId))
            {
                if (!propertyInUseCache.ContainsKey(itemTypeHashKey) ||
                    !propertyInUseCache[itemTypeHashKey].Contains(property))
                {
                    // The type was not found in the inUse cache, so it does not count!
                    propDef = null;
                }
            }

            return propDef;
        }

        public static ItemLinkDef GetItemLinkDef(string linkType, string fromType, string toType)
        {
            return GetItemLinkDef(linkType, fromType, toType, null);
        }

        public static ItemLinkDef GetItemLinkDef(string linkType, string fromType, string toType, string connType)
        {
            ItemLinkDef linkDef = null;
            if (!TryGetItemLinkDef(linkType, fromType, toType, connType, out linkDef))
            {
                throw new ItemLinkDefMissingException(linkType, fromType, toType, connType);
            }

            return linkDef;
        }

        public static bool TryGetItemLinkDef(string linkType, string fromType, string toType, string connType, out ItemLinkDef linkDef)
        {
            if (connType == null) connType = "";

            ItemLinkDef retval = null;
            SerializableDictionary<LinkTypeHashKey, ItemLinkDef> links;
            TryGetItemLinkDefs(linkType, out links);

            if (links != null)
            {
                LinkTypeHashKey linkTypeHashKey = new LinkTypeHashKey(
                    DataConfig.AppId,
                    ThreadUtils.CurrentCulture.Name,
                    linkType, // Needed in hash key
                    fromType,
                    toType,
                    connType);

                if (!links.TryGetValue(linkTypeHashKey, out retval))
                {
                    retval = null;
                }
            }

            linkDef = retval;

            return (retval != null);
        }

        public static SerializableDictionary<LinkTypeHashKey, ItemLinkDef> GetItemLinkDefs(string linkType)
        {
            SerializableDictionary<LinkTypeHashKey, ItemLinkDef> invalidLink = null;

            if (!TryGetItemLinkDefs(linkType, false, out invalidLink))
            {
                ItemDef itemDef = null;
                if (!TryGetItemDef(linkType, out itemDef))
                {
                    throw new Exception(
                        string.Format("Invalid Link Type ({0})", linkType));
                }
                else
                {
                    throw new Exception(
                        string.Format("No links defined for link Type ({0})", linkType));
                }
            }

            return invalidLink;
        }

        public static SerializableDictionary<LinkTypeHashKey, ItemLinkDef> GetItemLinkDefs(string linkType, bool inUse)
        {
            SerializableDictionary<LinkTypeHashKey, ItemLinkDef> invalidLink = null;
            if (!TryGetItemLinkDefs(linkType, inUse, out invalidLink))
            {
                throw new Exception(
                    string.Format("Invalid Link Type ({0})", linkType));
            }

            return invalidLink;
        }

        public static bool TryGetItemLinkDefs(string linkType, out SerializableDictionary<LinkTypeHashKey, ItemLinkDef> links)
        {
            if (TryGetItemLinkDefs(linkType, false, out links))
            {
                return true;
            }

            return false;
        }

        public static bool TryGetItemLinkDefs(string linkType, bool inUse, out SerializableDictionary<LinkTypeHashKey, ItemLinkDef> links)
        {
            ItemTypeHashKey itemTypeHashKey = new ItemTypeHashKey(
                DataConfig.AppId,
                ThreadUtils.CurrentCulture.Name,
                linkType); // Needed in hash

            if (!LinkCultureLoaded() && (FactoryContext.Tier == TierEnum.Server))
            {
                using (new WriterLock(_lock))
                {
                    if (!LinkCultureLoaded())
                    {
                        LoadLinks(cacheFactory.GetRawLinkData());
                    }
                }
            }

            SerializableDictionary<LinkTypeHashKey, ItemLinkDef> retval;

            try
            {
                if (linkType == string.Empty)
                {
                    throw new Exception("Invalid Link Type (Empty String)");
                }
                else
                {
                    using (new ReaderLock(_lock))
                    {
                        if (!linkCache.TryGetValue(itemTypeHashKey, out retval))
                        {
                            retval = null;
                        }
                        else if (inUse)
                        {
                            // Return the subset of the in-use links...
                            SerializableDictionary<LinkTypeHashKey, ItemLinkDef> inUseLinks = new SerializableDictionary<LinkTypeHashKey, ItemLinkDef>(LinkTypeHashKey.GetComparer());

                            foreach(KeyValuePair<LinkTypeHashKey, ItemLinkDef> kvp in retval)
                            {
                                if (kvp.Value.IsInUse)
                                {
                                    inUseLinks[kvp.Key] = kvp.Value;
                                }
                            }

                            retval = inUseLinks;
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            if (retval == null)
            {
                links = null;
                return false;
            }

            links = new SerializableDictionary<LinkTypeHashKey, ItemLinkDef>(LinkTypeHashKey.GetComparer(), retval);

            return true;
        }

        private static bool LinkCultureLoaded()
        {
            bool retval = false;
            string curCulture = ThreadUtils.CurrentCulture.Name;

            // Loop keys looking for a type link w/ the same culture
            foreach (KeyValuePair<ItemTypeHashKey, SerializableDictionary<LinkTypeHashKey, ItemLinkDef>> kvp in linkCache)
            {
                if (kvp.Key.Culture == curCulture
                    && kvp.Key.AppId == DataConfig.AppId)
                {
                    retval = true;
                    break;
                }
            }

            return retval;
        }


        public static List<ItemLinkDef> GetLinksFromType(string type)
        {
            List<ItemLinkDef> None = new List<ItemLinkDef>();

            try
            {
                ItemDef itemDef;
                if (!TryGetItemDef(type, out itemDef))
                    return None;

                if (!LinkCultureLoaded() && (FactoryContext.Tier == TierEnum.Server))
                {
                    using (new WriterLock(_lock))
                    {
                        LoadLinks(cacheFactory.GetRawLinkData());
                    }
                }
                
                string curCulture = ThreadUtils.CurrentCulture.Name;
                using (new ReaderLock(_lock))
                {
                    foreach (KeyValuePair<ItemTypeHashKey, SerializableDictionary<LinkTypeHashKey, ItemLinkDef>> kvp in linkCache)
                    {
                        ItemTypeHashKey itemTypeHashKey = kvp.Key;
                        if (itemTypeHashKey.Culture == curCulture
                            && itemTypeHashKey.AppId == DataConfig.AppId)
                        {
                            foreach (ItemLinkDef itemLinkDef in kvp.Value.Values)
                            {
                                if (type == itemLinkDef.FromType
                                    || type == itemLinkDef.ToType
                                    || type == itemLinkDef.ConnType
                                    )
                                {
                                    None.Add(itemLinkDef);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return None;
        }

        public static List<ItemLinkDef> GetLinksFromFromType(string type)
        {
            return _GetLinksFromFromType(type, "", false);
        }

        public static List<ItemLinkDef> GetLinksFromFromType(string type, string linkType)
        {
            return _GetLinksFromFromType(type, linkType, true);
        }

        private static List<ItemLinkDef> _GetLinksFromFromType(string fromType, string linkType, bool validateInput)
        {
            List<ItemLinkDef> None = new List<ItemLinkDef>();

            try
            {
                if (fromType == null || fromType == string.Empty)
                {
                    throw new ArgumentException("Invalid Parameter Value", "Type");
                }

                if (validateInput)
                {
                    if (linkType == null || linkType == string.Empty)
                    {
                        throw new ArgumentException("Invalid Parameter Value", "Link Type");
                    }
                }

                if (!LinkCultureLoaded() && (FactoryContext.Tier == TierEnum.Server))
                {
                    using (new WriterLock(_lock))
                    {
                        LoadLinks(cacheFactory.GetRawLinkData());
                    }
                }

                string curCulture = ThreadUtils.CurrentCulture.Name;
                using (new ReaderLock(_lock))
                {
                    foreach (KeyValuePair<ItemTypeHashKey, SerializableDictionary<LinkTypeHashKey, ItemLinkDef>> kvp in linkCache)
                    {
                        ItemTypeHashKey itemTypeHashKey = kvp.Key;
                        if (itemTypeHashKey.Culture == curCulture
                            && itemTypeHashKey.AppId == DataConfig.AppId)
                        {
                            foreach (ItemLinkDef itemLinkDef in kvp.Value.Values)
                            {
                                if (fromType == itemLinkDef.FromType)
                                {
                                    if (string.IsNullOrEmpty(linkType) || linkType == itemLinkDef.Type)
                                    {
                                        None.Add(itemLinkDef);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return None;
        }

        public static List<ItemLinkDef> GetLinksFromToType(string type)
        {
            return _GetLinksFromToType(type, string.Empty, false);
        }

        public static List<ItemLinkDef> GetLinksFromToType(string type, string linkType)
        {
            return _GetLinksFromToType(type, linkType, true);
        }

        private static List<ItemLinkDef> _GetLinksFromToType(string toType, string linkType, bool validateInput)
        {
            List<ItemLinkDef> None = new List<ItemLinkDef>();

            try
            {
                if (toType == null || toType == string.Empty)
                {
                    throw new ArgumentException("Invalid Parameter Value", "Type");
                }

                if (validateInput)
                {
                    if (linkType == null || linkType == string.Empty)
                    {
                        throw new ArgumentException("Invalid Parameter Value", "Link Type");
                    }
                }

                if (!LinkCultureLoaded() && (FactoryContext.Tier == TierEnum.Server))
                {
                    using (new WriterLock(_lock))
                    {
                        LoadLinks(cacheFactory.GetRawLinkData());
                    }
                }

                string curCulture = ThreadUtils.CurrentCulture.Name;
                using (new ReaderLock(_lock))
                {
                    foreach (KeyValuePair<ItemTypeHashKey, SerializableDictionary<LinkTypeHashKey, ItemLinkDef>> kvp in linkCache)
                    {
                        ItemTypeHashKey itemTypeHashKey = kvp.Key;
                        if (itemTypeHashKey.Culture == curCulture
                            && itemTypeHashKey.AppId == DataConfig.AppId)
                        {
                            foreach (ItemLinkDef itemLinkDef in kvp.Value.Values)
                            {
                                if (toType == itemLinkDef.ToType)
                                {
                                    if (string.IsNullOrEmpty(linkType) || linkType == itemLinkDef.Type)
                                    {
                                        None.Add(itemLinkDef);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return None;
        }

        public static List<ItemLinkDef> GetLinksFromConnType(string type)
        {
            List<ItemLinkDef> None = new List<ItemLinkDef>();
            try
            {
                if (type == string.Empty)
                {
                    throw new Exception("Invalid Type (Empty String)");
                }

                if (!LinkCultureLoaded() && (FactoryContext.Tier == TierEnum.Server))
                {
                    using (new WriterLock(_lock))
                    {
                        LoadLinks(cacheFactory.GetRawLinkData());
                    }
                }

                string curCulture = ThreadUtils.CurrentCulture.Name;
                using (new ReaderLock(_lock))
                {
                    foreach (KeyValuePair<ItemTypeHashKey, SerializableDictionary<LinkTypeHashKey, ItemLinkDef>> kvp in linkCache)
                    {
                        ItemTypeHashKey itemTypeHashKey = kvp.Key;
                        if (itemTypeHashKey.Culture == curCulture
                            && itemTypeHashKey.AppId == DataConfig.AppId)
                        {
                            foreach (ItemLinkDef itemLinkDef in kvp.Value.Values)
                            {
                                if (type == itemLinkDef.ConnType)
                                {
                                    None.Add(itemLinkDef);
                                }
                            }
                        }
                    }
                }

                if (None.Count == 0)
                {
                    throw new Exception(string.Format("Type not found ({0})",
                        type));
                }
            }
            catch (Exception)
            {
                throw;
            }

            return None;
        }

        public static TransactionLinkDef GetTransactionLinkDef(string linkType, string fromType, string toType)
        {
            TransactionLinkDef invalidLink = null;
            if (!TryGetTransactionLinkDef(linkType, fromType,
                toType, out invalidLink))
            {
                throw new Exception(
                    ResMgr.GetStringFormat("ItemTypeDefCache.TransLinkMissing", "Transaction link missing. Type {0}, From {1}, To {2}", linkType, fromType, toType));
            }

            return invalidLink;
        }

        public static bool TryGetTransactionLinkDef(string linkType, string fromType, string toType, out TransactionLinkDef transDef)
        {
            TransactionLinkDef retval = null;
            SerializableDictionary<TransactionLinkTypeHashKey, TransactionLinkDef> transLinks;

            if (TryGetTransactionLinkDefs(linkType, out transLinks))
            {
                TransactionLinkTypeHashKey transLinkTypeHashKey = new TransactionLinkTypeHashKey(
                    DataConfig.AppId,
                    ThreadUtils.CurrentCulture.Name,
                    linkType, // Needed in hash key
                    fromType,
                    toType);

                if (!transLinks.TryGetValue(transLinkTypeHashKey, out retval))
                {
                    retval = null;
                }
            }

            transDef = retval;

            return (retval != null);
        }

        public static bool TryGetTransactionLinkDefs(string linkType, out SerializableDictionary<TransactionLinkTypeHashKey, TransactionLinkDef> transLinks)
        {
            return TryGetTransactionLinkDefs(linkType, false, out transLinks);
        }

        public static bool TryGetTransactionLinkDefs(string linkType, bool inUse, out SerializableDictionary<TransactionLinkTypeHashKey, TransactionLinkDef> transLinks)
        {
            ItemTypeHashKey itemTypeHashKey = new ItemTypeHashKey(
                DataConfig.AppId,
                ThreadUtils.CurrentCulture.Name,
                linkType); // Needed in hash key

            if (!LinkCultureLoaded() && (FactoryContext.Tier == TierEnum.Server))
            {
                using (new WriterLock(_lock))
                {
                    LoadLinks(cacheFactory.GetRawLinkData());
                }
            }

            SerializableDictionary<TransactionLinkTypeHashKey, TransactionLinkDef> retval;

            try
            {
                if (linkType == string.Empty)
                {
                    throw new Exception("Invalid Link Type (Empty String)");
                }
                else
                {
                    using (new ReaderLock(_lock))
                    {
                        if (transLinkCache.TryGetValue(itemTypeHashKey, out retval))
                        {
                            if (inUse)
                            {
                                // Return the subset of the in-use trans-links...
                                SerializableDictionary<TransactionLinkTypeHashKey, TransactionLinkDef> inUseLinks = new SerializableDictionary<TransactionLinkTypeHashKey, TransactionLinkDef>(TransactionLinkTypeHashKey.GetComparer());
                                foreach (KeyValuePair<TransactionLinkTypeHashKey, TransactionLinkDef> kvp in retval)
                                {
                                    if (kvp.Value.IsInUse)
                                    {
                                        inUseLinks[kvp.Key] = kvp.Value;
                                    }
                                }

                                retval = inUseLinks;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            if (retval == null)
            {
                transLinks = null;
                return false;
            }

            transLinks = new SerializableDictionary<TransactionLinkTypeHashKey, TransactionLinkDef>(retval);

            return true;
        }

        public static SerializableDictionary<TransactionLinkTypeHashKey, TransactionLinkDef> GetTransactionLinkDefs(string linkType)
        {
            return GetTransactionLinkDefs(linkType, false);
        }

        public static SerializableDictionary<TransactionLinkTypeHashKey, TransactionLinkDef> GetTransactionLinkDefs(string linkType, bool inUse)
        {
            SerializableDictionary<TransactionLinkTypeHashKey, TransactionLinkDef> invalidLink = null;
            if (!TryGetTransactionLinkDefs(linkType, inUse,
                out invalidLink))
            {
                throw new Exception(
                    string.Format("Invalid Link Type ({0})", linkType));
            }

            return invalidLink;
        }

        private static bool TransactionLinkCultureLoaded()
        {
            bool retval = false;
            string curCulture = ThreadUtils.CurrentCulture.Name;

            // Loop keys looking for a type link w/ the same culture
            foreach (KeyValuePair<ItemTypeHashKey, SerializableDictionary<TransactionLinkTypeHashKey, TransactionLinkDef>> kvp in transLinkCache)
            {
                if (kvp.Key.Culture == curCulture
                    && kvp.Key.AppId == DataConfig.AppId)
                {
                    retval = true;
                    break;
                }
            }

            return retval;
        }

        public static List<TransactionLinkDef> GetTansactionLinksFromType(string type)
        {
            List<TransactionLinkDef> None = new List<TransactionLinkDef>();

            try
            {
                if (type == string.Empty)
                {
                    throw new Exception("Invalid Type (Empty String)");
                }

                if (!LinkCultureLoaded() && (FactoryContext.Tier == TierEnum.Server))
                {
                    using (new WriterLock(_lock))
                    {
                        LoadLinks(cacheFactory.GetRawLinkData());
                    }
                }

                string curCulture = ThreadUtils.CurrentCulture.Name;
                using (new ReaderLock(_lock))
                {
                    foreach (KeyValuePair<ItemTypeHashKey, SerializableDictionary<TransactionLinkTypeHashKey, TransactionLinkDef>> kvp in transLinkCache)
                    {
                        ItemTypeHashKey itemTypeHashKey = kvp.Key;
                        if (itemTypeHashKey.Culture == curCulture
                            && itemTypeHashKey.AppId == DataConfig.AppId)
                        {
                            foreach (TransactionLinkDef transLinkDef in kvp.Value.Values)
                            {
                                if (type == transLinkDef.FromType
                                    || type == transLinkDef.ToType
                                    )
                                {
                                    None.Add(transLinkDef);
                                }
                            }
                        }
                    }
                }

                if (None.Count == 0)
                {
                    throw new Exception(string.Format("Type not found ({0})",
                        type));
                }
            }
            catch (Exception)
            {
                throw;
            }

            return None;
        }

        public static List<TransactionLinkDef> GetTransactionLinksFromFromType(string type)
        {
            return _GetTransactionLinksFromFromType(type, "", false);
        }

        public static List<TransactionLinkDef> GetTransactionLinksFromFromType(string type, string linkType)
        {
            return _GetTransactionLinksFromFromType(type, linkType, true);
        }

        private static List<TransactionLinkDef> _GetTransactionLinksFromFromType(string fromType, string linkType, bool validateInput)
        {
            List<TransactionLinkDef> None = new List<TransactionLinkDef>();

            try
            {
                if (fromType == null || fromType == string.Empty)
                {
                    throw new ArgumentException("Invalid Parameter Value", "Type");
                }

                if (validateInput)
                {
                    if (linkType == null || linkType == string.Empty)
                    {
                        throw new ArgumentException("Invalid Parameter Value", "Link Type");
                    }
                }

                if (!LinkCultureLoaded() && (FactoryContext.Tier == TierEnum.Server))
                {
                    using (new WriterLock(_lock))
                    {
                        LoadLinks(cacheFactory.GetRawLinkData());
                    }
                }

                string curCulture = ThreadUtils.CurrentCulture.Name;
                using (new ReaderLock(_lock))
                {
                    foreach (KeyValuePair<ItemTypeHashKey, SerializableDictionary<TransactionLinkTypeHashKey, TransactionLinkDef>> kvp in transLinkCache)
                    {
                        ItemTypeHashKey itemTypeHashKey = kvp.Key;
                        if (itemTypeHashKey.Culture == curCulture
                            && itemTypeHashKey.AppId == DataConfig.AppId)
                        {
                            foreach (TransactionLinkDef transLinkDef in kvp.Value.Values)
                            {
                                if (fromType == transLinkDef.FromType)
                                {
                                    if (string.IsNullOrEmpty(linkType) || linkType == transLinkDef.Type)
                                    {
                                        None.Add(transLinkDef);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return None;
        }

        public static List<TransactionLinkDef> GetTransactionLinksFromToType(string type)
        {
            return _GetTransactionLinksFromToType(type, string.Empty, false);
        }

        public static List<TransactionLinkDef> GetTransactionLinksFromToType(string type, string linkType)
        {
            return _GetTransactionLinksFromToType(type, linkType, true);
        }

        private static List<TransactionLinkDef> _GetTransactionLinksFromToType(string toType, string linkType, bool validateInput)
        {
            List<TransactionLinkDef> None = new List<TransactionLinkDef>();

            try
            {
                if (toType == null || toType == string.Empty)
                {
                    throw new ArgumentException("Invalid Parameter Value", "Type");
                }

                if (validateInput)
                {
                    if (linkType == null || linkType == string.Empty)
                    {
                        throw new ArgumentException("Invalid Parameter Value", "Link Type");
                    }
                }

                if (!LinkCultureLoaded() && (FactoryContext.Tier == TierEnum.Server))
                {
                    using (new WriterLock(_lock))
                    {
                        LoadLinks(cacheFactory.GetRawLinkData());
                    }
                }

                string curCulture = ThreadUtils.CurrentCulture.Name;
                using (new ReaderLock(_lock))
                {
                    foreach (KeyValuePair<ItemTypeHashKey, SerializableDictionary<TransactionLinkTypeHashKey, TransactionLinkDef>> kvp in transLinkCache)
                    {
                        ItemTypeHashKey itemTypeHashKey = kvp.Key;
                        if (itemTypeHashKey.Culture == curCulture
                            && itemTypeHashKey.AppId == DataConfig.AppId)
                        {
                            foreach (TransactionLinkDef transLinkDef in kvp.Value.Values)
                            {
                                if (toType == transLinkDef.ToType)
                                {
                                    if (string.IsNullOrEmpty(linkType) || linkType == transLinkDef.Type)
                                    {
                                        None.Add(transLinkDef);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return None;
        }

        public static List<string> GetTypeReferencesToType(string itemType)
        {
            return GetTypeReferencesToType(itemType, false);
        }

        public static List<string> GetTypeReferencesToType(string itemType, bool inUse)
        {
            List<ItemReferenceDef> itemRefDefs = GetReferencesToType(itemType, inUse);

            Set<string> typeSet = new Set<string>();
            foreach (ItemReferenceDef itemRefDef in itemRefDefs)
            {
                typeSet.Add(itemRefDef.FromType);
            }

            return new List<string>(typeSet);
        }

        public static List<ItemReferenceDef> GetReferencesToType(string itemType)
        {
            return GetReferencesToType(itemType, false);
        }

        public static List<ItemReferenceDef> GetReferencesToType(string itemType, bool inUse)
        {
            List<ItemReferenceDef> retval = new List<ItemReferenceDef>();

            try
            {
                if (itemType == string.Empty)
                {
                    throw new Exception("Invalid Item Type (Empty String)");
                }
                string appId = DataConfig.AppId;
                string culture = ThreadUtils.CurrentCulture.Name;
                using (new ReaderLock(_lock))
                {
                    foreach (KeyValuePair<ItemTypeHashKey, SerializableDictionary<string, ItemReferenceDef>> kvp in refCache)
                    {
                        ItemTypeHashKey itemTypeHashKey = kvp.Key;
                        if (itemTypeHashKey != null && itemTypeHashKey.AppId == appId && itemTypeHashKey.Culture == culture)
                        {
                            Dictionary<string, ItemReferenceDef> value = kvp.Value;

                            if (value != null)
                            {
                                foreach (ItemReferenceDef itemRefDef in value.Values)
                                {
                                    foreach (string validType in itemRefDef.ValidTypes)
                                    {
                                        if (validType == itemType)
                                        {
                                            // Client tiers cache all types, so - must check inUse cache to make sure type is used...
                                            if (!inUse
                                                || !versionInUseCache.ContainsKey(itemTypeHashKey.AppId)
                                                || (versionInUseCache.ContainsKey(itemTypeHashKey.AppId) && typeInUseCache.ContainsKey(new ItemTypeHashKey(appId, culture, itemRefDef.FromType))))
                                            {
                                                retval.Add(itemRefDef);

                                                //Since its already added to the list (and we dont want it added twice)
                                                //we can break for this loop as we just need to know if we can add it
                                                break;
                                            }
                                        }
                                    }


                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return retval;
        }

        public static List<string> GetTypeReferencesFromType(string itemType)
        {
            List<ItemReferenceDef> itemRefDefs = GetReferencesFromType(itemType);

            Set<string> typeSet = new Set<string>();
            foreach (ItemReferenceDef itemRefDef in itemRefDefs)
            {
                foreach (string validType in itemRefDef.ValidTypes)
                {
                    typeSet.Add(validType);
                }
            }

            return new List<string>(typeSet);
        }

        public static List<ItemReferenceDef> GetReferencesFromType(string itemType)
        {
            List<ItemReferenceDef> retval = new List<ItemReferenceDef>();
            try
            {
                if (itemType == string.Empty)
                {
                    throw new Exception("Invalid Item Type (Empty String)");
                }

                string appId = DataConfig.AppId;
                string culture = ThreadUtils.CurrentCulture.Name;
                using (new ReaderLock(_lock))
                {
                    foreach (KeyValuePair<ItemTypeHashKey, SerializableDictionary<string, ItemReferenceDef>> kvp in refCache)
                    {
                        ItemTypeHashKey itemTypeHashKey = kvp.Key;
                        if (itemTypeHashKey != null && itemTypeHashKey.AppId == appId && itemTypeHashKey.Culture == culture)
                        {
                            SerializableDictionary<string, ItemReferenceDef> refDefs = kvp.Value;
                            if (refDefs != null)
                            {
                                foreach (ItemReferenceDef itemRefDef in refDefs.Values)
                                {
                                    if (itemRefDef.FromType == itemType)
                                    {
                                        retval.Add(itemRefDef);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return retval;
        }

        public static bool TryGetReferenceDef(string itemType, string property, out ItemReferenceDef referenceDef)
        {
            referenceDef = null;

            ItemTypeHashKey itemTypeHashKey = new ItemTypeHashKey(
                DataConfig.AppId,
                ThreadUtils.CurrentCulture.Name,
                itemType);

            try
            {
                if (!string.IsNullOrEmpty(itemType) &&  !string.IsNullOrEmpty(property))
                {
                    SerializableDictionary<string, ItemReferenceDef> refDefs;

                    using (new ReaderLock(_lock))
                    {
                        if (refCache.TryGetValue(itemTypeHashKey, out refDefs))
                        {
                            if (!refDefs.TryGetValue(property, out referenceDef))
                            {
                                referenceDef = null;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return (referenceDef != null);
        }

        public static ItemReferenceDef GetReferenceDef(string itemType, string property)
        {
            ItemTypeHashKey itemTypeHashKey = new ItemTypeHashKey(
                DataConfig.AppId,
                ThreadUtils.CurrentCulture.Name,
                itemType); // Needed in hash key

            ItemReferenceDef iref;
            try
            {
                if (itemType == string.Empty)
                {
                    throw new Exception("Invalid Item Type (Empty String)");
                }

                SerializableDictionary<string, ItemReferenceDef> refDefs;

                using (new ReaderLock(_lock))
                {
                    if (!refCache.TryGetValue(itemTypeHashKey, out refDefs))
                    {
                        refDefs = null;
                    }
                }

                if (refDefs == null)
                {
                    throw new Exception(
                        String.Format("Invalid Item Type ({0})", itemType));
                }
                if (!refDefs.TryGetValue(property, out iref))
                {
                    throw new Exception(
                        String.Format("Reference Property Not Found ({0}.{1})",
                        itemType, property));
                }
            }
            catch (Exception)
            {
                throw;
            }

            return iref;
        }

        public static List<NameValuePair> GetRawData(string existingVer)
        {
            List<NameValuePair> retval = null;

            if (DataConfig.ClientType == ClientTypeEnum.Web)
            {
                if (cacheFactory.GetTypeVersion() != existingVer || String.IsNullOrEmpty(existingVer))
                {
                    retval = cacheFactory.GetRawData();
                }
            }
            else
            {
                if (ItemCacheVer != existingVer || String.IsNullOrEmpty(existingVer))
                {
                    retval = cacheFactory.GetRawData();
                }
            }

            return retval;
        }

        public static List<NameValuePair> GetRawInUseData(string existingVer)
        {
            List<NameValuePair> retval = null;

            if (DataConfig.ClientType == ClientTypeEnum.Web)
            {
                if (cacheFactory.GetTypeVersion() != existingVer || String.IsNullOrEmpty(existingVer))
                {
                    retval = cacheFactory.GetRawInUseData();
                }
            }
            else
            {
                if (ItemCacheVer != existingVer || String.IsNullOrEmpty(existingVer))
                {
                    retval = cacheFactory.GetRawInUseData();
                }
            }

            return retval;
        }

        public static List<NameValuePair> GetRawMobileTypes(string existingVer)
        {
            List<NameValuePair> retval = null;

            if (DataConfig.ClientType == ClientTypeEnum.Web)
            {
                if (cacheFactory.GetTypeVersion() != existingVer || String.IsNullOrEmpty(existingVer))
                {
                    retval = cacheFactory.GetRawMobileTypes();
                }
            }
            else
            {
                if (ItemCacheVer != existingVer || String.IsNullOrEmpty(existingVer))
                {
                    retval = cacheFactory.GetRawMobileTypes();
                }
            }

            return retval;
        }

        public static List<NameValuePair> GetRawMobileLinks(string existingVer)
        {
            List<NameValuePair> retval = null;

            if (DataConfig.ClientType == ClientTypeEnum.Web)
            {
                if (cacheFactory.GetTypeVersion() != existingVer || String.IsNullOrEmpty(existingVer))
                {
                    retval = cacheFactory.GetRawMobileLinks();
                }
            }
            else
            {
                if (ItemCacheVer != existingVer || String.IsNullOrEmpty(existingVer))
                {
                    retval = cacheFactory.GetRawMobileLinks();
                }
            }

            return retval;
        }

        public static List<NameValuePair> GetRawMobileProperties(string existingVer)
        {
            List<NameValuePair> retval = null;

            if (DataConfig.ClientType == ClientTypeEnum.Web)
            {
                if (cacheFactory.GetTypeVersion() != existingVer || String.IsNullOrEmpty(existingVer))
                {
                    retval = cacheFactory.GetRawMobileProperties();
                }
            }
            else
            {
                if (ItemCacheVer != existingVer || String.IsNullOrEmpty(existingVer))
                {
                    retval = cacheFactory.GetRawMobileProperties();
                }
            }

            return retval;
        }

        public static List<NameValuePair> GetRawMobileTypeRefs(string existingVer)
        {
            List<NameValuePair> retval = null;

            if (DataConfig.ClientType == ClientTypeEnum.Web)
            {
                if (cacheFactory.GetTypeVersion() != existingVer || String.IsNullOrEmpty(existingVer))
                {
                    retval = cacheFactory.GetRawMobileTypeRefs();
                }
            }
            else
            {
                if (ItemCacheVer != existingVer || String.IsNullOrEmpty(existingVer))
                {
                    retval = cacheFactory.GetRawMobileTypeRefs();
                }
            }

            return retval;
        }


        private static void _LoadTypeCore(XElement typeTable)
        {
            XmlCompressedReader typeReader = new XmlCompressedReader(typeTable);

            while (typeReader.Read())
            {
                ItemDef itemDef = new ItemDef(
                    typeReader.GetAttribute("TYPE_TYPE"),
                    typeReader.GetAttribute("TYPE_TYPE_CLASS"),
                    typeReader.GetAttribute("TYPE_CHANGE_INTERVAL"),
                    typeReader.GetAttribute("TYPE_HIDDEN"),
                    typeReader.GetAttribute("TYPE_BASE_TYPE"),
                    typeReader.GetAttribute("TYPE_CODE_LIST_TYPE"),
                    typeReader.GetAttribute("TYPE_IS_QUICK_LINK"),
                    typeReader.GetAttribute("TYPE_PROP_TBL_NAME"),
                    false
                );

                ItemTypeHashKey itemTypeHashKey = new ItemTypeHashKey(
                    DataConfig.AppId,
                    ThreadUtils.CurrentCulture.Name,
                    itemDef.Type);

                typeCache[itemTypeHashKey] = itemDef;
            }
        }

        private static void _LoadInUseTypeCore(XElement typeTable)
        {
            if (typeTable != null)
            {
                XmlCompressedReader typeReader = new XmlCompressedReader(typeTable);

                while (typeReader.Read())
                {
                    string typeUsedTypeName = typeReader.GetAttribute("TYPE_USED_TYPE_NAME");

                    ItemTypeHashKey itemTypeHashKey = new ItemTypeHashKey(
                        DataConfig.AppId,
                        ThreadUtils.CurrentCulture.Name,
                        typeUsedTypeName);

                    if (typeCache.ContainsKey(itemTypeHashKey))
                    {
                        typeInUseCache[itemTypeHashKey] = new ItemDef();
                        propertyInUseCache[itemTypeHashKey] = new List<string>();
                        versionInUseCache[itemTypeHashKey.AppId] = itemTypeHashKey.AppId;

                        typeCache[itemTypeHashKey].IsInUse = true;
                    }
                }
            }
        }

        private static void _LoadInUsePropertyCore(XElement propTable)
        {
            if (propTable != null)
            {
                XmlCompressedReader propReader = new XmlCompressedReader(propTable);

                while (propReader.Read())
                {
                    ItemTypeHashKey itemTypeHashKey = new ItemTypeHashKey(
                        DataConfig.AppId,
                        ThreadUtils.CurrentCulture.Name,
                        propReader.GetAttribute("TYPE_PROP_USED_TYPE_NAME"));

                    string propUsedPropName = propReader.GetAttribute("TYPE_PROP_USED_PROP_NAME");

                    if (propertyCache.ContainsKey(itemTypeHashKey) && propertyCache[itemTypeHashKey].ContainsKey(propUsedPropName))
                    {
                        propertyInUseCache[itemTypeHashKey].Add(propUsedPropName);
                        propertyCache[itemTypeHashKey][propUsedPropName].IsInUse = true;
                    }
                }
            }
        }

        public static void EnsureCacheLoaded(string appId)
        {
            using (new WriterLock(_lock))
            {
                if (linkCache == null)
                {
                    linkCache = new SerializableDictionary<ItemTypeHashKey, SerializableDictionary<LinkTypeHashKey, ItemLinkDef>>(ItemTypeHashKey.GetComparer());
                }

                if (typeCache == null)
                {
                    typeCache = new SerializableDictionary<ItemTypeHashKey, ItemDef>(ItemTypeHashKey.GetComparer());
                }

                if (propertyCache == null)
                {
                    propertyCache = new SerializableDictionary<ItemTypeHashKey, SerializableDictionary<string, ItemPropertyDef>>(ItemTypeHashKey.GetComparer());
                }

                if (refCache == null)
                {
                    refCache = new SerializableDictionary<ItemTypeHashKey, SerializableDictionary<string, ItemReferenceDef>>(ItemTypeHashKey.GetComparer());
                }

                if (transLinkCache == null)
                {
                    transLinkCache = new SerializableDictionary<ItemTypeHashKey, SerializableDictionary<TransactionLinkTypeHashKey, TransactionLinkDef>>(ItemTypeHashKey.GetComparer());
                }

                if (versionCache == null)
                {
                    versionCache = new SerializableDictionary<AppIdCultureKey, string>(AppIdCultureKey.GetComparer());
                }

                if (typeInUseCache == null)
                {
                    typeInUseCache = new SerializableDictionary<ItemTypeHashKey, ItemDef>(ItemTypeHashKey.GetComparer());
                }

                if (propertyInUseCache == null)
                {
                    propertyInUseCache = new SerializableDictionary<ItemTypeHashKey, List<string>>(ItemTypeHashKey.GetComparer());
                }

                if (versionInUseCache == null)
                {
                    versionInUseCache = new SerializableDictionary<string, string>();
                }

                if (DataConfig.DynamicCachingEnabled)
                {
                    return;
                }

                if (!IsCacheLoadedForAppId(appId) && (FactoryContext.Tier == TierEnum.Server))
                {
                    ResourceCache.EnsureCacheLoaded(DataConfig.AppId);

                    List<NameValuePair> cacheArr = GetRawData("");
                    using (new WriterLock(_lock))
                    {
                        LoadTypesFromRawData(cacheArr);
                    }

                    List<NameValuePair> inUseArr = GetRawInUseData("");

                    LoadInUseData(inUseArr);
                }
            }
        }

        public static void LoadInUseData(List<NameValuePair> rawInUseData)
        {
            using (new WriterLock(_lock))
            {
                if (rawInUseData != null && rawInUseData.Count > 0)
                {
                    DumpInUseCacheContext();

                    if (rawInUseData[0].Value.GetType() == typeof(string))
                    {
                        _LoadInUseTypeCore(XElement.Parse((string)rawInUseData[0].Value));
                    }
                    else
                    {
                        _LoadInUseTypeCore(rawInUseData[0].Value as XElement);
                    }

                    if (rawInUseData[1].Value.GetType() == typeof(string))
                    {
                        _LoadInUsePropertyCore(XElement.Parse((string)rawInUseData[1].Value));
                    }
                    else
                    {
                        _LoadInUsePropertyCore(rawInUseData[1].Value as XElement);
                    }
                }
            }
        }

        public static bool IsTypeInUse(string itemType)
        {
            ItemTypeHashKey itemTypeHashKey = new ItemTypeHashKey(
                DataConfig.AppId,
                ThreadUtils.CurrentCulture.Name,
                itemType);

            return typeCache[itemTypeHashKey].IsInUse;
        }

        public static bool IsPropertyInUse(string itemType, string propName)
        {
            ItemTypeHashKey itemTypeHashKey = new ItemTypeHashKey(
                DataConfig.AppId,
                ThreadUtils.CurrentCulture.Name,
                itemType);

            SerializableDictionary<string, ItemPropertyDef> propCache = new SerializableDictionary<string, ItemPropertyDef>();

            // Client tiers cache all property, so - must check inUse cache to make sure property is used...
            if (propertyCache.TryGetValue(itemTypeHashKey, out propCache))
            {
                ItemPropertyDef itemPropertyDef;

                if (propCache.TryGetValue(propName, out itemPropertyDef))
                {
                    return itemPropertyDef.IsInUse;
                }

                throw new Exception(
                    string.Format("Invalid Property ({0})", propName));
            }

            throw new Exception(
                    string.Format("Invalid Item Type ({0})", itemType));

        }

        private static bool IsCacheLoadedForAppId(string appId)
        {
            bool retval = false;

            AppIdCultureKey culVer = new AppIdCultureKey(appId);

            using (new ReaderLock(_lock))
            {
                if ((versionCache != null) && (versionCache.ContainsKey(culVer)))
                {
                    retval = true;
                }
            }
            return retval;
        }

        public static bool IsInUseCacheLoadedForAppId(string appId)
        {
            return (versionInUseCache != null) && (versionInUseCache.ContainsKey(appId));
        }
        /// <summary>
        /// Accepts typeNames = null to load all.
        /// </summary>
        private static ICollection<Tree<ItemDef>> _GetTypeTrees(ICollection<string> typeNames)
        {
            return _GetTypeTrees(typeNames, false);
        }

        /// <summary>
        /// Accepts typeNames = null to load all.
        /// </summary>
        private static ICollection<Tree<ItemDef>> _GetTypeTrees(ICollection<string> typeNames, bool inUse)
        {
            // build dictionary of nodes keyed by item type
            Dictionary<string, Tree<ItemDef>> nodeLookup = new Dictionary<string, Tree<ItemDef>>();

            if (typeNames == null)
            {
                string appId = DataConfig.AppId;
                string cult = ThreadUtils.CurrentCulture.Name;

                if (inUse && IsInUseCacheLoadedForAppId(appId))
                {
                    foreach (KeyValuePair<ItemTypeHashKey, ItemDef> kvp in typeInUseCache)
                    {
                        ItemTypeHashKey itemTypeHashKey = kvp.Key;
                        if (itemTypeHashKey.AppId == appId
                            && itemTypeHashKey.Culture == cult)
                        {
                            Tree<ItemDef> newTree = new Tree<ItemDef>(typeCache[itemTypeHashKey]);

                            nodeLookup.Add(newTree.Item.Type, newTree);
                        }
                    }
                }
                else
                {
                    foreach (KeyValuePair<ItemTypeHashKey, ItemDef> kvp in typeCache)
                    {
                        ItemTypeHashKey itemTypeHashKey = kvp.Key;
                        if (itemTypeHashKey.Culture == cult
                            && itemTypeHashKey.AppId == appId)
                        {
                            Tree<ItemDef> newTree = new Tree<ItemDef>(kvp.Value);

                            nodeLookup.Add(newTree.Item.Type, newTree);
                        }
                    }
                }
            }
            else
            {
                foreach (string typeName in typeNames)
                {
                    ItemDef itemDef;
                    ItemTypeHashKey itemTypeHashKey = new ItemTypeHashKey(
                        DataConfig.AppId,
                        ThreadUtils.CurrentCulture.Name,
                        typeName);

                    if (typeCache.TryGetValue(itemTypeHashKey, out itemDef))
                    {
                        if (!inUse || itemDef.IsInUse)
                        {
                            Tree<ItemDef> newTree = new Tree<ItemDef>(itemDef);

                            nodeLookup.Add(newTree.Item.Type, newTree);
                        }
                    }
                }
            }

            // create a tree structure out of the nodes
            foreach (Tree<ItemDef> leaf in nodeLookup.Values)
            {
                Tree<ItemDef> parentLeaf;

                if (leaf.Item.BaseType != null && nodeLookup.TryGetValue(leaf.Item.BaseType, out parentLeaf))
                {
                    parentLeaf.AddChild(leaf);
                }
            }

            // traverse tree to get root nodes
            List<Tree<ItemDef>> rootLeaves = new List<Tree<ItemDef>>(nodeLookup.Count);
            foreach (Tree<ItemDef> leaf in nodeLookup.Values)
            {
                if (leaf.Parent == null)
                {
                    rootLeaves.Add(leaf);
                }
            }

            return rootLeaves;
        }

        private static void _LoadPropertiesCore(XElement propTable, ICollection<Tree<ItemDef>> itemDefTrees)
        {
            XRowDictionary rowLookup = new XRowDictionary(propTable, new List<string>(new string[] { "TYPE_PROPERTY_TYPE" }));

            foreach (Tree<ItemDef> tree in itemDefTrees)
            {
                _LoadPropertiesRecursiveHelper(rowLookup, tree);
            }
        }

        /// <summary>
        /// Helper method for setting properties for all type classes.
        /// </summary>
        private static void _LoadPropertiesRecursiveHelper(XRowDictionary rowLookup, Tree<ItemDef> itemDefTree)
        {
            // Get the item def for this node
            string itemType = itemDefTree.Item.Type;

            // Create the SerializableDictionary<string, ItemPropertyDef> to hold properties
            SerializableDictionary<string, ItemPropertyDef> typeProp = new SerializableDictionary<string, ItemPropertyDef>();

            // Grab all parent properties
            Tree<ItemDef> parentItemDefTree = itemDefTree.Parent;
            while (parentItemDefTree != null)
            {
                ItemTypeHashKey itemTypeHashKey = new ItemTypeHashKey(
                    DataConfig.AppId,
                    ThreadUtils.CurrentCulture.Name,
                    parentItemDefTree.Item.Type);

                SerializableDictionary<string, ItemPropertyDef> parentItemPropDef;
                if (propertyCache.TryGetValue(itemTypeHashKey, out parentItemPropDef))
                {
                    foreach (ItemPropertyDef itemPropDef in parentItemPropDef.Values)
                    {
                        // Create a copy of the ItemPropertyDef
                        ItemPropertyDef newItemPropDef = ItemPropertyDefFactory.Copy(itemPropDef);

                        // Have to change the dataType to the child type
                        newItemPropDef.Datatype = itemType;

                        // Add the copied properties from the parent, but all to be over-writable...
                        if (!typeProp.ContainsKey(newItemPropDef.Name))
                        {
                            typeProp.Add(newItemPropDef.Name, newItemPropDef);
                        }
                    }
                }

                parentItemDefTree = parentItemDefTree.Parent;
            }

            // Create and add the child properties
            foreach (XElement row in rowLookup[itemType])
            {
                propCnt++;

                ItemPropertyDef itemPropDef = new ItemPropertyDef(
                    itemType,
                    row.SafeAttr("TYPE_PROPERTY_PROPERTY_NAME", ""),
                    row.SafeAttr("TYPE_PROPERTY_PROP_GRP", ""),
                    row.SafeAttr("TYPE_PROPERTY_PROP_GRP_PRNT", ""),
                    row.SafeAttr("TYPE_PROPERTY_PROPERTY_TYPE", ""),
                    row.SafeAttr("TYPE_PROPERTY_PROPERTY_CLASS", ""),
                    row.SafeAttr("TYPE_PROPERTY_UNICODE", "").ToNullableBoolFromXml(),
                    row.SafeAttr("TYPE_PROPERTY_COLUMN_NAME", ""),
                    row.SafeAttr("TYPE_PROPERTY_CODE_LIST", ""),
                    row.SafeAttr("TYPE_PROPERTY_CODE_LIST_FLTR", ""),
                    row.SafeAttr("TYPE_PROPERTY_CODE_LIST_LVL", "").ToNullableIntFromXml(),
                    row.SafeAttr("TYPE_PROPERTY_ALLOW_MULTI_EDIT", ""),
                    row.SafeAttr("TYPE_PROPERTY_PARENT_CL_PROP", ""),
                    row.SafeAttr("TYPE_PROPERTY_PROP_UNIQUE", ""),
                    row.SafeAttr("TYPE_PROPERTY_VALUE_FILTER", ""),
                    row.SafeAttr("TYPE_PROPERTY_UI_EDIT_CLASS", ""),
                    row.SafeAttr("TYPE_PROPERTY_SORT_ORDER", "").ToNullableIntFromXml(),
                    row.SafeAttr("TYPE_PROPERTY_MANDATORY", "").ToNullableBoolFromXml(),
                    row.SafeAttr("TYPE_PROPERTY_HIDDEN", "").ToNullableBoolFromXml(),
                    row.SafeAttr("TYPE_PROPERTY_IS_KEY", "").ToNullableBoolFromXml(),
                    row.SafeAttr("TYPE_PROPERTY_UOM", ""),
                    row.SafeAttr("TYPE_PROPERTY_LENGTH", "").ToNullableIntFromXml(),
                    row.SafeAttr("TYPE_PROPERTY_DECIMALS", "").ToNullableIntFromXml(),
                    row.SafeAttr("TYPE_PROPERTY_CHANGE_INTERVAL", ""),
                    row.SafeAttr("TYPE_PROPERTY_DEFAULT_VALUE", ""),
                    row.SafeAttr("TYPE_PROPERTY_DEF_ACCUM_FUNC", ""),
                    false
                );
                typeProp[itemPropDef.Name] = itemPropDef;
            }

            ItemTypeHashKey typeItemTypeHashKeyForTypeProp = new ItemTypeHashKey(
                    DataConfig.AppId,
                    ThreadUtils.CurrentCulture.Name,
                    itemType);

            // Add the properties to the cache
            propertyCache[typeItemTypeHashKeyForTypeProp] = typeProp;

            // Traverse the tree and repeat processing
            foreach (Tree<ItemDef> subTree in itemDefTree)
            {
                _LoadPropertiesRecursiveHelper(rowLookup, subTree);
            }
        }

        /// <summary>
        /// Loads types, properties, links and references from raw type data.
        /// </summary>
        public static void LoadTypesFromRawData(List<NameValuePair> dataArr)
        {
            if (dataArr != null)
            {
                if (dataArr.Count > 0)
                {
                    DumpCacheContext();

                    object types = dataArr.GetValue<object>("types");
                    if (types is string)
                    {
                        _LoadTypeCore(XElement.Parse((string)types));
                    }
                    else
                    {
                        _LoadTypeCore(types as XElement);
                    }
                    types = null;

                    ICollection<Tree<ItemDef>> typeTrees = _GetTypeTrees(null);

                    object props = dataArr.GetValue<object>("properties");
                    if (props.GetType() == typeof(string))
                    {
                        _LoadPropertiesCore(XElement.Parse((string)props), typeTrees);
                    }
                    else
                    {
                        _LoadPropertiesCore(props as XElement, typeTrees);
                    }
                    props = null;

                    object links = dataArr.GetValue<object>("links");
                    if (links.GetType() == typeof(string))
                    {
                        LoadLinks(XElement.Parse((string)links));
                    }
                    else
                    {
                        LoadLinks(links as XElement);
                    }
                    links = null;

                    object refs = dataArr.GetValue<object>("refs");
                    if (refs.GetType() == typeof(string))
                    {
                        LoadReferences(XElement.Parse((string)refs), typeTrees);
                    }
                    else
                    {
                        LoadReferences(refs as XElement, typeTrees);
                    }
                    refs = null;

                    string ver = dataArr.GetValue<string>("version");

                    AppIdCultureKey culVer = new AppIdCultureKey(DataConfig.AppId);
                    versionCache[culVer] = ver;
                }
            }
        }

        public static void LoadLinks(XElement table)
        {
            XRowDictionary rowLookup = new XRowDictionary(table, new List<string>(new string[] { "TYPE_LINK_TYPE" }));

            foreach (string linkType in rowLookup.Keys)
            {
                ItemTypeHashKey itemTypeHashKey = new ItemTypeHashKey(
                    DataConfig.AppId,
                    ThreadUtils.CurrentCulture.Name,
                    linkType);

                ItemDef itemDef = null;

                if (typeCache.TryGetValue(itemTypeHashKey, out itemDef))
                {
                    if (itemDef.TypeClass == "LINK")
                    {
                        // Create the SerializableDictionary<LinkTypeHashKey, ItemLinkDef>        
                        SerializableDictionary<LinkTypeHashKey, ItemLinkDef> typeLink = new SerializableDictionary<LinkTypeHashKey, ItemLinkDef>(LinkTypeHashKey.GetComparer());
                        foreach (XElement row in rowLookup[linkType])
                        {
                            string fromType = row.SafeAttr("TYPE_LINK_FROM_TYPE", "");
                            string toType = row.SafeAttr("TYPE_LINK_TO_TYPE", "");
                            string connType = row.SafeAttr("TYPE_LINK_COLL_TYPE", "") ?? string.Empty;
                            LinkTypeHashKey linkTypeHashKey = new LinkTypeHashKey(
                                DataConfig.AppId,
                                ThreadUtils.CurrentCulture.Name,
                                linkType,
                                fromType,
                                toType,
                                connType
                                );

                            ItemLinkDef itemLinkDef = new ItemLinkDef(
                                linkTypeHashKey.LinkType,
                                linkTypeHashKey.FromType,
                                row.SafeAttr("TYPE_LINK_FROM_TYPE_CLASS", ""),
                                row.SafeAttr("TYPE_LINK_FROM_CARDINALITY", ""),
                                linkTypeHashKey.ToType,
                                row.SafeAttr("TYPE_LINK_TO_TYPE_CLASS", ""),
                                row.SafeAttr("TYPE_LINK_TO_CARDINALITY", ""),
                                linkTypeHashKey.CollType,
                                row.SafeAttr("TYPE_LINK_COLL_TYPE_CLASS", ""),
                                row.SafeAttr("TYPE_LINK_MANDATORY", "").ToLower() == "true",
                                row.SafeAttr("TYPE_LINK_SYSTEM", "").ToLower() == "true",
                                row.SafeAttr("TYPE_LINK_HIDDEN", "").ToLower() == "true",
                                false
                            );
                            typeLink.Add(linkTypeHashKey, itemLinkDef);
                        }

                        ItemTypeHashKey itemTypeHashKeyForLink = new ItemTypeHashKey(
                            DataConfig.AppId,
                            ThreadUtils.CurrentCulture.Name,
                            linkType);

                        linkCache[itemTypeHashKeyForLink] = typeLink;
                    }
                    else
                    {
                        // Create the SerializableDictionary<TransactionLinkTypeHashKey, TransactionLinkDef>        
                        SerializableDictionary<TransactionLinkTypeHashKey, TransactionLinkDef> typeTransLink = new SerializableDictionary<TransactionLinkTypeHashKey, TransactionLinkDef>(TransactionLinkTypeHashKey.GetComparer());
                        foreach (XElement row in rowLookup[linkType])
                        {
                            string fromType = row.SafeAttr("TYPE_LINK_FROM_TYPE", "");
                            string toType = row.SafeAttr("TYPE_LINK_TO_TYPE", "");

                            TransactionLinkTypeHashKey transLinkTypeHashKey = new TransactionLinkTypeHashKey(
                                DataConfig.AppId,
                                ThreadUtils.CurrentCulture.Name,
                                linkType,
                                fromType,
                                toType
                                );

                            TransactionLinkDef transLinkDef = new TransactionLinkDef(
                                transLinkTypeHashKey.LinkType,
                                transLinkTypeHashKey.FromType,
                                row.SafeAttr("TYPE_LINK_FROM_TYPE_CLASS", ""),
                                row.SafeAttr("TYPE_LINK_FROM_CARDINALITY", ""),
                                transLinkTypeHashKey.ToType,
                                row.SafeAttr("TYPE_LINK_TO_TYPE_CLASS", ""),
                                row.SafeAttr("TYPE_LINK_TO_CARDINALITY", ""),
                                row.SafeAttr("TYPE_LINK_MANDATORY", "").ToLower() == "true",
                                row.SafeAttr("TYPE_LINK_SYSTEM", "").ToLower() == "true",
                                row.SafeAttr("TYPE_LINK_HIDDEN", "").ToLower() == "true",
                                false);
                            typeTransLink.Add(transLinkTypeHashKey, transLinkDef);
                        }

                        ItemTypeHashKey itemTypeHashKeyForTransLink = new ItemTypeHashKey(
                            DataConfig.AppId,
                            ThreadUtils.CurrentCulture.Name,
                            linkType);

                        transLinkCache[itemTypeHashKeyForTransLink] = typeTransLink;
                    }
                }
            }
        }

        public static void LoadReferences(XElement table, ICollection<Tree<ItemDef>> itemDefTrees)
        {
            XRowDictionary rowLookup = new XRowDictionary(table, new List<string>(new string[] { "TYPE_REF_TYPE" }));

            foreach (Tree<ItemDef> tree in itemDefTrees)
            {
                _LoadRefRecursiveHelper(rowLookup, tree);
            }
        }

        /// <summary>
        /// Helper method for setting references for all type classes.
        /// </summary>
        private static void _LoadRefRecursiveHelper(XRowDictionary rowLookup, Tree<ItemDef> itemDefTree)
        {
            // Get the item def for this node
            string itemType = itemDefTree.Item.Type;

            // Create the SerializableDictionary<string, ItemReferenceDef> to hold references
            SerializableDictionary<string, ItemReferenceDef> typeRef = new SerializableDictionary<string, ItemReferenceDef>();

            // Grab all parent references
            Tree<ItemDef> parentItemDefTree = itemDefTree.Parent;
            while (parentItemDefTree != null)
            {
                ItemTypeHashKey itemTypeHashKey = new ItemTypeHashKey(
                    DataConfig.AppId,
                    ThreadUtils.CurrentCulture.Name,
                    parentItemDefTree.Item.Type);

                SerializableDictionary<string, ItemReferenceDef> parentItemRefDef;
                if (refCache.TryGetValue(itemTypeHashKey, out parentItemRefDef))
                {
                    foreach (ItemReferenceDef itemRefDef in parentItemRefDef.Values)
                    {
                        // Create a copy of the ItemReferenceDef
                        ItemReferenceDef newItemRefDef = new ItemReferenceDef(itemRefDef);

                        // Have to change the fromType to the child type
                        newItemRefDef.FromType = itemType;

                        // Add the copied references from the parent, but all to be over-writable...
                        if (!typeRef.ContainsKey(newItemRefDef.FromProperty))
                        {
                            typeRef.Add(newItemRefDef.FromProperty, newItemRefDef);
                        }
                    }
                }

                parentItemDefTree = parentItemDefTree.Parent;
            }

            // Create and add the child references
            foreach (XElement row in rowLookup[itemType])
            {
                string refPropName = row.SafeAttr("TYPE_REF_PROPERTY_NAME", "");
                string refValidType = row.SafeAttr("TYPE_REF_VALID_TYPE", "");

                ItemReferenceDef itemRefDef = null;

                typeRef.TryGetValue(refPropName, out itemRefDef);

                if (itemRefDef == null)
                {
                    // Create the reference def once, then store that def for 
                    // use in multiple valid type keys...

                    itemRefDef = new ItemReferenceDef(
                        itemType,
                        refPropName,
                        row.SafeAttr("TYPE_REF_HIDDEN", ""),
                        false
                    );

                    typeRef[refPropName] = itemRefDef;
                }

                itemRefDef.ValidTypes.Add(refValidType);
            }

            ItemTypeHashKey itemTypeHashKeyForTypeRef = new ItemTypeHashKey(
                DataConfig.AppId,
                ThreadUtils.CurrentCulture.Name,
                itemType);

            // Add the references to the cache
            refCache[itemTypeHashKeyForTypeRef] = typeRef;

            // Traverse the tree and repeat processing
            foreach (Tree<ItemDef> subTree in itemDefTree)
            {
                _LoadRefRecursiveHelper(rowLookup, subTree);
            }
        }

        public static void DumpCacheContext()
        {
            DumpCacheContext(DataConfig.AppId);
        }

        public static void DumpCacheContext(string appId)
        {
            List<ItemTypeHashKey> toRemoveIfExists = new List<ItemTypeHashKey>();
            string curCulture = ThreadUtils.CurrentCulture.Name;
            if (propertyCache != null)
            {
                foreach (KeyValuePair<ItemTypeHashKey, SerializableDictionary<string, ItemPropertyDef>> kvp in propertyCache)
                {
                    ItemTypeHashKey itemTypeHashKey = kvp.Key;
                    if (itemTypeHashKey.Culture == curCulture
                        && itemTypeHashKey.AppId == appId)
                    {
                        toRemoveIfExists.Add(kvp.Key);
                    }
                }

                foreach (ItemTypeHashKey itemTypeHashKeyToRemove in toRemoveIfExists)
                {
                    propertyCache.Remove(itemTypeHashKeyToRemove);
                }
            }

            toRemoveIfExists = new List<ItemTypeHashKey>();
            if (typeCache != null)
            {
                foreach (KeyValuePair<ItemTypeHashKey, ItemDef> kvp in typeCache)
                {
                    ItemTypeHashKey itemTypeHashKey = kvp.Key;
                    if (itemTypeHashKey.Culture == curCulture
                        && itemTypeHashKey.AppId == appId)
                    {
                        toRemoveIfExists.Add(kvp.Key);
                    }
                }

                foreach (ItemTypeHashKey itemTypeHashKeyToRemove in toRemoveIfExists)
                {
                    typeCache.Remove(itemTypeHashKeyToRemove);
                }
            }

            toRemoveIfExists = new List<ItemTypeHashKey>();
            AppIdCultureKey culVer = new AppIdCultureKey(appId);
            try
            {
                versionCache.Remove(culVer);
            }
            catch (Exception)
            { }
        }

        public static void DumpInUseCacheContext()
        {
            List<ItemTypeHashKey> toRemoveIfExists = new List<ItemTypeHashKey>();
            string appId = DataConfig.AppId;
            string curCulture = ThreadUtils.CurrentCulture.Name;
            if (typeInUseCache != null)
            {
                foreach (KeyValuePair<ItemTypeHashKey, ItemDef> kvp in typeInUseCache)
                {
                    ItemTypeHashKey itemTypeHashKey = kvp.Key;
                    if (itemTypeHashKey.Culture == curCulture
                        && itemTypeHashKey.AppId == appId)
                    {
                        toRemoveIfExists.Add(itemTypeHashKey);
                    }
                }

                foreach (ItemTypeHashKey itemTypeHashKeyToRemove in toRemoveIfExists)
                {
                    typeInUseCache.Remove(itemTypeHashKeyToRemove);
                }
            }

            if (propertyInUseCache != null)
            {
                foreach (KeyValuePair<ItemTypeHashKey, List<string>> kvp in propertyInUseCache)
                {
                    ItemTypeHashKey itemTypeHashKey = kvp.Key;
                    if (itemTypeHashKey.AppId == appId
                        && itemTypeHashKey.Culture == curCulture)
                    {
                        toRemoveIfExists.Add(itemTypeHashKey);
                    }
                }
                foreach (ItemTypeHashKey itemTypeHashKeyTopRemove in toRemoveIfExists)
                {
                    propertyInUseCache.Remove(itemTypeHashKeyTopRemove);
                }
            }

            versionInUseCache.Remove(appId);
        }

        public static List<InvokerParameter> GetCodeListRequest(string type)
        {
            List<InvokerParameter> invokerArgs = new List<InvokerParameter>();

            foreach (ItemPropertyDef itemPropDef in GetPropertyDefs(type).Values)
            {
                if (itemPropDef.CodeList != "")
                {
                    CodeListCache.AddToNextRequest(itemPropDef.CodeList);
                }
            }

            invokerArgs = CodeListCache.AppendToRequest(invokerArgs);

            return invokerArgs;
        }

        public static void ReloadCache(string existingVer)
        {
            LoadTypesFromRawData(GetRawData(existingVer));
            LoadInUseData(GetRawInUseData(existingVer));
        }

        #region " Local Cache Methods "

        /// <summary>
        /// Used to fill cache on startup.
        /// </summary>
        public static bool LoadFromLocalCache()
        {
            try
            {
                using (new WriterLock(_lock))
                {
                    List<NameValuePair> dea = SerializationUtils.DeserializeFromFile<List<NameValuePair>>(
                            Constants.ItemTypeDefCacheFile, false);

                    // Return false if didn't get anything...
                    if (dea == null)
                    {
                        return false;
                    }

                    LoadCacheFromDict(dea);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static void WriteToLocalCache()
        {
            try
            {
                using (new ReaderLock(_lock))
                {
                    SerializationUtils.SerializeToFile<List<NameValuePair>>(
                                GetCacheDict(),
                                Constants.ItemTypeDefCacheFile,
                                false);

                    StorageUtils.SaveString(
                        Constants.ItemTypeDefCacheVersionFile,
                        ItemCacheVer
                        );
                }
            }
            catch (Exception)
            {
            }
        }

        public static void DumpLocalCache()
        {
            try
            {
                using (new WriterLock(_lock))
                {
                    // Delete collections
                    ResetCacheCollections();

                    StorageUtils.DeleteFile(Constants.ItemTypeDefCacheVersionFile);
                    StorageUtils.DeleteFile(Constants.ItemTypeDefCacheFile);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public static void ClearMemoryCache()
        {
            ResetCacheCollections();
        }

        private static void ResetCacheCollections()
        {
            linkCache = new SerializableDictionary<ItemTypeHashKey, SerializableDictionary<LinkTypeHashKey, ItemLinkDef>>(ItemTypeHashKey.GetComparer());
            typeCache = new SerializableDictionary<ItemTypeHashKey, ItemDef>(ItemTypeHashKey.GetComparer());
            propertyCache = new SerializableDictionary<ItemTypeHashKey, SerializableDictionary<string, ItemPropertyDef>>(ItemTypeHashKey.GetComparer());
            refCache = new SerializableDictionary<ItemTypeHashKey, SerializableDictionary<string, ItemReferenceDef>>(ItemTypeHashKey.GetComparer());
            transLinkCache = new SerializableDictionary<ItemTypeHashKey, SerializableDictionary<TransactionLinkTypeHashKey, TransactionLinkDef>>(ItemTypeHashKey.GetComparer());
            versionCache = new SerializableDictionary<AppIdCultureKey, string>(AppIdCultureKey.GetComparer());
            typeInUseCache = new SerializableDictionary<ItemTypeHashKey, ItemDef>(ItemTypeHashKey.GetComparer());
            propertyInUseCache = new SerializableDictionary<ItemTypeHashKey, List<string>>(ItemTypeHashKey.GetComparer());
            versionInUseCache = new SerializableDictionary<string, string>();
        }

        private static void LoadCacheFromDict(List<NameValuePair> dea)
        {
            linkCache = dea[0].Value as SerializableDictionary<ItemTypeHashKey, SerializableDictionary<LinkTypeHashKey, ItemLinkDef>>;
            typeCache = dea[1].Value as SerializableDictionary<ItemTypeHashKey, ItemDef>;
            propertyCache = dea[2].Value as SerializableDictionary<ItemTypeHashKey, SerializableDictionary<string, ItemPropertyDef>>;
            refCache = dea[3].Value as SerializableDictionary<ItemTypeHashKey, SerializableDictionary<string, ItemReferenceDef>>;
            transLinkCache = dea[4].Value as SerializableDictionary<ItemTypeHashKey, SerializableDictionary<TransactionLinkTypeHashKey, TransactionLinkDef>>;
            versionCache = dea[5].Value as SerializableDictionary<AppIdCultureKey, string>;
            if (dea.Count > 6)
            {
                typeInUseCache = dea[6].Value as SerializableDictionary<ItemTypeHashKey, ItemDef>;
                propertyInUseCache = dea[7].Value as SerializableDictionary<ItemTypeHashKey, List<string>>;
                LoadInUseVersionCache();
            }
        }

        private static void LoadInUseVersionCache()
        {
            if (versionInUseCache == null)
            {
                versionInUseCache = new SerializableDictionary<string, string>();
            }

            foreach (ItemTypeHashKey itemTypeHashKey in typeInUseCache.Keys)
            {
                versionInUseCache[itemTypeHashKey.AppId] = itemTypeHashKey.AppId;
            }
        }

        private static List<NameValuePair> GetCacheDict()
        {
            List<NameValuePair> dea = CollectionUtils.CreateList<NameValuePair>(8);
            dea[0] = new NameValuePair("linkCache", linkCache);
            dea[1] = new NameValuePair("typeCache", typeCache);
            dea[2] = new NameValuePair("propertyCache", propertyCache);
            dea[3] = new NameValuePair("refCache", refCache);
            dea[4] = new NameValuePair("transLinkCache", transLinkCache);
            dea[5] = new NameValuePair("versionCache", versionCache);
            dea[6] = new NameValuePair("typeInUseCache", typeInUseCache);
            dea[7] = new NameValuePair("propertyInUseCache", propertyInUseCache);
            return dea;
        }
        #endregion " Local Cache Methods "
        #region " XML Serialization of Cache "

        // Create the XML Serializer 
        private static XmlSerializer xmlCacheSer = null;
        public static void LoadCacheFromXmlBytes(byte[] xmlByteArr)
        {
            try
            {
                using (new WriterLock(_lock))
                {
                    if (xmlCacheSer == null)
                    {
                        xmlCacheSer = new XmlSerializer(typeof(ItemTypeDefCacheSerContainer));
                    }

                    // Convert the Byte Data from the Provider into XML, then resitute the Object with the Serializer
                    MemoryStream ms1 = new MemoryStream(xmlByteArr);
                    ItemTypeDefCacheSerContainer result = (ItemTypeDefCacheSerContainer)xmlCacheSer.Deserialize(ms1);
                    ms1.Dispose();

                    result.RestoreByAppId(
                        typeCache,
                        propertyCache,
                        linkCache,
                        refCache,
                        transLinkCache,
                        versionCache,
                        DataConfig.AppId
                        );
                }
            }
            catch (Exception)
            {
            }
        }

        public static byte[] GetCacheXmlBytes(string appId)
        {
            byte[] fullCacheXmlBytes = null;

            // Prefetch all cultures to be cached.  This allows the client to request ANY culture
            // and we can handle it.
            try
            {
                List<KeyValuePair<string, string>> cultList = ConfigCache.GetCultures(DataConfig.AppId);

                CultureInfo originalCul = ThreadUtils.CurrentCulture;
                
                foreach (KeyValuePair<string, string> kvp in cultList)
                {
                        // Force a re-load of the cache (doesn't update version
                        // so that the client will still download this same set)
                    ThreadUtils.CurrentCulture = CultureUtils.GetCorrectedCulture(kvp.Key);
                    EnsureCacheLoaded(DataConfig.AppId);
                }


                ThreadUtils.CurrentCulture = originalCul;


                using (new ReaderLock(_lock))
                {
                    ItemTypeDefCacheSerContainer result
                        = new ItemTypeDefCacheSerContainer();

                    result.AddByAppId(
                        typeCache,
                        propertyCache,
                        linkCache,
                        refCache,
                        transLinkCache,
                        versionCache,
                        appId);

                    if (xmlCacheSer == null)
                    {
                        xmlCacheSer = new XmlSerializer(typeof(ItemTypeDefCacheSerContainer));
                    }
                    // Convert the object to XML through an intermediaey memory stream
                    MemoryStream ms1 = new MemoryStream();
                    xmlCacheSer.Serialize(ms1, result);
                    fullCacheXmlBytes = ms1.ToArray();

                    ms1.Dispose();
                }
            }
            catch (Exception)
            {
                throw;
            }

            return fullCacheXmlBytes;
        }
        #endregion " XML Serialization of Cache "

        #region " Properties "

        public static string ItemCacheVer
        {
            get
            {
                string appId = null;
                if (_TryGetValidAppId("Version", out appId))
                {
                    return _GetVersion(appId);
                }

                return string.Empty;
            }
        }
 
        #region " Private Methods "

        private static string _GetVersion(string appId)
        {
            string retVal = null;

            using (new ReaderLock(_lock))
            {
                // Process only if not null
                if (versionCache != null)
                {
                    AppIdCultureKey culVer = new AppIdCultureKey(appId);

                    // Try to retrieve from map
                    if (!versionCache.TryGetValue(culVer, out retVal))
                    {
                        // Not found, check for file
                        try
                        {
                            // Try getting from file
                            retVal = StorageUtils.LoadString(Constants.ItemTypeDefCacheVersionFile);
                        }
                        catch (KeyNotFoundException)
                        {
                            //Do nothing since retVal will already be empty string and will be downloaded
                        }
                    }
                }
            }
            return retVal ?? string.Empty;
        }

        private static bool _TryGetValidAppId(string methodName, out string appId)
        {
            appId = DataConfig.AppId;

            // Return empty string if we don't have an app id
            if ((string.IsNullOrEmpty(appId)))
            {
                return false;
            }

            return true;
        }
        #endregion " Private Methods "
        #endregion " Properties "

        #region " Public Methods "
        #region " Timer Methods "
        static void CheckItemDefCacheVer(object obj)
        {
            // If running on Client bail
            if (FactoryContext.Tier != TierEnum.Server)
            {
                versionTimer.Dispose();
                return;
            }

            // Build ArrayList of appIds with new versions
            List<string> arr = new List<string>();
            try
            {
                using (new ReaderLock(_lock))
                {
                    foreach (KeyValuePair<AppIdCultureKey, string> kvp in versionCache)
                    {
                        if (!foundAppIdInArrayList(arr, kvp.Key.AppId))
                        {
                            if (cacheFactory.GetTypeVersion() != kvp.Value)
                            {
                                arr.Add(kvp.Key.AppId);
                            }
                        }
                    }
                }

                // Refresh cache
                if (arr.Count > 0)
                {
                    using (new WriterLock(_lock))
                    {
                        foreach (string appId in arr)
                        {
                            DumpCacheContext(appId);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Log and Ignore for now as we don't want to hurt Server Tier
            }
        }

        private static bool foundAppIdInArrayList(List<string> arr, object appId)
        {
            return arr.Contains(appId.ToString());
        }
        #endregion " Timer Methods "

        #region " Utility Methods "
        /// <summary>
        /// Reverse-engineers an <see cref="ItemPropertyDef"/> from a table column name.
        /// </summary>
        /// <param name="columnName">Name of column belonging to a dynamic type or property table.</param>
        /// <returns><see cref="ItemPropertyDef"/> of property if found, <code>null</code> otherwise.</returns>
        public static ItemPropertyDef InferPropertyDef(string columnName)
        {
            ItemPropertyDef retval = null;

            // ignore aliased column name qualifier like COLL.PROP_PROP_NAME
            string tablePrefix = "__";
            int tablePrefixIndex = columnName.LastIndexOf(tablePrefix);
            if (tablePrefixIndex != -1)
            {
                columnName = columnName.Substring(tablePrefixIndex + tablePrefix.Length);
            }

            // find where to split column name
            char splitChar = '_';
            int splitIndex = columnName.IndexOf(splitChar, 0);
            while (splitIndex != -1)
            {
                int nextIndex = splitIndex + 1;
                if (nextIndex >= columnName.Length)
                {
                    break;
                }

                // get type and property names
                string typeName = columnName.Substring(0, splitIndex);
                string propName = columnName.Substring(splitIndex + 1);

                // search for property
                try
                {
                    retval = GetPropertyDef(typeName, propName);
                }
                catch (ItemDefMissingException)
                {
                    retval = null;
                }
                catch (ItemPropertyDefMissingException)
                {
                    retval = null;
                }

                // found property
                if (retval != null)
                {
                    break;
                }

                // move to next split position
                splitIndex = columnName.IndexOf(splitChar, nextIndex);
            }

            return retval;
        }
        #endregion " Utility Methods "
        #region " Dynamic Cache support "
        
        private void _AddItemDefToResponse(ItemDef itemDef, TypeDefinitions response)
        {
            if (response == null)
                throw new Exception("Dynamic Cache Response shouldn't be null!");
            if (itemDef == null)
                throw new Exception("ItemDef for Dynamic Cache Response shouldn't be null!");

            if (response.ItemDefs == null)
                response.ItemDefs = new List<ItemDef>();

            response.ItemDefs.Add(itemDef);

            ResourceDef typeResDef = ResourceCache.GetResourceDef(
                DataConfig.AppId,
                "TYPE." + itemDef.Type);

            if (typeResDef != null)
            {
                if (response.ResourceDefs == null)
                    response.ResourceDefs = new List<ResourceDef>();

                response.ResourceDefs.Add(typeResDef);
            }
        }

        private void _AddLinkDefToResponse(ItemLinkDef linkDef, TypeDefinitions response)
        {
            if (response == null)
                throw new Exception("Dynamic Cache Response shouldn't be null!");
            if (linkDef == null)
                throw new Exception("ItemLinkDef for Dynamic Cache Response shouldn't be null!");

            if (response.ItemLinkDefs == null)
                response.ItemLinkDefs = new List<ItemLinkDef>();

            response.ItemLinkDefs.Add(linkDef);
        }

        private void _AddPropDefToResponse(ItemPropertyDef propDef, TypeDefinitions response)
        {
            if (response == null)
                throw new Exception("Dynamic Cache Response shouldn't be null!");
            if (propDef == null)
                throw new Exception("ItemPropertyDef for Dynamic Cache Response shouldn't be null!");

            if (response.ItemPropertyDefs == null)
                response.ItemPropertyDefs = new List<ItemPropertyDef>();

            response.ItemPropertyDefs.Add(propDef);

            string propLabel = propDef.Label;
            ResourceDef typeResDef = new ResourceDef(
                    ThreadUtils.CurrentCulture.Name,
                    "TYPE." + propDef.Datatype + "." + propDef.Name,
                    propLabel);

            if (response.ResourceDefs == null)
                response.ResourceDefs = new List<ResourceDef>();

            response.ResourceDefs.Add(typeResDef);
        }

        private void _AddTransDefToResponse(TransactionLinkDef transDef, TypeDefinitions response)
        {
            if (response == null)
                throw new Exception("Dynamic Cache Response shouldn't be null!");
            if (transDef == null)
                throw new Exception("TransactionLinkDef for Dynamic Cache Response shouldn't be null!");

            if (response.TransactionLinkDefs == null)
                response.TransactionLinkDefs = new List<TransactionLinkDef>();

            response.TransactionLinkDefs.Add(transDef);
        }

        private void _AddRefDefToResponse(ItemReferenceDef refDef, TypeDefinitions response)
        {
            if (response == null)
                throw new Exception("Dynamic Cache Response shouldn't be null!");
            if (refDef == null)
                throw new Exception("ItemReferenceDef for Dynamic Cache Response shouldn't be null!");

            if (response.ItemReferenceDefs == null)
                response.ItemReferenceDefs = new List<ItemReferenceDef>();

            response.ItemReferenceDefs.Add(refDef);
        }

        #region " Partial for Web Service Support "

        public TypeDefinitions GetFullTypes(List<string> types)
        {
            return _GetFullTypesInternal(types, true);
        }

        public TypeDefinitions GetFullTypesWithoutSubtypes(List<string> types)
        {
            return _GetFullTypesInternal(types, false);
        }

        private TypeDefinitions _GetFullTypesInternal(List<string> types, bool includeSubtypes = true)
        {
            // Ensures InUse Types are loaded (and possibly all types for non-client tiers)
            EnsureCacheLoaded(DataConfig.AppId);

            TypeDefinitions retval = new TypeDefinitions();
            
            if (types != null)
            {
                // Types are looked up in upper case...
                Stack<string> pendingTypes = new Stack<string>(types);
                
                while (pendingTypes.Count > 0)
                {
                    string type = pendingTypes.Pop();

                    if (!String.IsNullOrEmpty(type))
                    {
                        string qryTypeValue = type.ToUpper();
                        ItemTypeHashKey itemTypeHashKey = new ItemTypeHashKey(
                                    DataConfig.AppId,
                                    ThreadUtils.CurrentCulture.Name,
                                    qryTypeValue);
                        ItemDef itemDef = null;

                        if (typeCache.TryGetValue(itemTypeHashKey, out itemDef))
                        {
                            // Add the item def
                            _AddItemDefToResponse(itemDef, retval);

                            // Add the properties
                            foreach (ItemPropertyDef propDef in
                                GetPropertyDefs(qryTypeValue).Values)
                            {
                                _AddPropDefToResponse(propDef, retval);
                            }

                            SerializableDictionary<string, ItemReferenceDef> itemRefDefs = null;

                            // Add references
                            if (refCache.TryGetValue(itemTypeHashKey, out itemRefDefs))
                            {
                                foreach (ItemReferenceDef itemRefDef in itemRefDefs.Values)
                                {
                                    _AddRefDefToResponse(itemRefDef, retval);
                                }
                            }

                            if (includeSubtypes)
                            {
                                try
                                {
                                    var subTypeDefs = ItemSubTypeDefCache.GetSubTypeDefs(qryTypeValue);

                                    if (subTypeDefs != null)
                                    {
                                        if (retval.SubTypeDefinitions == null)
                                            retval.SubTypeDefinitions = new List<SubTypeDefinition>();

                                        retval.SubTypeDefinitions.AddRange(subTypeDefs);
                                    }
                                }
                                catch
                                {
                                }
                            }

                            switch (itemDef.TypeClass)
                            {
                                case "LINK":
                                    SerializableDictionary<LinkTypeHashKey, ItemLinkDef> linkDefs = null;

                                    // If link, send that too
                                    if (linkCache.TryGetValue(itemTypeHashKey, out linkDefs))
                                    {
                                        foreach (ItemLinkDef linkDef in linkDefs.Values)
                                        {
                                            _AddLinkDefToResponse(linkDef, retval);
                                        }
                                    }
                                    break;
                                case "TRANSACTION":
                                    SerializableDictionary<string, ItemPropertyDef> transPropDefs = null;

                                    // If trans, send those too
                                    if (propertyCache.TryGetValue(itemTypeHashKey, out transPropDefs))
                                    {
                                        foreach (ItemPropertyDef transPropDef in transPropDefs.Values)
                                        {
                                            _AddPropDefToResponse(transPropDef, retval);
                                        }
                                    }
                                    break;
                                case "TRANS_LINK":
                                    SerializableDictionary<TransactionLinkTypeHashKey, TransactionLinkDef> transLinkDefs = null;
                                    // If trans-link, then send those too
                                    if (transLinkCache.TryGetValue(itemTypeHashKey, out transLinkDefs))
                                    {
                                        foreach (TransactionLinkDef transLinkDef in transLinkDefs.Values)
                                        {
                                            _AddTransDefToResponse(transLinkDef, retval);
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
            return retval;
        }

        #endregion " Partial for Web Service Support "

        #endregion " Dynamic Cache support "
        #endregion " Public Methods "
    }


    #endregion " Class ItemTypeDefCache "
}
