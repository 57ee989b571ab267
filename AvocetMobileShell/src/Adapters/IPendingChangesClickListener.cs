/*
 * Declares a click callback passing the item view and its offline transaction.
 */
using Android.Views;
using Velroren.AvocetVM.Client.Mobile.Offline;

namespace AvocetMobile.Shell.Adapters
{
    public interface IPendingChangesClickListener
    {
        void onClick(View itemView, OfflineTransactionEntry e);
    }
}
