/*
 * Declares what a screen host needs from its containing fragment: the owning activity and
 * visibility, save and delete notifications, UI blocking, layout inflation into a view group, and
 * typed view lookup by id.
 */
using Android.Support.V4.App;
using Android.Views;

namespace AvocetMobile.Shell.ScreenHosts
{
    public interface IScreenHostContainer
    {
        FragmentActivity Activity { get; }

        bool IsContainerVisible { get; }

        void OnSaving();

        void OnDeleteComplete();

        void OnSaved();

        void BlockUI();

        void UnBlockUI();

        void InflateScreenHostLayout(ViewGroup viewContainer);

        T RetriveControlViewById<T>(ViewGroup viewContainer, int viewId) where T : View;
    }
}
