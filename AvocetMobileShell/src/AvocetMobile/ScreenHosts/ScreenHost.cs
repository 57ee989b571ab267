/*
 * Hosts one record-details screen in an Android constraint layout, owning a Save button and a
 * content area and driving data through a screen controller. InitHostView must run first: it gets
 * _screen and _controller from ScreenCoordinator, initializes the controller and attaches the
 * view. SetCurrentRecord and UpdateHostView then go through _UpdateController, which a one-slot
 * semaphore serializes. A save starts from the Save button, but its outcome arrives later as
 * pending, complete or failed messages from the event aggregator, matched to this host by a cache
 * key built from the screen parameters.
 */
using Acr.UserDialogs;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Support.Constraints;
using Android.Views;
using Android.Widget;
using AvocetMobile.Shell;
using AvocetMobile.Shell.DataModels;
using AvocetMobile.Shell.ScreenHosts;
using Caliburn.Micro;
using Newtonsoft.Json.Linq;
using Velroren.Avocet.Android.ClientObjects.Utilities;
using Velroren.AvocetVM;
using Velroren.AvocetVM.Client;
using Velroren.AvocetVM.Client.Mobile;
using Velroren.AvocetVM.Client.Mobile.HandlerMessages;
using Velroren.AvocetVM.Client.Mobile.ScreenHosts;
using Velroren.AvocetVM.Client.Mobile.Screens;
using Velroren.AvocetVM.Client.Mobile.ScreenUtils;
using Velroren.AvocetVM.Client.Mobile.Settings;
using Velroren.AvocetVM.Client.Mobile.TransactionHelpers;
using Velroren.AvocetVM.Client.Mobile.Network;
using Velroren.AvocetVM.Client.Mobile.ScreenControllers;
using Velroren.AvocetVM.Client.Screens;
using Velroren.AvocetVM.Client.UI;
using Velroren.AvocetVM.Security;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.Validation;
using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using TinyIoC;
using AvocetMobile.Services;

