/*
 * Provides the shared base for mobile screen controllers, which take navigation parameters,
 * initialize their screen and report status messages. SetNavigationParameter is the entry point:
 * on a thread-pool task it records the parameters, builds the user screen context, runs
 * InitScreenInternal until a Screen is attached, computes the title, and then calls overridable
 * hooks in a fixed order. Status messages from every overload go through _OnStatusMessage to the
 * StatusMessage event. Control map managers are created lazily, one per data context, and can be
 * listed in a subclass-defined order. Screen must be set before EndEdit, MessageBoxWrapper or the
 * default screen hooks are used.
 */
#region USING DIRECTIVES
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using Velroren.AvocetVM.Calculation;
using Velroren.AvocetVM.Calculation.Core;
using Velroren.AvocetVM.Client.Screens;
using Velroren.AvocetVM.Client.UI;
using Velroren.AvocetVM.Client.UI.Status;
using Velroren.AvocetVM.Client.Utilities;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.JoinDefs;
using Velroren.AvocetVM.Screens;
using Velroren.AvocetVM.Client.Mobile.Screens;
using Velroren.AvocetVM.UI.Layout;
using Velroren.AvocetVM.Client.Mobile.ScreenHosts;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.Client.Mobile.HandlerMessages;
using Velroren.AvocetVM.Validation;
using Velroren.AvocetVM.Client.Mobile.Utilities;
#endregion

namespace Velroren.AvocetVM.Client.Mobile.ScreenControllers
{
    public abstract class ScreenControllerBase : IInputForm, IEndEditable, IStatusMessageRaiser, ILayoutControlDefaultValueProvider, IControlMapManagerContainer, IDisposable
    {
        /// <summary>
        /// Holds the latest navigation parameters for every call and supplies default values;
        /// NavigationDate writes its date back into these parameters.
        /// </summary>
        private readonly FormBaseCore _core = new FormBaseCore();
        private bool _isAutoFormLoadedNotification = true;
        private NavigationParams _lastNavigationParams;
        /// <summary>
        /// Stays true until a call to SetNavigationParameter finishes with a Screen attached, so
        /// screen initialization runs again on each call until then.
        /// </summary>
        private bool _isFirstSetNavigationParameter = true;
        private DateTime _navigationDate = DateTime.Today;
        private IScreenHost _screenHost;
        /// <summary>
        /// Maps each data context to its single control map manager; entries are added only by
        /// GetControlMapManager.
        /// </summary>
        private Dictionary<int, ControlMapManager> _controlMapManagerLookup = new Dictionary<int, ControlMapManager>();

        /// <span class="code-SummaryComment"><summary></span>
        /// Constructor
        /// <span class="code-SummaryComment"></summary></span>
        /// <span class="code-SummaryComment"><param name="screenId"></span>
        /// <span class="code-SummaryComment"></param></span>
        public ScreenControllerBase(string screenId)
        {
            // The screen id is fixed here; only subclasses can change it through the protected
            // setter.
            this.ScreenId = screenId;
        }

        /// <summary>
        /// Set only in InitScreenInternal, so after the first successful initialization this keeps
        /// those parameters, while _core gets the parameters of every later call.
        /// </summary>
        protected NavigationParams LastNavigationParams
        {
            get { return _lastNavigationParams; }
        }

        private string _screenTitle;
        private string _defaultTitle;
        private string _navigationItemId;
        private UserScreenContextInfo _userScreenContextInfo;

        public object GetDefaultValue(LayoutControlDefaultValueEnumId defaultValueEnumId)
        {
            return _core.GetDefaultValue(defaultValueEnumId);
        }

        public string DefaultTitle
        {
            set
            {
                _defaultTitle = value;
            }
            get
            {
                return _defaultTitle;
            }
        }

        protected UserScreenContextInfo UserScreenContextInfo
        {
            get { return _userScreenContextInfo; }
        }

        bool _isInputFormLoadedRaised = false;

        IInputFormHost _inputFormHost;
        public IInputFormHost InputFormHost
        {
            get
            {
                return _inputFormHost;
            }
        }

        public event EventHandler<InputFormLoadedArgs> InputFormLoaded;
        public event EventHandler<StatusMessageEventArgs> StatusMessage;

        public void RaiseStatusMessage(Object sender, StatusMessageEventArgs e)
        {
            _OnStatusMessage(e);
        }

