/*
 * Shows the stops of the current route as markers on a Google map, with radio buttons for map
 * type, a current-location button and a toolbar search that suggests stops by name. OnCreateView
 * inflates the layout and wires the controls, OnViewCreated reports the stops to the coordinator
 * and requests the map, and OnMapReady applies the map type, adds the markers and fits the camera
 * around them. Each search keystroke rebuilds a cursor of matching stop names, and picking a
 * suggestion finds the marker with that title and centers on it. Tapping a marker's info window
 * selects that stop and navigates to the equipment fragment. GetLocation enables GPS, asks for
 * permission or uses the last known location, and otherwise subscribes to GPS updates that
 * OnLocationChanged cancels.
 */
namespace AvocetMobile.Shell.Fragments
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using AvocetMobile.Shell.Activities;
    using AvocetMobile.Shell.Adapters;
    using Velroren.Avocet.Android.ClientObjects.Utilities;
    using Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops;
    using Velroren.AvocetVM.Client.Resources;
    using Android.App;
    using Android.Database;
    using Android.Gms.Maps;
    using Android.Gms.Maps.Model;
    using Android.Graphics;
    using Android.Locations;
    using Android.OS;
    using Android.Runtime;
    using Android.Support.V7.Widget;
    using Android.Views;
    using Android.Widget;
    using Velroren.Avocet.Android.ClientObjects.UI;
    using Velroren.AvocetVM.Client.UI;
    using SearchView = Android.Support.V7.Widget.SearchView;

    public class MapViewFragment : FragmentBase, IOnMapReadyCallback, ILocationListener,
        View.IOnClickListener,
        SearchView.IOnSuggestionListener
    {
        /// <summary>
        /// "_id" is the row id column that CursorAdapter requires, and "suggest_text_1" is the
        /// search framework's column for suggestion text; OnSuggestionClick reads the stop name
        /// from column 1.
        /// </summary>
        private static readonly string[] COLUMNS = new string[] { "_id", "suggest_text_1" };
        protected SearchView _searchView;
        private LocationManagerHelper _locationManagerHelper;

        private GoogleMap _map;

        private MapSearchSuggestionAdapter _mapSearchCursorAdapter;

        private List<Marker> _stopMarkers;

        private View _view;

        private RadioGroup _mapTypeRadioGroup;
        private ImageButton _currentLocationBtn;
        private bool _isLocationUpdateEnable = false;
        private IMenuItem searchViewMenuItem;

        /// <summary>
        /// Resolves the coordinator from the activity the first time it is needed, and returns null
        /// when there is no current route.
        /// </summary>
        public Route Route
        {
            get
            {
                if (this._fragmentCoordinator == null)
                {
                    this._fragmentCoordinator = this.Activity as IFragmentCoordinator;
                }

                return this._fragmentCoordinator.AppData.CurrentRoute?.Route;
            }
        }

        /// <summary>
        /// Never null: it is the route's own stop list, or an empty list when there is no route.
        /// </summary>
        private List<Stop> StopsToDisplay
        {
            get
            {
                if (this.Route != null) return this.Route.Stops;

                return new List<Stop>();
            }
        }

        /// <summary>
        /// The stops behind the current suggestions; row i of the suggestion cursor is
        /// FilteredStops[i].
        /// </summary>
        private List<Stop> FilteredStops { get; set; }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        /// <summary>
        /// Called to create the view for this fragment.
        /// </summary>
        /// <returns>The view for this fragment.</returns>
        /// <param name="inflater">Inflater.</param>
        /// <param name="container">Container.</param>
        /// <param name="savedInstanceState">Saved instance state.</param>
        public override View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // Needed so OnPrepareOptionsMenu runs, which is where the search view gets wired.
            this.HasOptionsMenu = true;
            // Runs before the layout is inflated because it only touches views owned by the
            // activity.
            InitailizeToolBar();

            this._view = inflater.Inflate(Resource.Layout.map_view, container, false);

            _mapTypeRadioGroup = _view.FindViewById<RadioGroup>(Resource.Id.mapTypeRadioGroup);
            _mapTypeRadioGroup.CheckedChange += MapTypeRadioGroup_CheckedChange;

            _currentLocationBtn = _view.FindViewById<ImageButton>(Resource.Id.currentLocationBtn);
            _currentLocationBtn.Click += _currentLocationBtn_Click;

            return this._view;
        }

        /// <summary>
        /// Handle click on current location button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _currentLocationBtn_Click(object sender, EventArgs e)
        {
           GetLocation();
        }

        /// <summary>
        /// Changes the map type for the already loaded map.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MapTypeRadioGroup_CheckedChange(object sender, RadioGroup.CheckedChangeEventArgs e)
        {
            // Before OnMapReady there is no map, and SetMapType would dereference it.
            if (_map == null)
            {
                return;
            }

            UpdateMapType();
        }

        /// <summary>
        /// This method is called after the View for the Fragment is created; usually this is after
        /// the _CreateView_ method has returned.
        /// </summary>
        /// <param name="view">The View for this Fragment.</param>
        /// <param name="savedInstanceState">The saved state of this Fragment if it was saved previously.</param>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            // OnResume uses this field directly, so it has to be set here before that runs.
            this._fragmentCoordinator = this.Activity as IFragmentCoordinator;

            this._fragmentCoordinator.OnStopsListLoaded(StopsToDisplay);

            // Created before the map is requested because AddMarker fills it from OnMapReady.
            this._stopMarkers = new List<Marker>();
            var mapFragment = (SupportMapFragment) this.ChildFragmentManager.FindFragmentById(Resource.Id.map);

            // OnMapReady is called later; if the map fragment is not found, no map, markers or
            // camera move happen.
            mapFragment?.GetMapAsync(this);
        }

        private void ShowStopsOnMap(List<Stop> currStopsToDisplay)
        {
            // The icon is decoded once and shared by every marker.
            Bitmap markerIcon = GetMarkerIcon();
            foreach (var stop in currStopsToDisplay)
            {
                // Stops without a location are not drawn.
                if (stop.Location?.Latitude != null && stop.Location?.Longitude != null)
                {
                    AddMarker(new LatLng(stop.Location.Latitude, stop.Location.Longitude), stop.Id, stop.Name, markerIcon);
                }
            }
        }

        public void OnMapReady(GoogleMap googleMap)
        {
            _map = googleMap;
            // Applies whatever radio button is checked when the map arrives.
            UpdateMapType();

            _map.UiSettings.CompassEnabled = true;
            _map.UiSettings.ZoomControlsEnabled = true;

            _map.InfoWindowClick += Map_InfoWindowClick;

            _map.MyLocationButtonClick += Map_MyLocationButtonClick;

            ShowStopsOnMap(StopsToDisplay);

            // The first camera fit uses the stops only, without the device location.
            MoveCameraToStopsLocation(null, StopsToDisplay);
        }

        /// <summary>
        /// Load current device location
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Map_MyLocationButtonClick(object sender, GoogleMap.MyLocationButtonClickEventArgs e)
        {
            GetLocation();
        }

        private void UpdateMapType()
        {

            // The checked button's text is the key for SetMapType.
            var index = _mapTypeRadioGroup.CheckedRadioButtonId;

            RadioButton radioButton = _view.FindViewById<RadioButton>(index);

            SetMapType(radioButton.Text);
        }

        /// <summary>
        /// Set the type of the map
        /// </summary>
        /// <param name="mapType"></param>
        private void SetMapType(string mapType)
        {
            // Matches the button text exactly; any other text leaves the current map type
            // unchanged.
            switch (mapType)
            {
                case "Road":
                    _map.MapType = GoogleMap.MapTypeNormal;
                    break;

                case "Satellite":
                    _map.MapType = GoogleMap.MapTypeSatellite;
                    break;

                case "Hybrid":
                    _map.MapType = GoogleMap.MapTypeHybrid;
                    break;
            }
        }

        private void LoadEquipmentFragment(string stopId, bool? isDataSynched)
        {
            // Any value other than true shows the download failure message and stops here.
            if (isDataSynched == null || isDataSynched == false)
            {
                new MessageBoxWrapperAndroid(this.Activity).ShowAsync(ResMgr.GetString("MOBILE.StopDataDownloadFailed", "Not able to load data successfully for this equipment. Please logout and  log in again."));
                return;
            }

            // Only reached when isDataSynched is true, so stopId is stored as the last selected
            // stop.
            this._settingsService.LastSelectedStopId = (isDataSynched == null || isDataSynched == false) ? this._settingsService.LastSelectedStopId : stopId;
            (this.Activity as MainActivity).NavigateToEquipmentFragment();
        }

        private void Map_InfoWindowClick(object sender, GoogleMap.InfoWindowClickEventArgs e)
        {
            // The search action view is collapsed before leaving the map; the menu item is the one
            // saved in OnPrepareOptionsMenu.
            searchViewMenuItem.CollapseActionView();
            Marker stopMarker = e.Marker;
            // The marker tag holds the stop id set in AddMarker, which is used to look the stop up
            // again.
            Stop stopItem = this.StopsToDisplay.Find(i => i.Id.Equals(stopMarker.Tag.ToString()));

            (this.Activity as IFragmentCoordinator).OnSelectedStopChanged(stopItem);

            // Always passes true, so an info window tap always navigates.
            LoadEquipmentFragment(stopMarker.Tag.ToString(), true);
        }

        public override void OnResume()
        {
            base.OnResume();
            // Reads the route directly, unlike the Route property, so the title is set only when a
            // current route exists.
            if (this._fragmentCoordinator.AppData.CurrentRoute?.Route != null)
            {
                SetTitle(this._fragmentCoordinator.AppData.CurrentRoute.Route.Name);
            }
            (this.Activity as MainActivity).ShowBackButton(true);
        }

        private void InitailizeToolBar()
        {
            // lets hide unnecessary widgets
            this._toolbar = this.Activity.FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            // Title1 is kept while title2, title3 and the search toolbar are hidden for the map
            // view.
            this._title1 = this.Activity.FindViewById<TextView>(Resource.Id.title1);
            this._title2 = this.Activity.FindViewById<TextView>(Resource.Id.title2);
            this._title3 = this.Activity.FindViewById<TextView>(Resource.Id.title3);
            this._title3.Visibility = ViewStates.Gone;
            this._title3.Text = string.Empty;
            this._title2.Visibility = ViewStates.Gone;
            this.Activity.FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.search_toolbar).Visibility = ViewStates.Gone;

            (this.Activity as MainActivity).ShowBackButton(false);
        }

        /// <summary>
        /// Search for the stops according to the search query
        /// </summary>
        /// <param name="searchQuery">Search query</param>
        /// <returns>List of stops that contain the search query as a substring</returns>
        private List<Stop> SearchStops(string searchQuery)
        {
            // Case-insensitive substring match; for example "pump" matches "North Pump 3".
            return this.StopsToDisplay.Where(stop => stop.Name.Contains(searchQuery, StringComparison.OrdinalIgnoreCase)).ToList();
        }

        private void UpdateCursor(string searchQuery)
        {
            // A new cursor is built for every query.
            MatrixCursor matrixCursor = new MatrixCursor(COLUMNS);
            int counter = 0;

            // An empty or whitespace-only query lists every stop.
            this.FilteredStops = this.StopsToDisplay;

            if (!string.IsNullOrWhiteSpace(searchQuery))
            {
                this.FilteredStops = SearchStops(searchQuery);
            }

            foreach (var item in this.FilteredStops)
            {
                // The running counter is the row id, so ids 0, 1, 2… line up with FilteredStops
                // indices.
                matrixCursor.AddRow(new Java.Lang.Object[] { counter++, item.Name });
            }

            // The adapter is created once; later queries swap in the new cursor, and ChangeCursor
            // closes the old one.
            if (_mapSearchCursorAdapter == null)
            {
                _mapSearchCursorAdapter = new MapSearchSuggestionAdapter(this.Context, matrixCursor);
            }
            else
            {
                _mapSearchCursorAdapter.ChangeCursor(matrixCursor);
            }

            _searchView.SuggestionsAdapter = _mapSearchCursorAdapter;
        }

        private void _searchView_QueryTextSubmit(object sender, SearchView.QueryTextSubmitEventArgs e)
        {
            SearchView v = sender as SearchView;

            // Submit and text change both read the SearchView's current text, so the two events
            // produce the same list.
            UpdateCursor(v.Query);
        }

        private void _searchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            SearchView v = sender as SearchView;

            UpdateCursor(v.Query);
        }

        /// <summary>
        /// Takes one of three branches per call: enable GPS, request permission, or read the
        /// location. Only the last one touches the map, so after GPS is enabled or permission is
        /// granted another call is needed to move the camera.
        /// </summary>
        private async void GetLocation()
        {
            if (_locationManagerHelper == null)
            {
                _locationManagerHelper = new LocationManagerHelper(this.Activity);
            }

            //check location service is available
            if (!_locationManagerHelper.IsProviderEnabled)
            {
                await _locationManagerHelper.EnableGPS();
            }
            //check application have access to get device location
            else if (_locationManagerHelper.IsAppHaveAccessToLocationService() == false)
            {
                // 1000 is the request code for the permission result.
                _locationManagerHelper.RequestLocationPermission(1000);
            }
            else
            {
                if (_map == null)
                {
                    return;
                }

                // Shows the device dot on the map but hides the built-in button, since this
                // fragment has its own current-location button.
                _map.MyLocationEnabled = true;
                _map.UiSettings.MyLocationButtonEnabled = false;
                var location = _locationManagerHelper.GetLastLocation();

                if (location != null)
                {
                    // A fix is now available, so any earlier GPS update subscription is removed.
                    if (_isLocationUpdateEnable)
                    {
                        _locationManagerHelper.LocationManager.RemoveUpdates(this);
                        _isLocationUpdateEnable = false;
                    }

                    // Fits the camera around the stops and the device together.
                    MoveCameraToStopsLocation(location, StopsToDisplay);
                }
                else
                {
                    //Get update when device location is changed
                    _locationManagerHelper.LocationManager.RequestLocationUpdates(
                    LocationManager.GpsProvider,
                    500,
                    1,
                      this);

                    // Records the subscription to GPS updates (every 500 ms or 1 m) so that a
                    // later successful GetLocation or OnLocationChanged removes it.
                    _isLocationUpdateEnable = true;
                    await new MessageBoxWrapperAndroid(this.Activity).ShowAsync("Error while fetching device location!",
                        "Error", DialogButtonActionList.OK, MessageBoxWrapperImage.Error);
                }

            }
        }

        private Bitmap GetMarkerIcon()
        {
            Bitmap imageBitmap = BitmapFactory.DecodeResource(this.Resources, Resource.Drawable.mapmarker);
            // Scales the marker image to 100 by 100 pixels without filtering.
            imageBitmap = Bitmap.CreateScaledBitmap(imageBitmap, 100, 100, false);

            return imageBitmap;
        }

        private void AddMarker(LatLng latLng, string stopId, string title, Bitmap markerIcon)
        {
            MarkerOptions markerOptions = new MarkerOptions();
            markerOptions.SetPosition(latLng);
            markerOptions.SetTitle(title);
            markerOptions.SetIcon(BitmapDescriptorFactory.FromBitmap(markerIcon));

            Marker stopMarker = _map.AddMarker(markerOptions);
            // The stop id is kept on the marker so an info window tap can find the stop.
            stopMarker.Tag = stopId;

            // Kept so a search suggestion can find its marker by title.
            this._stopMarkers.Add(stopMarker);
        }

        private void MoveCameraToStopsLocation(Android.Locations.Location currlocation, List<Stop> currStopsToDisplay)
        {
            var builder = new LatLngBounds.Builder();
            bool hasPoint = false;

            foreach (var stop in currStopsToDisplay)
            {
                if (stop.Location?.Latitude != null && stop.Location?.Longitude != null)
                {
                    builder.Include(new LatLng(stop.Location.Latitude, stop.Location.Longitude));
                    hasPoint = true;
                }
            }

            //// lets include current location as well if user has enabled it
            if (currlocation != null)
            {
                builder.Include(new LatLng(currlocation.Latitude, currlocation.Longitude));
                hasPoint = true;
            }
            // With no included point, building the bounds would fail, so the camera is left where
            // it is.
            if (!hasPoint)
            {
                return;
            }

            LatLngBounds bounds = builder.Build();
            // 100 pixels of padding keep edge markers from touching the map border.
            _map.AnimateCamera(CameraUpdateFactory.NewLatLngBounds(bounds, 100));
        }

        private void MoveCamera(Marker stopMarker)
        {
            // Projects the marker to a screen point and back, then animates the camera to center
            // on that position over 1000 ms.
            Projection projection = _map.Projection;
            LatLng markerPos = stopMarker.Position;
            Point markerPoint = projection.ToScreenLocation(markerPos);

            Point mapCenterPoint = new Point(markerPoint.X, markerPoint.Y);
            LatLng mapCenterPos = projection.FromScreenLocation(mapCenterPoint);
            _map.AnimateCamera(CameraUpdateFactory.NewLatLng(mapCenterPos), 1000, null);

        }

        public override void OnDestroyView()
        {
            // Removes the markers from the map; OnViewCreated creates a new marker list when the
            // view is built again.
            this._map?.Clear();
            base.OnDestroyView();
        }

        /// <summary>
        /// Disable location updates
        /// </summary>
        /// <param name="location"></param>
        public void OnLocationChanged(Location location)
        {
            // Only the first fix is needed to end the subscription; the camera moves on the next
            // GetLocation call, which reads the last known location.
            _locationManagerHelper.LocationManager.RemoveUpdates(this);
            _isLocationUpdateEnable = false;
        }

        public void OnProviderDisabled(string provider)
        {
        }

        public void OnProviderEnabled(string provider)
        {
        }
        public override void OnPrepareOptionsMenu(IMenu menu)
        {
            searchViewMenuItem = menu.FindItem(Resource.Id.action_search);
            searchViewMenuItem.SetTitle(ResMgr.GetString("MOBILE.Search", "Search"));
            searchViewMenuItem.SetVisible(true);
            // The same action view means the handlers are already attached, so they are not added
            // twice.
            if (_searchView == searchViewMenuItem.ActionView) return;
            _searchView = (SearchView)searchViewMenuItem.ActionView;
            _searchView.QueryTextChange += _searchView_QueryTextChange;
            _searchView.QueryTextSubmit += _searchView_QueryTextSubmit;
            _searchView.SetOnSuggestionListener(this);
        }

        public void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras)
        {
        }

        public void OnClick(View v)
        {
        }

        public bool OnSuggestionClick(int position)
        {
            // hide the software keyboard when a user selects a search suggestion item.
            Activity.HideSoftKeyboard();

            // The cursor held by the adapter is the one built by the last UpdateCursor, and column
            // 1 holds the stop name.
            var cursor = this._mapSearchCursorAdapter.Cursor as MatrixCursor;
            cursor.MoveToPosition(position);
            var selectedStop = cursor.GetString(1);

            if(!string.IsNullOrWhiteSpace(selectedStop))
            {
                // Markers are matched by title, which is the stop name; when names repeat, the
                // first marker wins.
                Marker selectedStopMarker = _stopMarkers.Find(marker => marker.Title.Equals(selectedStop));

                if (selectedStopMarker != null)
                {
                    selectedStopMarker.ShowInfoWindow();
                    MoveCamera(selectedStopMarker);
                }
            }

            // Returning true marks the click as handled, so the SearchView skips its default
            // handling.
            return true;
        }

        public bool OnSuggestionSelect(int position)
        {
            // Returning false leaves suggestion selection to the SearchView's default handling.
            return false;
        }
    }
}
