/*
 * Signals an update to a transaction table, pairing the transaction cache key with the screen
 * date; both properties stay settable after construction.
 */
using Velroren.AvocetVM.Client.Mobile.Caching.CacheDataKeys;
using System;

namespace Velroren.AvocetVM.Client.Mobile.HandlerMessages
{
    public class TransactionTableUpdateMessage
    {
        public TransactionDataCacheKey Key
        {
            get; set;
        }

        public DateTime ScreenDate
        {
            get; set;
        }

        public TransactionTableUpdateMessage(TransactionDataCacheKey key, DateTime screenDate)
        {
            Key = key;
            ScreenDate = screenDate;
        }
    }
}
