/*
 * Mobile transaction input screens use this abstract controller. It loads their transaction rows
 * from caches held by an ITransactionDataManager into a DataTable, keeps one row as the current
 * record, and pushes that row's values and validation messages into the screen's input controls.
 * ApplyScreenData or ApplyScreenDataSlim must run first: they fetch the raw metadata, the table
 * and the validation config, build a sorted DataView and then call the virtual hooks in a fixed
 * order. SetCurrentRecord, FindRecord, NewDataRow and the key queries all depend on that view.
 * _ShowValidationErrorsInternal rebuilds the row error descriptors that control updates, row
 * levels and save checks read. Saving validates, hands off to the derived _SaveDataFinal, accepts
 * the rows without errors and writes the table back to the cache.
 */
using Caliburn.Micro;
using MobileClientObjectsShared.Screens;
using MobileClientObjectsShared.Versioning;
using Velroren.AvocetVM.Calculation.Core;
using Velroren.AvocetVM.Client.Mobile.Caching;
using Velroren.AvocetVM.Client.Mobile.Caching.CacheDataKeys;
using Velroren.AvocetVM.Client.Mobile.Controls;
using Velroren.AvocetVM.Client.Mobile.HandlerMessages;
using Velroren.AvocetVM.Client.Mobile.Offline;
using Velroren.AvocetVM.Client.Mobile.ScreenUtils;
using Velroren.AvocetVM.Client.Mobile.Settings;
using Velroren.AvocetVM.Client.Mobile.TransactionHelpers;
using Velroren.AvocetVM.Client.Resources;
using Velroren.AvocetVM.Client.Screens;
using Velroren.AvocetVM.Client.UI;
using Velroren.AvocetVM.Client.UI.Layout;
using Velroren.AvocetVM.Client.Utilities;
using Velroren.AvocetVM.Config;
using Velroren.AvocetVM.Config.MobileFeatures;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.Enums;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.ItemSecurity;
using Velroren.AvocetVM.ItemCore.JoinDefs;
using Velroren.AvocetVM.Screens;
using Velroren.AvocetVM.Screens.ReturnInterpreter;
using Velroren.AvocetVM.Security;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.UI.Layout;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Utilities.Cache;
using Velroren.AvocetVM.Validation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using TinyIoC;
using Wintellect.PowerCollections;

namespace Velroren.AvocetVM.Client.Mobile.ScreenControllers
{
    public abstract partial class TransInputScreenController : InputScreenController, IScreenController, ILayoutMapManagerContainer, IControlMapManagerContainer, IDisposable, IValidationHost
    {
        /// <summary>
        /// When true, the controller takes the multi-transaction path everywhere: ScreenType
        /// reports MULTI, validation runs once per saveable join def, and loading takes items and
        /// join defs from a MultiInputFormReturnInterpreter instead of a single item.
        /// </summary>
        protected bool _isMultiInputScreen;
        /// <summary>
        /// The multi path casts this to MultiInputFormReturnInterpreter. A multi-input controller
        /// must replace this default with that type, or loading throws InvalidCastException.
        /// </summary>
        protected IReturnInterpreter _returnInterpreter = new TransInputFormReturnInterpreter();
        /// <summary>
        /// This supplies the cache keys, the item selection, the sporadic flag and the screen def
        /// id. It is replaced only when a non-null ScreenParams reaches ApplyScreenData,
        /// ApplyScreenDataSlim or RemoveScreenData, and it must be set before TitleColumnName or
        /// any cache key is built.
        /// </summary>
        protected ScreenParams _screenParams;

        /// <summary>
        /// This backs Item and Items. A single screen holds exactly one element, set through
        /// SetItemInternal. A multi screen gets the whole list from the interpreter. It is null
        /// until first assigned, so reading Item earlier makes FirstOrDefault throw
        /// ArgumentNullException.
        /// </summary>
        private List<Item> _items;
        private ItemSelection _itemSelection;

        private DataRow _currentRecord;
        /// <summary>
        /// This is the key last asked for. Each apply re-finds CurrentRecord from it after
        /// rebuilding the view, so a reload called with a null key restores the previously selected
        /// row.
        /// </summary>
        private TransactionKey _currentRowKey;

        /// <summary>
        /// The two-argument constructor creates this as a writable PrimaryJoinDef. Its ItemId
        /// follows the Item setter, and its TransactionType follows _SetTransactionType.
        /// </summary>
        protected TransactionJoinDefBase _primaryJoinDef;
        /// <summary>
        /// This stays null until JoinDefs falls back to the primary join def, or until a multi load
        /// fills it through SetJoinDefs. That load runs only while it is null or empty.
        /// </summary>
        protected TransactionJoinDefBase[] _joinDefs;

        /// <summary>
        /// This is handed to PopulateJoinDefLookup on the multi path. No code here creates it, so a
        /// derived controller supplies the instance.
        /// </summary>
        protected Dictionary<string, TransactionJoinDefBase> _joinDefLookup;

        /// <summary>
        /// Holds the data for the controls.
        /// </summary>
        protected DataTable _screenTable = null;
        /// <summary>
        /// Provides access to view the data at the current time.
        /// </summary>
        protected DataView _screenView = null;

        /// <summary>
        /// The two keys below are built once by BuildTranscationValidationKey and then kept. Giving
        /// the controller a different _screenParams later does not change which cache entries they
        /// address.
        /// </summary>
        protected TransactionDataCacheKey _transactionDataCacheKey;
        protected ValidationDataCacheKey _validationDataCacheKey;
        /// <summary>
        /// Built from _screenParams on the first apply and reused afterwards. It addresses the raw
        /// metadata that keys everything else the apply loads.
        /// </summary>
        private RawStopItemDataCacheKey _rawStopItemDataCacheKey;
        /// <summary>
        /// This comes from ItemTypeDefCache for the transaction type. Its ChangeInterval drives the
        /// navigation date and the start/end window, so TransactionType must be set before
        /// navigation parameters arrive.
        /// </summary>
        protected ItemDef _primaryTransactionDef;
        /// <summary>
        /// Filled only by the full ApplyScreenData from ItemSecurityCache and applied to the
        /// control maps there. The slim path leaves it unchanged.
        /// </summary>
        private ItemSecurityManager _itemSecurityManager;

        /// <summary>
        /// Each _ShowValidationErrorsInternal run replaces this list. UpdateControlValuesInternal
        /// and GetRowValidationLevel read it, so it is null until the first validation run
        /// completes.
        /// </summary>
        private ObservableCollection<RowErrorDescriptor> _rowErrorDescriptors;
        /// <summary>
        /// Set during a full apply to whether the table has a column named _rowStatusColumnName.
        /// GetCombinedCrud reads that same column to pick the security role.
        /// </summary>
        protected bool _hasRowStatusColumn;
        protected string _rowStatusColumnName = string.Empty;
        protected string _updateSourceColumnName = string.Empty;
        private NewTransactionDataPolicy? _newDataPolicyInternal;

        /// <summary>
        /// The constructor creates a manager bound to this controller. Each apply then replaces it
        /// with the instance from ValidationConfigCache and adds the mandatory and hook-supplied
        /// validations to it.
        /// </summary>
        protected ValidationManager _validationManager;
        /// <summary>
        /// Cleared and refilled on every validation run, with both the current and the additional
        /// descriptors.
        /// </summary>
        private RowErrorDescriptorContainer _errorDescriptorContainer;

        /// <summary>
        /// This is rebuilt from LastNavigationParams on every navigation parameter change. Because
        /// it is a set, columns appended through AppendDuplicateExcludeColumnNames are held once
        /// each.
        /// </summary>
        protected Set<string> _duplicateExcludeColumnNames = new Set<string>();

        /// <summary>
        /// This holds the date part of the current key, or the start of the change interval of the
        /// selected date. Every place that sets it copies it into NavigationDate too.
        /// </summary>
        protected DateTime CurrDate;

        /// <summary>
        /// Set after the first apply that finds a Screen. Screen.FormatControls runs only while
        /// this is false, so controls are formatted once per controller.
        /// </summary>
        private bool _isAlreadyInitialized = false;
        /// <summary>
        /// The semaphore allows one apply at a time. It is not reentrant, so a hook called from
        /// inside an apply must not start another apply: that wait would never return.
        /// </summary>
        private readonly SemaphoreSlim _semaphoreSlim = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Allows the transaction manager to deal with cached data about the current item selection or query.
        /// </summary>
        protected ITransactionDataManager _transactionDataManager;
        /// <summary>
        /// Resolves item ids in reference columns into the values shown by reference controls in
        /// UpdateControlValuesInternal.
        /// </summary>
        private IReferenceItemCacheManager _referenceItemCacheManager;

        /// <summary>
        /// Subscribed once in the two-argument constructor and unsubscribed in Dispose. It also
        /// carries SaveTransactionFailedMessage.
        /// </summary>
        protected readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// Paused while changed data is being saved and resumed in the save's finally block.
        /// </summary>
        protected IOfflineSavingService _offlineSavingService;
        protected readonly ISettingsService _settingsService;

        /// <summary>
        /// Built from the navigation parameters and the transaction def's change interval. It turns
        /// the settings AsOfDate into StartDate and EndDate, both on navigation and again just
        /// before each save, so it must exist before SaveData is called.
        /// </summary>
        protected ChangeIntervalSetting _changeIntervalSetting;

        /// <summary>
        /// Read from the DuplicatePrevious config argument on the first navigation only.
        /// </summary>
        protected bool _duplicatePrevious;

        protected bool _isBeforeInputControlValueHasErrorStatus;

        /// <summary>
        /// Cached by TitleColumnName. An empty string means no title column is configured and stops
        /// the lookup from being repeated.
        /// </summary>
        private string _titleColumnName;

        /// <summary>
        /// Plain accessor pair over _isBeforeInputControlValueHasErrorStatus, with no logic of its
        /// own.
        /// </summary>
        public bool IsErrorStatusFiredBeforeInputControlValueChange
        {
            get { return _isBeforeInputControlValueHasErrorStatus; }
            set { _isBeforeInputControlValueHasErrorStatus = value; }
        }

        /// <summary>
        /// This constructor passes only the screen id to the base. Every field the two-argument
        /// constructor sets up keeps its default: the services, the validation manager, the error
        /// container and the primary join def. No event subscription is made.
        /// </summary>
        public TransInputScreenController(string screenId)
            : base(screenId)
        {
        }

