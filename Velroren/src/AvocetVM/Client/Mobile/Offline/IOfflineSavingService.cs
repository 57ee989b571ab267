using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Velroren.AvocetVM.Client.Mobile.Caching.CacheDataKeys;
using Velroren.AvocetVM.BusinessInvoker;

namespace Velroren.AvocetVM.Client.Mobile.Offline
{
    /// <summary>
    /// Queues saves made while offline and sends them to the server later, in the background.
    /// </summary>
    public interface IOfflineSavingService
    {
        /// <summary>
        /// Saves the pending data to the cache.
        /// </summary>
        /// <returns>The pending data.</returns>
        /// <param name="key">The transaction data key.</param>
        /// <param name="parameters">The save parameters.</param> 
        /// <param name="context">The context to be passed to downstream methods.</param> 
        Task SaveData(TransactionDataCacheKey key, List<InvokerParameter> parameters, OfflineTransactionContext context);

        /// <summary>
        /// Cancels the pending changes.
        /// </summary>
        /// <returns>The pending changes.</returns>
        /// <param name="key">The transaction data key.</param>
        Task CancelPendingChanges(TransactionDataCacheKey key);

        /// <summary>
        /// Processes the queue.
        /// </summary>
        /// <returns>The queue.</returns>
        Task ProcessQueue();

        /// <summary>
        /// Pauses the background transaction processing.
        /// </summary>
        /// <returns>The process.</returns>
        /// <param name="pause">If set to <c>true</c> pause.</param>
        Task PauseProcess(bool pause);

        /// <summary>
        /// Gets a value indicating whether this instance is paused.
        /// </summary>
        /// <value><c>true</c> if this instance is paused; otherwise, <c>false</c>.</value>
        bool IsPaused { get; }

        /// <summary>
        /// Clears the queue.
        /// </summary>
        void ClearQueue();

        /// <summary>
        /// Returns the number of transactions that are pending.
        /// </summary>
        /// <returns>The number pending transactions.</returns>
        int NumPendingTransactions();

        /// <summary>
        /// Gets the pending transactions.
        /// </summary>
        /// <returns>The pending transactions.</returns>
        List<OfflineTransactionEntry> PendingTransactions();

        /// <summary>
        /// Merge the data in the given table with the data on the server as of the specified date
        /// </summary>
        /// <returns>A table containing the data that did not successfully merge.</returns>
        /// <param name="key">RowKey matches the lead level key, Key contain granulary keys.</param>
        /// <param name="diffTable">Table - the table containg the diffs from the given asOfDate to save to the server.</param>
        /// <param name="keyList">KeyList - a list containing the keys of this update.</param>
        Task<DataTable> MergeTransaction(TransactionDataCacheKey key, DataTable diffTable, List<string> keyList);
    }
}
