/*
 * Shows a route's stops in a RecyclerView, colours each title by its sync state, and handles a tap
 * on a stop. A tap first disables all visible rows. When online it then primes the stop's data
 * cache. It then checks whether the previously selected stop has unsaved transactions and, if so,
 * asks whether to save, discard or cancel before switching. The activity coordinator is told about
 * the new stop before that dialog, and Cancel tells it about the old stop again. The equipment
 * screen opens only when the tapped stop's IsDataSynched is true, and the final block re-enables
 * the rows on every path. The context must be an Activity that also acts as the fragment
 * coordinator and, for navigation, the main activity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Views;
using Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops;
using Android.Widget;
using Velroren.AvocetVM.Client.Mobile.Network;
using Velroren.AvocetVM.Client.Mobile.Caching;
using Velroren.AvocetVM.Client.Mobile.Settings;
using Velroren.AvocetVM.Client.Mobile.Offline;
using Android.Content;
using Android.Graphics;
using Android.OS;
using ForDataModel = Velroren.AvocetVM.Client.Mobile.DataModels;
using AvocetMobile.Shell.Activities;
using Velroren.AvocetVM.Client.Mobile.Routes;
using Velroren.AvocetVM.Client.Resources;
using Velroren.AvocetVM.Client.UI;
using Velroren.Avocet.Android.ClientObjects.UI;
using Velroren.AvocetVM.Client.Mobile.DataModels;
using Android.App;
using Android.Support.V7.Widget;
using Velroren.Avocet.Android.ClientObjects.Helpers;
using ViewGroup = Android.Views.ViewGroup;
using Velroren.AvocetVM.UI;
using TinyIoC;

namespace AvocetMobile.Shell.Adapters
{
    public class StopListAdapter : RecyclerView.Adapter
    {
        private Route _route;
        /// <summary>
        /// Positions index this list; _route.Stops is used only to find the previously selected
        /// stop.
        /// </summary>
        private List<Stop> _stops;
        private DateTime _navigationDate;
        private readonly INetworkConnectionService _networkConnectionService;
        private readonly ITransactionDataManager _transactionDataManager;
        private readonly ISettingsService _settingsService;
        private readonly IOfflineSavingService _offlineSavingService;
        private Context _context;
        /// <summary>
        /// Shared across taps: it is created for the online sync step and reused for the save or
        /// discard step.
        /// </summary>
        private ProgressDialog progressDialog;
        private MessageBoxWrapperAndroid messageBox;


        public DateTime NavigationDate
        {
            get { return _navigationDate; }
            set { _navigationDate = value; }
        }

        public Route Route
        {
            get { return _route; }
            set { _route = value; }
        }

        public List<Stop> Stops
        {
            get { return _stops; }
            set { _stops = value; }
        }

        public override int ItemCount
        {
            get { return _stops.Count; }
        }

        public StopListAdapter(Context context, Route route, List<Stop> stops, DateTime navigationDate)
            : base()
        {
            _route = route;
            _stops = stops;
            _navigationDate = navigationDate;
            _context = context;
            _networkConnectionService = TinyIoCContainer.Current.Resolve<INetworkConnectionService>();
            _transactionDataManager = TinyIoCContainer.Current.Resolve<ITransactionDataManager>();
            _settingsService = TinyIoCContainer.Current.Resolve<ISettingsService>();
            _offlineSavingService = TinyIoCContainer.Current.Resolve<IOfflineSavingService>();
        }

        #region Overrides
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var vh = holder as StopViewHolder;
            // A position past the end of the current list leaves the holder unbound.
            if (vh != null && _stops.Count > position)
            {
                vh.Title.Text = _stops[position].Name;
                // Example: a stop named "Dock 4" gets "#Dock 4" on its title and
                // "#activitySpinner_Dock 4" on its spinner.
                vh.Title.ContentDescription = "#" + vh.Title.Text;
                vh.DownloadingDataSpinner.ContentDescription = "#activitySpinner_" + vh.Title.Text;

                // Sync state is read from the same shown stop as the name, also while a filter is
                // applied.
                vh.UpdateStatus(_stops[position].IsDataSynched);
            }
        }

        /// <summary>
        /// Because this is async void, the click source cannot observe failures, so the outer catch
        /// turns them into a message box and restores the selection.
        /// </summary>
        private async void OnStopClick(int position)
        {
            // Captured before anything changes the selection, so both catch blocks can restore it.
            var selectedStopId = _settingsService.LastSelectedStopId;
            var mainActivity = (Activity)_context;
            var mRecyclerView = mainActivity.FindViewById<RecyclerView>(Resource.Id.stops_recycler_view);

            // A NO_POSITION click returns before any rows are disabled, so nothing is left needing
            // re-enabling.
            if (position < 0)
                return;

            var selectedStop = _stops[position];

            //Disable the stop click event until this stop click event is handled
            for (int i = 0; i < mRecyclerView.ChildCount; i++)
            {
                mRecyclerView.GetChildAt(i).Clickable = false;
            }

            try
            {
                if (_networkConnectionService.IsOnline)
                {
                    try
                    {
                        // Creating and showing the dialog is posted to the UI thread; the finally
                        // below dismisses whichever dialog progressDialog refers to when it runs.
                        mainActivity.RunOnUiThread(() =>
                            {
                                progressDialog = new ProgressDialog(_context);
                                progressDialog.SetMessage(ResMgr.GetString("MOBILE.SyncingStopData", "Syncing stop data..."));
                                progressDialog.SetCancelable(false);
                                progressDialog.SetCanceledOnTouchOutside(false);
                                progressDialog.Show();
                            });
                        //Prime data cache for the stop
                        await GetStopDataIfNotAvailable(selectedStop);
                    }
                    finally
                    {
                        if (progressDialog != null && progressDialog.IsShowing)
                            progressDialog.Dismiss();
                    }
                }

                // Get the currently selected stop for potential follow up clickEvents
                var currentSelectedStop = _route?.Stops?.FirstOrDefault(x => x.Id.Equals(_settingsService.LastSelectedStopId));

                //matching stops will not need the follow up dialogs because current and selected stops are same
                var isSameStop = currentSelectedStop?.Id.Equals(selectedStop.Id);
                // When no stop was previously selected, isSameStop is null, and null == false is
                // false. In that case, and for the same stop, HasPendingTransactionsForSave is
                // never awaited and the tap goes straight to loading.
                var hasUnsavedChanges = isSameStop == false && await _transactionDataManager.HasPendingTransactionsForSave(currentSelectedStop);

                //Update last selected stop id
                ((IFragmentCoordinator)_context).OnSelectedStopChanged(selectedStop);

                //Does current stop have unsaved changes?
                if (hasUnsavedChanges)
                {
                    // This dialog appears after OnSelectedStopChanged has already run, so choosing
                    // Cancel restores the previously selected stop.
                    messageBox = new MessageBoxWrapperAndroid(_context);
                    // In the branches below, Custom1 is handled as Save and Custom2 as Discard;
                    // Cancel returns, and any other result falls through to loading the stop.
                    var saveOrDiscardResult = await messageBox.ShowAsync(ResMgr.GetString("MOBILE.UnsavedChangesSaveAlert", "The unsaved changes will be lost. Would you like to save it?"), ResMgr.GetString("MOBILE.StopSelection", "Stop Selection"), DialogButtonActionList.CancelSaveDiscard);

                    try
                    {
                        // Reuses the dialog from the online sync step, or creates one when the
                        // device was offline and none exists yet.
                        if (progressDialog == null)
                            progressDialog = new ProgressDialog(_context);

                        if (saveOrDiscardResult == DialogButtonAction.Custom1)
                        {
                            progressDialog.SetMessage(ResMgr.GetString("MOBILE.SavingPendingTransactions", "Saving pending transactions..."));
                            progressDialog.SetCancelable(false);
                            progressDialog.SetCanceledOnTouchOutside(false);
                            progressDialog.Show();
                            await _transactionDataManager.AutoSavePendingTransactions(currentSelectedStop, _offlineSavingService);
                        }
                        else if (saveOrDiscardResult == DialogButtonAction.Custom2)
                        {
                            progressDialog.SetMessage(ResMgr.GetString("MOBILE.DiscardingPendingTransactions", "Discarding pending transactions..."));
                            progressDialog.SetCancelable(false);
                            progressDialog.SetCanceledOnTouchOutside(false);
                            progressDialog.Show();
                            await _transactionDataManager.DiscardChanges(currentSelectedStop);
                        }
                        else if (saveOrDiscardResult == DialogButtonAction.Cancel)
                        {
                            ((IFragmentCoordinator)_context).OnSelectedStopChanged(currentSelectedStop);
                            // Returning here still runs the inner and outer finally blocks, so the
                            // dialog is dismissed and the rows are re-enabled.
                            return;
                        }

                        // Reached only after a save or discard completes, or for an unhandled
                        // button result; a failure in save or discard goes to the catch below and
                        // the stop is not opened.
                        LoadEquipmentFragment(selectedStop.Id, selectedStop.IsDataSynched);
                    }
                    catch (Exception)
                    {
                        //Reset selected stop to what it was previously
                        _settingsService.LastSelectedStopId = selectedStopId;
                        progressDialog.SetMessage(ResMgr.GetString("MOBILE.UnableToNavigateToStop", "Unable to navigate to stop"));
                    }
                    finally
                    {
                        progressDialog.Dismiss();
                    }
                }
                else
                {
                    LoadEquipmentFragment(selectedStop.Id, selectedStop.IsDataSynched);
                }
            }
            catch (Exception e)
            {
                //Reset selected stop to what it was previously
                progressDialog?.Dismiss();
                // Restores the stop id captured at the start, undoing any change made to it since
                // the tap.
                _settingsService.LastSelectedStopId = selectedStopId;
                messageBox = new MessageBoxWrapperAndroid(_context);
                await messageBox.ShowAsync(ResMgr.GetString("MOBILE.UnableToNavigateToStop", "Unable to navigate to stop"), string.Empty, DialogButtonActionList.OK);
            }
            finally
            {
                // Runs on every path, including the Cancel return; only child views currently
                // attached to the RecyclerView are re-enabled.
                progressDialog?.Dismiss();
                for (int i = 0; i < mRecyclerView.ChildCount; i++)
                {
                    mRecyclerView.GetChildAt(i).Clickable = true;
                }
            }
        }

        private static async Task GetStopDataIfNotAvailable(Stop stop)
        {
            // Null counts as not synced, so both null and false trigger priming, while true skips
            // it.
            if (stop.IsDataSynched == null || !(bool)stop.IsDataSynched)
            {
                await RoutesHelper.PrimeTransactionDataCacheForCurrentStop(stop);
            }
        }

        private void LoadEquipmentFragment(string stopId, bool? isDataSynched)
        {
            // When the stop is not synced, a download-failure message is shown and the selected
            // stop id is left unchanged; the message box is not awaited, so this method returns at
            // once.
            if (isDataSynched == null || isDataSynched == false)
            {
                messageBox = new MessageBoxWrapperAndroid(_context);
                messageBox.ShowAsync(ResMgr.GetString("MOBILE.StopDataDownloadFailed", "Not able to load data successfully for this equipment. Please logout and  log in again."), string.Empty, DialogButtonActionList.OK);
                return;
            }

            // isDataSynched is true at this point, so the conditional takes stopId.
            _settingsService.LastSelectedStopId = isDataSynched == null || isDataSynched == false ? _settingsService.LastSelectedStopId : stopId;
            ((MainActivity)_context).NavigateToEquipmentFragment();
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).
                    Inflate(Resource.Layout.stop_item, parent, false);

            // OnStopClick is called with the holder's AdapterPosition.
            return new StopViewHolder(itemView, OnStopClick);
        }

        public class StopViewHolder : RecyclerView.ViewHolder
        {
            public TextView Title { get; private set; }
            public ProgressBar DownloadingDataSpinner { get; set; }


            public StopViewHolder(View itemView, Action<int> listener) : base(itemView)
            {
                Title = itemView.FindViewById<TextView>(Resource.Id.tvTitle);
                DownloadingDataSpinner = itemView.FindViewById<ProgressBar>(Resource.Id.downloadingDataSpinner);

                // AdapterPosition can be -1 (NO_POSITION) while a layout is pending; the handler
                // ignores such a click.
                itemView.Click += (sender, e) => listener(base.AdapterPosition);
            }

            public void UpdateStatus(bool? IsDataSynched)
            {
                // The colours are chosen on the calling thread and applied by a post to the main
                // looper. Callers can therefore be on any thread, and the change shows on a later
                // loop pass rather than immediately.
                GetStatus(IsDataSynched, out Color titleColor, out ViewStates progressVisibility);

                using (var handler = new Handler(Looper.MainLooper))
                {
                    handler.Post(() =>
                    {
                        Title.SetTextColor(titleColor);
                        DownloadingDataSpinner.Visibility = progressVisibility;
                    });
                }
            }

            /// <summary>
            /// Mapping: true gives a black title with the spinner hidden, false gives a red title
            /// with the spinner hidden, and null gives a gray title with the spinner visible.
            /// </summary>
            public void GetStatus(bool? IsDataSynched, out Color titleColor, out ViewStates progressVisibility)
            {
                if (IsDataSynched == true)
                {
                    titleColor = Color.Black;
                    progressVisibility = ViewStates.Invisible;
                }
                else if (IsDataSynched == false)
                {
                    titleColor = Color.Red;
                    progressVisibility = ViewStates.Invisible;
                }
                else
                {
                    titleColor = Color.Gray;
                    progressVisibility = ViewStates.Visible;
                }
            }
        }
        #endregion
    }
}