        /// <summary>
        /// Resolves its services from the current TinyIoC container. It creates the validation
        /// manager and the primary join def, which must exist before TransactionType or Item is
        /// set.
        /// </summary>
        protected TransInputScreenController(string screenId, bool isMultiInputScreen)
            : base(screenId)
        {
            _validationManager = new ValidationManager(this);
            _errorDescriptorContainer = new RowErrorDescriptorContainer();

            _transactionDataManager = TinyIoCContainer.Current.Resolve<ITransactionDataManager>();
            _referenceItemCacheManager = TinyIoCContainer.Current.Resolve<IReferenceItemCacheManager>();
            _eventAggregator = TinyIoCContainer.Current.Resolve<IEventAggregator>();
            _offlineSavingService = TinyIoCContainer.Current.Resolve<IOfflineSavingService>();
            _settingsService = TinyIoCContainer.Current.Resolve<ISettingsService>();

            _primaryJoinDef = new PrimaryJoinDef()
            {
                IsReadOnly = false
            };

            // To avoid unsubscribing some subscribers, subscribe to each event only once during singleton object creation
            _eventAggregator.Subscribe(this);

        }

        /// <summary>
        /// Null until an apply succeeds. Apply replaces it with the cached table for the
        /// transaction key.
        /// </summary>
        protected DataTable ScreenTable
        {
            get { return _screenTable; }
        }

        /// <summary>
        /// Rebuilt by each apply over the current table. FindRecord, NewDataRow and the key queries
        /// rely on its sort order.
        /// </summary>
        protected DataView ScreenView
        {
            get { return _screenView; }
        }

        /// <summary>
        /// Null when no row is selected, when the selected key was not found, after DeleteData, or
        /// after DiscardData dropped a new row.
        /// </summary>
        public DataRow CurrentRecord { get; protected set; }

        public TransactionKey CurrentRowKey
        {
            // Builds a fresh key on each read. The datetime cell is cast straight to DateTime, so
            // a DBNull there throws InvalidCastException, while the row id may end up null.
            get
            {
                if (null == this.CurrentRecord)
                {
                    return null;
                }
                // The row id column should hold a string; DBNull or any other type gives a null
                // row id.
                string rowId = this.CurrentRecord[this.RowIdColumnName] as string;

                return new TransactionKey((DateTime)this.CurrentRecord[this.DatetimeColumnName], rowId);
            }
        }

        public override TransactionScreenType ScreenType
        {
            // Besides reporting the screen kind, this value goes into both cache keys, so single
            // and multi screens get separate cache entries.
            get
            {
                if (_isMultiInputScreen)
                {
                    return TransactionScreenType.MULTI;
                }
                return TransactionScreenType.SINGLE;
            }
        }

        public bool IsSporadic
        {
            // False while no screen parameters are set. When true, the view sorts by datetime and
            // then row id, and FindRecord needs both parts of the key.
            get { return (null != _screenParams && _screenParams.IsSporadic); }
        }

        public string DatetimeColumnName { get; protected set; }

        public string TitleColumnName
        {
            // The first read looks up the TitleColumn argument for the screen def in
            // UiConfigCache. A missing argument is stored as an empty string, so later reads never
            // query the cache again.
            get
            {
                if (null != _titleColumnName)
                {
                    return _titleColumnName;
                }

                _titleColumnName = UiConfigCache.GetArgsValue(_screenParams.MobileScreenDef.Id, "TitleColumn");
                if (null == _titleColumnName)
                {
                    _titleColumnName = string.Empty;
                }
                return _titleColumnName;
            }
        }

        public string RowIdColumnName { get; protected set; }

        protected string PeriodColumnName { get; set; }

        public override Item Item
        {
            // Returns the first element, which is the only one on single screens.
            get { return _items.FirstOrDefault(); }
            // Setting replaces the whole item list with a one-element list.
            protected set
            {
                SetItemInternal(value);
            }
        }

        /// <summary>
        /// Keeps the primary join def's ItemId in step with the item, using an empty string for a
        /// null item. Assigning Items directly, as multi screens do, skips this sync.
        /// </summary>
        private void SetItemInternal(Item value)
        {
            _items = new List<Item> { value };
            _primaryJoinDef.ItemId = _items[0] != null ? _items[0].ItemId : string.Empty;
        }

        protected List<Item> Items
        {
            get { return _items; }
            set { _items = value; }
        }

        public override ItemSelection ItemSelection
        {
            get { return _itemSelection; }
            protected set { _itemSelection = value; }
        }

        /// <summary>
        /// Only the multi-load path calls this, right after SetJoinDefs and PopulateJoinDefLookup.
        /// </summary>
        protected virtual void SetItemProps()
        {
            throw new NotImplementedException("This should not be called by single-transaction screen controllers. Multi-transaction controllers should override this.");
        }

        /// <summary>
        /// Gets a list of the join defs related to the screen.
        /// </summary>
        public virtual TransactionJoinDefBase[] JoinDefs
        {
            // Lazily falls back to a one-element array holding the primary join def. The array is
            // cached, so replacing the primary join def afterwards through the PrimaryJoinDef
            // setter does not change what this returns. It stays null while the primary join def
            // is null.
            get
            {
                if (this._joinDefs == null)
                {
                    if (this._primaryJoinDef != null)
                    {
                        this._joinDefs = new TransactionJoinDefBase[] { this._primaryJoinDef };
                    }
                }

                return this._joinDefs;
            }
        }

        /// <summary>
        /// Called during a multi load with the lookup, the loaded table, the new join defs and the
        /// primary join def.
        /// </summary>
        protected virtual void PopulateJoinDefLookup(Dictionary<string, TransactionJoinDefBase> joinDefLookup, DataTable table, TransactionJoinDefBase[] joinDefs, TransactionJoinDefBase primaryJoinDef)
        {
            throw new NotImplementedException("This should not be called by single-transaction screen controllers. Multi-transaction controllers should override this.");
        }

        public override PrimaryJoinDef PrimaryJoinDef
        {
            get
            {
                // The 'as' cast returns null when the stored join def is some other
                // TransactionJoinDefBase subtype, which the setter allows.
                return _primaryJoinDef as PrimaryJoinDef;
            }
            protected set
            {
                _primaryJoinDef = value;
            }
        }

        /// <summary>
        /// Receives the join defs read from the raw metadata on the first multi load.
        /// </summary>
        protected virtual void SetJoinDefs(TransactionJoinDefBase[] joinDefs)
        {
            throw new NotImplementedException("This should not be called by single-transaction screen controllers. Multi-transaction controllers should override this.");
        }

        protected bool IsTransactionNameRemoved
        {
            // True when control map ids are generated without the transaction type name.
            get { return !ControlMapManager.IncludeTypeNameInGeneratedIds; }
        }

        protected string TransactionType
        {
            // Null until a type has been set, because the getter reads the cached item def and not
            // the join def.
            get { return _primaryTransactionDef?.Type; }
            set
            {
                _SetTransactionType(value);
            }
        }

        /// <summary>
        /// The join def takes the type name first. The item def fetched next from ItemTypeDefCache
        /// then drives ChangeInterval and the property lookups.
        /// </summary>
        protected void _SetTransactionType(string transactionType)
        {
            _primaryJoinDef.TransactionType = transactionType;

            _primaryTransactionDef = ItemTypeDefCache.GetItemDef(transactionType);
        }

        /// <summary>
        /// Does the same as _SetTransactionType but awaits the cache. ConfigureAwait(false) lets
        /// the continuation run on a pool thread, so callers must not touch UI state right after
        /// awaiting this.
        /// </summary>
        protected async Task _SetTransactionTypeAsync(string transactionType)
        {
            _primaryJoinDef.TransactionType = transactionType;

            _primaryTransactionDef = await ItemTypeDefCache.GetItemDefAsync(transactionType).ConfigureAwait(false);
        }

        protected ItemDef TransactionDef
        {
            get { return _primaryTransactionDef; }
        }

        protected virtual DateTime GetNextDateTime(DateTime currentDateTime, DataView view, string changeInterval)
        {
            // The new date starts at the given date and moves forward until no row in the view
            // occupies it and the item allows creation there. view.Find takes a single value here,
            // so the view must be sorted on the datetime column alone.
            var newDateTime = currentDateTime;

            // Adjust DateTime for a fixed screen if selected datetime is not null 
            if ((changeInterval == "FIXED" || changeInterval == "EVENT") &&
                LastNavigationParams != null)
            {
                // FIXED and EVENT screens start from the date part of the date the user navigated
                // to, not from the current record.
                newDateTime = LastNavigationParams.SelectedDate;
                newDateTime = newDateTime.Date;
            }

            // See if the currentDateTime is in the view
            int ndx = view.Find(newDateTime);

            // An occupied FIXED date is accepted as it is when the transaction type has any
            // non-special key property, because such rows can share a date. Otherwise the search
            // jumps past the existing row.
            if ((changeInterval == "FIXED") && ndx >= 0)
            {
                // Search ItemPropertyDef dictionary
                foreach (var propDef in ItemTypeDefCache.GetPropertyDefs(this.TransactionType).Values)
                {
                    if (propDef.IsKey && !DataUtils.IsSpecialProperty(propDef.Name))
                    {
                        return newDateTime;
                    }
                }

                // The end column is taken to be the datetime column name with START_ replaced by
                // END_. A missing end value moves the date by one day instead.
                string endColumnName = this.DatetimeColumnName.Replace("START_", "END_");

                // Determine the next date for this row
                if (view[ndx][endColumnName] != DBNull.Value)
                {
                    newDateTime = (DateTime)view[ndx][endColumnName];
                }
                else
                {
                    newDateTime = newDateTime.AddDays(1);
                }
                ndx = view.Find(newDateTime);
            }

            // Steps one change interval at a time until a free date turns up. For example, with a
            // DAY interval and rows on the 1st and 2nd, a start on the 1st moves to the 2nd and
            // then to the 3rd, which is returned.
            while (ndx >= 0)
            {
                newDateTime = DateUtils.NextInterval(newDateTime, changeInterval);
                ndx = view.Find(newDateTime);
            }
            ndx = view.Find(newDateTime);

            DatedObject dataStatusProp;
            string createPermissionsError;
            int i = 0;
            // Each join def's transaction type is checked in turn. While creation is denied before
            // ItemDates.End, the date jumps to the end of the item's DATA_STATUS value at that
            // date. It stops early if there is no such value.
            while (i < this.JoinDefs.Length)
            {
                while (!InputFormUtils.ValidateCreatePermissions(this.Item, this.JoinDefs[i].TransactionType, newDateTime, out createPermissionsError)
                    && newDateTime < ItemDates.End)
                {
                    dataStatusProp = this.Item.GetProperty("DATA_STATUS").ValueAt(newDateTime);
                    if (dataStatusProp == null)
                        break;
                    newDateTime = dataStatusProp.End;
                }
                i++;
            }

            return newDateTime;
        }

