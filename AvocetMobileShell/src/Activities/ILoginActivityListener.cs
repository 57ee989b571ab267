/*
 * Declares screen population and a view-pager option for a login activity.
 */
namespace AvocetMobile.Shell.Activities
{
    public interface ILoginActivityListener
    {
        bool PopulateScreen();

        void SetUseViewPagerOption(bool value);
    }
}
