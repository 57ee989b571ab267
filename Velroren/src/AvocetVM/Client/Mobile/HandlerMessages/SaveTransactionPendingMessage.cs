/*
 * Announces a pending transaction save with a count of pending transactions; one constructor also
 * carries the transaction's cache key.
 */
using Velroren.AvocetVM.Client.Mobile.Caching.CacheDataKeys;

namespace Velroren.AvocetVM.Client.Mobile.HandlerMessages
{
    public class SaveTransactionPendingMessage
    {
        public TransactionDataCacheKey Key
        {
            get;
        }
        public int TotalPendingTransactions
        {
            get;
        }

        public SaveTransactionPendingMessage(TransactionDataCacheKey key, int totalPendingTransactions)
        {
            Key = key;
            TotalPendingTransactions = totalPendingTransactions;
        }

        /// <summary>
        /// In this count-only form, Key is left at its default value.
        /// </summary>
        public SaveTransactionPendingMessage(int totalPendingTransactions)
        {
            TotalPendingTransactions = totalPendingTransactions;
        }
    }
}
