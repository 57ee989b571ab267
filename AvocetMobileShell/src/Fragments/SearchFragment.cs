/*
 * Shows a filterable list of searchable equipment or stop entries for the current route; when an
 * entry is tapped, it records that entry's stop as the selected stop and opens MainActivity there.
 * NewInstance fixes the search segment. OnResume reloads the route, rebuilds the adapter and
 * reapplies the query of a SearchView owned by the host activity, and Update reruns the adapter
 * filter as the query changes. The tap callback reads Route, so it depends on OnResume having
 * loaded it.
 */
using Android.OS;
using Android.Support.V7.Widget;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Views;
using AvocetMobile.Shell.Activities;
using AvocetMobile.Shell.Adapters;
using Velroren.Avocet.Android.ClientObjects.Utilities.Search;
using Velroren.AvocetVM.Client.Mobile.Settings;
using Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops;
using Velroren.AvocetVM.Client.Mobile.Routes;
using Velroren.AvocetVM.UI;
using System.Linq;
using TinyIoC;
using Android.Content;
using MobileClientObjectsShared.DataModels.Search;

namespace AvocetMobile.Shell.Fragments
{
    public class SearchFragment : Android.Support.V4.App.Fragment, IOnSearchItemClickNavigationListner
    {
        #region Private Properties

        /// <summary>
        /// Static, so it is resolved once when the type is first used and shared by every instance;
        /// the container must be configured by then.
        /// </summary>
        private static ISettingsService _settingsService = TinyIoCContainer.Current.Resolve<ISettingsService>();

        private RecyclerView _searchRecyclerView;
        /// <summary>
        /// Belongs to the host activity's layout, not to this fragment's view.
        /// </summary>
        private SearchView _searchView;
        private SearchListAdapter _adapter;
        /// <summary>
        /// Loaded in OnResume and used by the tap callback to find the stop of the clicked item.
        /// </summary>
        private Route Route { get; set; }

        private SearchType _selectedSegment;
        #endregion

        #region Public Properties
        public SearchType SelectedSegment { get { return _selectedSegment; } }
        #endregion

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Static method to generate the class
        /// </summary>
        public static SearchFragment NewInstance(SearchType type)
        {
            SearchFragment fragment = new SearchFragment();

            // Any search type other than Equipment or Stop falls back to Equipment.
            switch (type)
            {
                case SearchType.Equipment:
                    {
                        fragment._selectedSegment = SearchType.Equipment;
                    }
                    break;

                case SearchType.Stop:
                    {
                        fragment._selectedSegment = SearchType.Stop;
                    }
                    break;

                default:
                    {
                        fragment._selectedSegment = SearchType.Equipment;
                    }
                    break;
            }

            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.search_fragment_layout, container, false);
            // Looked up on Activity rather than on the inflated view, because the search box sits
            // in the host layout.
            _searchView = Activity.FindViewById<SearchView>(Resource.Id.searchView);
            _searchRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.rv_searchList);

            LinearLayoutManager linearLayoutManager = new LinearLayoutManager(Activity);
            _searchRecyclerView.SetLayoutManager(linearLayoutManager);
            DividerItemDecoration diff = new DividerItemDecoration(Activity, DividerItemDecoration.Vertical);
            diff.SetDrawable(ContextCompat.GetDrawable(Activity, Resource.Drawable.line_divider));
            _searchRecyclerView.AddItemDecoration(diff);
            return view;
        }

        public override async void OnResume()
        {
            base.OnResume();

            // The route is fetched again on every resume, so the list reflects the current route
            // each time the fragment returns.
            Route = await RoutesHelper.GetCurrentRoute();
            _adapter = new SearchListAdapter(Activity, SearchHelper.GetSearchableItems(_selectedSegment, Route, Activity));
            _searchRecyclerView.SetAdapter(_adapter);
            _adapter.SetOnSearchItemClickNavigationListner(this);

            // Reapplies any text already in the shared search box to the new adapter.
            Update(_searchView.Query);
        }

        public void Update(string newText)
        {
            // Before the first OnResume there is no adapter, so the call does nothing.
            _adapter?.Filter.InvokeFilter(newText);
        }

        public void OnSearchItemClickNavigationListnerAsync(Velroren.Avocet.Android.ClientObjects.Utilities.Search.SearchableItem item)
        {
            // Items whose stop is not on the current route are ignored.
            var stopOfTheClickedEquipment = Route.Stops.FirstOrDefault(s => s.Id.Equals(item.StopId));
            if (stopOfTheClickedEquipment == null)
                return;

            _settingsService.LastSelectedStopId = item.StopId;
            // When the item id equals its stop id, the row is the stop itself and no equipment
            // item is passed; otherwise the matching stop item is looked up, and if none matches,
            // null is passed.
            ItemSelection equipmentItem = item.Id.Equals(item.StopId) ? null : stopOfTheClickedEquipment.StopItems.FirstOrDefault(s => s.ItemId.Equals(item.Id));
            NavigateToMain(true, equipmentItem?.ItemId);
        }

        /// <summary>
        /// Asks MainActivity not to download stop data, marks the navigation as coming from search,
        /// and passes the stop item id, which is null for a stop row.
        /// </summary>
        private void NavigateToMain(bool showEquipmentList, string stopItemId)
        {
            var intent = new Intent(Activity, typeof(MainActivity));
            intent.PutExtra("downloadStopData", false);
            intent.PutExtra("showEquipmentList", showEquipmentList);
            intent.PutExtra("stopItemId", stopItemId);
            intent.PutExtra("isNavigatedFromSearch", true);
            StartActivity(intent);
        }

    }
}