        protected void RaiseStatusMessage(StatusMessageEventArgs e)
        {
            _OnStatusMessage(e);
        }

        protected void RaiseStatusMessage(CalcResultInfo info)
        {
            // Raises nothing unless the result is present, invalid and has at least one error.
            if (info != null && !info.IsValid && info.Errors.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                // Walks the errors from last to first and ends each with a line break, so errors A
                // then B give the text "B", newline, "A", newline.
                for (int i = info.Errors.Count - 1; i >= 0; i--)
                {
                    sb.Append(info.Errors[i].Text)
                        .AppendLine();
                }
                _OnStatusMessage(new StatusMessageEventArgs(new CalculationException(sb.ToString())));
            }
        }

        protected void RaiseStatusMessage(ValidationLevel level, string validationMessage)
        {
            // Only the Error level reaches listeners; warnings and other levels are dropped here.
            if (level == ValidationLevel.Error)
            {
                _OnStatusMessage(new StatusMessageEventArgs(level, validationMessage));
            }
        }

        protected void RaiseStatusMessage(Exception ex)
        {
            _OnStatusMessage(new StatusMessageEventArgs(ex.Message, ex));
        }

        protected void RaiseStatusMessage(string message)
        {
            _OnStatusMessage(new StatusMessageEventArgs(message, (string)null));
        }

        protected void RaiseStatusMessage(string message, Exception ex)
        {
            _OnStatusMessage(new StatusMessageEventArgs(message, ex));
        }