        /// <summary>
        /// Sealed, so the base event always reaches the virtual BeforeInputControlValueChanged,
        /// which is the one derived controllers override.
        /// </summary>
        protected sealed override void BeforeInputControlValueChangedInternal(object sender, InputControlValueCancelArgs e)
        {
            BeforeInputControlValueChanged(sender, e);
        }

        protected virtual void BeforeInputControlValueChanged(object sender, InputControlValueCancelArgs e)
        {
            // Default behavior is to nothing
        }

        protected virtual void AfterInputControlValueChanged(object sender, InputControlValueChangedArgs e)
        {
            // Default behavior is to nothing
        }

        /// <summary>
        /// Forwards to the overload for data context 0.
        /// </summary>
        public void SetScreenUom(string controlMapId, string screenUom)
        {
            this.SetScreenUom(0, controlMapId, screenUom, false);
        }

        protected override void OnSetNavigationParameterInternal(object sender, OnSetNavigationParameterArgs e)
        {
            // The first navigation does the one-time setup. Every navigation then resets the
            // duplicate exclusions and the date window.
            base.OnSetNavigationParameterInternal(sender, e);

            var navigationParams = e.NavigationParams;
            if (e.IsFirst)
            {
                var screenXml = ControlMapUtils.GetControlMapOverrideNode(this.LastNavigationParams);
                List<CodeListRestriction> codeListRestrictions;
                // A CodeListRestriction config argument is deserialized into restrictions. Without
                // it an empty list is applied, so no code list is restricted.
                if (navigationParams.TryGetConfigArgValue("CodeListRestriction", out XElement xCodeListRestriction))
                {
                    codeListRestrictions = XUtils.Deserialize<List<CodeListRestriction>>(xCodeListRestriction);
                }
                else
                {
                    codeListRestrictions = new List<CodeListRestriction>();
                }
                this.ApplyScreenConfig(0, this.ScreenConfig, screenXml, codeListRestrictions);

                if (this.Screen != null)
                {
                    // Every control map is registered as an input on data context 0. This only
                    // happens when a screen is attached at first navigation.
                    foreach (var controlMap in ControlMapManager.ControlMaps)
                    {
                        this.Screen.InputControlManager.RegisterInput(controlMap.Id);
                    }
                }

                ControlMapManager.SetDatetimeColumn(DatetimeColumnName);

                // Layout maps and links from the config XML are merged into the layout map manager
                // with Config as their source.
                var layoutMapNodeList = LayoutMapUtils.GetLayoutMapNodeList(LastNavigationParams.ConfigXml, null);
                var layoutMapLinkNodeList = LayoutMapUtils.GetLayoutMapLinkNodeList(LastNavigationParams.ConfigXml, null);
                LayoutMapManager.AppendAndReplace(layoutMapNodeList, layoutMapLinkNodeList, LayoutMapSource.Config, LayoutMapFactoryXaml.Factory);

                this.SetDuplicatePrevious(navigationParams);
            }

            // Cleared before refilling so exclusions from an earlier navigation do not carry over.
            // Anything a derived controller appended earlier is dropped too.
            _duplicateExcludeColumnNames.Clear();
            _duplicateExcludeColumnNames.AddMany(LastNavigationParams.GetDuplicateExcludeColumnNames());

            // Both dates are snapped to the start of the transaction def's change interval.
            // StartDate and EndDate come from the settings AsOfDate, so _primaryTransactionDef
            // must be set before this runs.
            IsLayoutValid = false;
            NavigationDate = CurrDate = DateUtils.BeginningOfInterval(navigationParams.SelectedDate, _primaryTransactionDef.ChangeInterval);
            _changeIntervalSetting = InputFormUtils.GetChangeIntervalSetting(LastNavigationParams, _primaryTransactionDef.ChangeInterval);
            this.StartDate = _changeIntervalSetting.GetStart(_settingsService.AsOfDate);
            this.EndDate = _changeIntervalSetting.GetEndInclusive(_settingsService.AsOfDate);
        }

        protected void SetDuplicatePrevious(INavigationParams navigationParams)
        {
            // An absent argument leaves the current value. A value that ToNullableBool cannot
            // parse falls back to false.
            if (navigationParams.TryGetConfigArgValue("DuplicatePrevious", out string duplicatePreviousArgValue))
            {
                _duplicatePrevious = duplicatePreviousArgValue.ToNullableBool() ?? default;

            }
        }

        protected void ApplyEnabledInfoToCurrentRow(params string[] controlMapIds)
        {
            // Does nothing without a current record. Otherwise it rebuilds the enabled info for
            // the given control maps on that row and applies it to the screen.
            var row = CurrentRecord;
            if (row != null)
            {
                ControlMapManager.PopulateEnabledInfoLookup(row, PrimaryJoinDef, controlMapIds);
                AdjustFormToSecurityForRow(row);
            }
        }

        protected void AdjustFormToSecurityForRow(DataRow row)
        {
            // Without an attached screen there is nothing to adjust.
            if (Screen == null)
                return;

            if (row != null)
            {
                // Get a string version of the row id
                var rowId = row.GetString(this is MultiTransInputScreenController ? "ROW_ID" : this.RowIdColumnName);

                if (rowId != null)
                {
                    foreach (var controlMap in ControlMapManager.ControlMaps)
                    {
                        EnabledInfo enabledInfo = ControlMapManager.GetEnabledInfo(controlMap.Id, rowId);
                        Screen.ApplyEnabledInfo(controlMap, enabledInfo);
                    }
                }
            }
            else
            {
                // A null row disables every input, so nothing can be edited without a record.
                Screen.DisableInput();
            }
        }

        public virtual Crud GetCombinedCrud(DataRow row)
        {
            // Starts from no permissions and ORs in the type permission for the role. The role is
            // the row's status column text, or RAW when there is no row or the text is blank.
            Crud combinedCrud = new Crud(false, false, false, false);
            string roleName = "RAW";

            if (row != null)
            {
                roleName = MiscUtils.GetFirstNonBlank(row.GetString(_rowStatusColumnName), "RAW");
            }
            Crud itemCrud = SecurityCache.GetTypePermission(PrimaryJoinDef.TransactionType, roleName);
            combinedCrud |= itemCrud;

            return combinedCrud;
        }

        public virtual Crud GetCombinedCrud(TransactionKey key)
        {
            // A null key, or a key with no matching live row, gives the RAW role permissions.
            DataRow row = key != null ? this.FindRecord(key) : null;

            return GetCombinedCrud(row);
        }

        #region Tier 2 Lifecycle Methods

        protected override bool HasDataChangedInternal()
        {
            // Unlike the private _HasDataChangedInternal, this returns false without calling the
            // hook when no table is loaded, and it checks under the table lock.
            if (_screenTable == null)
            {
                return false;
            }

            bool hasChanges;
            lock (_screenTable)
            {
                // The hook can report changes kept outside the table through HasExtraChanges.
                // Either kind counts as a change.
                var args = new OnHasExtraDataChangesArgs(DataSetUtils.HasChanges(_screenTable));
                this.OnHasExtraDataChanges(this, args);
                hasChanges = args.HasChanges || args.HasExtraChanges;
            }
            return hasChanges;
        }

        public bool HasDataChanged()
        {
            // Uses the unlocked check, which still calls the extra-changes hook when no table is
            // loaded.
            return _HasDataChangedInternal();
        }

        protected override bool HasCurrentRecordChangedInternal()
        {
            // Reports true when data changed and the current record is missing or is an existing
            // row. A current row that is only newly Added gives false. For example, an edited row
            // that came from the cache gives true, and a just-created one gives false.
            if (HasDataChangedInternal())
            {
                var currentRecord = this.CurrentRecord;
                if (null == currentRecord)
                {
                    return true;
                }
                return !(currentRecord.RowState == DataRowState.Added);
            }
            return false;
        }

        /// <summary>
        /// Derived controllers set HasExtraChanges here when they hold unsaved data outside the
        /// screen table.
        /// </summary>
        protected virtual void OnHasExtraDataChanges(object sender, OnHasExtraDataChangesArgs e)
        {
        }

        private object GetScreenData()
        {
            // Bundles the control maps, the current item, every table row, the current record and
            // the validation manager for the validation engine. Even multi screens pass a one-item
            // array.
            return GetScreenData(
                ControlMapManager,
                new[] { this.Item },
                _screenTable.Rows.OfType<DataRow>(),
                CurrentRecord,
                _validationManager);
        }

        public void UpdateControlValues()
        {
            UpdateControlValuesInternal();
        }

        protected virtual void UpdateControlValuesInternal()
        {
            // Needs a current record and a screen. It also reads _rowErrorDescriptors, so a
            // validation run must have completed first.
            if (CurrentRecord == null || this.Screen == null)
                return;

            var inputControlManager = this.Screen.GetInputControlManager(0);
            foreach (var map in ControlMapManager.ControlMaps)
            {
                // Maps without a property def and virtual properties without a table column have
                // nothing to show.
                if (map.PropDef == null)
                {
                    continue;
                }

                var id = map.Id;

                // The data might not be there for virtual properties, so do not check on their existance
                if (!_screenTable.Columns.Contains(id))
                {
                    continue;
                }

                // A reference control's errors are matched on its display column's ordinal.
                // _AddItemReferenceValidationErrorsInternal copies errors to that same ordinal.
                var ordinal = map.IsReference ? this._screenTable.Columns[map.DisplayDataMemberResolved].Ordinal : this._screenTable.Columns[id].Ordinal;
                var errors = _rowErrorDescriptors.Where(r => r.Row.Equals(CurrentRecord) && r.Ordinal == ordinal && r.Level.Equals(ValidationLevel.Error)).ToList();
                var warnings = _rowErrorDescriptors.Where(r => r.Row.Equals(CurrentRecord) && r.Ordinal == ordinal && r.Level.Equals(ValidationLevel.Warning)).ToList();

                var value = CurrentRecord[id];

                if (value == null)
                {
                    continue;
                }

                // If any editor references controls other than its own, the reference data needs to be populated here
                // and each controls.ValueProperty and .DataSource set
                if (map.IsReference)
                {
                    // A non-empty item id is replaced by the cached reference value. An empty id,
                    // or any exception from the cache lookup, shows null. .Result blocks until the
                    // cache answers.
                    var itemId = (value as string);
                    if (!string.IsNullOrEmpty(itemId))
                    {
                        var isItemRefEnabled = TinyIoCContainer.Current.Resolve<IVersionManager>().IsFeatureCompatible("NAV_ITEMREF");
                        var mobileFeatures = MobileFeatures.Get(TinyIoCContainer.Current.Resolve<ISettingsService>().LastApplicationId.Key);
                        // With the NAV_ITEMREF feature available and the app's mobile features not
                        // set to ItemRefUseDefault, reference values are keyed by the selected
                        // item id. Otherwise they are keyed by the route id.
                        var routeId = isItemRefEnabled && !mobileFeatures.ItemRefUseDefault ? this._screenParams.ItemSelection.ItemId : this._screenParams.RouteId;
                        var key = new ReferenceItemCacheKey(itemId, routeId, "TODO: VERSION");
                        try
                        {
                            value = _referenceItemCacheManager.ReferenceItemSqlCache.GetValue(key).Result;
                        }
                        catch
                        {
                            value = null;
                        }
                    }
                    else
                    {
                        value = null;
                    }
                }

                if (inputControlManager != null)
                {
                    inputControlManager.SetValue(map, value);

                    // Only one message shows per control: the first error, else the first warning,
                    // else the message is cleared with InfoEnum.None.
                    if (errors.Any())
                    {
                        RowErrorDescriptor err = errors.First();
                        inputControlManager.SetValidationMessage(map, InfoEnum.Error, err.Message);
                    }
                    else if (warnings.Any())
                    {
                        RowErrorDescriptor warn = warnings.First();
                        inputControlManager.SetValidationMessage(map, InfoEnum.Warning, warn.Message);
                    }
                    else
                    {
                        inputControlManager.SetValidationMessage(map, InfoEnum.None, String.Empty);
                    }
                }
            }
        }

