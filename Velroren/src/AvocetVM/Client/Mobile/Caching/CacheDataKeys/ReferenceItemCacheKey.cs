/*
 * Identifies a cached reference item by item id, route id and version, and builds such keys from
 * reference items. CreateKey asks the IVersionManager registered in TinyIoC whether the
 * NAV_ITEMREF feature is compatible. That answer picks either the item's FromItemId or the
 * generator's own RouteId as the route part. The CreateCacheKey extension then fills in the item
 * id and the version. Three extra comparers each match keys on one field, for lookups that ignore
 * the rest.
 */
using System.Collections.Generic;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.Utilities.Cache;
using TinyIoC;
using MobileClientObjectsShared.Versioning;

namespace Velroren.AvocetVM.Client.Mobile.Caching.CacheDataKeys
{
    /// <summary>
    /// Equality and the hash both use ItemId, RouteId and Version.
    /// </summary>
    public class ReferenceItemCacheKey : SqliteCacheStorageKeyBase, IEqualityComparer<ReferenceItemCacheKey>,
        ICacheDataKeyGenerator<ReferenceItemCacheKey, ReferenceItem>
    {
        public string ItemId { get; set; }
        /// <summary>
        /// Not used by equality, hashing or ToString. CreateKey overwrites it on each call with the
        /// id it used as the route.
        /// </summary>
        public string FromItemId { get; set; }

        public string RouteId { get; set; }
        public string Version { get; set; }

        public ReferenceItemCacheKey()
        {
        }

        public ReferenceItemCacheKey(string itemId, string routeId, string version)
        {
            ItemId = itemId;
            RouteId = routeId;
            Version = version;
        }

        public static bool operator ==(ReferenceItemCacheKey key1, ReferenceItemCacheKey key2)
        {
            if (ReferenceEquals(key1, null) && ReferenceEquals(key2, null))
                return true;
            if (ReferenceEquals(key1, null) || ReferenceEquals(key2, null))
                return false;

            return key1.ItemId == key2.ItemId && key1.RouteId == key2.RouteId && key1.Version == key2.Version;
        }

        public static bool operator !=(ReferenceItemCacheKey key1, ReferenceItemCacheKey key2)
        {
            return !(key1 == key2);
        }

        /// <summary>
        /// Sets this generator's FromItemId as a side effect. When the feature is off, RouteId must
        /// already be set on the generator. For example, RouteId "R9" with item id "I1" and version
        /// "3" yields the key (I1, R9, 3). IVersionManager must be registered in the current
        /// TinyIoC container.
        /// </summary>
        public ReferenceItemCacheKey CreateKey(ReferenceItem referenceItem)
        {
            var clientVersion = TinyIoCContainer.Current.Resolve<IVersionManager>();
            var isItemRefEnabled = clientVersion.IsFeatureCompatible("NAV_ITEMREF");

            FromItemId = isItemRefEnabled ? referenceItem.FromItemId : RouteId;
            return referenceItem.CreateCacheKey(FromItemId);
        }

        public bool Equals(ReferenceItemCacheKey key1, ReferenceItemCacheKey key2)
        {
            return key1 == key2;
        }

        public int GetHashCode(ReferenceItemCacheKey key)
        {
            // Uses the same three fields as equality, so equal keys hash alike. Null parts
            // concatenate as empty strings.
            return (key.ItemId + key.RouteId + key.Version).GetHashCode();
        }

        public override bool Equals(object other)
        {
            // A null or non-key argument becomes null through the cast and compares unequal to
            // this.
            return (other as ReferenceItemCacheKey) == this;
        }

        public override int GetHashCode()
        {
            return GetHashCode(this);
        }

        public override string ToString()
        {
            // Each part that is present adds a leading space. RouteId "R1" with ItemId "I2" and no
            // version gives " RouteId=R1 ItemId=I2".
            string result = string.Empty;
            if (!string.IsNullOrEmpty(RouteId))
                result += " RouteId=" + RouteId;
            if (!string.IsNullOrEmpty(ItemId))
                result += " ItemId=" + ItemId;
            if (!string.IsNullOrEmpty(Version))
                result += " Version=" + Version;
            return result;
        }
    }

    /// <summary>
    /// Groups keys on the same route regardless of item or version. RouteId must be non-null on any
    /// key passed in.
    /// </summary>
    public class ReferenceItemRouteKeyComparer : IEqualityComparer<ReferenceItemCacheKey>
    {
        public bool Equals(ReferenceItemCacheKey x, ReferenceItemCacheKey y)
        {
            return x.RouteId == y.RouteId;
        }

        public int GetHashCode(ReferenceItemCacheKey key)
        {
            return key.RouteId.GetHashCode();
        }
    }

    /// <summary>
    /// Matches on ItemId only, ignoring route and version. ItemId must be non-null on any key
    /// passed in.
    /// </summary>
    public class ReferenceItemTypeKeyComparer : IEqualityComparer<ReferenceItemCacheKey>
    {
        public bool Equals(ReferenceItemCacheKey x, ReferenceItemCacheKey y)
        {
            return x.ItemId == y.ItemId;
        }

        public int GetHashCode(ReferenceItemCacheKey key)
        {
            return key.ItemId.GetHashCode();
        }
    }

    /// <summary>
    /// Applies the same ItemId-only rule as ReferenceItemTypeKeyComparer, so keys for one item
    /// match across routes and versions.
    /// </summary>
    public class ReferenceItemIdKeyComparer : IEqualityComparer<ReferenceItemCacheKey>
    {
        public bool Equals(ReferenceItemCacheKey x, ReferenceItemCacheKey y)
        {
            return x.ItemId == y.ItemId;
        }

        public int GetHashCode(ReferenceItemCacheKey key)
        {
            return key.ItemId.GetHashCode();
        }
    }
}

namespace Velroren.AvocetVM.Client.Mobile.Caching.CacheDataKeys
{
    public static class ReferenceItemExtensions
    {
        /// <summary>
        /// The routeId argument, not any route on the item, becomes the key's RouteId. The item id
        /// is read through ItemSelection, which must be non-null.
        /// </summary>
        public static ReferenceItemCacheKey CreateCacheKey(this ReferenceItem refItem, string routeId)
        {
            return new ReferenceItemCacheKey(refItem.ItemSelection.ItemId, routeId, refItem.Version);
        }
    }
}
