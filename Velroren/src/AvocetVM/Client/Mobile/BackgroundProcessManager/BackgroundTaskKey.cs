/*
 * Identifies a background task by process type, item id and optional navigation date. The ==
 * operator holds the value equality, and !=, Equals(object) and both IEqualityComparer methods all
 * go through it, so keys compare by value wherever they are used as dictionary keys.
 */
using System;
using System.Collections.Generic;

namespace Velroren.AvocetVM.Client.Mobile.BackgroundProcessManager
{
    public class BackgroundTaskKey : IEqualityComparer<BackgroundTaskKey>
    {
        public BackgroundTaskKey() { }
        /// <summary>
        /// Leaves NavigationDate null, so a key built this way equals only other keys that also
        /// carry no date.
        /// </summary>
        public BackgroundTaskKey(BackgroundProcessTypes processType, string itemId)
        {
            ProcessType = processType;
            ItemId = itemId;
        }

        public BackgroundTaskKey(BackgroundProcessTypes processType, string itemId, DateTime navigationTime)
        {
            ProcessType = processType;
            ItemId = itemId;
            NavigationDate = navigationTime;
        }

        public BackgroundProcessTypes ProcessType { get; set; }
        public string ItemId { get; set; }
        public DateTime? NavigationDate { get; set; }

        public static bool operator ==(BackgroundTaskKey key1, BackgroundTaskKey key2)
        {
            // The object casts keep these null checks from calling this operator again; two null
            // keys compare equal.
            if ((object)key1 == null && (object)key2 == null)
                return true;

            // This is because if key1 == null the key1.Id (something) == null, which caused crash
            if ((object)key1 == null || (object)key2 == null)
                return false;

            // ItemId uses case-sensitive string equality. NavigationDate matches when both are
            // null or when both hold the same value.
            return key1.ProcessType == key2.ProcessType
                   && key1.ItemId == key2.ItemId
                   && key1.NavigationDate == key2.NavigationDate;
        }

        public static bool operator !=(BackgroundTaskKey key1, BackgroundTaskKey key2)
        {
            return !(key1 == key2);
        }

        public bool Equals(BackgroundTaskKey key1, BackgroundTaskKey key2)
        {
            return key1 == key2;
        }

        public int GetHashCode(BackgroundTaskKey key)
        {
            // Hashes the three values joined as text, so equal keys always give equal hashes. A
            // null ItemId or NavigationDate adds nothing to the text.
            return (key.ProcessType + key.ItemId + key.NavigationDate).GetHashCode();
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return (other as BackgroundTaskKey) == this;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return GetHashCode(this);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return $"Process Type:{ProcessType} Item ID:{ItemId} Navigation Date: {NavigationDate}";
        }
    }
}
