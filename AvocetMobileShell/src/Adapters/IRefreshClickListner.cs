/*
 * Declares a refresh-click callback with a screen model, slim flag and view.
 */
using Android.Views;
using AvocetMobile.Shell.DataModels;

namespace AvocetMobile.Shell.Adapters
{
    public interface IRefreshClickListner
    {
        void onItemRefreshClickListner(ScreenModel CurrentScreenModel, bool slim, View itemView);
    }
}
