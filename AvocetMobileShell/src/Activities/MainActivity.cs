/*
 * Runs the main screen that hosts one fragment container, a navigation drawer, a toolbar and a
 * network status indicator. It also keeps the shared route, stop and screen-model tree in AppData
 * up to date. The constructor resolves services from the TinyIoC container and subscribes to the
 * event aggregator, so the Handle methods can fire as soon as the activity exists. OnCreate first
 * loads routes, then restores the selected route and stop, and only then builds the drawer and
 * shows the first fragment. Fragment callbacks such as OnStopsListLoaded and
 * OnSelectedEquipmentChanged merge their data into AppData by id. Redirect, ReplaceContent and the
 * NavigateBack overloads manage fragment transactions and the back stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Preferences;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Velroren.AvocetVM.Client.Mobile;
using Velroren.AvocetVM.Client.Mobile.BackgroundProcessManager;
using Velroren.AvocetVM.Client.Mobile.Caching;
using Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops;
using Velroren.AvocetVM.Client.Mobile.HandlerMessages;
using Velroren.AvocetVM.Client.Mobile.Network;
using Velroren.AvocetVM.Client.Mobile.Offline;
using Velroren.AvocetVM.Client.Mobile.ScreenControllers;
using Velroren.AvocetVM.Client.Mobile.ScreenHosts;
using Velroren.AvocetVM.Client.Mobile.ScreenUtils;
using Velroren.AvocetVM.Client.Resources;
using Velroren.AvocetVM.Client.UI;
using Velroren.AvocetVM.Data;
using AvocetMobile.Shell.DataModels;
using Velroren.AvocetVM.Client.Mobile.Routes;
using Caliburn.Micro;
using TinyIoC;
using AvocetMobile.Shell.Fragments;
using AvocetMobile.Shell.Utilities;
using Velroren.Avocet.Android.ClientObjects.Controls;
using Velroren.Avocet.Android.ClientObjects.UI;
using static AvocetMobile.Shell.Fragments.EquipmentListFragment;
using Android.Net;
using AvocetMobile.Shell.Adapters;
using Velroren.Avocet.Android.ClientObjects.Utilities;
using MobileClientObjectsShared.Routes;
using Velroren.AvocetVM.Client;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace AvocetMobile.Shell.Activities
{
    /// <summary>
    /// Locked to portrait and not the launcher entry. AdjustPan pans the window when the soft
    /// keyboard opens instead of resizing the layout.
    /// </summary>
    [Activity(MainLauncher = false, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class MainActivity : AppCompatActivity, IFragmentCoordinator, IActivityNavigator, View.IOnClickListener, IRouteChangedDelegate, IHandle<AsOfDateMessage>, IHandle<ConnectionChangedMessage>, IHandle<SaveTransactionCompleteMessage>, IHandle<SaveTransactionPendingMessage>, IHandle<BackgroundTaskStatusMessage>
    {
        public static readonly string NAVDATE = "navigationDate";
        readonly IApplicationData _applicationData;
        /// <summary>
        /// Tag used by AddStopsFragment and by ReplaceFragment calls from NavigateBack;
        /// NavigateBack looks the stops fragment up by this tag to decide where back leads.
        /// </summary>
        const string StopsFragmentTag = "StopsFragment";
        /// <summary>
        /// Read from the intent in OnCreate. With exactly one back-stack entry, NavigateBack then
        /// hands back to the base handling instead of showing the stops list.
        /// </summary>
        bool _isNavigatedFromSearch;
        DrawerLayout _drawer;
        LinearLayout drawerContainer;
        ActionBarDrawerToggle drawerToggle;
        /// <summary>
        /// Created anew for each online route change and hidden in a finally block, so it is
        /// dismissed even when the change throws.
        /// </summary>
        CustomProgressDialog _customProgressDialog;
        private NavigationView _navigationView;
        Android.Support.V4.App.Fragment _main_activity_fragment;
        LinearLayout toolbarContainer;
        Toolbar toolbar;
        Toolbar networkStatusIndicatorToolbar;
        /// <summary>
        /// The as-of date and the interval derived from it by ScreenCoordinator.GetChangeInterval;
        /// all three are refreshed in OnCreate and on each AsOfDateMessage.
        /// </summary>
        private DateTime _asOfDate;
        private DateTime _fromDate;
        private DateTime _toDate;
        /// <summary>
        /// Routes loaded in OnCreate; when null or empty the activity shows a message and finishes.
        /// </summary>
        private List<Route> _routes;
        private MessageBoxWrapperAndroid messageBox;
        private Button _networkIndicatorButton;
        private TextView _networkStatusImage;
        private bool hideToolbarOption;
        private readonly INetworkConnectionService _networkConnectionService;
        /// <summary>
        /// Not readonly because sign-out and the connection-changed handler resolve it again from
        /// the container.
        /// </summary>
        private IOfflineSavingService _offlineSavingService;
        /// <summary>
        /// Route shown as the switch-route menu title. It is set when the drawer opens and after a
        /// successful route change, and is kept apart from AppData.CurrentRoute.
        /// </summary>
        private Route CurrentRoute { get; set; }
        private readonly SemaphoreSlim _semaphoreSlim = new SemaphoreSlim(1, 1);
        private bool _isConnected;
        private EquipmentListFragment _equipmentListFragment;
        /// <summary>
        /// Set to true in OnPause; nothing in this class sets it back to false.
        /// </summary>
        internal bool IsShellClosing { get; set; }
        public IApplicationData AppData => _applicationData;

        /// <summary>
        /// Fragments kept for reuse, keyed by fragment.Name and filled by ReplaceContent. Redirect
        /// looks entries up by the type's full name, so a fragment is reused only when its Name
        /// equals its type's full name.
        /// </summary>
        public Dictionary<string, FragmentBase> Fragments { get; private set; }

        /// <summary>
        /// The last fragment passed through ReplaceContent; AddFragment, ReplaceFragment and direct
        /// transactions do not change it.
        /// </summary>
        public AvocetMobile.Shell.Fragments.FragmentBase CurrentFragment { get; private set; }


        /// <summary>
        /// Stops list instance created by AddStopsFragment, the My Stops drawer item or
        /// NavigateBack; after back navigation its toolbar is refreshed through UpdateToolbar.
        /// </summary>
        MyStopsFragment _myStopsFragment;

        /// <summary>
        /// True while the stop data background process is running.
        /// </summary>
        bool IsSyncing
        {
            get
            {
                // Looks up the manager registered under the stop-data process name; a null manager
                // counts as not syncing.
                return TinyIoCContainer.Current.Resolve<IBackgroundManager>(BackgroundProcessTypes.StopDataProcess.ToString())?.IsRunning ?? false;
            }
        }

        /// <summary>
        /// The setter stores the state, recolors the status dot and posts a text update to the UI
        /// thread. The text shows the online or offline label plus the current pending-save count.
        /// </summary>
        private bool IsConnected
        {
            get
            {
                return _isConnected;
            }
            set
            {
                // Must be assigned before SetNetWorkStatusTextColor, which reads IsConnected to
                // pick the color.
                _isConnected = value;
                SetNetWorkStatusTextColor();
                RunOnUiThread(() =>
                {
                    // The button exists only after OnCreate finds it, but this setter can run
                    // earlier because message handlers are subscribed in the constructor.
                    if (_networkIndicatorButton != null)
                    {
                        _networkIndicatorButton.Text = _GetNetworkStatusText(_offlineSavingService.NumPendingTransactions());
                    }
                });
            }
        }

        private string _GetNetworkStatusText(int numPendingRecords)
        {
            // Localized label with an English fallback, chosen from the current IsConnected value.
            var networkConnectionStatus = IsConnected ? ResMgr.GetString("MOBILE.Online", "Online") : ResMgr.GetString("MOBILE.Offline", "Offline");

            // The count is appended only when positive. For example, offline with 3 pending saves
            // gives "Offline (3)"; with 0 pending it gives just "Offline".
            if (numPendingRecords > 0)
            {
                networkConnectionStatus += " (" + numPendingRecords + ")";
            }
            return networkConnectionStatus;
        }
        private void SetNetWorkStatusTextColor()
        {
            Color networkStatusColor;
            // Red when offline; yellow when online and the stop data background process is
            // running; green otherwise.
            networkStatusColor = IsConnected ? ((IsSyncing) ? ThemeColorsAndroid.GetSingleton().VelrorenYellowColor : ThemeColorsAndroid.GetSingleton().VelrorenGreenColor) : ThemeColorsAndroid.GetSingleton().VelrorenRedColor;

            // The color is computed on the calling thread, and only the view update is posted to
            // the UI thread.
            RunOnUiThread(() =>
            {
                if (_networkStatusImage != null)
                {
                    _networkStatusImage.SetTextColor(networkStatusColor);
                    _networkStatusImage.ContentDescription = "#network_status_" + networkStatusColor.ToString();
                }
            });
        }

        public MainActivity()
        {
            // Runs before OnCreate, so the services are available to every later lifecycle method
            // and handler.
            _networkConnectionService = TinyIoCContainer.Current.Resolve<INetworkConnectionService>();
            _offlineSavingService = TinyIoCContainer.Current.Resolve<IOfflineSavingService>();
            _applicationData = TinyIoCContainer.Current.Resolve<IApplicationData>();
            // From this point aggregator messages can reach the Handle methods, even before
            // OnCreate has found any views.
            TinyIoCContainer.Current.Resolve<IEventAggregator>().Subscribe(this);
        }

        /// <summary>
        /// Because OnCreate is async void, the lifecycle goes on (OnStart, OnResume) while routes
        /// load after the first await. Everything set up after that await may still be null during
        /// OnResume.
        /// </summary>
        protected override async void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);

                // Created first because the no-routes path below needs it to show its message.
                messageBox = new MessageBoxWrapperAndroid(this);
                ThemeUtils.LoadTheme(this);

                SetContentView(Resource.Layout.activity_main);

                // The stored as-of date seeds the change interval used by this screen.
                _asOfDate = _applicationData.SettingsService.AsOfDate;
                // Fills _fromDate and _toDate from the as-of date; LastApplicationId.Key throws
                // if no application id has been stored.
                ScreenCoordinator.GetChangeInterval(_asOfDate, "EVENT", _applicationData.SettingsService.LastApplicationId.Key, out _fromDate, out _toDate);

                // The toolbar becomes the support action bar. ActionBarDrawerToggle and
                // ShowBackButton rely on it, so this must happen before the drawer is set up.
                toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
                toolbar.Focusable = false;
                SetSupportActionBar(toolbar);

                networkStatusIndicatorToolbar = FindViewById<Toolbar>(Resource.Id.network_status_indicator_toolbar);
                // Clicks open the pending-changes list when any saves are pending.
                _networkIndicatorButton = FindViewById<Button>(Resource.Id.network_status_indicator);
                _networkIndicatorButton.Click += NetworkIndicatorButtonClick;
                _networkStatusImage = FindViewById<TextView>(Resource.Id.network_status);
                // A single glyph whose color, not its text, shows the connection state.
                _networkStatusImage.Text = "\u2B24";
                // _isConnected is still false here, so the dot starts red until OnResume or a
                // connection message sets the real state.
                SetNetWorkStatusTextColor();

                var prefs = PreferenceManager.GetDefaultSharedPreferences(this);
                // Read from default shared preferences; false when the key has never been stored.
                hideToolbarOption = prefs.GetBoolean("pref_key_hide_toolbar", false);

                // The drawer, navigation view and fragments are set up only after this await, so
                // drawer-related members are null until routes have loaded.
                // The route provider throws when it finds no routes (nor any stored), which counts
                // as no routes here.
                try
                {
                    _routes = await RoutesHelper.LoadRoutesAndStops(false, true);
                }
                catch (AggregateException)
                {
                    _routes = null;
                }

                // With no routes the user is told, the activity finishes and the method returns.
                // The drawer and fragments are never created, which is why later code checks
                // _drawer for null.
                if (_routes == null || !_routes.Any())
                {
                    await messageBox.ShowAsync(ResMgr.GetString("MOBILE.NoRoutesDefined", "No routes defined. Please use Avocet Dekstop to add some routes and stops for this user."));
                    Finish();
                    return;
                }

                // Prefers the route model already held in AppData; otherwise it takes the loaded
                // route whose id matches the last selected route id from settings.
                Route route = AppData.CurrentRoute?.Route ?? _routes.FirstOrDefault(route => route.Id == _applicationData.SettingsService.LastSelectedRouteId);

                // Puts the route into AppData.Routes and makes it current, which
                // OnSelectedStopChanged below needs.
                OnSelectedRouteChanged(route);

                // A stop is restored only when a stop id was saved; RoutesHelper.GetCurrentStop
                // resolves it within the chosen route.
                if (!string.IsNullOrEmpty(_applicationData.SettingsService.LastSelectedStopId))
                {
                    var stop = RoutesHelper.GetCurrentStop(route);
                    OnSelectedStopChanged(stop);
                }

                _drawer = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);

                // The toggle links the toolbar's navigation icon to the drawer. SyncState makes
                // the icon match the drawer's current open or closed state.
                drawerToggle = new ActionBarDrawerToggle(
                    this, _drawer, toolbar, Resource.String.navigation_drawer_open, Resource.String.navigation_drawer_close);
                _drawer.SetDrawerListener(drawerToggle);
                drawerToggle.SyncState();

                // Each time the drawer opens, the current route is fetched again so the
                // switch-route title stays accurate.
                _drawer.DrawerOpened += _drawer_DrawerOpened;
                
                // Must follow the _drawer assignment because the navigation view is looked up
                // inside the drawer.
                InitializeNavigationView();

                // showEquipmentList defaults to true, so an intent without extras opens the
                // equipment list. False adds the stops list directly, without a back-stack entry.
                var showEquipmentList = Intent.GetBooleanExtra("showEquipmentList", true);
                _isNavigatedFromSearch = Intent.GetBooleanExtra("isNavigatedFromSearch", false);

                if (showEquipmentList)
                {
                    var downloadData = Intent.GetBooleanExtra("downloadStopData", false);
                    var stopItemId = Intent.GetStringExtra("stopItemId");
                    NavigateToEquipmentFragment(downloadData, stopItemId, _isNavigatedFromSearch);
                }
                else
                {
                    AddStopsFragment();
                }
            }
            catch(Exception ex)
            {
                throw;
            }
        }
        public void NavigateToEquipmentFragment(bool downloadData = false, string stopItemId = null, bool isNavigatedFromSearch = false)
        {
            // The bundle travels in the context's Data; Redirect copies that into the fragment's
            // Arguments, where the fragment can read it under the same key.
            var navigationContext = NavigationContext.Default();
            var equipmentListFragmentBundle = new EquipmentListFragmentBundle
            {
                DownloadData = downloadData,
                IsNavigatedFromSearch = isNavigatedFromSearch,
                StopItemId = stopItemId
            };
            navigationContext.Data.PutObject<EquipmentListFragmentBundle>("velroren:fragment_data", equipmentListFragmentBundle);
            Redirect<EquipmentListFragment>(navigationContext);
        }

        /// <summary>
        /// Adds rather than replaces, tags the fragment with StopsFragmentTag so NavigateBack can
        /// find it, and adds no back-stack entry.
        /// </summary>
        public void AddStopsFragment()
        {
            _myStopsFragment = new MyStopsFragment();
            var transaction = SupportFragmentManager.BeginTransaction();
            transaction.Add(Resource.Id.main_activity_fragment, _myStopsFragment, StopsFragmentTag);
            transaction.Commit();
        }

        public void AddMapviewFragment()
        {
            var navigationContext = NavigationContext.Default();           
            Redirect<MapViewFragment>(navigationContext);
        }

        /// <summary>
        /// Adds a fragment
        /// </summary>
        /// <param name="fragment">The fragment to be added</param>
        public void AddFragment(Android.Support.V4.App.Fragment fragment, string tag)
        {
            var transaction = SupportFragmentManager.BeginTransaction();
            transaction.Add(Resource.Id.main_activity_fragment, fragment, tag);
            transaction.Commit();
        }


        /// <summary>
        /// Replaces a fragment
        /// </summary>
        /// <param name="fragment">The fragment to be added</param>
        private void ReplaceFragment(Android.Support.V4.App.Fragment fragment, string tag)
        {
            var transaction = SupportFragmentManager.BeginTransaction();
            transaction.Replace(Resource.Id.main_activity_fragment, fragment, tag);
            transaction.Commit();
        }

        /// <summary>
        /// The route is fetched asynchronously each time the drawer opens; SetRouteMenuItemName
        /// then posts the title change to the UI thread.
        /// </summary>
        private async void _drawer_DrawerOpened(object sender, DrawerLayout.DrawerOpenedEventArgs e)
        {
            CurrentRoute = await RoutesHelper.GetCurrentRoute();
            SetRouteMenuItemName();
        }

        /// <summary>
        /// Sets localized titles and action views for the drawer items, and checks My Stops by
        /// default.
        /// </summary>
        private void InitializeNavigationView()
        {
            _navigationView = _drawer.FindViewById<NavigationView>(Resource.Id.nav_view);
            _navigationView.NavigationItemSelected += NavigationView_NavigationItemSelected;        

            var workOfflineMenuItem = _navigationView.Menu.FindItem(Resource.Id.nav_work_offline);
            workOfflineMenuItem.SetTitle(ResMgr.GetString("MOBILE.WorkOffline", "Work Offline"));
            // The menu item itself is disabled and not checkable; the Switch in its action view
            // holds the work-offline state.
            workOfflineMenuItem.SetCheckable(false);
            workOfflineMenuItem.SetEnabled(false);

            var workOfflineactionViewSwitch = (Switch)workOfflineMenuItem.ActionView;
            workOfflineactionViewSwitch.CheckedChange += _workOfflineactionViewSwitch_CheckedChange;
            workOfflineactionViewSwitch.ContentDescription = "#workofflineswitch";
            // Checked is set after the handler is attached, so a stored true value raises
            // CheckedChange and runs the handler, subject to its Enabled check.
            workOfflineactionViewSwitch.Checked = _applicationData.SettingsService.WorkOffline;

            var switchRouteMenuItem = _navigationView.Menu.FindItem(Resource.Id.nav_switch_route);
            switchRouteMenuItem.SetTitle(ResMgr.GetString("MOBILE.SwitchRoute", "Switch Route"));

            AppCompatImageView switchRouteImage = (AppCompatImageView)switchRouteMenuItem.ActionView;
            switchRouteImage.SetImageResource(Resource.Drawable.r_next026);
            switchRouteImage.ContentDescription = "#switchroutearrow";

            var myStops = _navigationView.Menu.FindItem(Resource.Id.nav_mystops_fragment);
            myStops.SetTitle(ResMgr.GetString("MOBILE.MyStops", "My Stops"));


            // The reports item is given a title and shown only when the feature is enabled;
            // otherwise its visibility stays as the menu defines it.
            if (TinyIoCContainer.Current.Resolve<MobileClientObjectsShared.Settings.IFeatureSettings>().IsReportsEnable())
            {
                var reports = _navigationView.Menu.FindItem(Resource.Id.nav_reports);
                reports.SetTitle(ResMgr.GetString("MOBILE.Reports", "Reports"));
                reports.SetVisible(true);
            }

            var settings = _navigationView.Menu.FindItem(Resource.Id.nav_settings);
            settings.SetTitle(ResMgr.GetString("MOBILE.Settings", "Settings"));

            var aboutAndHelp = _navigationView.Menu.FindItem(Resource.Id.nav_aboutandhelp);
            aboutAndHelp.SetTitle(ResMgr.GetString("MOBILE.AboutAndHelp", "About & Help"));

            var signOut = _navigationView.Menu.FindItem(Resource.Id.nav_signout);
            signOut.SetTitle(ResMgr.GetString("MOBILE.SignOut", "Sign out"));
            signOut.SetCheckable(false);

            _navigationView.SetCheckedItem(Resource.Id.nav_mystops_fragment);
        }

        /// <summary>
        /// When the activity comes back from another activity, My Stops is marked again and the
        /// soft keyboard is requested hidden.
        /// </summary>
        protected override void OnRestart()
        {
            base.OnRestart();
            SetDefaultMenuSelection();

            Window.SetSoftInputMode(SoftInput.StateHidden);
        }

        /// <summary>
        /// Sets the MyStops fragment as the default selection
        /// </summary>
        private void SetDefaultMenuSelection()
        {
            // The null checks cover the case where routes never loaded and the drawer was never
            // set up.
            _drawer?.FindViewById<NavigationView>(Resource.Id.nav_view)?.SetCheckedItem(Resource.Id.nav_mystops_fragment);
        }

        /// <summary>
        /// The indicator opens the pending-changes list only when there are pending saves. It stays
        /// unclickable until that list closes.
        /// </summary>
        private void NetworkIndicatorButtonClick(object sender, EventArgs e)
        {
            var numPendingTransactions = _offlineSavingService.NumPendingTransactions();
            if (numPendingTransactions > 0)
            {
                _networkIndicatorButton.Clickable = false;
                var navigationContext = NavigationContext.Default();
                Redirect<PendingChangesFragment>(navigationContext);
            }
        }

        /// <summary>
        /// Pending-save messages carry the total count, so the text is rebuilt from it together
        /// with the current connection label.
        /// </summary>
        public void Handle(SaveTransactionCompleteMessage message)
        {
            RunOnUiThread(() =>
            {
                _networkIndicatorButton.Text = _GetNetworkStatusText(message.TotalPendingTransactions);
            });
        }

        public void Handle(SaveTransactionPendingMessage message)
        {
            RunOnUiThread(() =>
            {
                _networkIndicatorButton.Text = _GetNetworkStatusText(message.TotalPendingTransactions);
            });
        }


        void IHandle<BackgroundTaskStatusMessage>.Handle(BackgroundTaskStatusMessage message)
        {
            // Only the stop data process affects the status color, since IsSyncing checks only
            // that process.
            if (!message.ProcessType.Equals(BackgroundProcessTypes.StopDataProcess))
            {
                return;
            }

            RunOnUiThread(() =>
            {
                SetNetWorkStatusTextColor();
            });
        }

        /// <summary>
        /// Only forwards to the base class.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
        protected override void OnPause()
        {
            IsShellClosing = true;
            base.OnPause();
        }

        /// <summary>
        /// Connection state is refreshed from the service's raw IsOnline on every resume.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            IsConnected = _networkConnectionService.IsOnline;
        }

        /// <summary>
        /// When the drawer is open, one back press both closes it and navigates back.
        /// </summary>
        public override void OnBackPressed()
        {
            if (_drawer != null && _drawer.IsDrawerOpen(GravityCompat.Start))
            {
                _drawer.CloseDrawer(GravityCompat.Start);
            }
            NavigateBack();
        }

        /// <summary>
        /// Falls back to the localized "Switch Route" title when no current route is known; the
        /// menu lookup is skipped when the navigation view does not exist.
        /// </summary>
        private void SetRouteMenuItemName()
        {
            RunOnUiThread(() =>
            {
                var switchRouteMenuItem = _navigationView?.Menu.FindItem(Resource.Id.nav_switch_route);
                if (switchRouteMenuItem == null)
                {
                    return;
                }

                switchRouteMenuItem.SetTitle(CurrentRoute == null ? ResMgr.GetString("MOBILE.SwitchRoute", "Switch Route") : CurrentRoute?.Name);
            });
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Set up your ActionBar
            MenuInflater.Inflate(Resource.Menu.main, menu);
            return base.OnCreateOptionsMenu(menu);
        }

        /// <summary>
        /// Search starts SearchActivity and map view redirects to the map fragment. Settings and
        /// sign-out do nothing here; every item then goes to the base handler.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.search_equipments_action:
                    {
                        var searchActivity = new Intent(this, typeof(SearchActivity));
                        StartActivity(searchActivity);
                        break;
                    }

                case Resource.Id.mapview_action:
                    {
                        AddMapviewFragment();
                        break;
                    }

                case Resource.Id.action_settings:
                    {
                        break;
                    }

                case Resource.Id.action_signout:
                    {
                        break;
                    }
            }
            return base.OnOptionsItemSelected(item);
        }


        /// <summary>
        /// On confirmation, offline saving is paused and background tasks are stopped before
        /// caches, AppData routes and container registrations are cleared. Then the login activity
        /// starts and this one finishes. Cancel leaves everything unchanged.
        /// </summary>
        private async void signOutMenu_Click()
        {
            var result = await messageBox.ShowAsync(ResMgr.GetString("MOBILE.SignOutAlertTitle", "Are you sure you want to Sign Out?"), string.Empty, DialogButtonActionList.OKCancel);
            if (result == DialogButtonAction.Cancel) { return; }

            _offlineSavingService = TinyIoCContainer.Current.Resolve<IOfflineSavingService>();
            _offlineSavingService.PauseProcess(true);

            RoutesHelper.StopAllBackgroundTasks(false);
            ScreenCoordinator.ClearAllScreenCaches();

            OnClearApplicationData();
            UnregisterContainers();

            this.StartActivity(new Intent(this, typeof(LoginActivity)));
            Finish();
        }

        /// <summary>
        /// Removes these two registrations from the global container.
        /// </summary>
        private void UnregisterContainers()
        {
            TinyIoCContainer.Current.Unregister<ITransactionDataManager>();
            TinyIoCContainer.Current.Unregister<IReferenceItemCacheManager>();
        }

        /// <summary>
        /// Acts only when the sender is an enabled Switch. It stores the setting, refreshes
        /// IsConnected from the raw online state and, if the device is online, starts a background
        /// save without awaiting it. Toggling either way while online starts that save.
        /// </summary>
        private void _workOfflineactionViewSwitch_CheckedChange(object sender, EventArgs e)
        {
            Switch workOfflineactionView = sender as Switch;
            if (workOfflineactionView != null && workOfflineactionView.Enabled)
            {
                _applicationData.SettingsService.WorkOffline = workOfflineactionView.Checked;
                IsConnected = _networkConnectionService.IsOnline;
                if (_networkConnectionService.IsOnline)
                {
                    var saveBackgroundProcess = AvocetBackgroundProcess.Create(new Velroren.AvocetVM.Client.Mobile.Offline.SaveBackgroundProcess());
                    saveBackgroundProcess.StartAsync();
                }
            }
        }
        private void NavigationView_NavigationItemSelected(object sender, NavigationView.NavigationItemSelectedEventArgs e)
        {
            int itemId = e.MenuItem.ItemId;
            switch (itemId)
            {
                case Resource.Id.nav_mystops_fragment:
                    // Reuses the stored stops fragment, but this replace uses no tag, so
                    // NavigateBack's lookup by StopsFragmentTag will not find it.
                    if (_myStopsFragment == null)
                    {
                        _myStopsFragment = new MyStopsFragment();
                    }
                    SupportFragmentManager.BeginTransaction().Replace(Resource.Id.main_activity_fragment, _myStopsFragment).Commit();
                    break;
                case Resource.Id.nav_switch_route:
                    // Switching routes needs a connection. The routes fragment reports back
                    // through IRouteChangedDelegate, gets a back-stack entry, and ShowBackButton
                    // locks the drawer while it is shown.
                    if (_networkConnectionService.IsOnline)
                    {
                        var routeFragment = new RoutesFragment() { RouteChangedDelegate = this };

                        var transaction = SupportFragmentManager.BeginTransaction();

                        transaction.Replace(Resource.Id.main_activity_fragment, routeFragment, "RouteFragment");
                        transaction.AddToBackStack(null);

                        transaction.Commit();
                        ShowBackButton(true);
                    }
                    else
                    {
                        // Not awaited; the drawer is closed while the message is still showing.
                        ShowNetworkErrorMessageOnRouteSwitchAsync();
                    }
                    break;
                case Resource.Id.nav_reports:
                    // Reports also need a connection; the URL check happens in LaunchReport.
                    if (_networkConnectionService.IsOnline)
                    {
                        LaunchReport();
                    }
                    else
                    {
                        ShowNetworkErrorMessageOnReportLaunchAsync();
                    }
                    break;
                case Resource.Id.nav_settings:
                    var settingsActivity = new Intent(this, typeof(SettingsActivity));
                    StartActivity(settingsActivity);
                    break;
                case Resource.Id.nav_aboutandhelp:
                    var aboutAndHelpActivity = new Intent(this, typeof(HelpActivity));
                    StartActivity(aboutAndHelpActivity);
                    break;
                case Resource.Id.nav_signout:
                    signOutMenu_Click();
                    break;
                case Resource.Id.nav_work_offline:
                    break;
            }
            // Runs for every item, including sign-out, whose confirmation continues
            // asynchronously.
            _drawer.CloseDrawers();
        }

        /// <summary>
        /// The URL must be non-empty and match Android's WebUrl pattern before it is opened through
        /// an ActionView intent. Otherwise a message is shown, and confirming it re-checks My
        /// Stops.
        /// </summary>
        private async Task LaunchReport()
        {
            var reportUrl = TinyIoCContainer.Current.Resolve<MobileClientObjectsShared.Settings.IFeatureSettings>().GetReportUrl();
            if (!string.IsNullOrEmpty(reportUrl) && Patterns.WebUrl.Matcher(reportUrl).Matches())
            {
                var uri = Android.Net.Uri.Parse(reportUrl);
                var intent = new Intent(Intent.ActionView, uri);
                StartActivity(intent);
            }
            else
            {
                if (await messageBox.ShowAsync(ResMgr.GetString("MOBILE.InvalidReportServerURL", "SSRS ReportServer URL is not valid"), string.Empty, DialogButtonActionList.OK) == DialogButtonAction.OK)
                {
                    SetDefaultMenuSelection();
                }
            }

        }

        /// <summary>
        /// Confirming the message moves the drawer selection back to My Stops.
        /// </summary>
        private async Task ShowNetworkErrorMessageOnReportLaunchAsync()
        {
            var messageTitle = ResMgr.GetString("MOBILE.LaunchReport", "Launch Report");
            if (await messageBox.ShowAsync(NetworkConnectionRequiredMessageBox.GetNetworkConnectionRequiredMessage(messageTitle), messageTitle, DialogButtonActionList.OK) == DialogButtonAction.OK)
            {
                SetDefaultMenuSelection();
            }
        }

        private async Task ShowNetworkErrorMessageOnRouteSwitchAsync()
        {
            var messageTitle = ResMgr.GetString("MOBILE.RouteSelection", "Route Selection");
            if (await messageBox.ShowAsync(NetworkConnectionRequiredMessageBox.GetNetworkConnectionRequiredMessage(messageTitle), messageTitle, DialogButtonActionList.OK) == DialogButtonAction.OK)
            {
                SetDefaultMenuSelection();
            }
        }

        /// <summary>
        /// true locks the drawer closed, swaps the drawer icon for an up arrow and routes toolbar
        /// navigation clicks to OnClick, which performs back. false undoes each of these steps.
        /// </summary>
        public void ShowBackButton(bool show)
        {
            if (show)
            {
                _drawer?.SetDrawerLockMode(DrawerLayout.LockModeLockedClosed);
                drawerToggle.DrawerIndicatorEnabled = false;
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                drawerToggle.ToolbarNavigationClickListener = this;
            }
            else
            {
                _drawer?.SetDrawerLockMode(DrawerLayout.LockModeUnlocked);
                SupportActionBar.SetDisplayHomeAsUpEnabled(false);
                drawerToggle.DrawerIndicatorEnabled = true;
                drawerToggle.ToolbarNavigationClickListener = null;
            }
        }

        /// <summary>
        /// Receives toolbar navigation clicks while the back button is shown.
        /// </summary>
        public void OnClick(View v)
        {
            OnBackPressed();
        }
        /// <summary>
        /// Invisible slides the container up by the status toolbar's Bottom, in pixels; Visible
        /// slides it back to 0. Any other state is ignored.
        /// </summary>
        private void SetToolbarVisibility(ViewStates state)
        {
            if (state == ViewStates.Invisible)
            {
                toolbarContainer.Animate()
                    .TranslationY(-networkStatusIndicatorToolbar.Bottom)
                    .SetInterpolator(new AccelerateInterpolator()).Start();
            }
            if (state == ViewStates.Visible)
            {
                toolbarContainer.Animate()
                   .TranslationY(0)
                   .SetInterpolator(new AccelerateInterpolator()).Start();
            }
        }


        public void OnSaveRecord()
        {
        }
        /// <summary>
        /// Recomputes the change interval for the new date. This uses DataConfig.AppId, while
        /// OnCreate uses the stored last application id.
        /// </summary>
        public void Handle(AsOfDateMessage message)
        {
            _asOfDate = message.AsOfDate;
            ScreenCoordinator.GetChangeInterval(_asOfDate, "EVENT", DataConfig.AppId, out _fromDate, out _toDate);

        }

        /// <summary>
        /// The indicator shows online only when connected and work-offline is off. For example,
        /// connected with work-offline on shows "Offline" and a red dot.
        /// </summary>
        public void Handle(ConnectionChangedMessage message)
        {
            RunOnUiThread(() =>
            {
                _offlineSavingService = TinyIoCContainer.Current.Resolve<IOfflineSavingService>();
                IsConnected = message.IsConnected && !_applicationData.SettingsService.WorkOffline;
            });
        }

        public void OnNavgationDateChanged(DateTime newDateTime)
        {
        }

        /// <summary>
        /// Merges incoming screen params into the current stop's screen models, keyed by
        /// ScreenCoordinator.BuildScreenId. For example, existing ids A and B plus incoming A and
        /// C: A gets new params, C is added and B is kept.
        /// </summary>
        public void OnEquipmentListLoaded(List<ScreenParams> screenParamsList)
        {
            var stop = AppData?.CurrentRoute?.CurrentStop;

            var currentScreenModelList = stop?.ScreenModelList ?? new List<ScreenModel>();

            foreach (var screenParams in screenParamsList)
            {
                var screenId = ScreenCoordinator.BuildScreenId(screenParams);

                var existingItem = currentScreenModelList.FirstOrDefault(screenModel => screenModel.ScreenId == screenId);

                if (existingItem == null)
                {
                    var screenModel = new ScreenModel { ScreenParams = screenParams, ScreenId = screenId };
                    currentScreenModelList.Add(screenModel);
                }
                else
                {
                    existingItem.ScreenParams = screenParams;
                }
            }

            AppData.CurrentRoute.CurrentStop.ScreenModelList = currentScreenModelList;
        }

        /// <summary>
        /// Throws when no current stop is set. A model with an unknown ScreenId is added and made
        /// current. A known one gets the new Title, SubTitle and Controller and stays the current
        /// instance, so references held elsewhere remain valid.
        /// </summary>
        public void OnSelectedEquipmentChanged(DataModels.ScreenModel screenModel)
        {
            if (AppData.CurrentRoute.CurrentStop == null)
            {
                throw new Exception("AppData Current stop has not been set");
            }

            var existingModel = AppData.CurrentRoute.CurrentStop.ScreenModelList.FirstOrDefault(sp => sp.ScreenId == screenModel.ScreenId);
            if (existingModel == null)
            {
                AppData.CurrentRoute.CurrentStop.ScreenModelList.Add(screenModel);
                AppData.CurrentRoute.CurrentStop.CurrentScreenModel = screenModel;
            }
            else
            {
                existingModel.Title = screenModel.Title;
                existingModel.SubTitle = screenModel.SubTitle;
                existingModel.Controller = screenModel.Controller;

                AppData.CurrentRoute.CurrentStop.CurrentScreenModel = existingModel;
            }

        }

        /// <summary>
        /// The screen id is rebuilt from the current screen model's params, and the controller is
        /// attached to the matching model; with no match nothing changes.
        /// </summary>
        public void OnSelectedEquipmentLoaded(IScreenController controller)
        {
            if (AppData.CurrentRoute.CurrentStop == null)
            {
                throw new Exception("AppData Current stop has not been set");
            }

            var screenId = ScreenCoordinator.BuildScreenId(AppData.CurrentRoute.CurrentStop.CurrentScreenModel.ScreenParams);

            var existingScreenModel = AppData.CurrentRoute.CurrentStop.ScreenModelList.FirstOrDefault(sp => sp.ScreenId == screenId);
            if (existingScreenModel != null)
            {
                existingScreenModel.Controller = controller;
            }
        }

        /// <summary>
        /// Clears the shared route tree; sign-out calls this before returning to login.
        /// </summary>
        public void OnClearApplicationData()
        {
            AppData.Routes = null;
            AppData.CurrentRoute = null;
        }

        /// <summary>
        /// Reuses an existing route model with the same id, keeping its stops and screen state.
        /// Otherwise it wraps the route in a new model, creating the list if needed, and appends
        /// it.
        /// </summary>
        public void OnSelectedRouteChanged(Route newRoute)
        {
            if (AppData.Routes != null && AppData.Routes.Count > 0 && AppData.Routes.Any(r => r.Route.Id == newRoute.Id))
            {
                AppData.CurrentRoute = AppData.Routes.FirstOrDefault(r => r.Route.Id == newRoute.Id);
            }
            else
            {
                var routeModel = new RouteModel { Route = newRoute };
                AppData.CurrentRoute = routeModel;
                if (AppData.Routes == null)
                {
                    AppData.Routes = new List<RouteModel>();
                }

                AppData.Routes.Add(routeModel);
            }
        }

        /// <summary>
        /// Ignored when no route is current. Stops are merged by Stop.Id: an existing model keeps
        /// its screen state and only gets the new Stop. Stops missing from the input are kept, and
        /// the list is re-sorted by Order, so orders 3, 1, 2 become 1, 2, 3.
        /// </summary>
        public void OnStopsListLoaded(List<Stop> stops)
        {
            var route = AppData.CurrentRoute;
            if (route == null)
            {
                return;
            }

            if (route.Stops == null)
            {
                route.Stops = new List<StopModel>();
            }

            foreach (var stop in stops)
            {
                var existingItem = route.Stops.FirstOrDefault(stopModel => stopModel.Stop.Id == stop.Id);
                if (existingItem == null)
                {
                    existingItem = new StopModel { Stop = stop };
                    route.Stops.Add(existingItem);
                }
                else
                {
                    existingItem.Stop = stop;
                }
            }

            route.Stops = route.Stops.OrderBy(stopModel => stopModel.Stop.Order).ToList();
            AppData.CurrentRoute = route;
        }

        /// <summary>
        /// Selects the existing stop model with the same id so its screen models survive; otherwise
        /// a new model is created, appended and made current.
        /// </summary>
        public void OnSelectedStopChanged(Stop newStop)
        {
            var stopModel = new StopModel { Stop = newStop };
            if (AppData.CurrentRoute.Stops != null && AppData.CurrentRoute.Stops.Count > 0 && AppData.CurrentRoute.Stops.Any(s => s.Stop.Id == newStop.Id))
            {
                AppData.CurrentRoute.CurrentStop = AppData.CurrentRoute.Stops.FirstOrDefault(s => s.Stop.Id == newStop.Id);
            }
            else
            {
                AppData.CurrentRoute.CurrentStop = stopModel;
                if (AppData.CurrentRoute.Stops == null)
                {
                    AppData.CurrentRoute.Stops = new List<StopModel>();
                }

                AppData.CurrentRoute.Stops.Add(stopModel);
            }
        }

        /// <summary>
        /// Same lookup as OnSelectedEquipmentLoaded, but attaches the screen host instead of the
        /// controller.
        /// </summary>
        public void OnSelectedRecordLoaded(IScreenHost screenHost)
        {
            if (AppData.CurrentRoute.CurrentStop == null)
            {
                throw new Exception("AppData Current stop has not been set");
            }

            var screenId = ScreenCoordinator.BuildScreenId(AppData.CurrentRoute.CurrentStop.CurrentScreenModel.ScreenParams);

            var existingScreenModel = AppData.CurrentRoute.CurrentStop.ScreenModelList.FirstOrDefault(sp => sp.ScreenId == screenId);
            if (existingScreenModel != null)
            {
                existingScreenModel.ScreenHost = screenHost;
            }
        }
        /// <summary>
        /// These overloads build a NavigationContext from their arguments and always allow fragment
        /// reuse.
        /// </summary>
        public void Redirect<TFragment>()
            where TFragment : FragmentBase
        {
            Redirect<TFragment>(NavigationContext.Default(), true);
        }
        public void Redirect<TFragment>(bool addToBackStack)
            where TFragment : FragmentBase
        {
            Redirect<TFragment>(NavigationContext.Default(addToBackStack, Resource.Id.main_activity_fragment), true);
        }

        public void Redirect<TFragment>(int containerId)
            where TFragment : FragmentBase
        {
            Redirect<TFragment>(NavigationContext.Default(true, containerId), true);
        }

        public void Redirect<TFragment>(bool addToBackStack, int containerId)
            where TFragment : FragmentBase
        {
            Redirect<TFragment>(NavigationContext.Default(addToBackStack, containerId), true);
        }

        /// <summary>
        /// Reuses a cached fragment when allowed; otherwise it creates one through Activator, which
        /// needs a public parameterless constructor. The context's Data replaces the fragment's
        /// Arguments on every call.
        /// </summary>
        public void Redirect<TFragment>(NavigationContext navigationContext, bool reuseFragment = true)
            where TFragment : FragmentBase
        {
            Type fragmentType = typeof(TFragment);

            FragmentBase fragment = null;

            if (reuseFragment)
            {
                if (this.Fragments != null && this.Fragments.Any())
                {
                    fragment = this.Fragments.FirstOrDefault(entry => entry.Key == fragmentType.FullName).Value;
                }
            }

            if (fragment == null)
            {
                fragment = Activator.CreateInstance(fragmentType) as FragmentBase;
            }

            fragment.Arguments = navigationContext.Data;
            this.ReplaceContent(fragment, navigationContext, reuseFragment);
        }

        /// <summary>
        /// Returns silently when the target container is not a FrameLayout in this layout. The
        /// fragment's Name is used as both the transaction tag and the back-stack entry name that
        /// NavigateBack(string) matches.
        /// </summary>
        private void ReplaceContent(FragmentBase fragment, NavigationContext navigationContext, bool reuseFragment)
        {
            try
            {
                if (FindViewById<FrameLayout>(navigationContext.ContainerResourceId) == null)
                {
                    return;
                }

                var transaction = this.SupportFragmentManager.BeginTransaction();

                if (navigationContext.AddInsteadOfReplace)
                {
                    transaction.Add(navigationContext.ContainerResourceId, fragment, fragment.Name);
                }
                else
                {
                    transaction.Replace(navigationContext.ContainerResourceId, fragment, fragment.Name);
                }

                if (navigationContext.AddToBackStack)
                {
                    transaction.AddToBackStack(fragment.Name);
                }

                // CommitAllowingStateLoss also commits after the activity state has been saved,
                // accepting that this change may be lost on restore.
                transaction.CommitAllowingStateLoss();

                if (this.Fragments == null)
                {
                    this.Fragments = new Dictionary<string, FragmentBase>();
                }


                if (reuseFragment)
                {
                    // Only the first fragment with a given Name is cached; later ones with the
                    // same Name are not stored.
                    if (!this.Fragments.ContainsKey(fragment.Name))
                    {
                        this.Fragments.Add(fragment.Name, fragment);
                    }
                }


                CurrentFragment = fragment;
            }

            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Checks the cases in order: search entry with one back-stack entry, equipment list opened
        /// from search, no tagged stops list with one entry, a tagged stops list with one or two
        /// entries, then a plain pop. With an empty back stack the activity finishes only when
        /// disableActivityFinish is false. OnBackPressed passes the default true, so back does
        /// nothing there.
        /// </summary>
        public void NavigateBack(bool disableActivityFinish = true)
        {
            try
            {
                if (_isNavigatedFromSearch && SupportFragmentManager.BackStackEntryCount == 1)
                {
                    SupportFragmentManager.PopBackStack();
                    base.OnBackPressed();
                    return;
                }

                if (SupportFragmentManager != null)
                {
                    if (_equipmentListFragment != null && _equipmentListFragment.IsNavigatedFromSearch)
                    {
                        base.OnBackPressed();
                    }
                    else
                    {
                        var list = SupportFragmentManager.FindFragmentByTag(StopsFragmentTag);

                        // Builds a fresh stops list when none is tagged; replacing does not remove
                        // the one back-stack entry.
                        if (list == null && SupportFragmentManager.BackStackEntryCount == 1)
                        {
                            _myStopsFragment = new MyStopsFragment();
                            ReplaceFragment(_myStopsFragment, StopsFragmentTag);
                            ShowBackButton(false);
                            return;
                        }

                        if (list != null)
                        {
                            if (SupportFragmentManager.BackStackEntryCount == 2 || SupportFragmentManager.BackStackEntryCount == 1)
                            {
                                ReplaceFragment(list, StopsFragmentTag);
                                ShowBackButton(false);
                                _myStopsFragment?.UpdateToolbar();
                                return;
                            }
                        }

                        if (SupportFragmentManager.BackStackEntryCount > 0)
                        {
                            SupportFragmentManager.PopBackStack();
                            _myStopsFragment?.UpdateToolbar();
                        }
                        else if (!disableActivityFinish)
                        {
                            this.Finish();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }


        /// <summary>
        /// Searches the back stack from newest to oldest for the first entry named fragmentName and
        /// pops to it immediately, including that entry when closeFragmentToo is set. With no match
        /// nothing happens.
        /// </summary>
        public void NavigateBack(string fragmentName, bool closeFragmentToo = false)
        {
            try
            {
                // This uses SupportFragmentManager, where all navigation transactions are
                // committed.
                var fragmentManager = this.SupportFragmentManager;

                if (fragmentManager != null)
                {
                    for (int i = fragmentManager.BackStackEntryCount - 1; i >= 0; i--)
                    {
                        var entry = fragmentManager.GetBackStackEntryAt(i);

                        if (entry.Name == fragmentName)
                        {
                            fragmentManager.PopBackStackImmediate(entry.Name, closeFragmentToo ? Android.Support.V4.App.FragmentManager.PopBackStackInclusive : 0);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns true when there is nothing to change or the online change completed; returns
        /// false when offline, after showing the network-required message, or if the change did
        /// not complete.
        /// </summary>
        public async Task<bool> RouteChanged(List<Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops.Route> routes, string selectedRouteID, bool savePendingChanges)
        {
            // Nothing changes only when both the stored id and CurrentRoute already match the
            // selected id.
            if (_applicationData.SettingsService.LastSelectedRouteId == selectedRouteID && CurrentRoute != null && CurrentRoute.Id == selectedRouteID)
            {
                return true;
            }

            if (_networkConnectionService.IsOnline)
            {
                var previouslySelectedRouteID = _applicationData.SettingsService.LastSelectedRouteId;

                // The new id is saved before the change is attempted, so it stays saved even if
                // the change throws.
                _applicationData.SettingsService.LastSelectedRouteId = selectedRouteID;
                var previouslySelectedRoute = routes.FirstOrDefault(r => r.Id == previouslySelectedRouteID);

                _customProgressDialog = new CustomProgressDialog(this);
                _customProgressDialog.ShowProgressDialog(ResMgr.GetString("MOBILE.GettingRouteHistory", "Getting route history..."), string.Empty, false);

                var routeChangeWasSuccessful = false;
                try
                {
                    // Progress text from the route change goes to the dialog as it arrives.
                    var newRoute = await RoutesHelper.RouteChanged(
                        savePendingChanges,
                        (p =>
                        {
                            _customProgressDialog.SetMessage(p);
                        }));
                    CurrentRoute = newRoute;
                    // The first stop is the one matching the last selected stop id, or null if the
                    // new route has none.
                    var firstStop = newRoute.Stops.FirstOrDefault(s => s.Id == _applicationData.SettingsService.LastSelectedStopId);
                    await RoutesHelper.StartBackgroundTasksForStopData(newRoute, firstStop, false, true, true);
                    routeChangeWasSuccessful = true;

                    var fragment = new MyStopsFragment();

                    // A fresh stops list replaces the content, with no tag and no back-stack
                    // entry.
                    this.SupportFragmentManager.BeginTransaction().Replace(Resource.Id.main_activity_fragment, fragment).Commit();
                }
                finally
                {
                    _customProgressDialog.HideProgressDialog();
                }
                return routeChangeWasSuccessful;
            }

            // Offline: the message is shown without awaiting it, and false is returned at once.
            NetworkConnectionRequiredMessageBox.PresentNetworkConnectionRequiredMessageBox(ResMgr.GetString("MOBILE.RouteSelection", "Route Selection"), this, false);
            return false;
        }


        public override bool DispatchTouchEvent(MotionEvent motionEvent)
        {
            // On move events while an EditText has focus, the touch is mapped into the view's
            // parent coordinates. For example, Left 20, on-screen x 50 and RawX 300 give x = 270.
            // If Right is 200, the touch is outside, so the keyboard is hidden and focus is
            // cleared.
            if (motionEvent.Action == MotionEventActions.Move)
            {
                View v = CurrentFocus;

                if (v is EditText)
                {
                    int[] sourceCoordinates = new int[2];
                    v.GetLocationOnScreen(sourceCoordinates);
                    float x = motionEvent.RawX + v.Left - sourceCoordinates[0];
                    float y = motionEvent.RawY + v.Top - sourceCoordinates[1];
                    if (x < v.Left || x > v.Right || y < v.Top || y > v.Bottom)
                    {
                        v.RequestFocusFromTouch();
                        this.HideSoftKeyboard();
                        if (v != null)
                            v.ClearFocus();
                    }
                }
            }
            // The event always continues to the base class, so views still receive the touch.
            return base.DispatchTouchEvent(motionEvent);
        }
    }
}
