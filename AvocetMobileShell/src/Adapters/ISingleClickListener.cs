/*
 * Declares an item-click callback taking the list position and the clicked view.
 */
using Android.Views;

namespace AvocetMobile.Shell.Adapters
{
    public interface ISingleClickListener
    {
        void onItemClickListenerAsync(int position, View view);
    }
}
