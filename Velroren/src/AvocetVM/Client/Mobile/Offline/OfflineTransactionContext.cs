/*
 * Per-save details stored as JSON in a queued row: screen title, last save error and a
 * validation-error flag.
 */
namespace Velroren.AvocetVM.Client.Mobile.Offline
{
	public class OfflineTransactionContext
	{
		public string ScreenTitle { get; set; }
		public string ErrorMessage { get; set; }
		public bool HasValidationErrors { get; set; }

		public OfflineTransactionContext()
		{
			
		}
	}
}