        private void _OnStatusMessage(StatusMessageEventArgs e)
        {
            // Copies the delegate first so a handler removed between the null check and the call
            // cannot cause a NullReferenceException.
            EventHandler<StatusMessageEventArgs> handler = StatusMessage;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public virtual Item GetItem(string controlMapId)
        {
            return null;
        }

        public Task SetNavigationParameter(NavigationParams navigationParams)
        {
            // Runs all the work on a thread-pool task; any exception is caught below and stored,
            // so the returned task still completes normally and callers must check InitStatus.
            return Task.Run(async () =>
            {
                InitStatus = ScreenControllerInitStates.Initializing;
                try
                {
                    _screenHost = navigationParams.ScreenHost;

                    _core.LastNavigationParams = navigationParams;
                    // Keeps only the date part, so a selected time of day never reaches
                    // NavigationDate or the screen context.
                    _navigationDate = navigationParams.SelectedDate.Date;
                    _navigationItemId = null;
                    if (navigationParams.ItemSelections != null && navigationParams.ItemSelections.Count > 0)
                    {
                        // Only the first selection's item id is kept; it stays null when there are
                        // no selections.
                        _navigationItemId = navigationParams.ItemSelections[0].ItemId;
                    }

                    // Set screen context
                    _userScreenContextInfo = new UserScreenContextInfo(
                        TransactionFormUtils.GetFirstSelectionItemType(navigationParams.SelectedItemIds),
                        navigationParams.SubTypeIds,
                            navigationParams.ScreenConfigId,
                        navigationParams.ScreenId, navigationParams.SelectedDate.Date,
                        UISettingCache.CurrentScenarioItemId);

                    // Initialize screen only on the first set navigation parameters.
                    if (_isFirstSetNavigationParameter)
                    {
                        await InitScreenInternal(navigationParams).ConfigureAwait(false);
                    }

                    // Runs after initialization, so it sees the default title that
                    // AfterScreenInitializeInternal may have just chosen.
                    _screenTitle = InputFormUtils.GetTitle(navigationParams.ConfigXml, _defaultTitle);

                    // Core UI updates occurs before the event handler.
                    OnSetNavigationParameterInternal(this, new OnSetNavigationParameterArgs(navigationParams, _isFirstSetNavigationParameter));
                    OnSetNavigationParameter(this, new OnSetNavigationParameterArgs(navigationParams, _isFirstSetNavigationParameter));

                    // The after-arguments carry the current navigationParams, like the hooks' above.
                    AfterSetNavigationParameterArgs afterArgs = new AfterSetNavigationParameterArgs(navigationParams);
                    // The public hook gets the arguments first; setting Handled on them skips the
                    // internal fallback below.
                    AfterSetNavigationParameter(this, afterArgs);

                    // If callback event is not handled, use the internal virtual method.
                    if (!afterArgs.Handled)
                    {
                        AfterSetNavigationParameterInternal(this, afterArgs);
                    }

                    RaiseStatusMessage(afterArgs.StatusMessage);

                    // The first-call flag is cleared only once a Screen exists, so a controller
                    // without a screen initializes again on the next call.
                    if (Screen != null)
                    {
                        _isFirstSetNavigationParameter = false;
                    }

                    InitStatus = ScreenControllerInitStates.Initialized;
                    InitErrorMessage = null;
                }
                catch (Exception ex)
                {
                    InitStatus = ScreenControllerInitStates.InitError;
                    // Message and stack trace are separated by a blank line; InitStatus is set
                    // before this so the error state is visible even if building the text fails.
                    InitErrorMessage = ex.Message + "\r\n\r\n" + ex.StackTrace;
                }
            });
        }

        protected async Task<bool> InitScreenInternal(NavigationParams navParams)
        {
            _lastNavigationParams = navParams;
            // Builds the arguments through OnGetInitializeArgumentsInternal; an override that
            // leaves InitializeArguments null skips every initialization step below.
            OnGetInitializeArgumentsArgs initArgs = new OnGetInitializeArgumentsArgs(
                new Velroren.AvocetVM.Client.Screens.InitializeScreenParams(navParams));

            // Event Screen Initialization Internal
            OnGetInitializeArgumentsInternal(this, initArgs);

            OnScreenInitializeArgs initializeArgs = initArgs.InitializeArguments;
            if (initializeArgs != null)
            {
                await OnScreenInitializeInternal(this, initializeArgs).ConfigureAwait(false);

                // Event Screen Initialized.
                if (initializeArgs.GetType() == typeof(OnScreenInitializeArgs))
                {
                    OnScreenInitialize(this, initializeArgs);
                }

                // Core Initialization Internal
                AfterScreenInitializeInternal(this, initializeArgs);
            }
            // Always returns true; failures show up only as exceptions caught by
            // SetNavigationParameter.
            return true;
        }

        protected virtual void OnGetInitializeArgumentsInternal(object sender, OnGetInitializeArgumentsArgs e)
        {
            // The default title falls back to the controller's full type name when no default
            // title has been set.
            e.InitializeArguments = new OnScreenInitializeArgs(e.InitializeScreenParams.NavigationParams, null, !string.IsNullOrEmpty(_defaultTitle) ? _defaultTitle : ScreenControllerTypeName, true, true);
        }

        protected virtual Task OnScreenInitializeInternal(object sender, OnScreenInitializeArgs e)
        {
            return Task.FromResult(true);
        }

        protected virtual void OnScreenInitialize(object sender, OnScreenInitializeArgs e)
        {
            // Needs Screen to be set; with a null Screen this throws and SetNavigationParameter
            // records an InitError.
            Screen.OnScreenInitialize(sender, e);
        }

        /// <summary>
        /// Chooses the default title in priority order: the current screen title, then the title in
        /// the arguments, then the controller type name. On the first call _screenTitle is still
        /// null unless a subclass overrides ScreenTitle, so the arguments' title is usually the one
        /// used.
        /// </summary>
        protected virtual void AfterScreenInitializeInternal(object sender, OnScreenInitializeArgs e)
        {
            // Get Default Title From Screen Config.
            if (!string.IsNullOrEmpty(this.ScreenTitle))
            {
                _defaultTitle = this.ScreenTitle;
            }
            else if (!string.IsNullOrEmpty(e.DefaultTitle))
            {
                _defaultTitle = e.DefaultTitle;
            }
            else
            {
                _defaultTitle = ScreenControllerTypeName;
            }

            _isAutoFormLoadedNotification = e.IsAutoFormLoadedNotification;
            AfterScreenInitialize(sender, e);
        }

        protected virtual void AfterScreenInitialize(object sender, OnScreenInitializeArgs e)
        {
            // Unlike OnScreenInitialize, this forwards to the screen only when one is attached.
            if (Screen != null)
            {
                Screen.AfterScreenInitialize(sender, e);
            }
        }

        protected virtual void OnSetNavigationParameterInternal(object sender, Velroren.AvocetVM.Client.Screens.OnSetNavigationParameterArgs e)
        {
        }

        protected virtual void OnSetNavigationParameter(object sender, Velroren.AvocetVM.Client.Screens.OnSetNavigationParameterArgs e)
        {
        }

        protected virtual void AfterSetNavigationParameter(object sender, Velroren.AvocetVM.Client.Screens.AfterSetNavigationParameterArgs e)
        {
        }

        protected virtual void AfterSetNavigationParameterInternal(object sender, Velroren.AvocetVM.Client.Screens.AfterSetNavigationParameterArgs e)
        {
        }

        public void ClearValidationStatusMessage()
        {
            // Sends an empty validation message through the same StatusMessage event, so listeners
            // can clear an earlier error.
            _OnStatusMessage(StatusMessageEventArgs.CreateEmptyValidationMessage());
        }

        #region "Screen"

        private IScreen _screen;

        public IScreen Screen
        {
            get
            {
                return _screen;
            }
            set
            {
                _screen = value;
            }
        }

        #endregion "Screen"

        #region IInputForm Members

        /// <summary>
        /// Shortcut for the manager of data context 0, which is created on first use.
        /// </summary>
        public ControlMapManager ControlMapManager
        {
            get
            {
                return GetControlMapManager(0);
            }
        }

        public string ScreenId { get; protected set; }

        public virtual string ScreenControllerTypeName
        {
            get
            {
                // Used as the last fallback for titles; subclasses may override it to give a
                // shorter name.
                return GetType().FullName;
            }
        }

        /// <summary>
        /// Moves from Initializing to either Initialized or InitError on each
        /// SetNavigationParameter call.
        /// </summary>
        public ScreenControllerInitStates InitStatus
        {
            get;
            set;
        }

        public virtual string InitErrorMessage
        {
            get;
            protected set;
        }

        public virtual string ScreenTitle
        {
            get { return _screenTitle; }
        }

        public virtual Item Item
        {
            get;
            protected set;
        }

        public virtual ItemSelection ItemSelection
        {
            get;
            protected set;
        }

        public virtual string StopId
        {
            get;
            set;
        }

        public DateTime NavigationDate
        {
            get { return _navigationDate; }
            set
            {
                _navigationDate = value;
                // Pushes the new date into the core's navigation parameters so later reads of them
                // match; unlike SetNavigationParameter, the time part is not removed here.
                if (_core?.LastNavigationParams != null)
                    _core.LastNavigationParams.SelectedDate = _navigationDate;
            }
        }

        public bool HasDataChanged()
        {
            // Public checks delegate to protected virtual methods, which report no changes unless
            // a subclass overrides them.
            return HasDataChangedInternal();
        }

        public bool HasCurrentRecordChanged()
        {
            return HasCurrentRecordChangedInternal();
        }

        protected virtual bool HasCurrentRecordChangedInternal()
        {
            return false;
        }

        protected virtual bool HasDataChangedInternal()
        {
            return false;
        }

        public virtual PrimaryJoinDef PrimaryJoinDef
        {
            get;
            protected set;
        }

        #endregion IInputForm Members

        #region IInputFormInternal Members

        public Task InitController(NavigationParams navParams)
        {
            // Initialization and later navigation share one path; whether the screen is
            // initialized depends on the first-call flag, not on which method was called.
            return SetNavigationParameter(navParams);
        }

        #endregion IInputFormInternal Members

        #region Event handling

        /// <span class="code-SummaryComment"><summary>recieved from the actual controls on the form.</summary></span>
        public event EventHandler<InputControlValueChangedArgs> InputControlValueChanged;
        /// <span class="code-SummaryComment"><summary>Raise InputControlValueChanged</summary></span>
        protected void _RaiseInputControlValueChanged(object sender, InputControlValueChangedArgs args)
        {
            // Forwards the sender it is given, while _RaiseValidationChanged always passes this
            // controller as sender.
            if (InputControlValueChanged != null)
            {
                InputControlValueChanged(sender, args);
            }
        }
        public event EventHandler<ValidationInfoMessage> ValidationChanged;
        protected void _RaiseValidationChanged(object sender, ValidationInfoMessage args)
        {
            ValidationChanged?.Invoke(this, args);
        }

        public event EventHandler SaveCompleted;
        protected void _RaiseSaveCompleted()
        {
            // Raised with fresh empty event arguments; subscribers get no details about the save.
            SaveCompleted?.Invoke(this, new EventArgs());
        }
        #endregion

        #region EndEdit
        /// <summary>
        /// Order matters: every control ends its edit first, so the internal hook and then the
        /// public hook both see committed values and share one arguments object. Screen must not be
        /// null here.
        /// </summary>
        public void EndEdit()
        {
            //gets OnEndEdit to be called on each control.
            Screen.EndEditableManager.EndEdit();
            OnEndEditArgs args = new OnEndEditArgs();
            OnEndEditInternal(this, args);
            OnEndEdit(this, args);
        }
        protected virtual void OnEndEdit(object sender, OnEndEditArgs e)
        {
            Screen.OnEndEdit(sender, e);
        }
        protected virtual void OnEndEditInternal(object sender, OnEndEditArgs e)
        {
            Screen.OnEndEditInternal(sender, e);
        }
        #endregion
        #region MessageBoxWrapper
        public IMessageBoxWrapperAsync MessageBoxWrapper
        {
            // Delegates to the screen and throws when no Screen is attached.
            get { return Screen.MessageBoxWrapper; }
        }
        #endregion
        #region View Handling

        public virtual void GetLayoutMapId(object sender, GetLayoutMapIdArgs e)
        {
        }

        protected virtual void AfterApplyScreenConfig(object sender, AfterApplyScreenConfigArgs e)
        {
        }

        /// <summary>
        /// Subclasses must supply their layout managers and apply screen configuration per data
        /// context; the base class never calls these itself.
        /// </summary>
        public abstract IEnumerable<LayoutMapManager> LayoutMapManagers { get; }

        public abstract LayoutMapManager GetLayoutMapManager(int dataContext);

        public abstract void ApplyScreenConfig(int dataContext, string configXml, XElement overrideConfigNode = null, IEnumerable<CodeListRestriction> codeListRestrictions = null);
        #endregion
        #region Dispose
        private bool _isDisposed;
        /// <summary>
        /// The finalizer passes false, so it only marks the object disposed and leaves managed
        /// references alone.
        /// </summary>
        ~ScreenControllerBase()
        {
            Dispose(false);
        }
        //Implement IDisposable.
        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization after an explicit dispose stops the finalizer from running
            // Dispose a second time.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls return at once, so disposing twice is harmless.
            if (_isDisposed)
            {
                return;
            }
            if (disposing)
            {
                // Only an explicit dispose drops the screen reference; subclasses that override
                // this should call the base to set the flag.
                _screen = null;
            }
            _isDisposed = true;
        }
        #endregion
        #region ControlMapManager Implementation
        /// <summary>
        /// In order to iterate over controlMapManagers in a specific order, this array
        /// stores dataContexts in a specific order. User controlMapManagers in controller
        /// then iterate over this array and return specific controlMapManagers, so they can
        /// be iterated over in a specific order. All subclasses should overload this property
        /// to create a given order. If left null, controlMapManagers get returned in no definite
        /// order
        /// </summary>
        public virtual int[] OrderedDataContexts
        {
            get
            {
                return null;
            }
        }
        public virtual IEnumerable<ControlMapManager> ControlMapManagers
        {
            get
            {
                // Without an order this returns only managers already created, in dictionary
                // order; with an order it calls GetControlMapManager per entry when enumerated, so
                // missing managers are created then. For example, an order of {2, 0} yields
                // manager 2 then manager 0, and creates 2 if it did not exist.
                int[] orderedDataContexts = OrderedDataContexts;
                if (orderedDataContexts == null)
                {
                    return _controlMapManagerLookup.Values;
                }
                return orderedDataContexts.Select(GetControlMapManager);
            }
        }
        public ControlMapManager GetControlMapManager(int dataContext)
        {
            ControlMapManager controlMapManager;
            // Creates a manager the first time a data context is requested and reuses it
            // afterwards, so each data context maps to exactly one manager for the life of the
            // controller.
            if (!_controlMapManagerLookup.TryGetValue(dataContext, out controlMapManager))
            {
                controlMapManager = new ControlMapManager(dataContext, UiContext.ScreenControlMapManager);
                _controlMapManagerLookup[dataContext] = controlMapManager;
            }

            return controlMapManager;
        }
        #endregion ControlMapManager Implementation
    }
}
