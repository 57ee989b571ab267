/*
 * Declares a callback receiving a clicked search item to navigate to.
 */
using Velroren.Avocet.Android.ClientObjects.Utilities.Search;

namespace AvocetMobile.Shell.Adapters
{
    public interface IOnSearchItemClickNavigationListner
    {
        void OnSearchItemClickNavigationListnerAsync(SearchableItem item);
    }
}
