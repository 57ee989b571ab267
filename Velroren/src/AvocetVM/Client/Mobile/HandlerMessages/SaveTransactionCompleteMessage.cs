/*
 * Announces that a transaction save finished, carrying the saved transaction's cache key and the
 * count of transactions still pending, both fixed at construction.
 */
using Velroren.AvocetVM.Client.Mobile.Caching.CacheDataKeys;

namespace Velroren.AvocetVM.Client.Mobile.HandlerMessages
{
    public class SaveTransactionCompleteMessage
    {
        public TransactionDataCacheKey Key
        {
            get;
        }

        public int TotalPendingTransactions
        {
            get;
        }

        public SaveTransactionCompleteMessage(TransactionDataCacheKey key, int totalPendingTransactions)
        {
            Key = key;
            TotalPendingTransactions = totalPendingTransactions;
        }
    }
}
