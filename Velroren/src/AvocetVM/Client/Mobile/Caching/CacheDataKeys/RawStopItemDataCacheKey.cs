/*
 * Identifies cached raw data for one item on one screen at one stop, and builds such keys from
 * submitted name/value pairs. A generator instance carries the StopId, and CreateKey reads the
 * screen definition id and the item selection out of the values and pairs them with that StopId.
 * Equality and hashing both use ScreenId, ItemId and StopId. RawStopDataCacheKeyComparer instead
 * groups keys by StopId alone.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;
using Velroren.AvocetVM.Screens.ReturnInterpreter;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Utilities.Cache;

namespace Velroren.AvocetVM.Client.Mobile.Caching.CacheDataKeys
{
    public class RawStopItemDataCacheKey : SqliteCacheStorageKeyBase, 
        IEqualityComparer<RawStopItemDataCacheKey>, 
        ICacheDataKeyGenerator<RawStopItemDataCacheKey, List<NameValuePair>>
    {
        public RawStopItemDataCacheKey()
        {
        }

        public RawStopItemDataCacheKey(string screenId, string itemId, string stopId)
        {
            ScreenId = screenId;
            ItemId = itemId;
            StopId = stopId;
        }

        public string ScreenId { get; set; }

        public string ItemId { get; set; }

        /// <summary>
        /// SQLite indexes this column, so stored keys can be looked up by stop.
        /// </summary>
        [Indexed]
        public string StopId { get; set; }

        /// <summary>
        /// Two nulls are equal and one null is unequal, so the field comparison below never
        /// dereferences null. Strings compare by value, and a null field matches only null.
        /// </summary>
        public static bool operator ==(RawStopItemDataCacheKey key1, RawStopItemDataCacheKey key2)
        {
            if (ReferenceEquals(key1, null) && ReferenceEquals(key2, null))
                return true;
            if (ReferenceEquals(key1, null) || ReferenceEquals(key2, null))
                return false;

            return key1.ScreenId == key2.ScreenId
                   && key1.ItemId == key2.ItemId
                   && key1.StopId == key2.StopId;
        }

        public static bool operator !=(RawStopItemDataCacheKey key1, RawStopItemDataCacheKey key2)
        {
            return !(key1 == key2);
        }

        /// <summary>
        /// The stop comes from this instance, so StopId must be set on the generator before
        /// calling. Returns null when the values lack either the screen definition id or the item
        /// selection.
        /// </summary>
        public RawStopItemDataCacheKey CreateKey(List<NameValuePair> values)
        {
            var itemReturnInterpreter = new BaseInputFormReturnInterpreter();
            var screenDefId = itemReturnInterpreter.GetScreenDefId(values);
            var itemSelection = itemReturnInterpreter.GetItemSelection(values);

            if (screenDefId == null || itemSelection == null)
                return null;

            return new RawStopItemDataCacheKey(screenDefId, itemSelection.ItemId, StopId);
        }

        public bool Equals(RawStopItemDataCacheKey key1, RawStopItemDataCacheKey key2)
        {
            return key1 == key2;
        }

        public int GetHashCode(RawStopItemDataCacheKey key)
        {
            // Null fields concatenate as empty strings, so keys with null parts still hash. Equal
            // keys always hash alike because the same three fields decide equality.
            return (key.ScreenId + key.ItemId + key.StopId).GetHashCode();
        }

        public override bool Equals(object other)
        {
            // A null or non-key argument becomes null through the cast and compares unequal to
            // this non-null instance.
            return (other as RawStopItemDataCacheKey) == this;
        }

        public override int GetHashCode()
        {
            return GetHashCode(this);
        }

        public override string ToString()
        {
            // Empty parts are skipped. With only ItemId "7" and StopId "S1" set, the result is "
            // ItemId=7 StopId=S1", with a leading space.
            var result = "";
            if (!string.IsNullOrEmpty(ScreenId))
                result = "ScreenId=" + ScreenId;
            if (!string.IsNullOrEmpty(ItemId))
                result += " ItemId=" + ItemId;
            if (!string.IsNullOrEmpty(StopId))
                result += " StopId=" + StopId;

            return result;
        }
    }

    /// <summary>
    /// Treats keys at the same stop as equal whatever their screen or item. StopId must be non-null
    /// on any key passed to either method.
    /// </summary>
    public class RawStopDataCacheKeyComparer : IEqualityComparer<RawStopItemDataCacheKey>
    {
        public bool Equals(RawStopItemDataCacheKey x, RawStopItemDataCacheKey y)
        {
            return x.StopId == y.StopId;
        }

        public int GetHashCode(RawStopItemDataCacheKey obj)
        {
            return obj.StopId.GetHashCode();
        }
    }

}
