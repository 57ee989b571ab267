/*
 * Holds record-details navigation state: the record key to show, whether a new row may still be
 * created, and add or update mode.
 */
namespace AvocetMobile.Shell.Fragments
{
    using Velroren.AvocetVM.Client.Mobile.ScreenUtils;
    using Velroren.AvocetVM.Client.Mobile.TransactionHelpers;

    public class RecordDetailsFragmentBundle : FragmentBundle
    {
        public ScreenParams SelectedScreenParam { get; set; }
        public TransactionKey TransactionRowKey { get; set; }
        public bool CanCreateNewRecord { get; set; }
        public OperationMode OperationMode { get; set; }
    }
}
