/*
 * Identifies cached validation data by screen id and item id. The key also carries the stop id,
 * the validation host and the screen type for the entry. Only screen and item decide equality and
 * the hash, so a different host or screen type does not make a different key. The screen type is
 * kept as the object itself, and the host is held by reference.
 */
using System.Collections.Generic;
using Velroren.AvocetVM.Screens;
using Velroren.AvocetVM.Utilities.Cache;
using Velroren.AvocetVM.Validation;

namespace Velroren.AvocetVM.Client.Mobile.Caching.CacheDataKeys
{
    public class ValidationDataCacheKey : SqliteCacheStorageKeyBase, IEqualityComparer<ValidationDataCacheKey>
    {
        public ValidationDataCacheKey()
        {
        }

        /// <summary>
        /// Leaves stop, host and screen type null.
        /// </summary>
        public ValidationDataCacheKey(string screenId, string itemId)
            :this(screenId, itemId, null, null, null)
        {
        }

        public ValidationDataCacheKey(string screenId, string itemId, string stopId, IValidationHost host, TransactionScreenType screenType)
        {
            ScreenId = screenId;
            ItemId = itemId;
            StopId = stopId;
            Host = host;
            ScreenType = screenType;
        }

        public string ScreenId { get; set; }

        public string ItemId { get; set; }

        public string StopId { get; set; }

        public TransactionScreenType ScreenType { get; set; }
        /// <summary>
        /// Ignored by equality, so two keys that differ only in host compare equal.
        /// </summary>
        public IValidationHost Host { get; set; }

        public static bool operator ==(ValidationDataCacheKey key1, ValidationDataCacheKey key2)
        {
            if (ReferenceEquals(key1, null) && ReferenceEquals(key2, null))
                return true;
            if (ReferenceEquals(key1, null) || ReferenceEquals(key2, null))
                return false;

            // Stop, host and screen type are left out of this comparison.
            return key1.ScreenId == key2.ScreenId
                   && key1.ItemId == key2.ItemId;
        }

        public static bool operator !=(ValidationDataCacheKey key1, ValidationDataCacheKey key2)
        {
            return !(key1 == key2);
        }

        public bool Equals(ValidationDataCacheKey key1, ValidationDataCacheKey key2)
        {
            return key1 == key2;
        }

        public int GetHashCode(ValidationDataCacheKey key)
        {
            // Covers the same two fields as equality, so equal keys hash alike. Null parts
            // concatenate as empty strings.
            return (key.ScreenId + key.ItemId).GetHashCode();
        }

        public override bool Equals(object other)
        {
            return (other as ValidationDataCacheKey) == this;
        }

        public override int GetHashCode()
        {
            return GetHashCode(this);
        }

        public override string ToString()
        {
            // The screen type prints through its own ToString, and nulls print as empty, as in
            // "Screen ID:A Item ID:B Stop ID S1 Screen Type:".
            return $"Screen ID:{ScreenId} Item ID:{ItemId} Stop ID {StopId} Screen Type:{ScreenType}";
        }
    }
}
