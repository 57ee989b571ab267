/*
 * Lists the user's routes so one can be chosen as the current route. Once the activity exists,
 * LoadRoutes shows a progress dialog, loads routes and stops through RoutesHelper, sorts them by
 * name and binds a RouteListAdapter with the stored last route highlighted; when no routes come
 * back or loading fails it shows the "no routes" text and a message instead. OnResume resets the
 * host activity's toolbar titles, checks the route entry in the drawer and hides search. A tap
 * goes through onItemClickListenerAsync, which checks connectivity and asks whether to save
 * pending changes, then ChangeRoute and OnRouteChanged let RouteChangedDelegate perform the switch
 * and, on success, tell the activity to clear data and adopt the route.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using AvocetMobile.Shell.Utilities;
using AvocetMobile.Shell.Activities;
using AvocetMobile.Shell.Adapters;
using MobileClientObjectsShared.Routes;
using Velroren.Avocet.Android.ClientObjects.Controls;
using Velroren.Avocet.Android.ClientObjects.UI;
using Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops;
using Velroren.AvocetVM.Client.Mobile.Network;
using Velroren.AvocetVM.Client.Mobile.Routes;
using Velroren.AvocetVM.Client.Mobile.Settings;
using Velroren.AvocetVM.Client.Resources;
using Velroren.AvocetVM.Client.UI;
using TinyIoC;

namespace AvocetMobile.Shell.Fragments
{
    /// <summary>
    /// Implements ISingleClickListener so the route adapter reports row taps to
    /// onItemClickListenerAsync.
    /// </summary>
    public class RoutesFragment : Android.Support.V4.App.Fragment, ISingleClickListener
    {
        private RecyclerView _routesRecyclerView;
        private TextView _txtNumberRoutesMessage;
        private TextView _txtNoRouteAvailable;
        private TextView _title1;
        private TextView _title2;
        private TextView _title3;

        private readonly ISettingsService _settingsService;
        private readonly INetworkConnectionService _networkConnectionService;
        private CustomProgressDialog _customProgressDialog;        
        private RouteListAdapter _routeListAdapter;
        /// <summary>
        /// A new instance is made for each load or tap; CheckIfRouteSelected reuses the one created
        /// by the latest tap.
        /// </summary>
        private MessageBoxWrapperAndroid messageBox;
        /// <summary>
        /// Must be assigned by the host before any route is tapped, because OnRouteChanged calls it
        /// directly.
        /// </summary>
        public IRouteChangedDelegate RouteChangedDelegate;
        public List<Route> Routes { get; set; }
        /// <summary>
        /// Route whose id matches LastSelectedRouteId, or null when none does; its index in the
        /// sorted list becomes the adapter's first highlight.
        /// </summary>
        private Route CurrentRoute { get; set; }
        public RoutesFragment()
        {
            // Both services come from the TinyIoC container at construction.
            _settingsService = TinyIoCContainer.Current.Resolve<ISettingsService>();
            _networkConnectionService = TinyIoCContainer.Current.Resolve<INetworkConnectionService>();
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            //Load Theme for the current Fragment
            ThemeUtils.LoadTheme(Activity);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.route_list, container, false);

            _routesRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.recyclerview_routes);            
            _txtNumberRoutesMessage = view.FindViewById<TextView>(Resource.Id.txt_number_routes);
            _txtNoRouteAvailable = view.FindViewById<TextView>(Resource.Id.txt_no_routes);
            // The text is set now but only made visible when loading returns no routes or fails.
            _txtNoRouteAvailable.Text = ResMgr.GetString("MOBILE.NoRoutesAvailable", "No Routes Available");            

            return view;
        }

        public override async void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            // Loading waits for the activity because the progress dialog, layout manager, adapter
            // and message boxes all need it.
            await LoadRoutes();
        }

        public override void OnResume()
        {
            base.OnResume();

            // Drawer, toolbar and title views belong to the host activity's layout, so they are
            // looked up there on each resume.
            var navigationView = Activity.FindViewById<NavigationView>(Resource.Id.left_drawer_menu_navigationview);
            navigationView.SetCheckedItem(Resource.Id.menu_route);
            
            var toolbar = Activity.FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            _title1 = Activity.FindViewById<TextView>(Resource.Id.title1);
            _title2 = Activity.FindViewById<TextView>(Resource.Id.title2);
            _title3 = Activity.FindViewById<TextView>(Resource.Id.title3);

            // Only title1 shows text on this screen; title2 and title3 are emptied and hidden.
            _title3.Visibility = ViewStates.Gone;
            _title3.Text = String.Empty;

            _title1.Text = ResMgr.GetString("MOBILE.SwitchRoute", "Switch Route");
            
            _title2.Visibility = ViewStates.Gone;
            _title2.Text = String.Empty;
            // The search action and the separate search toolbar are both hidden while routes are
            // listed.
            var item = toolbar.Menu.FindItem(Resource.Id.menu_search);
            item.SetTitle(ResMgr.GetString("MOBILE.Search", "Search"));
            item.SetVisible(false);

            //Hide Search Tool Bar
            var searchToolBar = Activity.FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.searchToolbar);
            searchToolBar.Visibility = ViewStates.Gone;
        }

        private async Task LoadRoutes()
        {
            try
            {
                _customProgressDialog = new CustomProgressDialog(this.Activity);
                _customProgressDialog.ShowProgressDialog(ResMgr.GetString("MOBILE.LoadingRoutes", "Loading routes..."), ResMgr.GetString("MOBILE.PleaseWait", "Please wait..."), false);

                List<Route> routes = await RoutesHelper.LoadRoutesAndStops(true, true);
                // With no routes the current route and stored route id are cleared so no stale
                // choice survives, the user is told, and the count text is swapped for the "no
                // routes" text.
                if (routes == null || routes.Count == 0)
                {
                    _customProgressDialog.HideProgressDialog();
                    CurrentRoute = null;
                    _settingsService.LastSelectedRouteId = null;
                    messageBox = new MessageBoxWrapperAndroid(Activity);
                    await messageBox.ShowAsync(ResMgr.GetString("MOBILE.NoRoutesDefined", "No routes defined. Please use Avocet Dekstop to add some routes and stops for this user."));

                    _txtNoRouteAvailable.Visibility = ViewStates.Visible;
                    _txtNumberRoutesMessage.Visibility = ViewStates.Gone;
                    return;
                }

                // The current route is found before sorting; its index is looked up later in the
                // sorted list, and FindIndex gives -1 when nothing matches.
                CurrentRoute = routes.Find(r => r.Id == _settingsService.LastSelectedRouteId);
                Routes = routes.OrderBy(r => r.Name).ToList();

                _txtNumberRoutesMessage.Visibility = ViewStates.Visible;
                
                // The number shown is Routes.Count - 1: with 3 routes the plural text reads 2,
                // with 2 routes the singular text reads 1.
                _txtNumberRoutesMessage.Text = Routes.Count > 2 ? string.Format(ResMgr.GetString("MOBILE.RoutesAccessMessage", "You have access to {0} other routes"), Routes.Count - 1)
                : string.Format(ResMgr.GetString("MOBILE.RouteAccessMessage", "You have access to {0} other route"), Routes.Count - 1);
                
                LinearLayoutManager layoutManager = new LinearLayoutManager(Activity);
                _routesRecyclerView.SetLayoutManager(layoutManager);
                
                _routeListAdapter = new RouteListAdapter(Activity, Routes, Routes.FindIndex(route => route.Id == CurrentRoute?.Id));
                _routeListAdapter.setOnItemClickListener(this);
                
                _routesRecyclerView.SetAdapter(_routeListAdapter);
                
                var dividerItemDecoration = new DividerItemDecoration(Activity, (int)Orientation.Vertical);
                dividerItemDecoration.SetDrawable(ContextCompat.GetDrawable(Activity, Resource.Drawable.divider_line));
                _routesRecyclerView.AddItemDecoration(dividerItemDecoration);
            }
            catch (Exception ex)
            {
                _customProgressDialog.HideProgressDialog();
                messageBox = new MessageBoxWrapperAndroid(Activity);
                string noStopMessage = ResMgr.GetString("MOBILE.NoRoutesStopExceptionMessage", "No routes available or the routes have no stops. Please contact your Avocet Administrator.");
                // The stored route id is cleared only when the inner exception's message equals
                // the localised no-stops text; that case shows "No routes defined", any other
                // error shows the generic refresh failure.
                if (ex.InnerException?.Message == noStopMessage)
                {
                    _settingsService.LastSelectedRouteId = null;
                }
                await messageBox.ShowAsync(ex.InnerException?.Message == noStopMessage ? ResMgr.GetString("MOBILE.NoRoutesDefined", "No routes defined. Please use Avocet Dekstop to add some routes and stops for this user.") : ResMgr.GetString("MOBILE.UnableToRefreshRoute", "Unable to refresh route information."));

                _txtNoRouteAvailable.Visibility = ViewStates.Visible;
                _txtNumberRoutesMessage.Visibility = ViewStates.Gone;
            }
            finally
            {
                // Reached on every path, including the early return, so the progress dialog never
                // stays open.
                _customProgressDialog.HideProgressDialog();
            }            
        }

        /// <summary>
        /// Offline, a network prompt appears first and Cancel restores the earlier highlight. Then
        /// a Yes/No/Cancel prompt asks about unsaved changes: Cancel restores the highlight and
        /// stops, Yes sets the save flag, No or any other answer goes on without saving.
        /// </summary>
        public async void onItemClickListenerAsync(int position, View view)
        {
            messageBox = new MessageBoxWrapperAndroid(Activity);
            string routeSelectionText = ResMgr.GetString("MOBILE.RouteSelection", "Route Selection");
            if (!_networkConnectionService.IsOnline)
            {
                DialogButtonAction alert = await messageBox.ShowAsync(NetworkConnectionRequiredMessageBox.GetNetworkConnectionRequiredMessage(routeSelectionText, false), routeSelectionText);
                if (alert == DialogButtonAction.Cancel)
                {
                    ClearRouteSelection();
                    return;
                }
            }

            _routeListAdapter.selectedItem();

            var isSavePendingChanges = false;
            switch (await messageBox.ShowAsync(ResMgr.GetString("MOBILE.UnsavedChangesSaveAlert", "The unsaved changes will be lost. Would you like to save it?"), routeSelectionText, DialogButtonActionList.YesNoCancel))
            {
                case DialogButtonAction.Cancel:
                    ClearRouteSelection();
                    return;
                case DialogButtonAction.Yes:
                    isSavePendingChanges = true;
                    break;
                case DialogButtonAction.No:
                    isSavePendingChanges = false;
                    break;
                default:
                    isSavePendingChanges = false;
                    break;
            }

            ChangeRoute(position, isSavePendingChanges);
        }
        /// <summary>
        /// Has the adapter return to its last selected index and redraws the whole list; used on
        /// every cancel and on a rejected route change.
        /// </summary>
        private void ClearRouteSelection()
        {
            _routeListAdapter?.SetLastSelectedItemIndex();
            _routeListAdapter?.NotifyDataSetChanged();
        }

        private void ChangeRoute(int position, bool savePendingChanges)
        {
            // With an empty route list there is nothing to pick, so the screen is left through
            // back navigation.
            if (!Routes.Any())
            {
                Activity.OnBackPressed();
                return;
            }

            // Only a position that passes the check reaches the route change.
            if (CheckIfRouteSelected(position) == true)
            {
                OnRouteChanged(Routes[position], savePendingChanges);
            }
        }

        /// <summary>
        /// Application data is cleared and the coordinator told about the new route only when the
        /// delegate reports the change; otherwise the previous highlight is restored.
        /// </summary>
        private async void OnRouteChanged(Route route, bool savePendingChanges)
        {
            // The delegate gets the full list, the chosen id and the save flag and reports whether
            // the switch worked; false restores the highlight and leaves application data
            // untouched.
            var status = await RouteChangedDelegate.RouteChanged(Routes, route.Id, savePendingChanges);
            if (!status)
            {
                ClearRouteSelection();
                return;
            }
            // The host activity must implement IFragmentCoordinator; application data is cleared
            // before the new route is announced.
            var coordinator = Activity as IFragmentCoordinator;
            coordinator.OnClearApplicationData();
            coordinator.OnSelectedRouteChanged(route);
        }

        private bool CheckIfRouteSelected(int position)
        {
            // Returns false only for a negative position while routes exist; the warning is shown
            // without awaiting, so the method returns at once.
            if (Routes.Any() && position < 0)
            {
                messageBox.ShowAsync(ResMgr.GetString("MOBILE.PleaseSelectRoute", "Please select a route before proceeding"), ResMgr.GetString("MOBILE.Warning", "Warning"));
                return false;
            }
            return true;
        }
    }
}
