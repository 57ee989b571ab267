/*
 * Queued save as handed to callers, with its context already deserialized and without the
 * serialized parameters.
 */
using Velroren.AvocetVM.BusinessInvoker;

namespace Velroren.AvocetVM.Client.Mobile.Offline
{
	public class OfflineTransactionEntry
	{
		public string ScreenId { get; set; }
		public string ItemId { get; set; }
		public string StopId { get; set; }
		public long Timestamp { get; set; }
		public OfflineTransactionContext TransactionContext { get; set; }
	}
}
