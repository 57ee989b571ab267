/*
 * Pairs a transaction key with the title shown for that record.
 */
namespace AvocetMobile.Shell.DataModels
{
    using Velroren.AvocetVM.Client.Mobile.TransactionHelpers;

    public class RecordModel
    {
        public TransactionKey TransactionKey { get; set; }

        public string Title { get; set; }
    }
}