        public bool CanSaveData()
        {
            // Saving is allowed only when no live row carries the Error level.
            return !HasValidationErrors();
        }
        public bool IsDirty
        {
            get
            {
                // Builds the cache keys if needed. The screen counts as dirty whenever the memory
                // cache holds no entry for the transaction key.
                BuildTranscationValidationKey();
                return !(_transactionDataManager.TransactionDataMemoryCache.HasKey(_transactionDataCacheKey));
            }
        }
        /// <summary>
        /// Checks whether the validation engine has found anything
        /// requiring the screen data to be updated before saving it.
        /// </summary>
        /// <returns></returns>
        protected bool HasValidationErrors()
        {
            // Compares each row's RowError text with the Error enum name. Deleted and detached
            // rows are ignored, so an error on a row that is being removed never blocks a save.
            return _screenTable.Rows.Cast<DataRow>().Any(x => x.RowError == ValidationLevel.Error.ToString() &&
                                                             x.RowState != DataRowState.Deleted &&
                                                             x.RowState != DataRowState.Detached);
        }

        public Task<bool> SaveData()
        {
            // Always passes true for isAsync through to _SaveDataFinal.
            return this._SaveDataInternal(true);
        }

        public async Task<bool> DiscardData()
        {
            try
            {
                if (_screenTable != null)
                {
                    // Remove the changes from the table
                    _screenTable.RejectChanges();
                    // A discarded new record has left the table, so it is no longer the current one.
                    if (CurrentRecord?.RowState == DataRowState.Detached)
                    {
                        CurrentRecord = null;
                    }

                    // Show the errors with our new criteria
                    await _ShowValidationErrorsInternal(_screenTable, 0).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                RaiseStatusMessage(ex);
                throw;
            }

            // Always returns false, and rethrows after reporting the exception as a status
            // message.
            return false;
        }

        async private Task<bool> _SaveDataInternal(bool isAsync)
        {
            bool retVal = false;

            try
            {
                // Without a loaded table the save does nothing and returns false. The finally
                // block still runs.
                if (this._screenTable != null)
                {
                    // Ensure the change interval setting is updated at the last second before every save.
                    // This makes the changes backwards compatible with legacy code that constantly updated the start time on every save.
                    StartDate = _changeIntervalSetting.GetStart(_settingsService.AsOfDate);
                    EndDate = _changeIntervalSetting.GetEndInclusive(_settingsService.AsOfDate);

                    // Fixup runs before validation, so values corrected there are what gets
                    // validated and saved.
                    this.OnFixupData(this, new OnFixupDataArgs());

                    await _ShowValidationErrorsInternal(_screenTable, 0).ConfigureAwait(false);

                    if (CurrentRecord != null)
                    {
                        //also update grid error status if Error authority is valid
                        if (CurrentRecord.RowError.Equals(ValidationLevel.Error.ToString()))
                        {
                            // An error on the current record only publishes a failure message on a
                            // pool thread. The save itself carries on.
                            _eventAggregator.Publish(new SaveTransactionFailedMessage(_transactionDataCacheKey, "Warning: Validation Error exists."), action =>
                            {
                                Task.Run(action);
                            });
                        }
                    }

                    if (this._HasDataChangedInternal())
                    {
                        // Offline processing is paused only when there is something to send. The
                        // finally block resumes it on every path, even if it was never paused.
                        await _offlineSavingService.PauseProcess(true);
                        retVal = await this._SaveDataFinal(isAsync).ConfigureAwait(false);

                        // Do not update cached data store if the above statement did not succeed.
                        if (!retVal)
                        {
                            return retVal;
                        }
                        // If we have saved enough to the service without errors, accept our row state changes
                        // temporarily like a local save:
                        AcceptValidChanges();

                        _UpdateSecondaryStorageCache();
                    }
                    else
                    {
                        // No data changed, so everything is cool!
                        retVal = true;
                    }
                }
            }
            catch (Exception ex)
            {
                retVal = false;
                RaiseStatusMessage(ex);
                throw;
            }
            finally
            {
                // Runs on success, failure, early return and exception, so listeners always hear
                // that the save finished.
                _RaiseSaveCompleted();
                await _offlineSavingService.PauseProcess(false);
            }
            return retVal;
        }

        /// <summary>
        /// Allows us to accept changes in a way that doesn't
        /// remove rows with errors - needed for locally saved
        /// rows with marked for deletion with validation warnings.
        /// </summary>
        protected virtual void AcceptValidChanges()
        {
            // The table lock guards against the concurrent change checks and view rebuilds that
            // also lock it.
            lock (_screenTable)
            {
                //Deletions with errors or warnings don't appear valid.
                DataRow[] validChanges = _screenTable.Rows.Cast<DataRow>().Where(x => x.RowError != ValidationLevel.Error.ToString() || x.RowState == DataRowState.Deleted).ToArray();

                // Walks a copied array, so AcceptChanges removing deleted rows from the table does
                // not shift the rows still to be visited.
                for (int i = validChanges.Count() - 1; i >= 0; i--)
                {
                    validChanges[i].AcceptChanges();
                }
            }
        }

        public virtual async Task<bool> DeleteData()
        {
            try
            {
                // Returns true when no table is loaded, and false only when a table exists but no
                // record is selected.
                if (_screenTable != null)
                {
                    if (this.CurrentRecord == null)
                    {
                        return false;
                    }

                    // This will mark the record as Deleted
                    // We do not detach the row and then re-attach it later (it could be slow and cause UI issues)
                    CurrentRecord.Delete();
                    // ADO.NET's Delete removes an Added row outright but only marks an existing
                    // one as Deleted. Either way FindRecord no longer returns it, and the screen
                    // reports NoData.
                    CurrentRecord = null;
                    this.InitStatus = ScreenControllerInitStates.NoData;

                    await _ShowValidationErrorsInternal(_screenTable, 0).ConfigureAwait(false);

                }


            }
            catch (Exception)
            {
                throw;
            }
            return true;
        }

        /// <summary>
        /// Checks for changes in the datatable.
        /// </summary>
        /// <returns></returns>
        private bool _HasDataChangedInternal()
        {
            bool hasChanges = false;

            // The hook always runs, even without a table, so extra changes alone can still make
            // this true.
            if (_screenTable != null)
            {
                hasChanges = DataSetUtils.HasChanges(_screenTable);
            }

            var args = new OnHasExtraDataChangesArgs(hasChanges);
            OnHasExtraDataChanges(this, args);

            return args.HasChanges || args.HasExtraChanges;
        }

        public virtual Task<string> NewDataRow(DateTime? proposedDate = null)
        {
            // Returns an empty string when no data has been applied yet.
            if (this._screenView == null)
            {
                return Task.FromResult("");
            }

            // If null, use NavigationController.Date
            var date = proposedDate ?? NavigationDate;

            // A temporary view sorted by ascending datetime is searched with the next day as the
            // bound. For example, a proposed date on the 10th searches against the 11th, so rows
            // from the 10th can serve as the source. The derived _NewDataRowInternal builds the
            // row.
            DataRow sourceRow = InputFormUtils.FindRowBeforeDate(
                new DataView(ScreenTable) { Sort = DatetimeColumnName + " ASC" },
                DatetimeColumnName,
                DateUtils.NextInterval(date, "DAY"));

            return _NewDataRowInternal(sourceRow, date);

        }

        /// <summary>
        /// Called by the derived new-row code before a row is created. Derived controllers may
        /// override it.
        /// </summary>
        protected virtual void BeforeNewData(object sender, BeforeNewDataArgs e)
        {
            // Default operation is nothing
        }

        /// <summary>
        /// Called from _SetCurrentRecord on a pool thread, after default values are filled and
        /// before validation.
        /// </summary>
        protected virtual void AfterNewData(object sender, AfterNewDataArgs e)
        {
            // Default operation is nothing

        }

        /// <summary>
        /// A save-time hook for derived controllers. Nothing here calls it.
        /// </summary>
        protected virtual void BeforeSave(object sender, BeforeSaveArgs e)
        {
            // Default operation is nothing
        }

        protected virtual void OnExtendSaveParameters(object sender, OnExtendSaveParametersArgs extendSaveArgs)
        {
            // Default operation is nothing
        }
        #region Recalculation Code
        /// <summary>
        /// Null is ignored. Each navigation parameter change clears the set, so names appended
        /// before one are lost after it.
        /// </summary>
        protected void AppendDuplicateExcludeColumnNames(ICollection<string> columnNames)
        {
            if (columnNames != null)
            {
                _duplicateExcludeColumnNames.AddMany(columnNames);
            }
        }

        #endregion

        /// <summary>
        /// During both applies this runs first inside the background task, right after the data is
        /// fetched and before controls are formatted. WhileGetFormDataAfterLocalSave follows it.
        /// </summary>
        protected virtual void BeforeGetFormData(object sender, BeforeGetFormDataArgs e)
        {
            // Default operation is nothing
        }

        /// <summary>
        /// Runs after the enabled info and the security adjustments, and before
        /// AfterGetDataCompleted and validation.
        /// </summary>
        protected virtual void AfterGetFormData(object sender, AfterGetFormDataArgs e)
        {
            // Default operation is nothing
        }

        /// <summary>
        /// Called at the start of every save that has a table, before validation, so values fixed
        /// here are validated and saved.
        /// </summary>
        protected virtual void OnFixupData(object sender, OnFixupDataArgs e)
        {
            // Default operation is nothing
        }

        /// <summary>
        /// Last hook before validation in both applies. Any rows added here are validated with the
        /// rest.
        /// </summary>
        protected virtual void AfterGetDataCompleted(object sender, AfterGetDataCompletedArgs e)
        {
            // Default operation is nothing
        }

        /// <summary>
        /// Called at the end of a full _SetCurrentRecord with the found row. It is not called on
        /// the slim path.
        /// </summary>
        protected virtual void WhileSettingCurrentRecord(object sender, WhileSettingCurrentRecordArgs e)
        {
        }

        protected virtual void WhileGetFormDataAfterLocalSave(object sender, WhileGetFormDataAfterLocalSaveArgs e)
        {
        }

        #region Recalculation Code

        public void RecalculateData()
        {
            this.RecalculateDataInternal();
        }

        /// <summary>
        /// Runs only for a current record that DataSetUtils.IsCurrentRow accepts. The previous row
        /// by datetime is passed alongside it, with the active row as the scope.
        /// </summary>
        protected virtual void RecalculateDataInternal()
        {
            var currentRecord = CurrentRecord;
            if (currentRecord != null && DataSetUtils.IsCurrentRow(currentRecord))
            {
                DataRow previousRecord = InputFormUtils.GetPreviousRow(this._screenView, currentRecord, this.DatetimeColumnName);
                OnRecalculateDataArgs onRecalculateArgs = new OnRecalculateDataArgs(0, currentRecord, previousRecord, OnRecalculateDataScope.ActiveRow);
                OnRecalculateData(this, onRecalculateArgs);
                // An override that leaves CalcResultInfo null gets an empty result, so
                // AfterRecalculateData never sees null.
                CalcResultInfo calcResultInfo = onRecalculateArgs.CalcResultInfo ?? new CalcResultInfo();

                AfterRecalculateDataArgs afterRecalculateArgs = new AfterRecalculateDataArgs(0, OnRecalculateDataScope.ActiveRow, calcResultInfo);
                AfterRecalculateData(this, afterRecalculateArgs);
            }
        }

        /// <summary>
        /// Derived controllers do their calculation here and may set CalcResultInfo on the args.
        /// </summary>
        protected virtual void OnRecalculateData(object sender, OnRecalculateDataArgs e)
        {
            // Calculation happens here
        }

        /// <summary>
        /// The default refreshes the input controls, so an override must call the base or the
        /// screen shows stale values.
        /// </summary>
        protected virtual void AfterRecalculateData(object sender, AfterRecalculateDataArgs e)
        {
            // Update the controls
            UpdateControlValuesInternal();
        }
        #endregion
        #region Tier 3 Graph helpers

        protected override DataTable GetGraphTable()
        {
            // Graphs draw from the same table the form edits, so unsaved edits show up in them.
            return _screenTable;
        }
        #endregion

        #region IValidationHost methods
        public string ValidatorName
        {
            // The validation engine identifies this host by the controller type name.
            get { return ScreenControllerTypeName; }
        }

        public DbColRef GetOrdinal(GetOrdinalArgs args)
        {
            // The property name is mapped to a column through the primary join def. The result is
            // DbColRef.Empty when no table is loaded or the column is missing.
            DbColRef dbColRef = DbColRef.Empty;
            if (_screenTable != null)
            {
                var columnName = _primaryJoinDef.GetColumnName(args.PropDef.Name);
                if (_screenTable.Columns.Contains(columnName))
                {
                    dbColRef = new DbColRef(_screenTable.Columns[columnName]);
                }
            }
            return dbColRef;
        }

        protected ValidationManager ValidationMgr
        {
            get { return _validationManager; }
        }
        #endregion
        #region IValidationHost methods
        private void _LoadMandatoryAndAdditionalValidations()
        {
            DateTime? selectionStartDate = null;
            DateTime? selectionEndDate = null;

            // The date range comes from the first item selection only. Without one both ends stay
            // null.
            if (this.LastNavigationParams.ItemSelections != null && this.LastNavigationParams.ItemSelections.Count > 0)
            {
                selectionStartDate = this.LastNavigationParams.ItemSelections[0].StartDatetime;
                selectionEndDate = this.LastNavigationParams.ItemSelections[0].EndDatetime;
            }

            // Builds the mandatory validations for the current item, transaction type and control
            // maps, leaving out MandatoryExcludeColumns.
            List<IValidation> mandatoryValidations = TransactionFormUtils.GetMandatoryValidations(
                this,
                Item.ItemId,
                Item.ItemType,
                this.TransactionType,
                ControlMapManager,
                MandatoryExcludeColumns,
                selectionStartDate,
                selectionEndDate);

            // Only mandatory rules not already loaded from config are added, so a field is not
            // validated twice.
            List<IValidation> additionalValidations = _ExcludeExistingMandatoryValidations(mandatoryValidations);

            if (additionalValidations.Count > 0)
                _validationManager.Add(additionalValidations);

            // Validations supplied by the hook are added without the duplicate check.
            var args = new AfterValidationManagerLoadedArgs(0);
            AfterValidationManagerLoaded(this, args);
            _validationManager.Add(args.AdditionalValidations);

            if (Screen != null)
            {
                // Registered on the input controls only when a screen is attached.
                InputFormUtils.RegisterValidations(Screen.GetInputControlManager(0), _validationManager, Item.ItemId, this.TransactionType);
            }
        }

        /// <summary>
        /// Remove mandatory validations that already exist in the item config that were generated into the PrimaryValidationMgr
        /// </summary>
        /// <param name="mandatoryValidations"></param>
        /// <returns></returns>
        private List<IValidation> _ExcludeExistingMandatoryValidations(List<IValidation> mandatoryValidations)
        {
            // A mandatory rule counts as existing when item, target type, property and level all
            // match and its start falls in the existing rule's range. For example, an existing
            // rule covering the 1st to the 31st hides a mandatory rule starting on the 5th but not
            // one starting the next month.
            var additionalValidations = new List<IValidation>();
            foreach (var mandatoryValidation in mandatoryValidations)
            {
                if (!_validationManager.Validations.Exists(validation =>
                validation.ItemId == mandatoryValidation.ItemId &&
                validation.TargetTypeName == mandatoryValidation.TargetTypeName &&
                validation.TargetPropertyName == mandatoryValidation.TargetPropertyName &&
                validation.Level == mandatoryValidation.Level &&
                mandatoryValidation.ValidationStart.IsInRange(validation.ValidationStart, validation.ValidationEnd)))
                {
                    additionalValidations.Add(mandatoryValidation);
                }
            }

            return additionalValidations;
        }
        #endregion

        #region Hierarchical codelist columns
        private void _AddHierarchicalCodeListColumns()
        {
            HierarchicalCodeListUtils.AddHierarchicalCodeListColumns(ControlMapManager, ScreenTable);
        }
        #endregion

        protected virtual void AfterValidationManagerLoaded(object sender, AfterValidationManagerLoadedArgs e)
        {
        }

        /// <summary>
        /// Applies error, warning and information messages to the data table.
        /// </summary>
        async protected Task _ShowValidationErrorsInternal(DataTable table, int dataContext)
        {
            // With a null table nothing is cleared, validated or announced.
            var validationReturns = new List<IValidationReturn>();
            if (table != null)
            {
                // Old table errors, descriptors and cached results are cleared first, so messages
                // from fixed rows do not linger.
                DataSetUtils.ClearErrors(table);
                _errorDescriptorContainer.Clear();

                // Clear validation results because we want fresh error information
                _validationManager.ClearLastValidationResults();

                if (_isMultiInputScreen)
                {
                    // Each join def that can save is validated against its own item and type. The
                    // results are combined.
                    foreach (var joinDef in _joinDefs)
                    {
                        if (joinDef.CanSave)
                        {
                            var itemValidationReturns = await _validationManager.ValidateAsync(table, joinDef.ItemId, joinDef.TransactionType, GetScreenData()).ConfigureAwait(false);
                            validationReturns.AddRange(itemValidationReturns);
                        }
                    }
                }
                else
                {
                    validationReturns = await _validationManager.ValidateAsync(table, Item.ItemId, TransactionType, GetScreenData()).ConfigureAwait(false);
                }

                ObservableCollection<RowErrorDescriptor> descriptors = RowErrorDescriptor.GetDescriptors(validationReturns);

                // Reference display columns must get their copies before the hook sees the
                // descriptors.
                _AddItemReferenceValidationErrorsInternal(descriptors);

                // Make event args from the fist descriptors
                var beforeArgs = new BeforeShowTableValidationErrorsArgs(table, dataContext, descriptors);
                BeforeShowTableValidationErrors(this, beforeArgs);

                // Add the descriptors to the container
                _errorDescriptorContainer.Add(beforeArgs.CurrentDescriptors);
                // Hook-added descriptors, such as duplicate-key errors, are stored and shown next
                // to the engine's own.
                _errorDescriptorContainer.Add(beforeArgs.AdditionalDescriptors);

                this._rowErrorDescriptors = RowErrorDescriptor.GetCombinedDescriptors(beforeArgs.CurrentDescriptors, beforeArgs.AdditionalDescriptors);
                RowErrorDescriptor.ShowErrors(this._rowErrorDescriptors);



                // Only descriptors on rows dated exactly NavigationDate decide the status message.
                // Errors on other days still mark their rows, but the message reports Valid.
                var tableErrors = this._rowErrorDescriptors.Where(error => ((DateTime)error.Row[DatetimeColumnName]).Date.Equals(NavigationDate)).ToList();

                if (tableErrors.Any())
                {
                    var hasWarnings = tableErrors.Any(rowdesc => rowdesc.Row.RowError.Equals(ValidationLevel.Warning.ToString()));


                    // Picks Error if any row on that day has an error, else Warning if any has a
                    // warning, else Valid.
                    var message = new ValidationInfoMessage(
                        tableErrors.Any(rowdesc => rowdesc.Row.RowError.Equals(ValidationLevel.Error.ToString())) ? ValidationLevel.Error :
                        hasWarnings ? ValidationLevel.Warning : ValidationLevel.Valid,
                        this.Item);
                    _RaiseValidationChanged(this, message);
                }
                else
                {
                    var validationSuccessmessage = new ValidationInfoMessage(ValidationLevel.Valid, this.Item);
                    _RaiseValidationChanged(this, validationSuccessmessage);
                }

                // Notify services about the changes we've made
                _UpdateSecondaryStorageCache();
            }
        }

        public ValidationLevel GetRowValidationLevel(TransactionKey key)
        {
            // Uses the key's row id, or looks the row up when the id is null. If both are missing
            // the row counts as Valid.
            var rowId = key.RowID ?? FindRecord(key)?[RowIdColumnName];
            if (rowId == null)
            {
                return ValidationLevel.Valid;
            }

            ValidationLevel validationLevel = ValidationLevel.Valid;
            // Only the first descriptor for that row id is checked. Its row's RowError text
            // decides the level, and any other text gives Valid.
            var rowError = _rowErrorDescriptors.FirstOrDefault(error => error.Row[RowIdColumnName].Equals(rowId));
            if (rowError != null)
            {
                var hasWarnings = rowError.Row.RowError == ValidationLevel.Warning.ToString();

                if (rowError.Row.RowError == ValidationLevel.Error.ToString())
                {
                    validationLevel = ValidationLevel.Error;
                }
                else if (hasWarnings)
                {
                    validationLevel = ValidationLevel.Warning;
                }
            }
            return validationLevel;
        }

        /// <summary>
        /// Adds descriptors for the display columns of referenced items that have errors.
        /// </summary>
        /// <param name="descriptors"></param>
        private void _AddItemReferenceValidationErrorsInternal(ObservableCollection<RowErrorDescriptor> descriptors)
        {
            // An error on an id column ending in ID is copied to the display column named by its
            // control map. This makes the reference control, which matches errors by display
            // column, show the message.
            var referenceDescriptors = new List<RowErrorDescriptor>();
            foreach (var rowError in descriptors)
            {
                if (ScreenTable.Columns[rowError.Ordinal] != null)
                {
                    var columnName = ScreenTable.Columns[rowError.Ordinal].ColumnName;
                    if (columnName.EndsWith("ID"))
                    {
                        var controlMap = ControlMapManager.GetControlMap(columnName);
                        if (controlMap != null)
                        {
                            if (!string.IsNullOrEmpty(controlMap.DisplayPropertyName))
                            {
                                int displayPropertyOrdinal = ScreenTable.Columns[controlMap.DisplayPropertyName].Ordinal;
                                referenceDescriptors.Add(new RowErrorDescriptor(rowError.Row, displayPropertyOrdinal, rowError.Level, rowError.Message));
                            }
                        }
                    }
                }
            }
            // The copies are appended after the loop so the collection is not changed while being
            // enumerated.
            descriptors.AddRange(referenceDescriptors);
        }

        protected virtual void BeforeShowRowValidationErrors(object sender, BeforeShowRowValidationErrorsArgs e)
        {
        }

        protected virtual void AfterShowRowValidationErrors(object sender, AfterShowRowValidationErrorsArgs e)
        {
        }

        protected virtual void BeforeShowTableValidationErrors(object sender, BeforeShowTableValidationErrorsArgs e)
        {
            // The default adds duplicate-key errors for each current row. An override must call
            // the base to keep those checks.
            foreach (DataRow row in e.Table.Rows)
            {
                if (row.IsCurrent())
                {
                    var descriptors = this._GetDuplicateDescriptors(row);
                    if (descriptors != null)
                    {
                        e.AppendAdditionalDescriptors(descriptors);
                    }
                }
            }
        }

        protected virtual void AfterShowTableValidationErrors(object sender, AfterShowTableValidationErrorsArgs e)
        {
        }
        #endregion
        #region IScreenController methods
        public Task<bool> UpdateScreenData(bool slim = false, bool forceRefresh = false, TransactionKey transactionKey = null)
        {
            // A null ScreenParams reuses the current parameters. forceRefresh marks the caches
            // dirty before loading.
            if (slim)
            {
                return ApplyScreenDataSlim(null, transactionKey, forceRefresh);
            }
            else
            {
                return ApplyScreenData(null, transactionKey, forceRefresh);
            }
        }

        public void RemoveScreenData()
        {
            // Use TranscationCacheData to get the current transaction data keys
            BuildTranscationValidationKey();

            // Use the keys instructing the TransactionDataManger to remove the memory cached data
            _transactionDataManager.RemoveTranscationCache(_transactionDataCacheKey, _validationDataCacheKey);
        }

        public void RemoveScreenData(ScreenParams screenParams)
        {
            // The keys are built only when they are still null. If keys already exist from earlier
            // params, the old entries are the ones removed.
            _screenParams = screenParams;

            // Use TranscationCacheData to get the current transaction data keys
            BuildTranscationValidationKey();

            // Use the keys instructing the TransactionDataManger to remove the memory cached data
            _transactionDataManager.RemoveTranscationCache(_transactionDataCacheKey, _validationDataCacheKey);

        }

        private List<RowErrorDescriptor> _GetDuplicateDescriptors(DataRow row)
        {
            //Check for duplicate inputs 
            //Respond if row is added and not a ghost row.
            if (row.RowState != DataRowState.Added)
            {
                return null;
            }

            List<RowErrorDescriptor> rowErrorDescriptors = new List<RowErrorDescriptor>();

            var rowView = ScreenView.Cast<DataRowView>();

            // Get key columns once rather than multiple times to improve performance 
            List<ControlMap> keyColumns = new List<ControlMap>();
            this.ControlMapManager.ControlMaps.ForEach(controlMap =>
            {
                if (controlMap.PropDef != null && controlMap.PropDef.IsKey)
                {
                    keyColumns.Add(controlMap);
                }
            });

            // Starts from every other live row in the view and narrows it key column by key
            // column, comparing string values.
            var records = rowView.Where(r => r.Row != row && r.Row.IsCurrent()).ToList();



            keyColumns.ForEach(keyColumn =>
            {
                records = records.Where(r => r.Row.GetString(keyColumn.Id) == row.GetString(keyColumn.Id)).ToList();
            });

            // A match gives one Error descriptor on each key column, all with the same message
            // listing every key label. For example, with key columns A and B, a new row (1, 2)
            // that matches an existing (1, 2) gets two descriptors. Without key columns nothing is
            // added.
            if (records.Any())
            {
                keyColumns.ForEach(keyColumn =>
                {
                    var label = this.ControlMapManager.GetControlMap(keyColumn.Id).LabelText;

                    string message = ResMgr.GetString(null, "Record with combination of field(s) " + String.Join(", ", keyColumns.Select(c => this.ControlMapManager.GetControlMap(c.Id).LabelText)) + " already exists. Please enter a unique combination.");
                    rowErrorDescriptors.Add(new RowErrorDescriptor(row, row.Table.Columns[keyColumn.Id].Ordinal, ValidationLevel.Error, message));
                });
            }

            return rowErrorDescriptors;
        }

        #region Form data methods

        private void BuildTranscationValidationKey()
        {
            // Each key is built only when it is missing, from _screenParams and the screen type.
            if (_transactionDataCacheKey == null)
            {
                // Use the transaction data manager to retrieve the cache data keys for the transaction
                _transactionDataCacheKey = _screenParams.BuildTransactionDataCacheKey(ScreenType);
            }

            if (_validationDataCacheKey == null)
            {
                _validationDataCacheKey = _screenParams.BuildValidationDataCacheKey(ScreenType, this);
            }

        }

        // Slimmed down version of writing both the validationData and tableData
        private void _UpdateSecondaryStorageCache()
        {

            // Skipped until a table is loaded and the transaction key exists.
            if (_screenTable != null && _transactionDataCacheKey != null)
            {
                // Update using the transaction managers UpdateTransactionStorage
                _transactionDataManager.UpdateTransactionStorage(_transactionDataCacheKey, _screenTable);
            }
        }

        /// <summary>
        /// Makes this screen controlller contain a dataset containing the additional data needed for a form to edit or look at data.
        /// </summary>
        /// <param name="screenParams">Parameters of the screen; when null the current ones are used.</param>
        /// <param name="currentRowKey">Key of the record that becomes the current record.</param>
        /// <param name="forceRefresh">True to mark the cached data as dirty and reload it.</param>
        /// <returns></returns>
        public async Task<bool> ApplyScreenData(ScreenParams screenParams, TransactionKey currentRowKey, bool forceRefresh = false)
        {
            // The two reads of the transaction key build it once and then do nothing. Every exit
            // goes through finally, which releases the semaphore.
            List<Velroren.AvocetVM.Utilities.NameValuePair> rawMetaData;
            try
            {
                // Waits for any running apply to finish before touching shared state.
                await _semaphoreSlim.WaitAsync();

                if (currentRowKey != null)
                {
                    // A given key moves the current and navigation dates to its date before
                    // loading. Without one, the previous key is reused when the current record is
                    // looked up again.
                    _currentRowKey = currentRowKey;
                    this.CurrDate = _currentRowKey.DateTimeValue.Date;
                    this.NavigationDate = this.CurrDate;
                }

                if (screenParams != null)
                {
                    _screenParams = screenParams;
                    this.ItemSelection = _screenParams.ItemSelection;
                }

                if (_rawStopItemDataCacheKey == null)
                {
                    _rawStopItemDataCacheKey = _screenParams.BuildRawStopDataItemCacheKey();
                }

                rawMetaData = await _transactionDataManager.RawStopDataMemoryCache.GetValue(_rawStopItemDataCacheKey, forceRefresh).ConfigureAwait(false);

                BuildTranscationValidationKey();

                // The caches are marked dirty before they are read, so the reads below reload
                // rather than return stale data.
                if (forceRefresh)
                {
                    _transactionDataManager.TransactionDataMemoryCache.SetDirty(_transactionDataCacheKey);
                    _transactionDataManager.ItemSecurityCache.SetDirty(_transactionDataCacheKey);
                    _transactionDataManager.ValidationConfigCache.SetDirty(_validationDataCacheKey);
                }

                // Missing raw metadata is reported as no data with a Valid message and a false
                // result. It is not treated as an error.
                if (rawMetaData == null)
                {
                    InitStatus = ScreenControllerInitStates.NoData;
                    CurrentRecord = null;

                    var statusMessage = new ValidationInfoMessage(ValidationLevel.Valid, this.Item);
                    _RaiseValidationChanged(this, statusMessage);
                    return false;
                }

                BuildTranscationValidationKey();

                var dataTable = await _transactionDataManager.TransactionDataMemoryCache.GetValue(_transactionDataCacheKey).ConfigureAwait(false);
                _screenTable = dataTable;
                if (_screenTable == null)
                {
                    throw new Exception("Unable to aquire data for the screen using transaction data cache key:" + _transactionDataCacheKey);
                }

                // Join defs are set up only on the first multi load. Later loads refresh the items
                // alone.
                if (_isMultiInputScreen)
                {
                    Items = ((MultiInputFormReturnInterpreter)_returnInterpreter).GetItems(rawMetaData);
                    if (_joinDefs == null || _joinDefs.Count() == 0)
                    {
                        this.SetJoinDefs(((MultiInputFormReturnInterpreter)_returnInterpreter).GetJoinDefs(rawMetaData));
                        this.PopulateJoinDefLookup(_joinDefLookup, _screenTable, _joinDefs, _primaryJoinDef);
                        this.SetItemProps();
                    }
                }
                else
                {
                    Item = ((TransInputFormReturnInterpreter)_returnInterpreter).GetItem(rawMetaData);
                }

                var itemSecurityManager = await _transactionDataManager.ItemSecurityCache.GetValue(_transactionDataCacheKey).ConfigureAwait(false);
                _itemSecurityManager = itemSecurityManager;
                // Control maps are restricted by item security before any values are shown.
                AdjustForSecurity(ControlMapManager, _itemSecurityManager);

                var validationManager = await _transactionDataManager.ValidationConfigCache.GetValue(_validationDataCacheKey).ConfigureAwait(false);
                _validationManager = validationManager;

                _LoadMandatoryAndAdditionalValidations();

                // The view is rebuilt under the table lock. A sporadic screen sorts by datetime
                // then row id, matching the two-part key FindRecord searches with.
                lock (_screenTable)
                {
                    _screenView = new DataView(_screenTable);
                    _screenView.Sort = (this.IsSporadic ? DatetimeColumnName + " ASC, " + RowIdColumnName + " ASC" : DatetimeColumnName + " ASC");

                    if (_currentRowKey != null)
                    {
                        CurrentRecord = FindRecord(_currentRowKey);
                    }

                    // Determine whether a RowStatus column exists in the screen
                    _hasRowStatusColumn = _screenTable.Columns.Contains(this._rowStatusColumnName);
                }

                // Layout Maps (post _SetData)
                ApplyLayoutConfigs(0, base.GetLayoutMapManager(0), this.Item, NavigationDate);

                // The hooks, formatting, enabled info, validation and value updates run on a pool
                // thread in this fixed order. The apply waits for all of them before setting
                // InitStatus.
                await Task.Run(async () =>
                {
                    // Set all of the form's data AFTER we get the above data
                    // (makes new skeleton forms and sets up entire form).  
                    BeforeGetFormData(this, new BeforeGetFormDataArgs(rawMetaData));
                    WhileGetFormDataAfterLocalSave(this, new WhileGetFormDataAfterLocalSaveArgs(rawMetaData));

                    if (!_isAlreadyInitialized && Screen != null)
                    {
                        this.Screen.FormatControls(0);
                    }

                    // Populate the enabled info lookup table so that when the values of existing rows are set below, only the fields that are enabled for editing for that row are actually editable
                    if (_isMultiInputScreen)
                    {
                        ControlMapManager.PopulateEnabledInfoLookup(_screenTable, _joinDefs, Items);
                    }
                    else
                    {
                        ControlMapManager.PopulateEnabledInfoLookup(_screenTable, _primaryJoinDef);
                    }

                    if (CurrentRecord != null)
                    {
                        AdjustFormToSecurityForRow(CurrentRecord);
                    }

                    AfterGetFormData(this, new AfterGetFormDataArgs());

                    AfterGetDataCompleted(this, new AfterGetDataCompletedArgs());

                    // And we're done with the basic data, so update status messages/errors
                    await _ShowValidationErrorsInternal(_screenTable, 0).ConfigureAwait(false);

                    if (CurrentRecord != null)
                    {
                        UpdateControlValuesInternal();
                    }
                }).ConfigureAwait(false);

                if (Screen != null)
                {
                    _isAlreadyInitialized = true;
                }

                InitStatus = (CurrentRecord == null ? ScreenControllerInitStates.NoData : ScreenControllerInitStates.DataApplied);

            }
            catch (Exception ex)
            {
                // Records the failure and its stack trace in InitErrorMessage, then rethrows.
                InitStatus = ScreenControllerInitStates.InitError;
                InitErrorMessage = "Failed to apply screen data. \n\n" + ex.Message + "\n\n" + ex.StackTrace;
                throw;
            }
            finally
            {
                _semaphoreSlim.Release();
            }
            return true;
        }

        public async Task<bool> ApplyScreenDataSlim(ScreenParams screenParams, TransactionKey currentRowKey, bool forceRefresh = false)
        {
            // The slim apply follows the same steps as ApplyScreenData but skips security, layout
            // maps, formatting, enabled info, the row status check and the control value update.
            List<Velroren.AvocetVM.Utilities.NameValuePair> rawMetaData;
            try
            {

                await _semaphoreSlim.WaitAsync();

                if (currentRowKey != null)
                {
                    _currentRowKey = currentRowKey;
                    CurrDate = _currentRowKey.DateTimeValue.Date;
                    this.NavigationDate = this.CurrDate;
                }

                if (screenParams != null)
                {
                    _screenParams = screenParams;
                    this.ItemSelection = _screenParams.ItemSelection;
                }

                if (_rawStopItemDataCacheKey == null)
                {
                    _rawStopItemDataCacheKey = _screenParams.BuildRawStopDataItemCacheKey();
                }

                rawMetaData = await _transactionDataManager.RawStopDataMemoryCache.GetValue(_rawStopItemDataCacheKey, forceRefresh).ConfigureAwait(false);

                BuildTranscationValidationKey();

                if (forceRefresh)
                {
                    _transactionDataManager.TransactionDataMemoryCache.SetDirty(_transactionDataCacheKey);
                    _transactionDataManager.ItemSecurityCache.SetDirty(_transactionDataCacheKey);
                    _transactionDataManager.ValidationConfigCache.SetDirty(_validationDataCacheKey);
                }

                // Unlike the full apply, missing raw metadata throws. The catch block then sets
                // InitError.
                if (rawMetaData == null)
                {
                    // NOTE: this is a fatality. The rawMetaData must contain the percursor data to key the rest.
                    CurrentRecord = null;
                    throw new Exception($"[TRANSINPUTSCREENCONTROLLER] - Unexpected null data for {_screenParams.MobileScreenDef.Id} when getting {_rawStopItemDataCacheKey}");
                }

                BuildTranscationValidationKey();

                var dataTable = await _transactionDataManager.TransactionDataMemoryCache.GetValue(_transactionDataCacheKey).ConfigureAwait(false);
                _screenTable = dataTable;
                if (_screenTable == null)
                {
                    throw new Exception("Unable to aquire data for the screen using transaction data cache key:" + _transactionDataCacheKey);
                }

                if (_isMultiInputScreen)
                {
                    Items = ((MultiInputFormReturnInterpreter)_returnInterpreter).GetItems(rawMetaData);
                    if (_joinDefs == null || _joinDefs.Count() == 0)
                    {
                        this.SetJoinDefs(((MultiInputFormReturnInterpreter)_returnInterpreter).GetJoinDefs(rawMetaData));
                        this.PopulateJoinDefLookup(_joinDefLookup, _screenTable, _joinDefs, _primaryJoinDef);
                        this.SetItemProps();
                    }
                }
                else
                {
                    Item = ((TransInputFormReturnInterpreter)_returnInterpreter).GetItem(rawMetaData);
                }


                var validationManager = await _transactionDataManager.ValidationConfigCache.GetValue(_validationDataCacheKey).ConfigureAwait(false);
                _validationManager = validationManager;

                _LoadMandatoryAndAdditionalValidations();

                lock (_screenTable)
                {
                    _screenView = new DataView(_screenTable);
                    _screenView.Sort = (this.IsSporadic ? DatetimeColumnName + " ASC, " + RowIdColumnName + " ASC" : DatetimeColumnName + " ASC");

                    if (_currentRowKey != null)
                    {
                        CurrentRecord = FindRecord(_currentRowKey);
                    }
                }

                await Task.Run(async () =>
                {
                    // Set all of the form's data AFTER we get the above data
                    // (makes new skeleton forms and sets up entire form).  
                    BeforeGetFormData(this, new BeforeGetFormDataArgs(rawMetaData));
                    WhileGetFormDataAfterLocalSave(this, new WhileGetFormDataAfterLocalSaveArgs(rawMetaData));

                    AfterGetFormData(this, new AfterGetFormDataArgs());

                    AfterGetDataCompleted(this, new AfterGetDataCompletedArgs());

                    // And we're done with the basic data, so update status messages/errors
                    await _ShowValidationErrorsInternal(_screenTable, 0).ConfigureAwait(false);
                }).ConfigureAwait(false);

                if (Screen != null)
                {
                    _isAlreadyInitialized = true;
                }

                InitStatus = (CurrentRecord == null ? ScreenControllerInitStates.NoData : ScreenControllerInitStates.DataApplied);
            }
            catch (Exception ex)
            {
                InitStatus = ScreenControllerInitStates.InitError;
                InitErrorMessage = "Failed to apply screen data. \n\n" + ex.Message + "\n\n" + ex.StackTrace;
                throw;
            }
            finally
            {
                _semaphoreSlim.Release();
            }
            return true;
        }


        public DataRow GetCurrentRecord()
        {
            return CurrentRecord;
        }

        public Task<bool> SetCurrentRecord(bool slim, TransactionKey key)
        {
            // Slim selection only validates. The full path also applies enabled info, security,
            // defaults and control values.
            if (slim)
            {
                return _SetCurrentRecordSlim(key);
            }
            else
            {
                return _SetCurrentRecord(key);
            }
        }

        /// <summary>
        /// Lets derived new-row code select the new row and pass the args that drive default values
        /// and AfterNewData.
        /// </summary>
        protected Task<bool> SetCurrentRecord(TransactionKey key, AfterNewDataArgs newDataArgs = null)
        {
            return this._SetCurrentRecord(key, newDataArgs);
        }

        async private Task<bool> _SetCurrentRecord(TransactionKey key, AfterNewDataArgs newDataArgs = null)
        {
            // The dates move to the key's date before anything is checked, even if this then
            // throws.
            _currentRowKey = key;
            this.CurrDate = _currentRowKey.DateTimeValue.Date;
            this.NavigationDate = this.CurrDate;

            if (this._screenView == null)
            {
                throw new Exception("[TRANSINPUTSCREENCONTROLLER] Unexpected null _screenView. Must call ApplyScreenData() at least once prior to calling _SetCurrentRecord()");
            }

            try
            {
                // Reload the data when the cached data or validations are no longer valid
                if (_transactionDataManager.IsAnyCacheInvalid(_transactionDataCacheKey, _validationDataCacheKey))
                {
                    return await ApplyScreenData(null, key).ConfigureAwait(false);
                }
                else
                {
                    CurrentRecord = FindRecord(_currentRowKey);
                    // A key with no live row leaves the screen in NoData but still refreshes
                    // validation, then returns false.
                    if (CurrentRecord == null)
                    {
                        this.InitStatus = ScreenControllerInitStates.NoData;
                        await _ShowValidationErrorsInternal(_screenTable, 0).ConfigureAwait(false);
                        return false;
                    }


                    // Populate the enabled info lookup table so that when the values of existing rows are set below, only the fields that are enabled for editing for that row are actually editable
                    if (_isMultiInputScreen)
                    {
                        ControlMapManager.PopulateEnabledInfoLookup(_screenTable, _joinDefs, Items);
                    }
                    else
                    {
                        ControlMapManager.PopulateEnabledInfoLookup(_screenTable, _primaryJoinDef);
                    }

                    AdjustFormToSecurityForRow(CurrentRecord);

                    // New rows get layout default values, unless they were copied from a source
                    // row. AfterNewData then runs on a pool thread and is awaited.
                    if (newDataArgs != null)
                    {
                        if (ShouldPopulateDefaultValues(newDataArgs))
                        {
                            var layoutMap = GetCurrentLayoutMap(0);
                            LayoutMapUtils.PopulateDefaultValues(this, layoutMap, this, newDataArgs.NewRow);
                        }

                        await Task.Run(() => { AfterNewData(this, newDataArgs); }).ConfigureAwait(false);
                    }

                    // And we're done with the basic data, so update status messages/errors
                    await _ShowValidationErrorsInternal(_screenTable, 0).ConfigureAwait(false);
                    UpdateControlValuesInternal();

                    WhileSettingCurrentRecord(this, new WhileSettingCurrentRecordArgs(CurrentRecord, false));
                    InitStatus = ScreenControllerInitStates.DataApplied;
                }
            }
            catch (Exception ex)
            {
                InitStatus = ScreenControllerInitStates.InitError;
                InitErrorMessage = "Failed set current record. \n\n" + ex.Message + "\n\n" + ex.StackTrace;
                throw;
            }
            return true;
        }

        protected static bool ShouldPopulateDefaultValues(AfterNewDataArgs newDataArgs)
        {
            // False only when a row is duplicated from an existing source row. A plain new row, or
            // a duplicate with no source, gets defaults.
            return (!newDataArgs.Duplicate || (newDataArgs.Duplicate && newDataArgs.SourceRow == null));
        }

        async private Task<bool> _SetCurrentRecordSlim(TransactionKey key, AfterNewDataArgs newDataArgs = null)
        {
            // The slim path checks only the dirty flags of the two memory caches. It reloads with
            // the slim apply, and otherwise just finds the row and validates.
            _currentRowKey = key;
            CurrDate = _currentRowKey.DateTimeValue.Date;
            this.NavigationDate = this.CurrDate;

            if (this._screenView == null)
            {
                throw new Exception("[TRANSINPUTSCREENCONTROLLER] Unexpected null _screenView. Must call ApplyScreenData() at least once prior to calling _SetCurrentRecord()");
            }

            try
            {
                // Reload the data when the cached data or validations are dirty
                if (_transactionDataManager.TransactionDataMemoryCache.IsDirty(this._transactionDataCacheKey) || _transactionDataManager.ValidationConfigCache.IsDirty(this._validationDataCacheKey))
                {
                    return await ApplyScreenDataSlim(null, key).ConfigureAwait(false);
                }
                else
                {
                    CurrentRecord = FindRecord(_currentRowKey);
                    if (CurrentRecord == null)
                    {
                        this.InitStatus = ScreenControllerInitStates.NoData;
                        await _ShowValidationErrorsInternal(_screenTable, 0).ConfigureAwait(false);
                        return false;
                    }

                    // And we're done with the basic data, so update status messages/errors
                    await _ShowValidationErrorsInternal(_screenTable, 0).ConfigureAwait(false);

                    InitStatus = ScreenControllerInitStates.DataApplied;
                }
            }
            catch (Exception ex)
            {
                InitStatus = ScreenControllerInitStates.InitError;
                InitErrorMessage = "Failed set current record. \n\n" + ex.Message + "\n\n" + ex.StackTrace;
                throw;
            }

            return true;
        }

        #region Internal Driver Methods
        /// <summary>
        /// Derived controllers list every transaction type they handle.
        /// </summary>
        public abstract IEnumerable<string> GetTransactionTypes();

        /// <summary>
        /// Builds the new row from the nearest earlier row, which may be null, and the chosen date.
        /// Returns a string to the caller of NewDataRow.
        /// </summary>
        protected abstract Task<string> _NewDataRowInternal(DataRow sourceRow, DateTime date);

        /// <summary>
        /// Sends the changes to the service. A false result keeps rows pending and skips the cache
        /// update.
        /// </summary>
        protected abstract Task<bool> _SaveDataFinal(bool isAsync);

        /// <summary>
        /// Finds the data row matching the TransactionKey.
        /// </summary>
        /// <param name="key"></param>
        /// <returns>The data row with corresponding key or null if it doesn't exist.</returns>
        private DataRow FindRecord(TransactionKey key)
        {
            // The view is searched under the table lock with one value, or with datetime and row
            // id on sporadic screens. A sporadic key needs a non-null RowID, though an empty
            // string is accepted. A row marked Deleted is treated as not found.
            DataRow retValue = null;

            if (this._screenTable != null)
            {
                lock (_screenTable)
                {
                    if (_screenView == null)
                    {
                        throw new ArgumentException("_screenTable should not be null when calling _FindRecord");
                    }

                    if (IsSporadic && key.RowID == null)
                    {
                        throw new ArgumentException("null RowID for a sporadic TransactionKey in _FindRecord. Use an empty string if the row ID is unknown.");
                    }

                    object[] pkey = IsSporadic ? new object[] { key.DateTimeValue, key.RowID } : new object[] { key.DateTimeValue };
                    int ndx = _screenView.Find(pkey);
                    if (ndx >= 0 && _screenView[ndx].Row.RowState != DataRowState.Deleted)
                    {
                        retValue = _screenView[ndx].Row;
                    }
                }
            }
            return retValue;
        }

        public IEnumerable<TransactionKey> GetTransactionKeys(DateTime? dayFilter = null)
        {
            // The query is lazy and reads the view when enumerated, in view sort order. A DBNull
            // datetime throws once enumeration reaches it.
            var table = _screenView.Cast<DataRowView>();

            if (dayFilter != null)
            {
                // form transaction filter criteria
                table = table.Where(r => (r[DatetimeColumnName] as DateTime?).Value.Date == dayFilter.Value.Date);
            }

            // Filter out deleted and detached rows
            table = table.Where(r => r.Row.RowState != DataRowState.Deleted && r.Row.RowState != DataRowState.Detached);

            return table.Select(r => new TransactionKey((DateTime)r[DatetimeColumnName], r[RowIdColumnName] as string));
        }

        public TransactionKey GetLastUpdatedTransactionKey(DateTime? dayFilter = null)
        {
            // Filters the same way as GetTransactionKeys. It returns the key with the latest
            // datetime, or null when nothing is left.
            var table = ScreenView.Cast<DataRowView>();

            if (dayFilter != null)
            {
                // form transaction filter criteria
                table = table.Where(r => (r[DatetimeColumnName] as DateTime?).Value.Date == dayFilter.Value.Date);
            }

            // Filter out deleted and detached rows
            table = table.Where(r => r.Row.RowState != DataRowState.Deleted && r.Row.RowState != DataRowState.Detached);

            // OrderByDescending keeps view order among equal datetimes. On a sporadic screen a tie
            // therefore goes to the smallest row id.
            return table.Select(r => new TransactionKey((DateTime)r[DatetimeColumnName], r[RowIdColumnName] as string)).OrderByDescending(k => k.DateTimeValue).FirstOrDefault();
        }

        /// <summary>
        /// Returns the subtitle string with the correct transaction ID for the transaction ID key
        /// </summary>
        /// <param name="key"></param>
        public string GetRowSubtitle(TransactionKey key)
        {
            // The title value already starts with a space, so the parts are joined with two
            // spaces. For example, a screen title and a string title of 12 give the title, two
            // spaces and #12.
            var titleValue = GetTitleColumnValue(key);
            var screenTitle = ScreenTitle;
            if (!string.IsNullOrEmpty(titleValue))
            {
                screenTitle = screenTitle + " " + titleValue;
            }

            return screenTitle;
        }

        /// <summary>
        /// Returns the value of the TitleColumn for the TransactionKey as a string
        /// </summary>
        /// <param name="key"></param>
        public string GetTitleColumnValue(TransactionKey key)
        {
            // Returns an empty string for a missing row or when no title column is configured.
            // DateTime cells become a space plus the short time, non-empty strings a space plus #
            // and the value, and any other type, DBNull included, gives nothing.
            DataRow row = FindRecord(key);
            if (row == null)
            {
                return string.Empty;
            }

            var titleValue = string.Empty;

            if (!string.IsNullOrEmpty(TitleColumnName))
            {
                var title = row[TitleColumnName];
                if (title != null)
                {
                    if (title is DateTime)
                    {
                        titleValue = " " + ((DateTime)title).ToShortTimeString();
                    }
                    else if (title is string)
                    {
                        var value = title as string;
                        titleValue = string.IsNullOrEmpty(value) ? string.Empty : " #" + value;
                    }
                }
            }
            return titleValue;
        }

        /// <summary>
        /// Returns the Type of the title column - uses column type in table provided from SQL, not the dataconfig type
        /// </summary>
        /// <param name="key"></param>
        public Type GetTitleColumnType(TransactionKey key)
        {
            // Reads the runtime type of the cell, so an empty cell gives DBNull's type. Returns
            // null without a row or a title column.
            DataRow row = FindRecord(key);
            if (row != null && !string.IsNullOrEmpty(TitleColumnName))
            {
                return row[TitleColumnName].GetType();
            }

            return null;
        }

        /// <summary>
        /// Gets the source of the data row corresponding to the TransactionKey.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetSource(TransactionKey key)
        {
            // Uses the first column whose name ends in UPDATE_SOURCE. A missing row gives null,
            // and any exception on the way, such as no such column, is turned into null as well.
            try
            {
                DataRow row = FindRecord(key);
                if (row == null)
                {
                    return null;
                }

                var column = row.Table.Columns.Cast<DataColumn>().Where(c => c.ColumnName.EndsWith("UPDATE_SOURCE")).FirstOrDefault();
                string columnName = column.ToString();

                return row[columnName].ToString();
            }
            catch (Exception)
            {
                //Lets not break our app just because we didn't get a row or a column
                return null;
            }
        }
        #endregion

        #endregion
        #endregion
        protected override void Dispose(bool disposing)
        {
            // Unsubscribes from the aggregator before the base disposal. The null check covers
            // controllers built with the one-argument constructor.
            if (_eventAggregator != null)
            {
                _eventAggregator.Unsubscribe(this);
            }


            base.Dispose(disposing);
        }
    }
}
