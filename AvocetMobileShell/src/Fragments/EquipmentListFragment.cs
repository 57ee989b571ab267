/*
 * Shows the equipment items of the current stop as a divided vertical list and lets each item be
 * refreshed on demand. After the activity is created, InitializeStopView loads the stop from
 * RoutesAndStopCache, builds screen parameters from its items and the cached screen definitions,
 * passes them to the fragment coordinator, then on the UI thread binds an EquipmentListAdapter
 * over the stop's ScreenModelList and scrolls to the item named by the bundle's StopItemId.
 * Picking a new date reruns the list load but not the background download. Refresh taps come back
 * from the adapter through IRefreshClickListner; the user confirms before RefreshDataAsync clears
 * and reloads that one screen's data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Utilities;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AvocetMobile.Shell.Activities;
using AvocetMobile.Shell.Adapters;
using AvocetMobile.Shell.DataModels;
using AvocetMobile.Shell.Utilities;
using Caliburn.Micro;
using Velroren.Avocet.Android.ClientObjects.UI;
using Velroren.AvocetVM.Client.Mobile.Caching.RoutesAndStops;
using Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops;
using Velroren.AvocetVM.Client.Mobile.Routes;
using Velroren.AvocetVM.Client.Mobile.ScreenHosts;
using Velroren.AvocetVM.Client.Mobile.ScreenUtils;
using Velroren.AvocetVM.Client.Mobile.TransactionHelpers;
using Velroren.AvocetVM.Client.Resources;
using Velroren.AvocetVM.Client.Screens;
using Velroren.AvocetVM.Client.UI;
using Velroren.AvocetVM.Config;
using Velroren.AvocetVM.Config.UiConfig;
using Velroren.AvocetVM.UI;
using TinyIoC;

namespace AvocetMobile.Shell.Fragments
{
    /// <summary>
    /// Implements IRefreshClickListner so the adapter can send refresh taps back here; navigation
    /// inputs arrive in an EquipmentListFragmentBundle exposed by the base as data.
    /// </summary>
    public class EquipmentListFragment : FragmentBase<EquipmentListFragmentBundle>, IRefreshClickListner
    {
        public bool IsNavigatedFromSearch { get; set; }
        protected List<ScreenParams> ScreenParamsList;
        protected RecyclerView EquipmentListRecyclerView;
        private readonly RoutesAndStopCache _routesAndStopCache;
        private RecyclerView.LayoutManager _layoutManager;
        private EquipmentListAdapter _adapter;

        /// <summary>
        /// -1 means no row is focused; it is recomputed from StopItemId after each adapter rebuild
        /// and reset to -1 in OnDestroyView.
        /// </summary>
        private int _selectedItemPosition = -1;
        private MessageBoxWrapperAndroid _messageBox;
        /// <summary>
        /// Fetched from UiConfigCache on the first SetScreenParams call and kept afterwards, so
        /// date changes and reloads reuse the same definitions.
        /// </summary>
        private IReadOnlyCollection<MobileScreenDef> _mobileScreenDefs;
        private List<ItemSelection> _stopItemSelections;


        /// <summary>
        /// Virtual so a subclass can supply a different activity; the divider, adapter, layout
        /// manager, message boxes and the RunOnUiThread call all go through it.
        /// </summary>
        protected virtual FragmentActivity FramgmentActivity => Activity;

        /// <summary>
        /// The cache and the Caliburn.Micro event aggregator subscription are set up at
        /// construction, before any view exists.
        /// </summary>
        public EquipmentListFragment()
        {
            _routesAndStopCache = TinyIoCContainer.Current.Resolve<RoutesAndStopCache>();
            TinyIoCContainer.Current.Resolve<IEventAggregator>().Subscribe(this);
        }
        
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            HasOptionsMenu = true;
            // Captured here so OnResume can put a date in the toolbar even if the asynchronous
            // load has not finished yet.
            _navigationDate = _settingsService.LastDateEntered.Date;
            
            return inflater.Inflate(Resource.Layout.equipment_list_fragment, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Copied from the bundle, which the base makes available by the time the view is
            // created.
            IsNavigatedFromSearch = data.IsNavigatedFromSearch;

            EquipmentListRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.equipment_list_recyclerView);
            // Vertical divider between rows, drawn with the divider_line drawable instead of the
            // platform default.
            DividerItemDecoration dividerItemDecoration = new DividerItemDecoration(FramgmentActivity, (int)Orientation.Vertical);
            dividerItemDecoration.SetDrawable(ContextCompat.GetDrawable(Activity, Resource.Drawable.divider_line)); 
            EquipmentListRecyclerView.AddItemDecoration(dividerItemDecoration);
        }
        
        public override async void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            // ConfigureAwait(false) means later steps may resume off the UI thread, which is why
            // InitializeEquipmentsView posts all view work through RunOnUiThread.
            await InitializeStopView().ConfigureAwait(false);
        }

        public override async void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            base.OnDateSet(view, year, monthOfYear, dayOfMonth);
            // Only the list is rebuilt for the new date; no background download is started here.
            await InitializeEquipmentsView();
        }

        public override void OnResume()
        {
            base.OnResume();
            // Title is the current stop's name (null when no Stop is loaded) plus the navigation
            // date formatted for the toolbar; the cast requires the host activity to be
            // MainActivity.
            SetTitle(_fragmentCoordinator.AppData.CurrentRoute.CurrentStop.Stop?.Name, AndroidDateUtils.GetToolbarDate(_navigationDate, Context), null);
            ((MainActivity)Activity).ShowBackButton(true);
        }


        public override void OnPrepareOptionsMenu(IMenu menu)
        {
            var item = menu.FindItem(Resource.Id.menu_search);
            item.SetTitle(ResMgr.GetString("MOBILE.Search", "Search"));
            // The search action is hidden when the list was reached from search.
            item.SetVisible(!data.IsNavigatedFromSearch);
        }        

        /// <summary>
        /// Loads the list first, then, only when the bundle asks, starts background tasks for the
        /// current route and stop and clears DownloadData so later calls skip the download; the
        /// result is always true.
        /// </summary>
        public async Task<bool> InitializeStopView()
        {
            await InitializeEquipmentsView().ConfigureAwait(false);

            if (data.DownloadData)
            {
                await RoutesHelper.StartBackgroundTasksForStopData(_fragmentCoordinator.AppData.CurrentRoute.Route, _fragmentCoordinator.AppData.CurrentRoute.CurrentStop.Stop, false, true, false);

                this.data.DownloadData = false;
            }

            return true;
        }

        private async Task InitializeEquipmentsView()
        {
            // If the last entered date is before _fromDate, the date falls back to AsOfDate and is
            // written back as LastDateEntered, so the shown date and the stored setting agree.
            _navigationDate = _fragmentCoordinator.AppData.SettingsService.LastDateEntered.Date;
            if (_navigationDate < _fromDate)
            {
                _navigationDate = _fragmentCoordinator.AppData.SettingsService.AsOfDate;
                _fragmentCoordinator.AppData.SettingsService.LastDateEntered = _navigationDate;
            }

            // Order matters: stop items must exist before SetScreenParams reads
            // _stopItemSelections, and ScreenParamsList must be built before the coordinator is
            // told the list has loaded.
            _stopItemSelections = await GetStopItems();

            await SetScreenParams();

            _fragmentCoordinator.OnEquipmentListLoaded(ScreenParamsList);

            // A new adapter and layout manager are created on every load, so any earlier focus
            // state is replaced.
            FramgmentActivity.RunOnUiThread(() =>
            {
                _adapter = new EquipmentListAdapter(_fragmentCoordinator.AppData.CurrentRoute.CurrentStop.ScreenModelList, _navigationDate, FramgmentActivity);
                _adapter.SetRefreshClickListener(this);
                EquipmentListRecyclerView.SetAdapter(_adapter);

                _layoutManager = new LinearLayoutManager(FramgmentActivity, LinearLayoutManager.Vertical, false);
                EquipmentListRecyclerView.SetLayoutManager(_layoutManager);
                
                // The selection is looked up after the new adapter is bound, so the position
                // refers to the freshly loaded rows.
                SetSelectedItemPosition();
                ScrollToItemSelection();
            });
        }

        private void SetSelectedItemPosition()
        {
            // With no StopItemId the earlier position is kept, which is -1 unless set before.
            if (this.data.StopItemId != null)
            {
                if (_adapter != null)
                {
                    _selectedItemPosition = _adapter.GetPositionByStopItemId(this.data.StopItemId);
                }
            }
        }

        private void ScrollToItemSelection()
        {
            EquipmentListRecyclerView?.ScrollToPosition(_selectedItemPosition);
            // FocusPosition tells the adapter which row to highlight, and NotifyItemChanged
            // redraws only that row.
            _adapter.FocusPosition = _selectedItemPosition;
            _adapter.NotifyItemChanged(_selectedItemPosition);
        }

        private async Task<List<ItemSelection>> GetStopItems()
        {
            // An empty StopModel is created when none exists, so the Stop assignment below has a
            // target.
            if (_fragmentCoordinator.AppData.CurrentRoute.CurrentStop == null)
            {
                _fragmentCoordinator.AppData.CurrentRoute.CurrentStop = new StopModel();                
            }

            // The stop is read for the stored AsOfDate, route id and stop id, then its StopItems
            // are copied into a new list by ToList.
            _fragmentCoordinator.AppData.CurrentRoute.CurrentStop.Stop = await _routesAndStopCache.GetStop(_fragmentCoordinator.AppData.SettingsService.AsOfDate, _fragmentCoordinator.AppData.SettingsService.LastSelectedRouteId, _fragmentCoordinator.AppData.SettingsService.LastSelectedStopId, false);

            return _fragmentCoordinator.AppData.CurrentRoute.CurrentStop.Stop.StopItems.ToList();
        }

        /// <summary>
        /// Virtual so subclasses can change how parameters are produced; combines the stop items,
        /// all screen definitions, the stored route and stop ids, the from/to range, AsOfDate and
        /// the navigation date. Always returns true.
        /// </summary>
        protected virtual async Task<bool> SetScreenParams()
        {
            if (_mobileScreenDefs == null)
            {
                _mobileScreenDefs = UiConfigCache.GetScreenDefs();
            }

            ScreenParamsList = await ScreenCoordinator.BuildScreenParamsList(_stopItemSelections, _mobileScreenDefs.ToList(), _fragmentCoordinator.AppData.SettingsService.LastSelectedRouteId, _fragmentCoordinator.AppData.SettingsService.LastSelectedStopId, _fromDate, _toDate, _settingsService.AsOfDate, _navigationDate);            
            return true;
        }
        
        /// <summary>
        /// Offline, a network-required prompt appears first: Cancel makes the item and its refresh
        /// image clickable again and stops, any other answer continues. Then an OK/Cancel prompt
        /// warns that unsaved changes will be lost; OK refreshes, Cancel restores clickability, and
        /// other results leave things as they are.
        /// </summary>
        public async void onItemRefreshClickListner(ScreenModel currentScreenModel, bool slim, View itemView)
        {
            // A null view ends the call with no prompt.
            if (itemView == null)
            {
                return;
            }

            var refreshImageView = itemView?.FindViewById<ImageView>(Resource.Id.equipment_item_refresh_image);
            _messageBox = new MessageBoxWrapperAndroid(this.FramgmentActivity);
            string refreshText = ResMgr.GetString("MOBILE.Refresh", "Refresh");
            if (!_networkConnectionService.IsOnline)
            {
                DialogButtonAction alert = await _messageBox.ShowAsync(NetworkConnectionRequiredMessageBox.GetNetworkConnectionRequiredMessage(refreshText, false), refreshText);
                if (alert == DialogButtonAction.Cancel)
                {
                    refreshImageView.Clickable = true;
                    itemView.Clickable = true;
                    return;
                }
            }

            DialogButtonAction result = await _messageBox.ShowAsync(ResMgr.GetString("MOBILE.RefreshConfirmationAlert", "If you refresh, you will lose your unsaved changes for this screen. Do you want to continue?"), refreshText, DialogButtonActionList.OKCancel);
            switch (result)
            {
                case DialogButtonAction.OK:
                    await RefreshDataAsync(currentScreenModel, slim, itemView);
                    break;
                case DialogButtonAction.Cancel:
                    refreshImageView.Clickable = true;
                    itemView.Clickable = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Refresh data command
        /// </summary>
        private async Task RefreshDataAsync(ScreenModel currentScreenModel, bool slim, View itemView)
        {          
            ImageView refreshview = itemView?.FindViewById<ImageView>(Resource.Id.equipment_item_refresh_image);
            // Pivot 0.5 relative to self turns the icon about its centre; RepeatCount -1 repeats
            // without end, one full turn every 700 ms, until ClearAnimation in the finally block.
            RotateAnimation rotateAnimation = new RotateAnimation(0, 360, Dimension.RelativeToSelf, .5f, Dimension.RelativeToSelf, .5f);
            rotateAnimation.RepeatCount = -1;
            rotateAnimation.Duration = 700;
            rotateAnimation.RepeatMode = RepeatMode.Restart;

            try
            {
                refreshview?.StartAnimation(rotateAnimation);

                // Old data is removed and the controller reinitialised with navigation params for
                // the current navigation date before ApplyScreenData reloads the screen.
                currentScreenModel.Controller?.RemoveScreenData(currentScreenModel.ScreenParams);
                var navigationParams = ScreenCoordinator.BuildScreenNavigationParams(currentScreenModel.ScreenParams, null, _navigationDate);
                currentScreenModel.Controller?.InitController(navigationParams);

                // If Controller is null, awaiting the null task throws. The catch reports that and
                // any refresh error, and the finally still stops the spinner.
                await currentScreenModel.Controller?.ApplyScreenData(currentScreenModel.ScreenParams, null, true);

            }
            catch (Exception ex)
            {
                await _messageBox.ShowAsync(ex.Message, ResMgr.GetString("MOBILE.Refresh", "Refresh"));
            }
            finally
            {
                // Runs on success and failure alike, so the item is clickable again once the
                // refresh attempt ends.
                refreshview?.ClearAnimation();
                refreshview.Clickable = true;
                itemView.Clickable = true;
            }            
        }

        public interface IScreenListHostScrollListener
        {
            void OnScrollDown();

            void OnScrollUp();
        }

        public override void OnDestroyView()
        {
            // StopItemId is consumed once; clearing it and the focus keeps a rebuilt view from
            // scrolling back to the old item.
            data.StopItemId = null;
            _selectedItemPosition = -1;
            if (_adapter != null)
            {
                _adapter.FocusPosition = -1;
            }
            base.OnDestroyView();            
        }
    }

    /// <summary>
    /// DownloadData triggers a single background download, IsNavigatedFromSearch hides the search
    /// action, and StopItemId picks the row to scroll to and focus.
    /// </summary>
    public class EquipmentListFragmentBundle : FragmentBundle
    {
        public bool DownloadData { get; set; }
        public bool IsNavigatedFromSearch { get; set; }
        public string StopItemId { get; set; }
    }
}