namespace AvocetMobile.ScreenHosts
{
    public class ScreenHost : ConstraintLayout, IScreenHost, IDisposable, IScreenHostAndroid,
        IHandle<SaveTransactionPendingMessage>,
        IHandle<SaveTransactionCompleteMessage>,
        IHandle<SaveTransactionFailedMessage>,
        IHandle<ScreenRefreshMessage>
    {
        /// <summary>
        /// The container's activity, refreshed whenever RecordDetailsHostFragment is set; it is
        /// used to post work to the UI thread and to own dialogs.
        /// </summary>
        private Activity _context;
        private ScreenParams _screenParams;
        private TransactionKey _initialTransactionKey;
        /// <summary>
        /// Holds only the date part of the latest record key, and is passed to ScreenCoordinator
        /// when navigation parameters are built.
        /// </summary>
        private DateTime _navigationDate;

        private Button _saveButton;
        private LinearLayout _screenContent;
        private IScreenHostContainer _recordDetailsHostFragment;
        private IScreen _screen;
        private IScreenController _controller;
        /// <summary>
        /// Set in InitHostView, and true only for the exact, case-sensitive change interval type
        /// FIXED.
        /// </summary>
        private bool _isSporadic;
        /// <summary>
        /// Raised by a ScreenRefreshMessage; while it is set, the next _UpdateController reloads
        /// screen data instead of moving to the given key, then clears the flag.
        /// </summary>
        private bool _isDirty;

        /// <summary>
        /// Becomes true only after InitHostView has initialized the controller; until then the
        /// controller update calls receive true as their first argument.
        /// </summary>
        private bool _isHostFullyInitialized;
        private TransactionKey _currentRowKey;
        protected readonly bool _isSourceTypeEnabled;

        public IScreenHostContainer RecordDetailsHostFragment
        {
            set { _recordDetailsHostFragment = value; _context = _recordDetailsHostFragment.Activity; }
        }

        public bool IsHostFullyInitialized
        {
            get { return _isHostFullyInitialized; }
        }

        public bool IsDirty => _isDirty;

        /// <summary>
        /// True when no controller is set or its initialization ended in InitError; any other state
        /// counts as having data, even one where no data has been applied yet.
        /// </summary>
        public bool HasNoData => _controller == null || _controller.InitStatus == ScreenControllerInitStates.InitError;

        public DateTime NavigationDate => _navigationDate;

        /// <summary>
        /// One slot, so only one record change or refresh runs through _UpdateController at a time;
        /// later callers wait asynchronously for it.
        /// </summary>
        private readonly SemaphoreSlim _semaphoreSlim = new SemaphoreSlim(1, 1);
        private readonly CancellationTokenSource _cancellationToken = new CancellationTokenSource();

        private bool _isDisposed;
        /// <summary>
        /// Set by the container around a delete; the save-complete handler clears it and calls
        /// OnDeleteComplete before OnSaved.
        /// </summary>
        private bool _isDeleteOperationInProgress = false;
        private IEventAggregator eventAggregator;
        public ValidationLevel ValidationStatus { get => _validationResult; protected set { _validationResult = value; } }
        private ValidationLevel _validationResult;
        private INetworkConnectionService networkConnectionService;
        public bool IsDeleteOperationInProgress
        {
            get
            {
                return _isDeleteOperationInProgress;
            }
            set
            {
                _isDeleteOperationInProgress = value;
            }
        }

        /// <summary>
        /// Subscribes to the event aggregator at once, so save and refresh messages reach this host
        /// from creation until Dispose unsubscribes. Both services are resolved from the TinyIoC
        /// container that BootStrap.Register fills, so that must have run first. A null screenModel
        /// leaves the controller and parameters unset until InitHostView.
        /// </summary>
        public ScreenHost(IScreenHostContainer recordDetailsFragment, ScreenModel screenModel)
            : base(recordDetailsFragment.Activity)
        {
            eventAggregator = TinyIoCContainer.Current.Resolve<IEventAggregator>();
            eventAggregator.Subscribe(this);
            networkConnectionService = TinyIoCContainer.Current.Resolve<INetworkConnectionService>();

            ScreenController = screenModel?.Controller;
            _recordDetailsHostFragment = recordDetailsFragment;
            
            ValidationStatus = ValidationLevel.Valid;
            _context = recordDetailsFragment.Activity;
            _screenParams = screenModel?.ScreenParams;

            // The host layout is inflated into this view before the content area and Save button
            // are looked up inside it.
            _recordDetailsHostFragment.InflateScreenHostLayout(this);
            _screenContent = _recordDetailsHostFragment.RetriveControlViewById<LinearLayout>(this, Resource.Id.ScreenContent);
            _saveButton = _recordDetailsHostFragment.RetriveControlViewById<Button>(this, Resource.Id.SaveButton);
            
            _saveButton.Text = Velroren.AvocetVM.Client.Resources.ResMgr.GetString("MOBILE.Save",
                "Save");

            if (_saveButton != null)
            {
                // Click takes a void delegate, so an async lambda wraps the awaited save.
                _saveButton.Click += async (s, e) =>
                {
                    await _saveButton_Click(s, e);
                };
                AddContentDescriptionForAutomation(_screenParams);
            }
            IsDeleteEnabled = true;
        }

        /// <summary>
        /// Shows controller status messages as a dialog on the UI thread, but only while the
        /// container is visible. An empty message with no exception, or one equal to the localized
        /// Ready text, is ignored. With an exception the dialog title is the localized Error text;
        /// otherwise it is the screen title.
        /// </summary>
        private void _controller_StatusMessage(object sender, Velroren.AvocetVM.UI.StatusMessageEventArgs e)
        {
            _context?.RunOnUiThread(() =>
            {
                if (this._recordDetailsHostFragment != null && this._recordDetailsHostFragment.IsContainerVisible)
                {
                    if ((string.IsNullOrEmpty(e.Message) && e.Ex == null)
                       || string.Equals(e.Message, Velroren.AvocetVM.Client.Resources.ResMgr.GetString("Ready", "Ready")))
                    {
                        return;
                    }
                    new Velroren.Avocet.Android.ClientObjects.UI.MessageBoxWrapperAndroid(_context).ShowAsync(e.Message, 
                        e.Ex != null ? Velroren.AvocetVM.Client.Resources.ResMgr.GetString("MOBILE.Error", "Error") : _controller.ScreenTitle
                        , DialogButtonActionList.OK);
                }
            });
        }

        /// <summary>
        /// Gives the Save button an accessibility description of the item selection name followed
        /// by _save, so an item named Pump gives Pump_save.
        /// </summary>
        private void AddContentDescriptionForAutomation(ScreenParams screenParams)
        {
            var itemSelectionName = screenParams.ItemSelection.Name;
            _saveButton.ContentDescription = itemSelectionName + "_" + "save";     
        }

        /// <summary>
        /// Tells the container that saving has begun, turns delete off and awaits the controller's
        /// SaveData. If the controller reports that an error status fired before an input value
        /// changed, the flag is reset and no save runs; delete, the Save button and the container's
        /// saving state are restored. A false result unblocks the UI at once, and an exception
        /// restores delete and Save. After a successful online save, the UI is restored later by
        /// the save messages.
        /// </summary>
        private async Task _saveButton_Click(object sender, EventArgs e)
        {
            _recordDetailsHostFragment.OnSaving();
            try
            {
                // hide soft keyboard, in case of SaveButton clicked while user is still typing on keypad
                _context.RunOnUiThread(() => ViewExtenstions.HideSoftKeyboardAndClearFocus(_screenContent));

                // Delete stays off while a save is in flight; the save message handlers or the
                // paths below turn it back on.
                IsDeleteEnabled = false;
                if (_controller.IsErrorStatusFiredBeforeInputControlValueChange)
                {
                    _controller.IsErrorStatusFiredBeforeInputControlValueChange = false;
                    IsDeleteEnabled = true;
                    _context.RunOnUiThread(() => 
                    {
                        EnableSaveButton();
                        _recordDetailsHostFragment.OnSaved();
                    }
                    );
                    return;
                }

                bool result = await _controller.SaveData();
                if (!result)
                {
                    _recordDetailsHostFragment.UnBlockUI();
                }
            }
            catch (Exception)
            {
                IsDeleteEnabled = true;
                _context.RunOnUiThread(() => 
                {
                    EnableSaveButton(); 
                    _recordDetailsHostFragment.OnSaved();
                }
                );
            }
            finally
            {
                //Unblock UI only in case when Network is Offline. 
                //In Online scenario, Saving is in background and UI will be released by itself.
                if (!networkConnectionService.IsOnline)
                {
                    IsDeleteEnabled = true;
                    _recordDetailsHostFragment.UnBlockUI();
                }
            }
        }

        #region IScreenHost

        public IScreen Screen
        {
            get { return _screen; }
            set { _screen = value; }
        }

        public IScreenController ScreenController
        {
            get { return _controller; }
            set { _controller = value; }
        }

        public string Title { get; set; }
        public string Subtitle { get; set; }

        public bool IsDeleteEnabled
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// Stores the key and delegates to _UpdateController, which moves the controller to that
        /// record unless a refresh is pending.
        /// </summary>
        public Task<bool> SetCurrentRecord(TransactionKey key)
        {
            _currentRowKey = key;
            return _UpdateController(key);
        }


        /// <summary>
        /// Only marks the host dirty; the data is reloaded on the next SetCurrentRecord or
        /// UpdateHostView call.
        /// </summary>
        public void Handle(ScreenRefreshMessage message)
        {
            _PrintDebugMessage("Handle ScreenRefreshMessage");
            _isDirty = true;
        }

        public void AddToolbarEntry(string name, int drawableResource)
        {
        }

        /// <summary>
        /// Stores the initial key and its date, blocks the UI, clears the content area, gets the
        /// screen and controller, initializes the controller with navigation parameters, then
        /// attaches the view and applies constraints on the UI thread. It returns false without
        /// blocking when cancellation was requested, and false after unblocking when an exception
        /// occurs; otherwise it returns true. The boolean from InitControllerAndApplyScreenData is
        /// not checked: SetHostViewConstraints reads the controller's InitStatus instead.
        /// </summary>
        public async Task<bool> InitHostView(ScreenParams screenParams, bool collapse, TransactionKey initialTransactionKey)
        {
            if (initialTransactionKey != null)
            {
                _currentRowKey = initialTransactionKey;
                _navigationDate = _currentRowKey.DateTimeValue.Date;
            }

            _screenParams = screenParams;
            _isSporadic = _screenParams.ChangeIntervalType == "FIXED";

            if (_cancellationToken.IsCancellationRequested)
                return false;

            _recordDetailsHostFragment.BlockUI();
            _context?.RunOnUiThread(() =>
            {
                _screenContent.RemoveAllViews();
            });
            try
            {
                string screenId = ScreenCoordinator.BuildScreenId(_screenParams);

                NavigationParams navParams = ScreenCoordinator.BuildScreenNavigationParams(_screenParams, this, _navigationDate);

                _context?.RunOnUiThread(() =>
                {
                    // Screen and controller are obtained as out parameters on the UI thread, and the calls
                    // below use the fields this fills in.
                    ScreenCoordinator.GetScreenAndController(screenId, _screenParams.MobileScreenDef, _context, out _screen, out _controller, false);
                });

                await InitControllerAndApplyScreenData(navParams, initialTransactionKey);

                _isHostFullyInitialized = true;
                _isDirty = false;

                _context.RunOnUiThread(() =>
                {
                    // Removing the handler before adding it keeps a single subscription when
                    // InitHostView runs again with the same controller.
                    _controller.InputControlValueChanged -= InputControlValueChangedHandler;
                    _controller.InputControlValueChanged += InputControlValueChangedHandler;

                    // The screen view is detached from any earlier parent first, because Android
                    // will not add a view that already has a parent.
                    var screenView = _screen as View;
                    var screenParent = screenView?.Parent as ViewGroup;
                    if (screenParent != null)
                    {
                        screenParent.RemoveView(screenView);
                    }
                    if (_screen != null)
                    {
                        _screenContent.AddView(screenView);
                    }

                    EnableSaveButton();
                    SetHostViewConstraints();
                });
            }
            catch (Exception)
            {
                // On an exception the UI is unblocked and the host stays uninitialized.
                _recordDetailsHostFragment.UnBlockUI();
                return false;
            }
            _recordDetailsHostFragment.UnBlockUI();
            return true;
        }

        /// <summary>
        /// Initializes the controller, copies the stop id into it, subscribes to status messages
        /// once by removing the handler and then adding it, and applies the screen data for the
        /// initial key. Any exception yields false instead of propagating.
        /// </summary>
        private async Task<bool> InitControllerAndApplyScreenData(NavigationParams navParams, TransactionKey initialTransactionKey)
        {
            try
            {
                await _controller.InitController(navParams);
                _controller.StopId = _screenParams.StopId;
                _controller.StatusMessage -= _controller_StatusMessage;
                _controller.StatusMessage += _controller_StatusMessage;

                return await _controller.ApplyScreenData(_screenParams, initialTransactionKey);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void InputControlValueChangedHandler(object sender, InputControlValueChangedArgs e)
        {
            // Any edit in an input control enables Save directly, without asking the controller
            // whether the record changed.
            _context?.RunOnUiThread(() => { _saveButton.Enabled = true; });
        }

        /// <summary>
        /// Recomputes content visibility, the Save button and the delete state from the controller,
        /// so a controller must already be set.
        /// </summary>
        public void SetHostViewConstraints()
        {
            // Content is shown and delete allowed only when the controller reports
            // DataApplied.
            bool haveScreenData = _controller.InitStatus == ScreenControllerInitStates.DataApplied;

            bool securityCanRead;
            bool securityCanCreate;
            bool securityCanDelete;

            ApplySecurityBasedViews(out securityCanRead, out securityCanCreate, out securityCanDelete);

            _screenContent.Visibility = GetViewState(haveScreenData);

            _context.RunOnUiThread(() =>
            {
                EnableSaveButton();
            });

            this.IsDeleteEnabled = haveScreenData && securityCanDelete;
        }

        /// <summary>
        /// Starts with every permission granted and takes the controller's combined CRUD for the
        /// current record when one is returned; a null result leaves everything allowed.
        /// </summary>
        private void ApplySecurityBasedViews(out bool canRead, out bool canCreate, out bool canDelete)
        {
            canRead = true;
            canCreate = true;
            canDelete = true;

            Crud combinedCrud = _controller.GetCombinedCrud(_controller.CurrentRecord);
            if (combinedCrud != null)
            {
                canRead = combinedCrud.Read;
                canCreate = combinedCrud.Create;
                canDelete = combinedCrud.Delete;
            }
        }

        /// <summary>
        /// Gone rather than Invisible, so a hidden content area takes no layout space either.
        /// </summary>
        private ViewStates GetViewState(bool showView)
        {
            return showView ? ViewStates.Visible : ViewStates.Gone;
        }

        public void RaiseStatusMessage(object sender, Velroren.AvocetVM.UI.StatusMessageEventArgs args)
        {
        }

        /// <summary>
        /// With a key and no pending refresh, the key's date becomes the navigation date and the
        /// controller moves to that record. Otherwise the screen data is reloaded and the dirty
        /// flag is cleared; this covers a ScreenRefreshMessage and the null key that UpdateHostView
        /// passes. Constraints are reapplied afterwards. Any exception yields false, and the
        /// finally block always releases the semaphore.
        /// </summary>
        private async Task<bool> _UpdateController(TransactionKey key, bool forceRefresh = false)
        {
            bool success;
            try
            {
                await _semaphoreSlim.WaitAsync();
                if (key != null && !_isDirty)
                {
                    _navigationDate = key.DateTimeValue.Date;
                    // The first argument tells the controller whether the host is still
                    // uninitialized.
                    success = await _controller.SetCurrentRecord(!_isHostFullyInitialized, key);
                }
                else
                {
                    success = await _controller.UpdateScreenData(!_isHostFullyInitialized, forceRefresh, null);
                    _isDirty = false;
                }

                SetHostViewConstraints();
            }
            catch
            {
                success = false;
            }
            finally
            {
                _semaphoreSlim.Release();
            }
            return success;
        }

        public Task<bool> UpdateHostView(bool forceRefresh)
        {
            return _UpdateController(null, forceRefresh);
        }
        
        /// <summary>
        /// Save is enabled only when a controller exists and reports a change to the current
        /// record; it touches the button, so callers post it to the UI thread.
        /// </summary>
        private void EnableSaveButton()
        {
            bool enableSaveButton = false;
            if (_controller != null)
            {
                enableSaveButton = _controller.HasCurrentRecordChanged();
            }
            _saveButton.Enabled = enableSaveButton;
        }

        private void _PrintDebugMessage(string message)
        {
        }

        /// <summary>
        /// Acts only when a screen is loaded and the message key equals this host's cache key. The
        /// controller reloads the current row, and then, on the UI thread, constraints and delete
        /// are restored, a pending delete is reported as complete, and the container leaves its
        /// saving state. The handler returns void, so the refresh is awaited inside async void and
        /// its exceptions are swallowed here.
        /// </summary>
        async void IHandle<SaveTransactionCompleteMessage>.Handle(SaveTransactionCompleteMessage message)
        {
            _PrintDebugMessage($"SaveTransactionCompleteMessage - Save Completed successfully");

            // If nothing loaded
            if (_screen == null)
                return;

            if (_controller?.Screen == null)
                return;

            if (_screenParams?.BuildTransactionDataCacheKey(_controller.ScreenType) == message.Key)
            {
                try
                {
                
                    if (_screen != null)
                    {
                        // ConfigureAwait(false) lets the continuation run off the UI thread, which
                        // is why the follow-up work is posted with RunOnUiThread.
                        await _controller.UpdateScreenData(false, false, _controller.CurrentRowKey).ConfigureAwait(false);
                    }
                }
                catch (Exception)
                {
                }
                // The save has completed even when the refresh above failed, so the container
                // always leaves its saving state.
                _context.RunOnUiThread(() =>
                {
                    SetHostViewConstraints();
                    IsDeleteEnabled = true;
                    if (_isDeleteOperationInProgress)
                    {
                        _isDeleteOperationInProgress = false;
                        _recordDetailsHostFragment.OnDeleteComplete();
                    }
                    _recordDetailsHostFragment.OnSaved();
                });
            }
        }

        /// <summary>
        /// For any loaded screen, delete and the Save button are restored and the container leaves
        /// its saving state, but the error dialog appears only when the message key matches this
        /// host.
        /// </summary>
        void IHandle<SaveTransactionFailedMessage>.Handle(SaveTransactionFailedMessage message)
        {
            _PrintDebugMessage($"SaveTransactionFailedMessage - Save failed");

            // If nothing loaded
            if (_screen == null)
                return;

            IsDeleteEnabled = true;
            _context.RunOnUiThread(() => { EnableSaveButton(); });

            if (_screenParams?.BuildTransactionDataCacheKey(_controller.ScreenType) == message.Key)
            {

                // If save failed then localize message or use a standard error message.
                string errorMessage = _controller.IsSporadic
                    ? message.Message
                    : String.Format(Velroren.AvocetVM.Client.Resources.ResMgr.GetString("MOBILE.SaveError", "Screen: {0}\n Item:{1}\n{2}"), _controller.ScreenTitle, _screenParams.ItemSelection.Name, message.Message);
                // Sporadic screens show the raw message under Save Error; other screens show the
                // formatted text under Data not saved.
                string dialogTitle = _controller.IsSporadic
                    ? Velroren.AvocetVM.Client.Resources.ResMgr.GetString("MOBILE.SaveError", "Save Error")
                    : Velroren.AvocetVM.Client.Resources.ResMgr.GetString("MOBILE.DataNotSaved", "Data not saved");

                new Velroren.Avocet.Android.ClientObjects.UI.MessageBoxWrapperAndroid(_context).ShowAsync(errorMessage,
                    dialogTitle,
                    DialogButtonActionList.OK,
                    MessageBoxWrapperImage.Warning);
                _PrintDebugMessage($"Save failed");
            }
            _recordDetailsHostFragment.OnSaved();
        }

        /// <summary>
        /// A pending save for this host's key only re-evaluates the Save button, and the container
        /// stays in its saving state.
        /// </summary>
        void IHandle<SaveTransactionPendingMessage>.Handle(SaveTransactionPendingMessage message)
        {
            _PrintDebugMessage("SaveTransactionPendingMessage - Save pending");

            // If nothing loaded
            if (this._screen == null)
            {
                return;
            }
            if (_screenParams?.BuildTransactionDataCacheKey(_controller.ScreenType) == message.Key)
            {
                _context.RunOnUiThread(() => { EnableSaveButton(); });
            }
        }

        #region IDisposable Support

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The _isDisposed flag makes repeated calls do nothing. Explicit disposal unsubscribes
        /// from the aggregator, so save and refresh messages stop arriving, and detaches the
        /// status-message handler before the base view is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_isDisposed)
            {
                return;
            }

            if (disposing)
            {
                eventAggregator?.Unsubscribe(this);
                _screen = null;
                if (_controller != null)
                    _controller.StatusMessage -= _controller_StatusMessage;
            }

            _isDisposed = true;

            base.Dispose(disposing);
        }

        #endregion

        public void UpdateSourceType()
        {
        }
    }
}
