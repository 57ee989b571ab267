/*
 * Drives the "My Stops" screen: it lists the current route's stops in a RecyclerView and lets the
 * user pick a navigation date, filter stops by distance from the device, and refresh the route
 * from the server. Route and its stops are read from the host activity through
 * IFragmentCoordinator, and FilteredStops rebuilds the shared list the adapter shows. The
 * proximity filter runs through a bottom sheet whose check box, seek bar and apply and clear
 * buttons feed the filter field, which is then read by FilteredStops, the toolbar title and the
 * filter icon tint. Refresh stops background work, reloads routes, saves or flushes pending
 * transactions, clears caches and reselects the route before rebinding the list. Handlers added to
 * activity-owned toolbar views in OnCreateView are removed again in OnDestroyView.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V4.Graphics.Drawable;
using Android.Support.V7.Widget;
using Android.Utilities;
using Android.Views;
using Android.Widget;
using Velroren.Avocet.Android.ClientObjects.Controls;
using Velroren.Avocet.Android.ClientObjects.UI;

using AvocetMobile.Shell.Activities;
using AvocetMobile.Shell.Adapters;

using Caliburn.Micro;

using Velroren.Avocet.Android.ClientObjects.Utilities;

using Velroren.AvocetVM;
using Velroren.AvocetVM.Calculation;
using Velroren.AvocetVM.Client;
using Velroren.AvocetVM.Client.Mobile.BackgroundProcessManager;
using Velroren.AvocetVM.Client.Mobile.Caching;
using Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops;
using Velroren.AvocetVM.Client.Mobile.HandlerMessages;
using Velroren.AvocetVM.Client.Mobile.Network;
using Velroren.AvocetVM.Client.Mobile.Offline;
using Velroren.AvocetVM.Client.Mobile.Routes;
using Velroren.AvocetVM.Client.Mobile.ScreenUtils;
using Velroren.AvocetVM.Client.Mobile.Settings;
using Velroren.AvocetVM.Client.Resources;
using Velroren.AvocetVM.Client.UI;
using Velroren.AvocetVM.ItemCore;

using TinyIoC;

using AlertDialog = Android.App.AlertDialog;

using Location = Android.Locations.Location;

namespace AvocetMobile.Shell.Fragments
{
    /// <summary>
    /// Also serves as the date picker callback and as the GPS location listener used while waiting
    /// for a first fix for the proximity filter.
    /// </summary>
    public class MyStopsFragment : Android.Support.V4.App.Fragment, DatePickerDialog.IOnDateSetListener, ILocationListener
    {
        /// <summary>
        /// Static, so every instance of this fragment shares it; it serializes the sync-status row
        /// updates done in StopPropertyChanged.
        /// </summary>
        private static readonly object _lock = new object();

        /// <summary>
        /// Date the stop list is shown for; seeded from the last date entered in settings and
        /// changed through the toolbar date picker.
        /// </summary>
        private DateTime _navigationDate;
        private RecyclerView _stopsRecyclerView;
        /// <summary>
        /// Lives in the activity's parent toolbar, so its Click handler must be removed in
        /// OnDestroyView.
        /// </summary>
        private Android.Widget.ImageButton refreshButton;
        private StopListAdapter stopListAdapter;
        private Android.Support.V7.Widget.Toolbar supportToolbar;
        private CustomProgressDialog _customProgressDialog;
        private readonly ISettingsService _settingsService;
        private readonly INetworkConnectionService _networkConnectionService;
        private readonly ITransactionDataManager _transactionDataManager;
        private readonly IOfflineSavingService _offlineSavingService;
        private readonly IReferenceItemCacheManager _referenceItemCachemanager;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Resolved by the StopDataProcess name; refresh checks whether it is running before it
        /// starts.
        /// </summary>
        private readonly IBackgroundManager _stopDataProcessBackgroundManager;
        private IFragmentCoordinator _fragmentCoordinator;
        /// <summary>
        /// Bounds of the date picker, filled by ScreenCoordinator.GetChangeInterval either in
        /// OnCreateView or lazily on the first toolbar click.
        /// </summary>
        private DateTime _fromDate;
        private Drawable filterIcon;
        /// <summary>
        /// Nearest and farthest stop distances converted to _displayUnit; they only choose how many
        /// decimals the seek bar label shows.
        /// </summary>
        private float _minproximity;
        private float _maxproximity;
        /// <summary>
        /// One of "mi", "ft", "km" or "m", chosen by GetProximityUnits the first time it is needed.
        /// </summary>
        private string _displayUnit;
        private TextView valueLabel;
        /// <summary>
        /// Seek bar position in metres, the unit of Location.DistanceTo, and the radius stored in
        /// the filter on apply.
        /// </summary>
        private float proximityValue;
        private BottomSheetDialog bottomSheetDialog;
        /// <summary>
        /// Android location distances are in metres, so seek bar values are converted from this
        /// unit only for display.
        /// </summary>
        private string _baseUnit = "m";
        private SeekBar seekBar;
        private CheckBox proximityCheckBox;
        private LocationManagerHelper locationManagerHelper;
        private MessageBoxWrapperAndroid messageBox;
        /// <summary>
        /// True while GPS updates were requested because no last location was known, so they can be
        /// removed later.
        /// </summary>
        private bool isLocationUpdateEnable;
        private DateTime _toDate;
        /// <summary>
        /// Null or a filter that is not applied means the full stop list is shown.
        /// </summary>
        private MobileClientObjectsShared.FilterMechanism.FilterInfo filter;

        private TextView _title1;
        private TextView _title2;
        private TextView _title3;

        /// <summary>
        /// Reused list instance: FilteredStops refills it on every read and StopPropertyChanged
        /// searches it for adapter positions.
        /// </summary>
        private List<Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops.Stop> _filteredStops = new List<Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops.Stop>();
        public MyStopsFragment()
        {
            // Services come from the TinyIoC container at construction, so they must be registered
            // before the fragment is created.
            _settingsService = TinyIoCContainer.Current.Resolve<ISettingsService>();
            _networkConnectionService = TinyIoCContainer.Current.Resolve<INetworkConnectionService>();
            _transactionDataManager = TinyIoCContainer.Current.Resolve<ITransactionDataManager>();
            _offlineSavingService = TinyIoCContainer.Current.Resolve<IOfflineSavingService>();
            _referenceItemCachemanager = TinyIoCContainer.Current.Resolve<IReferenceItemCacheManager>();
            _eventAggregator = TinyIoCContainer.Current.Resolve<IEventAggregator>();
            _stopDataProcessBackgroundManager = TinyIoCContainer.Current.Resolve<IBackgroundManager>(BackgroundProcessTypes.StopDataProcess.ToString());
            // Registers this fragment with the event aggregator so messages can be delivered to
            // it.
            _eventAggregator.Subscribe(this);
        }

        /// <summary>
        /// The host activity must implement IFragmentCoordinator; the cast result is cached on the
        /// first read, and null is returned when no route is selected.
        /// </summary>
        public Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops.Route Route
        {
            get
            {
                if (_fragmentCoordinator == null)
                {
                    _fragmentCoordinator = Activity as IFragmentCoordinator;
                }
                return _fragmentCoordinator.AppData.CurrentRoute?.Route;
            }
        }

        /// <summary>
        /// Returns the live Stops list of the current route, or a fresh empty list when there is no
        /// route.
        /// </summary>
        private List<Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops.Stop> StopsToDisplay
        {
            get
            {
                if (Route != null)
                {
                    return Route.Stops;
                }
                else
                {
                    return new List<Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops.Stop>();
                }
            }
        }

        /// <summary>
        /// Each read clears and refills _filteredStops: nearby stops when a filter is applied,
        /// otherwise all stops of the route or none.
        /// </summary>
        private List<Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops.Stop> FilteredStops
        {
            get
            {
                _filteredStops.Clear();
                if (IsFilterApplied)
                {
                    _filteredStops.AddRange(GetNearbyStops(filter));
                    return _filteredStops;
                }

                _filteredStops.AddRange(Route == null ? new List<Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops.Stop>() : Route.Stops);
                return _filteredStops;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            //this is used in order for the event of an activity occur in the fragment level.
            this.HasOptionsMenu = true;

            // The time part is dropped so the picker and adapter work on whole days.
            _navigationDate = _settingsService.LastDateEntered.Date;

            InitailizeToolBar();

            // With no stops the empty-state layout is returned and the change interval is left
            // unset; SetFromDateAndToDate fills it later if needed.
            if (StopsToDisplay.Count == 0)
            {
                View noTransactionsView = inflater.Inflate(Resource.Layout.frag_no_transactions, container, false);
                noTransactionsView.FindViewById<TextView>(Resource.Id.noTransactions).Text = ResMgr.GetString("MOBILE.NoStopsAvailable", "No stops available");
                return noTransactionsView;
            }
            else
            {
                //Initialise _fromDate & _toDate
                ScreenCoordinator.GetChangeInterval(_settingsService.AsOfDate, "EVENT", _settingsService.LastApplicationId.Key, out _fromDate, out _toDate);
            }

            // Only this layout holds the stops recycler view used in OnViewCreated.
            return inflater.Inflate(Resource.Layout.frag_my_stops, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            //To dismiss the soft keyboard if it is open.
            Activity.HideSoftKeyboard();

            // Uses the same count check as OnCreateView, so the recycler setup runs only when the
            // stops layout was inflated.
            if (StopsToDisplay.Count > 0)
            {
                _stopsRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.stops_recycler_view);
                var linearLayoutManager = new LinearLayoutManager(Activity);
                _stopsRecyclerView.SetLayoutManager(linearLayoutManager);

                _fragmentCoordinator = Activity as IFragmentCoordinator;
                // Hands the full stop list to the coordinator, while the adapter below gets
                // FilteredStops, which may be narrower.
                _fragmentCoordinator.OnStopsListLoaded(StopsToDisplay);

                stopListAdapter = new StopListAdapter(Activity, Route, FilteredStops, _navigationDate);

                _stopsRecyclerView.SetAdapter(stopListAdapter);
                RecyclerView.ItemDecoration dividerItemDecoration = new DividerItemDecoration(Activity, DividerItemDecoration.Vertical);
                dividerItemDecoration.SetDrawable(ContextCompat.GetDrawable(Activity, Resource.Drawable.vertical_divider));
                _stopsRecyclerView.AddItemDecoration(dividerItemDecoration);
            }
        }

        /// <summary>
        /// Configures toolbar views that belong to the activity, not this fragment's view, so their
        /// state and handlers outlive the view unless removed.
        /// </summary>
        private void InitailizeToolBar()
        {
            supportToolbar = Activity.FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.support_toolbar);

            //Title for Toolbar
            _title1 = Activity.FindViewById<TextView>(Resource.Id.txt_toolbar_title_1);
            _title2 = Activity.FindViewById<TextView>(Resource.Id.txt_toolbar_title_2);
            _title3 = Activity.FindViewById<TextView>(Resource.Id.txt_toolbar_title_3);
            _title3.Visibility = ViewStates.Gone;
            _title3.Text = string.Empty;

            //Date
            _title2.Visibility = ViewStates.Visible;
            // The date shown here is _navigationDate, which OnCreateView sets just before calling
            // this method.
            _title2.Text = AndroidDateUtils.GetToolbarDate(_navigationDate, Context);

            //Clickable title
            supportToolbar.Click += SupportToolbarClick;

            Android.Support.V7.Widget.Toolbar parentToolbar = Activity.FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.parenttoolbar);
            parentToolbar.Visibility = ViewStates.Visible;

            //Refresh button
            refreshButton = parentToolbar.FindViewById<ImageButton>(Resource.Id.refresh);
            refreshButton.Visibility = ViewStates.Visible;
            refreshButton.Click += OnRefreshClick;
            refreshButton.ContentDescription = "#refreshbutton";

            (Activity as Activities.MainActivity).ShowBackButton(false);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.filter:
                    // Keeps the icon so that apply and clear can retint it to show whether a
                    // filter is active.
                    filterIcon = item.Icon;
                    ShowFilterBottomSheet();
                    break;

                case Resource.Id.map_view:
                    break;
                case Resource.Id.refresh:
                    break;
            }
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Sets the seek bar range in metres from the nearest and farthest stop, and the
        /// display-unit bounds used for the label; it returns true in every case.
        /// </summary>
        private bool SetProximityFilterValues(Location currLococation)
        {
            if (string.IsNullOrEmpty(_displayUnit))
            {
                _displayUnit = GetProximityUnits();
            }

            double minDistance, maxDistance;
            GetMinMaxStopDistances(currLococation, out minDistance, out maxDistance);

            _minproximity = GetProximityValueInUnit((float)minDistance, _baseUnit, _displayUnit);
            _maxproximity = GetProximityValueInUnit((float)maxDistance, _baseUnit, _displayUnit);
            // Example: stops 120.4 m and 980.7 m away give a seek bar range of 120 to 981.
            seekBar.Max = (int)Math.Ceiling(maxDistance);
            seekBar.Min = (int)Math.Floor(minDistance);

            return true;
        }

        /// <summary>
        /// The three listed country codes get miles or feet, every other locale kilometres or
        /// metres; the application's small-unit flag picks feet or metres.
        /// </summary>
        public string GetProximityUnits()
        {
            var useSmallUnitForFilter = MobileClientObjectsShared.Caching.ApplicationIdCache.GetUseSmallUnitForFilter(_settingsService.LastApplicationId.Key);
            var applicationCountryCode = Android.Content.Res.Resources.System.Configuration.Locale.Country.ToUpper();
            if (applicationCountryCode == "US" ||
                applicationCountryCode == "LR" ||
                applicationCountryCode == "MM")
            {
                if (!useSmallUnitForFilter)
                {
                    return "mi";
                }
                else
                {
                    return "ft";
                }
            }
            else
            {
                if (!useSmallUnitForFilter)
                {
                    return "km";
                }
                else
                {
                    return "m";
                }
            }
        }

        /// <summary>
        /// Returns stops whose distance from the last known location is below the filter radius in
        /// metres; without a location fix the whole route is returned.
        /// </summary>
        private List<Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops.Stop> GetNearbyStops(MobileClientObjectsShared.FilterMechanism.FilterInfo filter)
        {
            Location currLocation = null;
            if (locationManagerHelper.IsProviderEnabled)
            {
                currLocation = locationManagerHelper.GetLastLocation();
            }

            if (currLocation == null || Route?.Stops == null)
            {
                filter = null;
                return Route.Stops;
            }

            var stops = new List<Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops.Stop>();

            // Stops without a location or with out-of-range coordinates are left out of the
            // filtered result.
            foreach (var stop in Route.Stops)
            {
                if (stop.Location != null)
                {
                    if (!IsValidLatLng(stop.Location.Latitude, stop.Location.Longitude))
                    {
                        continue;
                    }

                    Location locationStop = new Location(stop.Name);
                    locationStop.Latitude = stop.Location.Latitude;
                    locationStop.Longitude = stop.Location.Longitude;

                    double distance = currLocation.DistanceTo(locationStop);

                    // Strict comparison: with a 500 m radius a stop exactly 500 m away is
                    // excluded.
                    if (distance < filter.Proximity)
                    {
                        stops.Add(stop);
                    }
                }
            }

            return stops;
        }

        /// <summary>
        /// Starts from the extreme double values, so when there is no location or no stop with
        /// valid coordinates the outputs stay at those extremes.
        /// </summary>
        private void GetMinMaxStopDistances(Location currentLocation, out double minDistance, out double maxDistance)
        {
            minDistance = double.MaxValue;
            maxDistance = double.MinValue;
            if (currentLocation == null || Route?.Stops == null)
                return;
            foreach (var stop in Route.Stops)
            {
                if (stop.Location != null)
                {
                    if (!IsValidLatLng(stop.Location.Latitude, stop.Location.Longitude))
                    {
                        continue;
                    }

                    Location locationStop = new Location(stop.Name);
                    locationStop.Latitude = stop.Location.Latitude;
                    locationStop.Longitude = stop.Location.Longitude;
                    var distance = currentLocation.DistanceTo(locationStop);
                    if (distance < minDistance)
                        minDistance = distance;
                    if (distance > maxDistance)
                        maxDistance = distance;
                }
            }
        }

        /// <summary>
        /// Returns the value unchanged when the units match; otherwise converts through the unit
        /// converter cache at the current time, and a null conversion result becomes 0.
        /// </summary>
        private float GetProximityValueInUnit(float actualValue, string fromUnit, string toUnit)
        {
            float proximityValue = actualValue;
            if (fromUnit != toUnit)
            {
                UnitValue newUnitDistanceValue = UnitValue.FromDouble(proximityValue, fromUnit);
                decimal? newUnitDistance = UnitConverterCache.Convert(newUnitDistanceValue, toUnit, DateTime.Now);

                proximityValue = Convert.ToSingle(newUnitDistance);
            }
            return proximityValue;
        }

        /// <summary>
        /// Bounds are inclusive: latitude 90 and longitude -180 pass, latitude 90.1 fails.
        /// </summary>
        public bool IsValidLatLng(double latitude, double longitude)
        {
            if (latitude < -90 || latitude > 90)
                return false;
            if (longitude < -180 || longitude > 180)
                return false;
            return true;
        }

        /// <summary>
        /// Builds the bottom sheet once and wires its handlers once; later calls only restore its
        /// state from the current filter and show it.
        /// </summary>
        private void ShowFilterBottomSheet()
        {
            if (bottomSheetDialog == null)
            {
                bottomSheetDialog = new BottomSheetDialog(Context);
                var view = LayoutInflater.Inflate(Resource.Layout.filter_options_view, null);
                bottomSheetDialog.SetContentView(view);
                seekBar = view.FindViewById<SeekBar>(Resource.Id.seekBar);
                proximityCheckBox = view.FindViewById<CheckBox>(Resource.Id.chk_proximity);
                valueLabel = view.FindViewById<TextView>(Resource.Id.valueLabel);
                seekBar.ProgressChanged += Seekbar_ProgressChanged;
                Button btnApply = view.FindViewById<Button>(Resource.Id.filter_apply_btn);
                Button btnClear = view.FindViewById<Button>(Resource.Id.filter_clearall_jobs);
                btnClear.Text = ResMgr.GetString("MOBILE.ClearAll", "Clear All");
                btnApply.Text = ResMgr.GetString("MOBILE.Apply", "Apply");
                proximityCheckBox.Text = ResMgr.GetString("MOBILE.ProximityToCurrentLocation", "Proximity to current location");
                proximityCheckBox.CheckedChange += ProximityCheckBox_CheckedChange;
                btnApply.Click += Applyfilter_Click;
                btnClear.Click += ClearFilter_Click;

                if (string.IsNullOrEmpty(_displayUnit))
                {
                    _displayUnit = GetProximityUnits();
                }

                // Created together with the sheet, so GetNearbyStops and the check box handler
                // rely on the sheet having been opened first.
                locationManagerHelper = new LocationManagerHelper(Activity);
            }

            if (IsFilterApplied && locationManagerHelper.IsProviderEnabled)
            {
                valueLabel.Visibility = ViewStates.Visible;
                // Checking the box raises CheckedChange, which re-reads the location and resets
                // the seek bar range before the saved radius is restored.
                proximityCheckBox.Checked = true;
                seekBar.Progress = (int)proximityValue;
            }
            else
            {
                // Progress is reset before unchecking because a progress change rechecks the box
                // in Seekbar_ProgressChanged; the next line then clears it.
                seekBar.Progress = 0;
                proximityCheckBox.Checked = false;
                valueLabel.Visibility = ViewStates.Invisible;
            }
            bottomSheetDialog.Show();
        }

        /// <summary>
        /// Async void event handler; each branch that unchecks the box raises this handler again
        /// with Checked false, which hides the value label.
        /// </summary>
        private async void ProximityCheckBox_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (proximityCheckBox.Checked)
            {
                //Check device has gps enabled or not
                if (!locationManagerHelper.IsProviderEnabled)
                {
                    proximityCheckBox.Checked = false;
                    // With GPS off the box is unchecked and the user is asked to enable it, so a
                    // second tap is needed once it is on.
                    await locationManagerHelper.EnableGPS();
                }
                else if (!locationManagerHelper.IsAppHaveAccessToLocationService())
                {
                    proximityCheckBox.Checked = false;
                    // Without location permission the box is unchecked and a permission request is
                    // made instead.
                    locationManagerHelper.RequestLocationPermission(1000);
                }
                else
                {
                    Location currentLocation = locationManagerHelper.GetLastLocation();
                    if (currentLocation != null)
                    {
                        if (isLocationUpdateEnable)
                        {
                            // A fix is available now, so any pending GPS update request from an
                            // earlier attempt is cancelled.
                            locationManagerHelper.LocationManager.RemoveUpdates(this);
                            isLocationUpdateEnable = false;
                        }

                        //Set values for seekbar and display
                        SetProximityFilterValues(currentLocation);

                        valueLabel.Visibility = proximityCheckBox.Checked ? ViewStates.Visible : ViewStates.Invisible;
                    }
                    else
                    {
                        // No last location: GPS updates are requested at most every 500 ms or 1 m
                        // so a fix arrives, then the box is unchecked and the user must tick it
                        // again.
                        locationManagerHelper.LocationManager.RequestLocationUpdates(LocationManager.GpsProvider, 500, 1, this);
                        isLocationUpdateEnable = true;

                        await new MessageBoxWrapperAndroid(Activity).ShowAsync("Error while fetching device location!", "Error", DialogButtonActionList.OK, MessageBoxWrapperImage.Error);

                        proximityCheckBox.Checked = false;
                    }
                }
            }
            else
            {
                valueLabel.Visibility = ViewStates.Invisible;
            }
        }

        /// <summary>
        /// Clearing sets filter to null before the tint and title updates, because both read
        /// IsFilterApplied.
        /// </summary>
        private void ClearFilter_Click(object sender, EventArgs e)
        {
            filter = null;
            bottomSheetDialog.Hide();
            proximityValue = 0;
            seekBar.Progress = 0;
            UpdateFilterMenuIconTint();
            UpdateToolbarTitle();
            RefreshScreen();
        }

        private bool IsFilterApplied
        {
            get { return filter != null && filter.IsApplied; }
        }

        /// <summary>
        /// GetFilterInfo returns null when the box is unchecked, so applying with it unchecked acts
        /// like clearing.
        /// </summary>
        private void Applyfilter_Click(object sender, EventArgs e)
        {
            filter = GetFilterInfo();
            bottomSheetDialog.Hide();
            UpdateFilterMenuIconTint();
            UpdateToolbarTitle();
            RefreshScreen();
        }

        private void Seekbar_ProgressChanged(object sender, SeekBar.ProgressChangedEventArgs e)
        {
            // Progress is kept in metres; only the label text is converted to the display unit.
            proximityValue = e.Progress;
            valueLabel.Text = _GetProximityScaleLabelsInfo(GetProximityValueInUnit(proximityValue, _baseUnit, _displayUnit));
            // Moving the slider turns the proximity check on, which raises CheckedChange and its
            // location checks if the box was unchecked.
            proximityCheckBox.Checked = true;
        }

        /// <summary>
        /// More decimals are used for small values or a narrow range. Example: range 4 to 12 km
        /// gives delta 8, so one decimal; a value of 2.5 is below 3, so two decimals and "2.50km".
        /// </summary>
        private string _GetProximityScaleLabelsInfo(float value)
        {
            float deltaDistanceValue = _maxproximity - _minproximity;
            var fractionDigits = 0;
            if (deltaDistanceValue < 10.0 || value < 10.0)
            {
                fractionDigits = 1;
            }

            if (deltaDistanceValue < 3.0 || value < 3.0)
            {
                fractionDigits = 2;
            }

            // The inner Format builds a pattern such as "{0:f1}{1}", which the outer Format fills
            // with the value and the unit.
            return string.Format(string.Format(@"{{0:f{0}}}{{1}}", fractionDigits), value, _displayUnit);
        }

        /// <summary>
        /// Produces an enabled proximity filter holding the radius in metres, or null when the box
        /// is unchecked.
        /// </summary>
        private MobileClientObjectsShared.FilterMechanism.FilterInfo GetFilterInfo()
        {
            if (proximityCheckBox.Checked == true)
                return new MobileClientObjectsShared.FilterMechanism.FilterInfo()
                {
                    ProximityEnabled = true,
                    Proximity = proximityValue,
                };
            return null;
        }

        public override void OnPrepareOptionsMenu(IMenu menu)
        {
            IMenuItem Item = menu.FindItem(Resource.Id.search);
            Item.SetTitle(ResMgr.GetString("MOBILE.Search", "Search"));
            Item.SetVisible(true);

            IMenuItem filterMenu = menu.FindItem(Resource.Id.filter);
            filterMenu.SetTitle(ResMgr.GetString("MOBILE.Filter", "Filter"));
            // The filter icon is taken again each time the menu is prepared so the tint matches
            // the current filter state.
            filterIcon = filterMenu.Icon;
            UpdateFilterMenuIconTint();
            filterMenu.SetVisible(true);

            IMenuItem mapMenu = menu.FindItem(Resource.Id.map_view);
            // The map view title is looked up under a placeholder key with "Map View" as fallback
            // text.
            mapMenu.SetTitle(ResMgr.GetString("TOBEADDED", "Map View"));
            mapMenu.SetVisible(true);
        }

        /// <summary>
        /// Async void click handler; the button stays disabled while a refresh runs, and the
        /// finally block re-enables it even on the early return for a running sync.
        /// </summary>
        private async void OnRefreshClick(object sender, EventArgs e)
        {
            string actionString = ResMgr.GetString("MOBILE.Refresh", "Refresh");
            messageBox = new MessageBoxWrapperAndroid(Activity);

            if (_networkConnectionService.IsOnline)
            {
                try
                {
                    refreshButton.Enabled = false;

                    // A null IsRunning is treated as not running.
                    if (_stopDataProcessBackgroundManager.IsRunning != null)
                    {
                        if (_stopDataProcessBackgroundManager.IsRunning.Value)
                        {
                            await messageBox.ShowAsync(string.Format(ResMgr.GetString("MOBILE.CannotPerformActionTillDataSync", "Cannot perform {0} operation until the data sync completes. Please try again later"), actionString), actionString, DialogButtonActionList.OK, MessageBoxWrapperImage.None);
                            return;
                        }
                    }

                    // Yes saves pending changes before refreshing, No refreshes without saving,
                    // Cancel does nothing.
                    var result = await messageBox.ShowAsync(ResMgr.GetString("MOBILE.UnsavedChangesSaveAlert", "The unsaved changes will be lost. Would you like to save it?"), actionString, DialogButtonActionList.YesNoCancel, MessageBoxWrapperImage.None);

                    await RefreshRouteBasedOnUserAction(result);
                }
                catch (Exception)
                {
                    return;
                }
                finally
                {
                    refreshButton.Enabled = true;
                }
            }
            else
            {
                await messageBox.ShowAsync(string.Format(ResMgr.GetString("MOBILE.WorkOfflineEnabledAlert", "You are offline. Please be online and connect to network to {0}."), actionString), actionString, DialogButtonActionList.OK, MessageBoxWrapperImage.None, DialogButtonAction.None);
            }
        }

        /// <summary>
        /// Any result other than Yes, No or Cancel also leaves the route untouched.
        /// </summary>
        private async Task RefreshRouteBasedOnUserAction(DialogButtonAction result)
        {
            switch (result)
            {
                case DialogButtonAction.Yes:
                    await RefreshRoute(true);
                    break;

                case DialogButtonAction.No:
                    await RefreshRoute(false);
                    break;

                case DialogButtonAction.Cancel:
                    break;
            }
        }

        /// <summary>
        /// Steps run in a fixed order: stop background tasks, reload routes, redirect if the
        /// current route is gone, save or flush pending work, clear caches and app data, then
        /// reselect the route and reload its stop data.
        /// </summary>
        private async Task RefreshRoute(bool savePendingChanges)
        {
            ProgressDialog progressDialog = new ProgressDialog(Activity);
            InitializeProgressDialog(progressDialog);
            messageBox = new MessageBoxWrapperAndroid(Activity);

            try
            {
                //Cancels the background tasks and its token source
                progressDialog.SetProgressNumberFormat(ResMgr.GetString("MOBILE.StoppingBackgroundTasks", "Stopping background tasks..."));
                // Background work is stopped before reloading so it does not use caches that are
                // cleared further on.
                await RoutesHelper.StopAllBackgroundTasks(false);

                //Load the routes just like in the RoutesFragment
                progressDialog.SetProgressNumberFormat(ResMgr.GetString("MOBILE.UpdatingRoutes", "Updating routes..."));
                List<Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops.Route> routes = await RoutesHelper.LoadRoutesAndStops(true, false);
                // When the route was removed on the server the fragment is replaced and this
                // method returns; the finally block still dismisses the progress dialog.
                if (await RedirectToRoutesIfRouteNotAvailable(routes))
                    return;
                {
                    if (savePendingChanges)
                    {
                        // Yes path: pending transactions are auto-saved through the offline saving
                        // service.
                        await _transactionDataManager.AutoSavePendingTransactions(_offlineSavingService);
                    }
                    else
                    {
                        // No path: only the offline queue is processed, without auto-saving
                        // pending transactions.
                        await _offlineSavingService.ProcessQueue();
                    }

                    //Free up memory
                    ClearCaches();

                    if (_fragmentCoordinator == null)
                    {
                        _fragmentCoordinator = Activity as IFragmentCoordinator;
                    }

                    // App data is cleared before the route is reselected so that StopsToDisplay
                    // reads the newly loaded route.
                    _fragmentCoordinator.OnClearApplicationData();

                    //Just like RouteFragment, load the rest of the stuff in the correct order
                    int routeIndex = RoutesHelper.GetRouteIndex(routes, _settingsService.LastSelectedRouteId);
                    // If the last selected route is not in the reloaded list, the refresh ends
                    // here with data cleared and no route reselected.
                    if (routeIndex < 0)
                        return;
                    Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops.Route routeSelected = routes[routeIndex];

                    _fragmentCoordinator.OnSelectedRouteChanged(routeSelected);

                    _fragmentCoordinator.OnStopsListLoaded(StopsToDisplay);
                    // The new route's stops are fresh objects, so the sync-status handler has to
                    // be attached to them again.
                    SubscribeStopChangedEvent();

                    //Reloads route and stops in MyStopsFragment
                    if (Route != null)
                    {
                        //Load the reference cache entries for the route
                        progressDialog.SetProgressNumberFormat(ResMgr.GetString("MOBILE.UpdatingRefItems", "Updating reference items..."));
                        // The true argument is passed through to the cache manager's priming call
                        // for the route.
                        await _referenceItemCachemanager.PrimeReferenceItemCacheForRoute(Route.Id, true);

                        //Reload the transaction data of the current stop and restart its background tasks
                        Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops.Stop currentStop = GetCurrentStop();
                        if (currentStop != null)
                        {
                            progressDialog.SetProgressNumberFormat(ResMgr.GetString("MOBILE.LoadingStopData", "Loading Stop data"));
                            await RoutesHelper.PrimeTransactionDataCacheForCurrentStop(currentStop, null);
                            await RoutesHelper.StartBackgroundTasksForStopData(Route, currentStop, false, true, false);
                        }
                    }

                    //Reload the current fragment in MyStops
                    if (_eventAggregator.HandlerExistsFor(typeof(ScreenRefreshMessage)))
                    {
                        // Published only when some handler listens for ScreenRefreshMessage, and
                        // those handlers run on the UI thread.
                        _eventAggregator.Publish(new ScreenRefreshMessage(), action => Activity.RunOnUiThread(action));
                    }

                    // The filter is dropped because the reloaded stop list replaces the one it was
                    // applied to.
                    filter = null;
                    UpdateToolbarTitle();
                    UpdateFilterMenuIconTint();

                    RefreshScreen();
                }
            }
            catch (WebException webException)
            {
                await messageBox.ShowAsync(ResMgr.GetString("MOBILE.ServerConnectionFailed", "Failed connecting to the server, please check your network connection."), ResMgr.GetString("MOBILE.Refresh", "Refresh"), DialogButtonActionList.OK, MessageBoxWrapperImage.Warning);
            }
            catch (TaskCanceledException taskCanceledException)
            {
                await messageBox.ShowAsync(ResMgr.GetString("MOBILE.UnableToRefreshConnectTimeOut", "Unable to refresh, Connection timed out."), ResMgr.GetString("MOBILE.Refresh", "Refresh"), DialogButtonActionList.OK, MessageBoxWrapperImage.Warning);
            }
            catch (AggregateException aggregateException)
            {
                bool isNetWorkExceptionPresent = false;
                foreach (var inner in aggregateException.InnerExceptions)
                {
                    if (inner is WebException)
                    {
                        isNetWorkExceptionPresent = true;
                    }
                }

                NetworkConnectionRequiredMessageBox.PresentNetworkConnectionRequiredMessageBox(ResMgr.GetString("MOBILE.RouteSelection", "Route Selection"), Activity, false);

                await messageBox.ShowAsync(isNetWorkExceptionPresent ? ResMgr.GetString("MOBILE.ServerConnectionFailed", "Failed connecting to the server, please check your network connection.") : ResMgr.GetString("MOBILE.UnableToRefresh", "Unable to refresh routes and stops."), ResMgr.GetString("MOBILE.Refresh", "Refresh"), DialogButtonActionList.OK, MessageBoxWrapperImage.Warning);
            }
            catch (Exception exception)
            {
                await messageBox.ShowAsync(ResMgr.GetString("MOBILE.UnableToRefresh", "Unable to refresh routes and stops."), ResMgr.GetString("MOBILE.Refresh", "Refresh"), DialogButtonActionList.OK, MessageBoxWrapperImage.Warning);
            }
            finally
            {
                // Dismisses the dialog on success, early return and every error path.
                progressDialog.Dismiss();
            }
        }

        /// <summary>
        /// With no current route there are no stops to subscribe.
        /// </summary>
        private void SubscribeStopChangedEvent()
        {
            foreach (var stop in StopsToDisplay)
            {
                if (stop != null)
                {
                    // Removing before adding keeps at most one subscription per stop, since this
                    // runs from OnResume and after each refresh.
                    stop.PropertyChanged -= StopPropertyChanged;
                    stop.PropertyChanged += StopPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Detaches only from the stops of the route current at the time of the call.
        /// </summary>
        private void UnSubscribeStopChangedEvent()
        {
            foreach (var stop in StopsToDisplay)
            {
                if (stop != null)
                {
                    stop.PropertyChanged -= StopPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Marshals the rebind to the UI thread, as it can be reached after awaits in RefreshRoute.
        /// </summary>
        private void RefreshScreen()
        {
            Activity.RunOnUiThread(AddingStopsAndRefreshView);
        }

        private void AddingStopsAndRefreshView()
        {
            // No-op when the empty-state layout was shown or the view was destroyed, since the
            // adapter is then null.
            if (stopListAdapter != null)
            {
                stopListAdapter.Stops.Clear();
                stopListAdapter.Route = Route;
                // Reading FilteredStops rebuilds _filteredStops from the current route and filter.
                stopListAdapter.Stops = FilteredStops;
                stopListAdapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Finds the stop whose Id equals the saved LastSelectedStopId; if none matches, the first
        /// stop is used and its Id is saved. Example: a saved Id missing from stops A, B gives A
        /// and saves A's Id. An empty route yields null.
        /// </summary>
        private Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops.Stop GetCurrentStop()
        {
            var stop = Route.Stops.Where(x => x.Id.Equals(_settingsService.LastSelectedStopId)).ToList();

            Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops.Stop residingStop;
            if (!stop.Any() && Route.Stops.Count > 0)
            {
                residingStop = Route.Stops?[0];
                _settingsService.LastSelectedStopId = residingStop?.Id;
            }
            else
            {
                residingStop = stop?.FirstOrDefault();
            }
            return residingStop;
        }

        /// <summary>
        /// Clears screen instances and both data caches before the coordinator resets application
        /// data.
        /// </summary>
        private void ClearCaches()
        {
            ScreenCoordinator.ClearAllScreenCaches();          //clear instances
            _transactionDataManager.ClearCache();
            _referenceItemCachemanager.ClearCache();
        }

        /// <summary>
        /// Returns true and swaps in RoutesFragment when routes were loaded but none has the last
        /// selected route Id; an empty route list returns false and the refresh goes on.
        /// </summary>
        private async Task<bool> RedirectToRoutesIfRouteNotAvailable(List<Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops.Route> routes)
        {
            if (!routes.Where(x => x.Id.Equals(_settingsService.LastSelectedRouteId)).Any() && routes.Any())
            {
                await messageBox.ShowAsync(ResMgr.GetString("MOBILE.RedirectToRouteSelection", "Current Route is either unavailable or removed from the server, redirecting to Route Selection"));
                var routesFragment = new RoutesFragment();
                FragmentManager.BeginTransaction().Replace(Resource.Id.frame_layout, routesFragment).Commit();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shows a spinner the user cannot dismiss; RefreshRoute changes its text per phase and
        /// dismisses it in its finally block.
        /// </summary>
        private void InitializeProgressDialog(ProgressDialog progressDialog)
        {
            progressDialog.SetTitle(ResMgr.GetString("MOBILE.Loading3Dots", "Loading..."));
            progressDialog.SetCancelable(false);
            progressDialog.SetCanceledOnTouchOutside(false);
            progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
            progressDialog.SetProgressNumberFormat(ResMgr.GetString("MOBILE.RefreshingRoutesAndStops", "Refreshing routes and stops..."));
            progressDialog.Show();
        }

        /// <summary>
        /// Removes handlers from activity-owned toolbar views so a recreated view does not add
        /// duplicates, and drops references to this view's widgets.
        /// </summary>
        public override void OnDestroyView()
        {
            base.OnDestroyView();
            supportToolbar.Click -= SupportToolbarClick;
            refreshButton.Click -= OnRefreshClick;
            _stopsRecyclerView = null;
            stopListAdapter = null;
            _customProgressDialog = null;
            UnSubscribeStopChangedEvent();
        }

        public override void OnResume()
        {
            base.OnResume();
            //---close the soft keyboard while navigating to this fragment---//
            Activity.Window.SetSoftInputMode(SoftInput.StateHidden);
            UpdateToolbar();
            UpdateFilterMenuIconTint();
            // Marks the routes entry as selected in the navigation drawer.
            Activity.FindViewById<NavigationView>(Resource.Id.nav_view).SetCheckedItem(Resource.Id.routes);
            // Pairs with UnSubscribeStopChangedEvent in OnDestroyView.
            SubscribeStopChangedEvent();
        }

        public void UpdateToolbar()
        {
            UpdateToolbarTitle();
            // Sets both the custom title text and the toolbar subtitle to the formatted navigation
            // date.
            _title2.Text = supportToolbar.Subtitle = AndroidDateUtils.GetToolbarDate(_navigationDate, Context);
        }

        public void UpdateToolbarTitle()
        {
            // A trailing asterisk marks an active filter, for example "My Stops*".
            _title1.Text = ResMgr.GetString("MOBILE.MyStops", "My Stops") + (IsFilterApplied ? "*" : "");
        }

        public void UpdateFilterMenuIconTint()
        {
            // Does nothing until the icon was captured from the options menu.
            if (filterIcon != null)
            {
                DrawableCompat.SetTint(filterIcon, ContextCompat.GetColor(Activity, IsFilterApplied ? Resource.Color.apply_filter_icon_color : Resource.Color.filter_icon_color));
            }
        }

        /// <summary>
        /// Opens a date picker bounded by the change interval; an ArgumentOutOfRangeException
        /// leaves it unshown.
        /// </summary>
        private void SupportToolbarClick(object sender, EventArgs e)
        {
            try
            {
                // DatePickerDialog expects a zero-based month, so March (3) is passed as 2.
                var datePicker = new DatePickerDialog(Context, this, _navigationDate.Year, _navigationDate.Month - 1, _navigationDate.Day);
                SetFromDateAndToDate();
                datePicker.DatePicker.CalendarViewShown = true;
                datePicker.DatePicker.MinDate = AndroidDateUtils.GetTotalMilliseconds(_fromDate, 0);
                datePicker.DatePicker.MaxDate = AndroidDateUtils.GetTotalMilliseconds(_toDate, -1);
                datePicker.Show();
            }
            catch (ArgumentOutOfRangeException)
            {
            }
        }

        /// <summary>
        /// Fills the interval only when it was never computed, which is the case when OnCreateView
        /// took the empty-stops branch.
        /// </summary>
        private void SetFromDateAndToDate()
        {
            if (_toDate == DateTime.MinValue)
            {
                ScreenCoordinator.GetChangeInterval(_settingsService.AsOfDate, "EVENT", _settingsService.LastApplicationId.Key, out _fromDate, out _toDate);
            }
        }

        /// <summary>
        /// Updates just the affected row's sync indicator instead of rebinding the whole list.
        /// </summary>
        private void StopPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var stop = sender as Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops.Stop;

            // Ignores events while the fragment is hidden or the route has no stops.
            if (!IsVisible || stop == null || Route?.Stops?.Any() != true)
            {
                return;
            }

            Activity.RunOnUiThread(() =>
            {
                if (e.PropertyName == "IsDataSynched")
                {
                    lock (_lock)
                    {
                        // Checked again inside the lock because the route can change between the
                        // event and the UI thread run.
                        if (Route?.Stops?.Any() != true) return;
                        // The position is looked up in the list the adapter shows, so it
                        // matches the adapter position even while a filter is applied.
                        var index = _filteredStops.FindIndex(x => x.Id == stop.Id);

                        var stopViewHolder = _stopsRecyclerView?.FindViewHolderForAdapterPosition(index) as StopListAdapter.StopViewHolder;
                        // A stop not bound to a visible row yields no view holder, and the
                        // null-conditional skips it.
                        stopViewHolder?.UpdateStatus(stop.IsDataSynched);
                    }
                }
            });
        }

        public void OnDateSet(Android.Widget.DatePicker view, int year, int month, int dayOfMonth)
        {
            // The picker reports a zero-based month, so month 2 becomes March.
            _navigationDate = new DateTime(year, month + 1, dayOfMonth);
            // Called without awaiting; the date change is applied synchronously before the first
            // await point in NavigateToDate.
            NavigateToDate();
        }

        /// <summary>
        /// Saves the date, updates the toolbar date and rebinds the adapter under a non-cancelable
        /// dialog that is dismissed in finally.
        /// </summary>
        private async Task NavigateToDate()
        {
            _settingsService.LastDateEntered = _navigationDate;
            string format = AndroidDateUtils.GetToolbarDate(_navigationDate, Context);
            _title2.Text = format;
            ProgressDialog dialog = new ProgressDialog(Activity);
            dialog.SetTitle("Loading... " + format);
            dialog.SetMessage(format);
            dialog.SetCancelable(false);
            dialog.Show();
            try
            {
                _settingsService.LastDateEntered = _navigationDate;
                stopListAdapter.NavigationDate = _navigationDate;
                stopListAdapter.NotifyDataSetChanged();
            }
            finally
            {
                dialog.Dismiss();
            }
        }

        /// <summary>
        /// The first fix only ends the update request started by the check box handler; the
        /// location passed in is not used.
        /// </summary>
        public void OnLocationChanged(Location location)
        {
            locationManagerHelper.LocationManager.RemoveUpdates(this);
            isLocationUpdateEnable = false;
        }

        /// <summary>
        /// Required by ILocationListener; provider and status changes need no handling here.
        /// </summary>
        public void OnProviderDisabled(string provider)
        {
        }

        public void OnProviderEnabled(string provider)
        {
        }

        public void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras)
        {
        }
    }
}
