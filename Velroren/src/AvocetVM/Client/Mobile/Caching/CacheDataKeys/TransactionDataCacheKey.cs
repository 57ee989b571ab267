/*
 * Identifies cached transaction data by screen id and item id. Stop id, screen type and change
 * interval travel with the key and partly appear in ToString, but they play no part in equality or
 * hashing. As a result, two keys for the same screen and item at different stops or screen types
 * match. The screen type is stored in its string form.
 */
using System.Collections.Generic;
using Velroren.AvocetVM.Screens;
using Velroren.AvocetVM.Utilities.Cache;

namespace Velroren.AvocetVM.Client.Mobile.Caching.CacheDataKeys
{
    public class TransactionDataCacheKey : SqliteCacheStorageKeyBase, IEqualityComparer<TransactionDataCacheKey>
    {
        public TransactionDataCacheKey()
        {
        }

        /// <summary>
        /// Chains to the four-argument constructor with a null stop and screen type, leaving
        /// ChangeInterval null as well.
        /// </summary>
        public TransactionDataCacheKey(string screenId, string itemId)
            :this(screenId, itemId, null, null)
        {
        }

        /// <summary>
        /// A null screen type leaves ScreenType null instead of throwing.
        /// </summary>
        public TransactionDataCacheKey(string screenId, string itemId, string stopId, TransactionScreenType screenType)
        {
            ScreenId = screenId;
            ItemId = itemId;
            StopId = stopId;
            ScreenType = screenType?.ToString();
        }

        /// <summary>
        /// Sets the same fields as the four-argument constructor plus ChangeInterval. It does not
        /// chain, so any change to the shared assignments must be made in both.
        /// </summary>
        public TransactionDataCacheKey(string screenId, string itemId, string stopId, TransactionScreenType screenType, string changeInterval)
        {
            ScreenId = screenId;
            ItemId = itemId;
            StopId = stopId;
            ScreenType = screenType?.ToString();
            ChangeInterval = changeInterval;
        }

        public string ScreenId { get; set; }

        public string ItemId { get; set; }

        public string StopId { get; set; }

        public string ScreenType { get; set; }
        public string ChangeInterval { get; set; }

        public static bool operator ==(TransactionDataCacheKey key1, TransactionDataCacheKey key2)
        {
            if (ReferenceEquals(key1, null) && ReferenceEquals(key2, null))
                return true;
            if (ReferenceEquals(key1, null) || ReferenceEquals(key2, null))
                return false;

            // Stop, screen type and change interval are deliberately left out of this comparison.
            return key1.ScreenId == key2.ScreenId
                   && key1.ItemId == key2.ItemId;
        }

        public static bool operator !=(TransactionDataCacheKey key1, TransactionDataCacheKey key2)
        {
            return !(key1 == key2);
        }

        public bool Equals(TransactionDataCacheKey key1, TransactionDataCacheKey key2)
        {
            return key1 == key2;
        }

        public int GetHashCode(TransactionDataCacheKey key)
        {
            // Hashes the same two fields that equality uses, so equal keys hash alike. Null parts
            // concatenate as empty strings.
            return (key.ItemId + key.ScreenId).GetHashCode();
        }

        public override bool Equals(object other)
        {
            return (other as TransactionDataCacheKey) == this;
        }

        public override int GetHashCode()
        {
            return GetHashCode(this);
        }

        public override string ToString()
        {
            // ChangeInterval is not printed. Null parts print as empty, as in "Screen ID:A Item
            // ID:B Stop ID: Screen Type:".
            return $"Screen ID:{ScreenId} Item ID:{ItemId} Stop ID:{StopId} Screen Type:{ScreenType}";
        }
    }
}
