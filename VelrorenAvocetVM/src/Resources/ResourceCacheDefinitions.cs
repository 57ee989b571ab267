/*
 * Holds localized resource entries and per-app, per-culture version strings so they can be copied
 * into and out of a serializable container. ResourceDef is one entry, keyed by culture and ID and
 * carrying a short label. ResourceCacheSerContainer copies the entries and versions matching an
 * app ID (and optionally a culture) from live dictionaries into its own. RestoreByAppId later
 * writes them back under a chosen app ID, and must follow an Add call or deserialization that
 * filled the container.
 */
using Velroren.AvocetVM.Utilities;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;



namespace Velroren.AvocetVM.Resources
{
    [Serializable]
    [DataContract]
    public class ResourceDef
    {
        private string culture = "";
        [XmlAttribute]
        [DataMember]
        public string Culture
        {
            get { return culture; }
            set { culture = value; }
        }        

        private string id = "";
        [XmlAttribute]
        [DataMember]
        public string ID
        {
            get { return id; }
            set { id = value; }
        }
        

        private string shortLabel = "";
        [XmlAttribute]
        [DataMember]
        public string ShortLabel
        {
            get { return shortLabel; }
            // A null label is stored as an empty string, so ShortLabel never returns null once set
            // here.
            set { shortLabel = value ?? string.Empty; }
        }


        /// <summary>
        /// Only shortLabel is null-coerced; culture and id are stored as passed, null included.
        /// </summary>
        public ResourceDef(string culture, string id, string shortLabel)
        {
            this.culture = culture;
            this.id = id;
            this.shortLabel = shortLabel ?? string.Empty;
        }

        ///<summary>
        ///Checks for the the property name consatnts. 
        ///</summary>
        ///<param name="propertyName">Property to be checked.</param>
        public static bool ResourceListPropertyExists(string propertyName)
        {
            // Matching ignores case, so "short_label" or "Hidden" return true. A null propertyName
            // throws NullReferenceException, because Equals is called on it.
            return
                propertyName.Equals("ID", StringComparison.OrdinalIgnoreCase)
                || propertyName.Equals("CULTURE", StringComparison.OrdinalIgnoreCase)
                || propertyName.Equals("SHORT_LABEL", StringComparison.OrdinalIgnoreCase)
                || propertyName.Equals("MOBILE_LABEL", StringComparison.OrdinalIgnoreCase)
                || propertyName.Equals("HIDDEN", StringComparison.OrdinalIgnoreCase);
        }

    }

    /// <summary>
    /// Each of the three methods throws a plain Exception, so a subclass must override every one
    /// that gets called.
    /// </summary>
    public class ResourceCacheFactoryBase : IVmCacheFactory
    {
        public virtual List<Velroren.AvocetVM.Utilities.NameValuePair> GetMobileData()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual List<Velroren.AvocetVM.Utilities.NameValuePair> GetData()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual string GetVersion()
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }

    [Serializable]
    public class ResourceCacheSerContainer
    {
        private SerializableDictionary<ResourceHashKey, ResourceDef> resCache;
        private SerializableDictionary<AppIdCultureKey, string> versionCache;

        /// <summary>
        /// Both dictionaries are created together when resCache is null. They take their comparers
        /// from the key types, so lookups follow those comparers' equality rules.
        /// </summary>
        private void EnsureNew()
        {
            if (resCache == null)
            {
                resCache = new SerializableDictionary<ResourceHashKey, ResourceDef>(ResourceHashKey.GetComparer());
                versionCache = new SerializableDictionary<AppIdCultureKey, string>(AppIdCultureKey.GetComparer());
            }
        }

        /// <summary>
        /// A key is copied only when both AppId and Culture match by ordinal string equality.
        /// Calling this twice with the same filter adds the same keys again.
        /// </summary>
        internal void AddByAppIdAndCulture(SerializableDictionary<ResourceHashKey, ResourceDef> resCache, SerializableDictionary<AppIdCultureKey, string> versionCache, string appId, string culture)
        {
            EnsureNew();
            foreach (var kv in resCache)
            {
                if (kv.Key.AppId == appId && kv.Key.Culture == culture)
                {
                    this.resCache.Add(kv.Key, kv.Value);
                }
            }
            foreach (var kv in versionCache)
            {
                if (kv.Key.AppId == appId && kv.Key.Culture == culture)
                {
                    this.versionCache.Add(kv.Key, kv.Value);
                }
            }
        }

        /// <summary>
        /// Copies every culture's entries and versions for the app, because only AppId is compared.
        /// </summary>
        internal void AddByAppId(SerializableDictionary<ResourceHashKey, ResourceDef> resCache, SerializableDictionary<AppIdCultureKey, string> versionCache, string appId)
        {
            EnsureNew();
            foreach (var kv in resCache)
            {
                if (kv.Key.AppId == appId)
                {
                    this.resCache.Add(kv.Key, kv.Value);
                }
            }
            foreach (var kv in versionCache)
            {
                if (kv.Key.AppId == appId)
                {
                    this.versionCache.Add(kv.Key, kv.Value);
                }
            }
        }

        /// <summary>
        /// This relies on an earlier Add call or deserialization having filled both fields. This
        /// method does not call EnsureNew, so null fields throw on enumeration. The target resCache
        /// is a plain Dictionary, whose Add throws ArgumentException if the key is already present.
        /// </summary>
        internal void RestoreByAppId(Dictionary<ResourceHashKey, ResourceDef> resCache, SerializableDictionary<AppIdCultureKey, string> versionCache, string appId)
        {
            foreach (var kv in this.resCache)
            {
                // Each stored key object has its AppId overwritten in place. The same instance
                // then goes into the target, so the container's own keys change too.
                kv.Key.AppId = appId;
                resCache.Add(kv.Key, kv.Value);
            }
            foreach (var kv in this.versionCache)
            {
                kv.Key.AppId = appId;
                versionCache.Add(kv.Key, kv.Value);
            }
        }
    }
}
