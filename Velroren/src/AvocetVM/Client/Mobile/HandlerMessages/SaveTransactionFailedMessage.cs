/*
 * Announces that a transaction save failed, carrying the transaction's cache key and an optional
 * message, which is null when the caller omits it.
 */
using Velroren.AvocetVM.Client.Mobile.Caching.CacheDataKeys;

namespace Velroren.AvocetVM.Client.Mobile.HandlerMessages
{
    public class SaveTransactionFailedMessage
    {
        public TransactionDataCacheKey Key
        {
            get;
        }

        public string Message
        {
            get;
        }

        public SaveTransactionFailedMessage(TransactionDataCacheKey key, string message = null)
        {
            Key = key;
            Message = message;
        }
    }
}
