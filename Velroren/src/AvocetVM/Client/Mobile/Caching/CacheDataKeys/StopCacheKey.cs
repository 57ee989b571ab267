/*
 * Identifies cached data for a single stop by its StopId alone. Keys are derived from
 * RawStopItemDataCacheKey instances, so every raw item key at a stop maps to the same
 * StopCacheKey. StopCacheKeyComparer applies the same StopId rule as a standalone comparer.
 */
using System.Collections.Generic;
using Velroren.AvocetVM.Utilities.Cache;

namespace Velroren.AvocetVM.Client.Mobile.Caching.CacheDataKeys
{
    public class StopCacheKey : SqliteCacheStorageKeyBase, IEqualityComparer<StopCacheKey>,
        ICacheDataKeyGenerator<StopCacheKey, List<RawStopItemDataCacheKey>>
    {
        public StopCacheKey()
        {
        }

        public StopCacheKey(string stopId)
        {
            StopId = stopId;
        }

        public string StopId { get; set; }

        public static bool operator ==(StopCacheKey key1, StopCacheKey key2)
        {
            if (ReferenceEquals(key1, null) && ReferenceEquals(key2, null))
                return true;
            if (ReferenceEquals(key1, null) || ReferenceEquals(key2, null))
                return false;

            // Only StopId decides equality, and two null StopIds compare equal.
            return key1.StopId == key2.StopId;
        }

        public static bool operator !=(StopCacheKey key1, StopCacheKey key2)
        {
            return !(key1 == key2);
        }

        public bool Equals(StopCacheKey key1, StopCacheKey key2)
        {
            return key1 == key2;
        }

        public int GetHashCode(StopCacheKey key)
        {
            // StopId must be non-null here, unlike in the equality operator.
            return key.StopId.GetHashCode();
        }

        /// <summary>
        /// Drops the screen and item, so raw keys for different items at stop "S1" all give the
        /// same key "S1". The value must be non-null.
        /// </summary>
        public StopCacheKey CreateKey(RawStopItemDataCacheKey value)
        {
            return new StopCacheKey(value.StopId);
        }

        public override bool Equals(object other)
        {
            return (other as StopCacheKey) == this;
        }

        public override int GetHashCode()
        {
            return GetHashCode(this);
        }

        /// <summary>
        /// Meets the generator interface for a list of raw keys by returning this instance
        /// unchanged. The list is not read.
        /// </summary>
        public StopCacheKey CreateKey(List<RawStopItemDataCacheKey> value)
        {
            return this;
        }

        public override string ToString()
        {
            // A null StopId prints as an empty string.
            return StopId ?? "";
        }
    }

    public class StopCacheKeyComparer : IEqualityComparer<StopCacheKey>
    {
        public bool Equals(StopCacheKey x, StopCacheKey y)
        {
            return x.StopId == y.StopId;
        }

        public int GetHashCode(StopCacheKey obj)
        {
            // StopId must be non-null on the key being hashed.
            return obj.StopId.GetHashCode();
        }
    }

}
