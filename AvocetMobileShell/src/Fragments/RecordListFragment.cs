/*
 * Shows the records of one screen for the navigation date in a RecyclerView, loading them through
 * the screen's controller and letting the user pick another date, force a refresh or open a new
 * record. Each load goes through GetProcessedRecordList, which blocks the UI with the progress
 * dialog, initialises the controller if needed, sets the toolbar titles and returns the readable
 * records, leaving the unblock to its caller. Data must be supplied under EXTRA_DATA and the view
 * created before a load runs, and OnPrepareOptionsMenu must have stored the refresh item before a
 * refresh starts. After every load the add-record button is re-evaluated, first by workflow and
 * then by security.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Utilities;
using Android.Widget;
using AvocetMobile.Shell.Activities;
using AvocetMobile.Shell.Adapters;
using AvocetMobile.Shell.DataModels;
using AvocetMobile.Shell.Utilities;
using Caliburn.Micro;
using Velroren.Avocet.Android.ClientObjects.Controls;
using Velroren.Avocet.Android.ClientObjects.Utilities;
using Velroren.AvocetVM.Client.Mobile.HandlerMessages;
using Velroren.AvocetVM.Client.Mobile.ScreenControllers;
using Velroren.AvocetVM.Client.Mobile.ScreenHosts;
using Microsoft.IdentityModel.Clients.ActiveDirectory;
using Velroren.AvocetVM.Client.Mobile.ScreenUtils;
using Velroren.AvocetVM.Client.Mobile.TransactionHelpers;
using Velroren.AvocetVM.Client.Resources;
using Velroren.AvocetVM.Client.Screens;
using Velroren.AvocetVM.Security;
using Velroren.AvocetVM.Utilities;
using TinyIoC;
using AvocetMobile.Shell.ScreenHosts;
using Android.Support.V7.Widget.Helper;
using Velroren.AvocetVM.Client.UI;
using Velroren.Avocet.Android.ClientObjects.UI;
using Task = System.Threading.Tasks.Task;

namespace AvocetMobile.Shell.Fragments
{
    /// <summary>
    /// Fragment listing the records of the selected screen for the navigation date
    /// </summary>
    public class RecordListFragment : FragmentBase<RecordListFragmentBundle>, IRefreshClickListner
    {
        private RecyclerView recordListRecyclerView;
        private RecyclerView.LayoutManager recordListLayoutManager;
        private RecordListAdapter recordsAdapter;
        private TextView noRecordsTextView;
        private Android.Support.Design.Widget.FloatingActionButton addNewRecordButton;
        /// <summary>
        /// Subscribed in the constructor and unsubscribed in OnDestroy; RefreshDataAsync publishes
        /// ScreenRefreshMessage through it.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;
        private string _screenId;
        private IScreenController controller;
        private ScreenModel currentScreenModel;
        /// <summary>
        /// Static, so shared by every instance: each OnViewCreated overwrites it with the fragment
        /// whose first load just finished, and the refresh menu item dispatches through it.
        /// </summary>
        private static IRefreshClickListner _equipmentRefreshClickListener;
        private MessageBoxWrapperAndroid messageBox;
        /// <summary>
        /// Stored by OnPrepareOptionsMenu; the refresh flow disables it while a refresh is running
        /// and re-enables it when the flow ends or is declined.
        /// </summary>
        private IMenuItem refreshMenuItem;

        public RecordListFragment()
        {
            _eventAggregator = TinyIoCContainer.Current.Resolve<IEventAggregator>();
            _eventAggregator.Subscribe(this);
        }

        /// <summary>
        /// Reads the button's Enabled state, so the workflow and security checks see each other's
        /// result; setting it changes both Enabled and Clickable.
        /// </summary>
        private bool IsAddNewRecordAllowed
        {
            get
            {
                return addNewRecordButton.Enabled;
            }
            set
            {
                addNewRecordButton.Enabled = value;
                addNewRecordButton.Clickable = value;
            }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // since we are having optionsmenu in title, we make this call
            HasOptionsMenu = true;

        }

        /// <summary>
        /// Runs after OnCreateView has found the add button and after the base has set
        /// _navigationDate from the last entered date; being async void, it creates the adapter
        /// only once the first load completes.
        /// </summary>
        public override async void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            recordListRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.recyclerView);
            recordListLayoutManager = new LinearLayoutManager(Activity);
            recordListRecyclerView.SetLayoutManager(recordListLayoutManager);
            noRecordsTextView = view.FindViewById<TextView>(Resource.Id.no_records_textview);

            var recordList = await GetProcessedRecordList();

            recordsAdapter = new RecordListAdapter(recordList, Activity);
            recordListRecyclerView.SetAdapter(recordsAdapter);
            // Set after the adapter exists, so RefreshDataAsync can call Refresh on it.
            _equipmentRefreshClickListener = this;

            if (addNewRecordButton != null)
            {
                addNewRecordButton.Click += AddNewRecordButton_Click;
                UpdateAddRecordButtonStatusByWorkflowAndSecuirty();
            }

            // GetProcessedRecordList blocks the UI but leaves unblocking to its caller.
            _customProgressDialog.UnBlockUI();

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.record_list_fragment, container, false);

            addNewRecordButton = view.FindViewById<Android.Support.Design.Widget.FloatingActionButton>(Resource.Id.fab1);

            return view;
        }

        /// <summary>
        /// Prepare the Screen's standard options menu to be displayed.
        /// </summary>
        /// <param name="menu"></param>
        public override void OnPrepareOptionsMenu(IMenu menu)
        {
            // Expects the menu to hold both the search and refreshMenu items; search is kept
            // hidden and refresh shown, each with a localised title.
            var item = menu.FindItem(Resource.Id.search);

            item.SetTitle(ResMgr.GetString("MOBILE.Search", "Search")); // mostly to support localisation of screen header fields
            item.SetVisible(false);

            refreshMenuItem = menu.FindItem(Resource.Id.refreshMenu);

            refreshMenuItem.SetTitle(ResMgr.GetString("MOBILE.Refresh", "Refresh")); // mostly to support localisation of screen header fields
            refreshMenuItem.SetVisible(true);
        }

        /// <summary>
        /// The base applies the picked date to _navigationDate and the saved last date only when
        /// the picker is enabled and visible; the reload below runs either way with whatever date
        /// is then current.
        /// </summary>
        public override async void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            base.OnDateSet(view, year, monthOfYear, dayOfMonth);

            // pull the data again as navigation date has been changed
            var recordList = await GetProcessedRecordList();

            recordsAdapter.Refresh(recordList);

            //Adding a New Record back door checker should be run again when user change date
            UpdateAddRecordButtonStatusByWorkflowAndSecuirty();

            _customProgressDialog.UnBlockUI();
        }

        /// <summary>
        /// Loads the screen's data for _navigationDate and returns the records the user may read;
        /// forceRefresh changes the progress text and makes the controller apply screen data again
        /// even when it was already initialised.
        /// </summary>
        private async Task<List<RecordModel>> GetProcessedRecordList(bool forceRefresh = false)
        {
            UpdateCustomDialogMessage(forceRefresh);
            _customProgressDialog.TryBlockUI();

            _screenId = ScreenCoordinator.BuildScreenId(data.SelectedScreenParam);
            NavigationParams screenNavigationParams =
                ScreenCoordinator.BuildScreenNavigationParams(data.SelectedScreenParam, null, _navigationDate);
            currentScreenModel = _fragmentCoordinator.AppData.CurrentRoute.CurrentStop.CurrentScreenModel;
            // Sporadic screens key rows with an empty string, other screens with null; the key's
            // date part then becomes _navigationDate with its time stripped.
            var currentRowKey = new TransactionKey(_navigationDate, data.SelectedScreenParam.IsSporadic ? string.Empty : null);
            _navigationDate = currentRowKey.DateTimeValue.Date;
            controller = currentScreenModel.Controller;
            bool dataRefreshedFromServer = false;

            // Only a controller still starting or initialising is initialised here, followed by a
            // slim data load whose result tells whether fresh server data already arrived.
            if (controller.InitStatus == ScreenControllerInitStates.StartInit || controller.InitStatus == ScreenControllerInitStates.Initializing)
            {
                await controller.InitController(screenNavigationParams);
                dataRefreshedFromServer = await controller.ApplyScreenDataSlim(data.SelectedScreenParam, currentRowKey, forceRefresh);
            }

            // A forced refresh loads again unless the init branch above reported refreshed data;
            // for an already initialised controller that flag stays false, so a forced refresh
            // reloads.
            if (forceRefresh && !dataRefreshedFromServer)
            {
                await controller.ApplyScreenDataSlim(data.SelectedScreenParam, currentRowKey, forceRefresh);
            }

            // Update the screen header with the changed date
            string title3 = AndroidDateUtils.GetToolbarDate(_navigationDate, Context);
            // Screens are always at the event level so the title2 would be the Job name(Subtitle )
            SetTitle(currentScreenModel.Title, currentScreenModel.SubTitle, title3);

            IScreenHost screenHost = currentScreenModel.ScreenHost;
            // The host is cast to IScreenHostAndroid to read IsDirty; only a dirty host is moved
            // to the current row key.
            if (screenHost != null && (screenHost as IScreenHostAndroid).IsDirty)
            {
                // ConfigureAwait(false) lets the rest of the method continue off the UI thread,
                // which is why the empty-list view is updated through RunOnUiThread below.
                await screenHost.SetCurrentRecord(currentRowKey).ConfigureAwait(false);
            }

            List<RecordModel> records = new List<RecordModel>();
            // Passed by ref because the sporadic branch replaces the list with a sorted copy.
            _PopulateRecords(ref records);
            Activity.RunOnUiThread(() =>
            {
                if (records.Count() == 0)
                {
                    noRecordsTextView.Visibility = ViewStates.Visible;
                    noRecordsTextView.Text = ResMgr.GetString("MOBILE.NoRecordsAvailable", "No Records available");
                }
                else
                {
                    noRecordsTextView.Visibility = ViewStates.Gone;
                }
            });

            return records;
        }

        /// <summary>
        /// Builds records from the controller's transaction keys for _navigationDate, keeping only
        /// keys the user can read.
        /// </summary>
        private void _PopulateRecords(ref List<RecordModel> records)
        {
            var transactionKeys = controller.GetTransactionKeys(_navigationDate);

            if (!data.SelectedScreenParam.IsSporadic)
            {
                if (transactionKeys.Any())
                {
                    // A non-sporadic screen shows at most one record, the first key, titled by its
                    // time of day.
                    var key = transactionKeys.FirstOrDefault();
                    _ApplyUsersViewAccess(key, records, false);
                }
            }
            else
            {
                foreach (var key in transactionKeys)
                {
                    _ApplyUsersViewAccess(key, records, true);
                }

                if (transactionKeys.Any())
                {
                    // Sort order follows the title column type of the first key: a DateTime column
                    // sorts by key time, any other type by title text, so titles B and A become A,
                    // B.
                    bool isDateTimeSortColumn = (controller.GetTitleColumnType(transactionKeys?.GetFirst()) == typeof(DateTime));

                    if (isDateTimeSortColumn)
                        records = records.OrderBy(record => record.TransactionKey.DateTimeValue).ToList();
                    else
                        records = records.OrderBy(record => record.Title).ToList();
                }
            }

        }

        private void _ApplyUsersViewAccess(TransactionKey key, List<RecordModel> records, bool isSporadic)
        {
            // The combined CRUD rights for the key decide visibility; a key without Read produces
            // no record.
            Crud crud = controller.GetCombinedCrud(key);

            if (crud.Read)
            {
                var record = new RecordModel()
                {
                    TransactionKey = key,
                    Title = isSporadic ? controller.GetTitleColumnValue(key) : key.DateTimeValue.ToLongTimeString(),
                };

                records.Add(record);
            }
        }

        /// <summary>
        /// Sets the blocking dialog's title to refreshing or loading text, with a shared
        /// please-wait message.
        /// </summary>
        private void UpdateCustomDialogMessage(bool forceRefresh)
        {
            // Update custom progress dialog attributes and display 
            string title = string.Empty;
            if (forceRefresh)
            {
                title += ResMgr.GetString("MOBILE.RefreshingData", "Refreshing Data");
            }
            else
            {
                title += ResMgr.GetString("MOBILE.LoadingData", "Loading data");
            }

            _customProgressDialog.UpdateBlockUI(title, ResMgr.GetString("MOBILE.PleaseWait", "Please wait..."));   // Wait Message        
        }

        /// <summary>
        /// Workflow decides first; security is consulted only when workflow allows, so it can
        /// disable the button but never enable it.
        /// </summary>
        private void UpdateAddRecordButtonStatusByWorkflowAndSecuirty()
        {
            UpdateNewRecordButtonStatusForScreenWorkflow();
            if (IsAddNewRecordAllowed)
            {
                ApplySecurityDataForScreen();
            }

        }

        private void UpdateNewRecordButtonStatusForScreenWorkflow()
        {
            if (data.SelectedScreenParam.IsSporadic)
            {
                IsAddNewRecordAllowed = true;
            }
            else
            {
                // Non-sporadic screens allow one record per date: an adapter with 0 items enables
                // the button, one with 1 item disables it, and before the adapter exists it is
                // enabled.
                IsAddNewRecordAllowed = recordsAdapter == null ? true : recordsAdapter.ItemCount == 0;
            }
        }

        private void ApplySecurityDataForScreen()
        {
            if (controller != null)
            {
                // Rights are read for the controller's current record; a null controller or null
                // CRUD leaves the workflow result unchanged.
                var crud = controller.GetCombinedCrud(controller.CurrentRecord);
                if (crud != null)
                {
                    IsAddNewRecordAllowed = crud.Create;
                }
            }
        }

        private void AddNewRecordButton_Click(object sender, EventArgs e)
        {
            //Ensuring that New Record Button can only creatable when Adding Record was allowed
            if (IsAddNewRecordAllowed)
            {
                // The new key is built the same way as in GetProcessedRecordList, and the bundle
                // opens the details screen in Add mode.
                var newRecordBundle = new RecordDetailsFragmentBundle
                {
                    TransactionRowKey = new TransactionKey(_navigationDate, data.SelectedScreenParam.IsSporadic ? string.Empty : null),
                    SelectedScreenParam = data.SelectedScreenParam,
                    CanCreateNewRecord = true,
                    OperationMode = OperationMode.Add
                };

                var ctx = NavigationContext.Default();
                // Stored under EXTRA_DATA, the key FragmentBase<T> looks up in its Arguments.
                ctx.Data.PutObject(EXTRA_DATA, newRecordBundle);

                (Activity as IActivityNavigator)?.Redirect<RecordDetailsFragment>(ctx);
            }
        }

        /// <summary>
        /// Asks before refreshing: when offline the user is told a connection is needed and the
        /// flow stops after OK; otherwise a Yes/No confirmation decides. The refresh acts on the
        /// controller of the stored currentScreenModel.
        /// </summary>
        public async void onItemRefreshClickListner(ScreenModel CurrentScreenModel, bool slim, View itemView)
        {
            // Disabled first so a second refresh cannot start while this one's dialogs are open.
            refreshMenuItem.SetEnabled(false);

            messageBox = new MessageBoxWrapperAndroid(Activity);
            string refreshText = ResMgr.GetString("MOBILE.Refresh", "Refresh");

            if (!_networkConnectionService.IsOnline)
            {
                var userDialogMessage = NetworkConnectionRequiredMessageBox.GetNetworkConnectionRequiredMessage(refreshText, false);
                var rb = await messageBox.ShowAsync(userDialogMessage, refreshText, DialogButtonActionList.OK);

                if (rb == DialogButtonAction.OK)
                {
                    refreshMenuItem.SetEnabled(true);
                    return;
                }
            }

            var result = await messageBox.ShowAsync(ResMgr.GetString("MOBILE.RefreshConfirmationAlert", "If you refresh, you will lose your unsaved changes for this screen. Do you want to continue?"), refreshText,
                DialogButtonActionList.YesNo);
            switch (result)
            {
                case DialogButtonAction.Yes:
                    // RefreshDataAsync re-enables the menu item in its finally block.
                    await RefreshDataAsync(currentScreenModel.Controller);
                    break;
                case DialogButtonAction.No:
                    refreshMenuItem.SetEnabled(true);
                    break;
            }
        }

        /// <summary>
        /// Tells subscribers the screen is refreshing, discards the controller's screen data and
        /// reloads with forceRefresh, then refreshes the adapter and the add button; an exception
        /// is swallowed, and the finally block unblocks the UI and re-enables refresh.
        /// </summary>
        private async Task RefreshDataAsync(IScreenController controller)
        {
            try
            {
                if (_eventAggregator.HandlerExistsFor(typeof(ScreenRefreshMessage)))
                {
                    ScreenRefreshMessage refreshMessage = new ScreenRefreshMessage(_screenId);
                    // The publish action is marshalled onto the UI thread so handlers can touch
                    // views.
                    _eventAggregator.Publish(refreshMessage, action => Activity.RunOnUiThread(action));
                }
                controller?.RemoveScreenData();
                var recordList = await GetProcessedRecordList(true);
                recordsAdapter.Refresh(recordList);

                //Adding a New Record back door checker should be run again when user change data
                UpdateAddRecordButtonStatusByWorkflowAndSecuirty();
            }
            catch (System.Exception)
            {
                //Ensure that error will not be occured, due to old data exists.
            }
            finally
            {
                _customProgressDialog.UnBlockUI();
                refreshMenuItem.SetEnabled(true);
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.refreshMenu: //refresh button pressed
                    // Dispatched through the static listener, the fragment whose view was created
                    // most recently, not necessarily this one.
                    _equipmentRefreshClickListener.onItemRefreshClickListner(currentScreenModel, false, item as View);
                    break;    
                case Resource.Id.search: //search button pressed
                        break;                
            }
            return base.OnOptionsItemSelected(item);
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
        }

        public override void OnDestroy()
        {
            // Balances the constructor's subscription.
            _eventAggregator.Unsubscribe(this);
            base.OnDestroy();
        }
    }

    /// <summary>
    /// Carries the selected screen's parameters, which supply the screen id, the navigation params
    /// and the sporadic flag that shapes loading, sorting and the add rule.
    /// </summary>
    public class RecordListFragmentBundle : FragmentBundle
    {
        public ScreenParams SelectedScreenParam { get; set; }
    }
}
