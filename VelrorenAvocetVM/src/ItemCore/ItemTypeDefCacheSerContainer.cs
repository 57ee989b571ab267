/*
 * Copies selected entries of six item type definition caches into this container and later writes
 * them back into live caches. AddByAppIdAndCulture and AddByAppId first create empty dictionaries
 * through EnsureNew, then copy every entry whose key passes the filter. The container can then be
 * serialized, and once it is read back, RestoreByAppId replaces all of one app's entries in the
 * caller's dictionaries with the container's entries. All three methods work on the same six
 * public fields, which stay null until EnsureNew runs or the serializer fills them. Key objects
 * are not duplicated: the same key instances sit both here and in the caller's dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.ItemCore
{
    /// <summary>
    /// Serializable container class holds all static caches in 
    /// the implementation of ItemTypeDefCacheFactoryDefault in a way that the can be saved to a file and deserialized to restore.
    /// </summary>
    [Serializable ()]
    public class ItemTypeDefCacheSerContainer
    {
        /// <summary>
        /// Fields are public so they are part of the serialized form. This one holds, per item type
        /// key, that type's link definitions keyed by LinkTypeHashKey.
        /// </summary>
        public SerializableDictionary<ItemTypeHashKey, SerializableDictionary<LinkTypeHashKey, ItemLinkDef>> linkCache;
        /// <summary>
        /// One ItemDef per item type key.
        /// </summary>
        public SerializableDictionary<ItemTypeHashKey, ItemDef> typeCache;
        /// <summary>
        /// Per item type key, its property definitions keyed by a string.
        /// </summary>
        public SerializableDictionary<ItemTypeHashKey, SerializableDictionary<string, ItemPropertyDef>> propertyCache;
        /// <summary>
        /// Per item type key, its reference definitions keyed by a string.
        /// </summary>
        public SerializableDictionary<ItemTypeHashKey, SerializableDictionary<string, ItemReferenceDef>> refCache;
        /// <summary>
        /// Per item type key, its transaction link definitions keyed by TransactionLinkTypeHashKey.
        /// </summary>
        public SerializableDictionary<ItemTypeHashKey, SerializableDictionary<TransactionLinkTypeHashKey, TransactionLinkDef>> transLinkCache;
        /// <summary>
        /// Version text per app and culture. It is keyed by AppIdCultureKey rather than
        /// ItemTypeHashKey, so it gets its own comparer here and its own key list in
        /// RestoreByAppId.
        /// </summary>
        public SerializableDictionary<AppIdCultureKey, string> versionCache;

        /// <summary>
        /// Leaves every field null; deserialization or the first add call fills them. A public
        /// parameterless constructor is what XmlSerializer needs to create the object.
        /// </summary>
        public ItemTypeDefCacheSerContainer()
        {
            
        }

        /// <summary>
        /// Create new SerializableDictionary objects if necessary.
        /// </summary>
        private void EnsureNew()
        {
            // Only typeCache is tested, so the six dictionaries are treated as created together; a
            // container whose typeCache is already set keeps whatever the other fields hold.
            if (typeCache == null)
            {
                // Each dictionary is given the object returned by its key type's GetComparer.
                typeCache = new SerializableDictionary<ItemTypeHashKey, ItemDef>(ItemTypeHashKey.GetComparer());
                propertyCache = new SerializableDictionary<ItemTypeHashKey, SerializableDictionary<string, ItemPropertyDef>>(ItemTypeHashKey.GetComparer());
                linkCache = new SerializableDictionary<ItemTypeHashKey, SerializableDictionary<LinkTypeHashKey, ItemLinkDef>>(ItemTypeHashKey.GetComparer());
                refCache = new SerializableDictionary<ItemTypeHashKey, SerializableDictionary<string, ItemReferenceDef>>(ItemTypeHashKey.GetComparer());
                transLinkCache = new SerializableDictionary<ItemTypeHashKey, SerializableDictionary<TransactionLinkTypeHashKey, TransactionLinkDef>>(ItemTypeHashKey.GetComparer());
                versionCache = new SerializableDictionary<AppIdCultureKey, string>(AppIdCultureKey.GetComparer());
            }
        }

        /// <summary>
        /// Add item type definition cache data to the container by AppId and Culture filter.
        /// </summary>
        /// <param name="typeCache"></param>
        /// <param name="propertyCache"></param>
        /// <param name="linkCache"></param>
        /// <param name="refCache"></param>
        /// <param name="transLinkCache"></param>
        /// <param name="versionCache"></param>
        /// <param name="appId"></param>
        /// <param name="culture"></param>
        internal void AddByAppIdAndCulture(SerializableDictionary<ItemTypeHashKey, ItemDef> typeCache, SerializableDictionary<ItemTypeHashKey, SerializableDictionary<string, ItemPropertyDef>> propertyCache,
            SerializableDictionary<ItemTypeHashKey, SerializableDictionary<LinkTypeHashKey, ItemLinkDef>> linkCache, SerializableDictionary<ItemTypeHashKey, SerializableDictionary<string, ItemReferenceDef>> refCache,
            SerializableDictionary<ItemTypeHashKey, SerializableDictionary<TransactionLinkTypeHashKey, TransactionLinkDef>> transLinkCache,
            SerializableDictionary<AppIdCultureKey, string> versionCache, string appId, string culture)
        {
            // Has to run before the loops, because a freshly constructed container still has null
            // fields.
            EnsureNew();
            // In this method the bare names are the parameters and the this-prefixed names are the
            // container's fields; each loop copies matching pairs from a parameter into the field
            // of the same name.
            foreach (KeyValuePair<ItemTypeHashKey, ItemDef> pair in typeCache)
            {
                // Both parts must match with string ==, which compares by value and treats null as
                // equal only to null. Example: with source keys (A,en), (A,fr) and (B,en), appId A
                // and culture en copy only (A,en).
                if (pair.Key.AppId == appId && pair.Key.Culture == culture)
                {
                    // Entries go in with Add rather than the indexer, so the container is expected
                    // not to hold these keys already.
                    this.typeCache.Add(pair.Key, pair.Value);
                }
            }
            foreach (KeyValuePair<ItemTypeHashKey, SerializableDictionary<string, ItemPropertyDef>> pair in propertyCache)
            {
                if (pair.Key.AppId == appId && pair.Key.Culture == culture)
                {
                    this.propertyCache.Add(pair.Key, pair.Value);
                }
            }
            foreach (KeyValuePair<ItemTypeHashKey, SerializableDictionary<LinkTypeHashKey, ItemLinkDef>> pair in linkCache)
            {
                if (pair.Key.AppId == appId && pair.Key.Culture == culture)
                {
                    this.linkCache.Add(pair.Key, pair.Value);
                }
            }
            foreach (KeyValuePair<ItemTypeHashKey, SerializableDictionary<string, ItemReferenceDef>> pair in refCache)
            {
                if (pair.Key.AppId == appId && pair.Key.Culture == culture)
                {
                    this.refCache.Add(pair.Key, pair.Value);
                }
            }
            foreach (KeyValuePair<ItemTypeHashKey, SerializableDictionary<TransactionLinkTypeHashKey, TransactionLinkDef>> pair in transLinkCache)
            {
                if (pair.Key.AppId == appId && pair.Key.Culture == culture)
                {
                    this.transLinkCache.Add(pair.Key, pair.Value);
                }
            }
            // Version entries use the same AppId and Culture filter, applied to AppIdCultureKey.
            foreach (KeyValuePair<AppIdCultureKey, string> pair in versionCache)
            {
                if (pair.Key.AppId == appId && pair.Key.Culture == culture)
                {
                    this.versionCache.Add(pair.Key, pair.Value);
                }
            }
        }

        /// <summary>
        /// Add item type definition cache data to the container by AppId filter.
        /// </summary>
        /// <param name="typeCache"></param>
        /// <param name="propertyCache"></param>
        /// <param name="linkCache"></param>
        /// <param name="refCache"></param>
        /// <param name="transLinkCache"></param>
        /// <param name="versionCache"></param>
        /// <param name="appId"></param>
        internal void AddByAppId(Dictionary<ItemTypeHashKey, ItemDef> typeCache, SerializableDictionary<ItemTypeHashKey, SerializableDictionary<string, ItemPropertyDef>> propertyCache,
            SerializableDictionary<ItemTypeHashKey, SerializableDictionary<LinkTypeHashKey, ItemLinkDef>> linkCache, SerializableDictionary<ItemTypeHashKey, SerializableDictionary<string, ItemReferenceDef>> refCache,
            SerializableDictionary<ItemTypeHashKey, SerializableDictionary<TransactionLinkTypeHashKey, TransactionLinkDef>> transLinkCache,
            SerializableDictionary<AppIdCultureKey, string> versionCache, string appId)
        {
            // Creates the dictionaries if needed, as in AddByAppIdAndCulture.
            EnsureNew();
            // Here typeCache is a plain Dictionary, unlike the other parameters. Only AppId is
            // tested, so every culture of the app is copied. Example: appId A copies (A,en) and
            // (A,fr) but not (B,en).
            foreach (KeyValuePair<ItemTypeHashKey, ItemDef> pair in typeCache)
            {
                if (pair.Key.AppId == appId)
                {
                    this.typeCache.Add(pair.Key, pair.Value);
                }
            }
            foreach (KeyValuePair<ItemTypeHashKey, SerializableDictionary<string, ItemPropertyDef>> pair in propertyCache)
            {
                if (pair.Key.AppId == appId)
                {
                    this.propertyCache.Add(pair.Key, pair.Value);
                }
            }
            foreach (KeyValuePair<ItemTypeHashKey, SerializableDictionary<LinkTypeHashKey, ItemLinkDef>> pair in linkCache)
            {
                if (pair.Key.AppId == appId)
                {
                    this.linkCache.Add(pair.Key, pair.Value);
                }
            }
            foreach (KeyValuePair<ItemTypeHashKey, SerializableDictionary<string, ItemReferenceDef>> pair in refCache)
            {
                if (pair.Key.AppId == appId)
                {
                    this.refCache.Add(pair.Key, pair.Value);
                }
            }
            foreach (KeyValuePair<ItemTypeHashKey, SerializableDictionary<TransactionLinkTypeHashKey, TransactionLinkDef>> pair in transLinkCache)
            {
                if (pair.Key.AppId == appId)
                {
                    this.transLinkCache.Add(pair.Key, pair.Value);
                }
            }
            foreach (KeyValuePair<AppIdCultureKey, string> pair in versionCache)
            {
                if (pair.Key.AppId == appId)
                {
                    this.versionCache.Add(pair.Key, pair.Value);
                }
            }
        }

        /// <summary>
        /// Restore/override item type definition cached data from this container by AppId filter.
        /// </summary>
        /// <param name="typeCache"></param>
        /// <param name="propertyCache"></param>
        /// <param name="linkCache"></param>
        /// <param name="refCache"></param>
        /// <param name="transLinkCache"></param>
        /// <param name="versionCache"></param>
        /// <param name="appId"></param>
        internal void RestoreByAppId(SerializableDictionary<ItemTypeHashKey, ItemDef> typeCache, SerializableDictionary<ItemTypeHashKey, SerializableDictionary<string, ItemPropertyDef>> propertyCache,
            SerializableDictionary<ItemTypeHashKey, SerializableDictionary<LinkTypeHashKey, ItemLinkDef>> linkCache, SerializableDictionary<ItemTypeHashKey, SerializableDictionary<string, ItemReferenceDef>> refCache,
            SerializableDictionary<ItemTypeHashKey, SerializableDictionary<TransactionLinkTypeHashKey, TransactionLinkDef>> transLinkCache,
            SerializableDictionary<AppIdCultureKey, string> versionCache, string appId)
        {
            // Restore does not call EnsureNew, so the container's fields must already be filled by
            // an add call or by deserialization; a null field makes its foreach throw. This list
            // is reused for each ItemTypeHashKey dictionary.
            List<ItemTypeHashKey> cachedTypeHashKeys = new List<ItemTypeHashKey>();
            // Matching keys are gathered first and removed in a second loop, so the target
            // dictionary is not changed while its Keys are being enumerated.
            foreach (ItemTypeHashKey key in typeCache.Keys)
            {
                // Culture is ignored here: every culture of appId is removed from the target, even
                // when the container was filled by AddByAppIdAndCulture with a single culture.
                if (key.AppId == appId)
                {
                    cachedTypeHashKeys.Add(key);
                }
            }
            foreach (ItemTypeHashKey key in cachedTypeHashKeys)
            {
                typeCache.Remove(key);
            }
            // Each stored key has its AppId overwritten with appId before it becomes the target's
            // key, so data saved under one app id is restored under another, and the indexer
            // replaces any equal key still in the target. Example: the target holds (A,en), (A,fr)
            // and (B,en), and the container holds (X,en); restoring for A removes both A keys,
            // relabels the key to (A,en) and stores it, leaving (A,en) and (B,en).
            foreach (KeyValuePair<ItemTypeHashKey, ItemDef> pair in this.typeCache)
            {
                // The key object changed here is the same instance this container's own dictionary
                // holds, so the container's keys show the new AppId afterwards as well.
                pair.Key.AppId = appId;                
                typeCache[pair.Key] = pair.Value;
            }

            // The same remove-then-relabel steps now run on the property cache, then on the link,
            // reference and transaction link caches.
            cachedTypeHashKeys.Clear();
            foreach (ItemTypeHashKey key in propertyCache.Keys)
            {
                if (key.AppId == appId)
                {
                    cachedTypeHashKeys.Add(key);
                }
            }
            foreach (ItemTypeHashKey key in cachedTypeHashKeys)
            {
                propertyCache.Remove(key);
            }
            foreach (KeyValuePair<ItemTypeHashKey, SerializableDictionary<string, ItemPropertyDef>> pair in this.propertyCache)
            {
                pair.Key.AppId = appId;                
                propertyCache[pair.Key] = pair.Value;
            }

            cachedTypeHashKeys.Clear();
            foreach (ItemTypeHashKey key in linkCache.Keys)
            {
                if (key.AppId == appId)
                {
                    cachedTypeHashKeys.Add(key);
                }
            }
            foreach (ItemTypeHashKey key in cachedTypeHashKeys)
            {
                linkCache.Remove(key);
            }
            foreach (KeyValuePair<ItemTypeHashKey, SerializableDictionary<LinkTypeHashKey, ItemLinkDef>> pair in this.linkCache)
            {
                pair.Key.AppId = appId;
                linkCache[pair.Key] = pair.Value;
            }

            cachedTypeHashKeys.Clear();
            foreach (ItemTypeHashKey key in refCache.Keys)
            {
                if (key.AppId == appId)
                {
                    cachedTypeHashKeys.Add(key);
                }
            }
            foreach (ItemTypeHashKey key in cachedTypeHashKeys)
            {
                refCache.Remove(key);
            }
            foreach (KeyValuePair<ItemTypeHashKey, SerializableDictionary<string, ItemReferenceDef>> pair in this.refCache)
            {
                pair.Key.AppId = appId;                
                refCache[pair.Key] = pair.Value;
            }

            cachedTypeHashKeys.Clear();
            foreach (ItemTypeHashKey key in transLinkCache.Keys)
            {
                if (key.AppId == appId)
                {
                    cachedTypeHashKeys.Add(key);
                }
            }
            foreach (ItemTypeHashKey key in cachedTypeHashKeys)
            {
                transLinkCache.Remove(key);
            }
            foreach (KeyValuePair<ItemTypeHashKey, SerializableDictionary<TransactionLinkTypeHashKey, TransactionLinkDef>> pair in this.transLinkCache)
            {
                pair.Key.AppId = appId;
                transLinkCache[pair.Key] = pair.Value;
            }

            // Version keys are AppIdCultureKey, so they need a separate list; otherwise the steps
            // are the same.
            List<AppIdCultureKey> cachedAppIdCultureHashKeys = new List<AppIdCultureKey>();
            foreach (AppIdCultureKey key in versionCache.Keys)
            {
                if (key.AppId == appId)
                {
                    cachedAppIdCultureHashKeys.Add(key);
                }
            }
            foreach (AppIdCultureKey key in cachedAppIdCultureHashKeys)
            {
                versionCache.Remove(key);
            }
            foreach (KeyValuePair<AppIdCultureKey, string> pair in this.versionCache)
            {
                // Version text is relabeled to appId in the same way as the other caches.
                pair.Key.AppId = appId;
                versionCache[pair.Key] = pair.Value;
            }

        }
    }
}
