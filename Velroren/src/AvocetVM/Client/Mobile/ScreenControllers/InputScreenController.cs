/*
 * Abstract base controller for transaction input screens. ApplyScreenConfig parses the screen XML
 * and passes it to _ApplyScreenConfigCore. That step loads control maps, overrides and code-list
 * restrictions, then layout maps, then creates controls and hooks input-control events.
 * ApplyLayoutConfigs then picks a layout id, either from the GetLayoutMapId hook or the manager's
 * default, and applies it through _ApplyLayoutConfig, which resolves labels and lays out the
 * Screen. Data mapping, item property changes, security and UoM switching are handed to a shared
 * InputFormBaseCore, with GetItem as the item lookup. One LayoutMapManager and the config-applied
 * and layout-valid flags are shared by every data context.
 */
using Velroren.AvocetVM.Client.Screens;
using Velroren.AvocetVM.Client.UI;
using Velroren.AvocetVM.Client.Utilities;
using Velroren.AvocetVM.Config;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.ItemSecurity;
using Velroren.AvocetVM.ItemCore.JoinDefs;
using Velroren.AvocetVM.ItemCore.ReferenceTransactions;
using Velroren.AvocetVM.Screens;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.UI.Layout;
using Velroren.AvocetVM.Utilities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using YieldFrom = System.Collections.Generic.IEnumerable<object>;
using Velroren.AvocetVM.Client.Mobile.ScreenControllers;
using Velroren.AvocetVM.Validation;
using Velroren.AvocetVM.Client.Mobile.Utilities;

namespace Velroren.AvocetVM.Client.Mobile.ScreenControllers
{
    /// <summary>
    /// ScreenController base class for transaction tabs
    /// </summary>
    public abstract class InputScreenController : ScreenControllerBase
    {
        /// <summary>
        /// Set by Dispose so that base.Dispose runs at most once.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Becomes true only after the layout block reaches a non-null Screen. Until then, each
        /// ApplyScreenConfig call reloads the control maps as well. After it, later configs are
        /// ignored.
        /// </summary>
        private bool _screenConfigApplied;
        /// <summary>
        /// Created on first request with that request's data context. Later requests for any other
        /// context return this same instance, so GetLayoutMapManager(0) followed by
        /// GetLayoutMapManager(1) both yield the manager built for context 0.
        /// </summary>
        private LayoutMapManager _layoutMapManager;

        /// <summary>
        /// Does the actual mapping, security, UoM and label-text work. Methods here pass it GetItem
        /// so it can look up items by control map id.
        /// </summary>
        private InputFormBaseCore _core = new InputFormBaseCore();
        /// <summary>
        /// False until the ApplyLayoutConfigs chain completes once. While it is false,
        /// ApplyLayoutConfigs forces the layout even if the same layout id is already selected.
        /// </summary>
        protected bool IsLayoutValid = false;
        protected List<string> MandatoryExcludeColumns = new List<string>();

        public InputScreenController(string screenId) : base(screenId)
        {
        }

        /// <summary>
        /// Throws unless a subclass overrides it.
        /// </summary>
        public virtual TransactionScreenType ScreenType
        {
            get { throw new NotImplementedException(); }
        }

        protected virtual DateTime StartDate { get; set; }
        protected virtual DateTime EndDate { get; set; }

        /// <summary>
        /// Only context 0 by default. LayoutMapManagers enumerates these ids.
        /// </summary>
        public override int[] OrderedDataContexts
        {
            get
            {
                return new int[] { 0 };
            }
        }

        public virtual string ScreenConfig => string.Empty;

        /// <summary>
        /// Throws unless overridden. MapData, ApplyItemPropertyChanges and AdjustForSecurity hand
        /// this method to _core as the item lookup.
        /// </summary>
        public override Item GetItem(string controlMapId)
        {
            throw new NotImplementedException("This method must be overridden in a child class.");
        }

        #region data mapping methods

        /// <summary>
        /// The hierarchical code-list columns are added to the table before _core.MapData runs, so
        /// they already exist when mapping happens.
        /// </summary>
        public void MapData(ControlMapManager mapManager, DataTable table)
        {
            HierarchicalCodeListUtils.AddHierarchicalCodeListColumns(mapManager, table);
            _core.MapData(mapManager, table, GetItem);
        }

        /// <summary>
        /// Adds the columns to the row's owning table before mapping the single row.
        /// </summary>
        public void MapData(ControlMapManager mapManager, DataRow row)
        {
            HierarchicalCodeListUtils.AddHierarchicalCodeListColumns(mapManager, row.Table);
            _core.MapData(mapManager, row, GetItem);
        }

        #endregion data mapping methods

        #region mandatory feature methods

        public void ApplyItemPropertyChanges(ControlMapManager mapManager, DataTable table)
        {
            _core.ApplyItemPropertyChanges(mapManager, table, GetItem);
        }

        #endregion mandatory feature methods

        #region layout methods


        /// <summary>
        /// Lazy projection: each enumeration calls _EnsureLayoutMapManager for every id in
        /// OrderedDataContexts, and all of them return the single shared manager.
        /// </summary>
        public override IEnumerable<LayoutMapManager> LayoutMapManagers
        {
            get { return OrderedDataContexts.Select(_EnsureLayoutMapManager); }
        }

        public override LayoutMapManager GetLayoutMapManager(int dataContext)
        {
            return _EnsureLayoutMapManager(dataContext);
        }

        /// <summary>
        /// Null restrictions become an empty list. A null or empty configXml leaves the main node
        /// null, so only user overrides and restrictions are applied. XElement.Parse is outside any
        /// try block, so malformed XML throws to the caller.
        /// </summary>
        public override void ApplyScreenConfig(int dataContext, string configXml, XElement overrideConfigNode = null, IEnumerable<CodeListRestriction> codeListRestrictions = null)
        {
            if (codeListRestrictions == null)
                codeListRestrictions = new List<CodeListRestriction>();

            XElement mainConfigNode = null;
            if (!string.IsNullOrEmpty(configXml))
            {
                mainConfigNode = XElement.Parse(configXml);
            }

            _ApplyScreenConfigCore(dataContext, mainConfigNode, overrideConfigNode, codeListRestrictions);
        }

        private void _ApplyScreenConfigCore(int dataContext, XElement mainConfigNode, XElement overrideConfigNode, IEnumerable<CodeListRestriction> codeListRestrictions)
        {
            if (codeListRestrictions == null)
                codeListRestrictions = new List<CodeListRestriction>();

            // Once the flag is set, later calls do nothing, even with a different config.
            if (!_screenConfigApplied)
            {
                var controlMapManager = GetControlMapManager(dataContext);

                #region ControlMaps

                // Failures while loading the main file or applying user overrides are swallowed.
                // The method then carries on with whatever control maps were loaded.
                try
                {
                    if (mainConfigNode != null)
                    {
                        controlMapManager.Load(ControlMapSource.MainFile, mainConfigNode);
                    }

                    controlMapManager.ApplyOverrides(ControlMapSource.User, overrideConfigNode);
                }
                catch (Exception)
                {
                }

                // Restrictions whose Column has no control map are skipped. If two restrictions
                // name the same column, the later one replaces the earlier.
                foreach (var codeListRestriction in codeListRestrictions)
                {
                    var controlMap = controlMapManager.GetControlMap(codeListRestriction.Column);
                    if (controlMap != null)
                        controlMap.CodeListRestriction = codeListRestriction;
                }

                #endregion ControlMaps

                #region LayoutMaps

                // Any exception here is swallowed. If it happens before the flag is set, the next
                // ApplyScreenConfig call repeats the whole work, including the control-map load.
                try
                {
                    var layoutMapManager = GetLayoutMapManager(dataContext);

                    if (mainConfigNode != null)
                    {
                        var layoutMapNodesMain = Client.UI.Layout.LayoutMapUtils.GetLayoutMapNodeList(mainConfigNode, null);
                        layoutMapManager.Load(layoutMapNodesMain, null, LayoutMapSource.MainFile, Client.UI.Layout.LayoutMapFactoryXaml.Factory);
                    }

                    // Without a Screen, the layout maps are loaded but the flag stays false, so a
                    // later call runs again.
                    if (Screen != null)
                    {
                        // Controls are created before the input control manager is fetched, so UoM
                        // registration and event hooks cover the newly created controls.
                        Screen.CreateMissingControls(dataContext);

                        var inputControlManager = Screen.GetInputControlManager(dataContext);

                        inputControlManager.RegisterUomMappable(controlMapManager);

                        _HookInputControlManagerEvents(inputControlManager);

                        // Set before AfterApplyScreenConfig runs, so an exception from that hook
                        // still leaves the config marked as applied.
                        _screenConfigApplied = true;

                        AfterApplyScreenConfig(this, new AfterApplyScreenConfigArgs(dataContext));
                    }
                }
                catch (Exception)
                {
                }

                #endregion LayoutMaps
            }
        }

        public virtual LayoutMapManager LayoutMapManager
        {
            get { return GetLayoutMapManager(0); }
        }

        /// <summary>
        /// Creates the manager on first use with the given dataContext and returns the shared
        /// instance on every later call.
        /// </summary>
        private LayoutMapManager _EnsureLayoutMapManager(int dataContext)
        {
            if (_layoutMapManager == null)
            {
                _layoutMapManager = new LayoutMapManager(dataContext);
            }
            return _layoutMapManager;
        }

        public void ApplyLayoutConfigs(int dataContext, LayoutMapManager layoutMapManager, Item item, DateTime date)
        {
            _ApplyLayoutConfigsInternal(dataContext, layoutMapManager, item, date);
        }

        /// <summary>
        /// The GetLayoutMapId hook may cancel the layout or supply an id. An empty id falls back to
        /// the manager's default layout for the item, template data and date. If that default is
        /// also empty, nothing is applied. forceLayout is passed as !IsLayoutValid, so the first
        /// application is always forced.
        /// </summary>
        protected void _ApplyLayoutConfigsInternal(int dataContext, LayoutMapManager layoutMapManager, Item item, DateTime date)
        {
            var eventArgs = new GetLayoutMapIdArgs(dataContext, null);
            GetLayoutMapId(this, eventArgs);

            if (!eventArgs.CancelLayout)
            {
                string layoutId = null;
                if (string.IsNullOrEmpty(eventArgs.LayoutMapId))
                {
                    layoutId =
                        layoutMapManager.GetDefaultLayout(item, UiConfigCache.GetItemTemplateDataManager(), date);
                
                }
                else
                {
                    layoutId = eventArgs.LayoutMapId;

                }


                // Post-layout processing, which sets IsLayoutValid, runs only when
                // _ApplyLayoutConfig reports that a layout was applied.
                if (!string.IsNullOrEmpty(layoutId))
                    if (ApplyLayoutConfig(dataContext, layoutId, !IsLayoutValid))
                    {
                        _AfterApplyLayoutConfigsInternal(dataContext);
                    }
            }
        }

        /// <summary>
        /// This two-argument form always forces the layout.
        /// </summary>
        protected bool ApplyLayoutConfig(int dataContext, string layoutMapId)
        {
            return _ApplyLayoutConfig(dataContext, layoutMapId, true);
        }

        /// <summary>
        /// Virtual wrapper so subclasses can intercept layout application. The private method does
        /// the work.
        /// </summary>
        protected virtual bool ApplyLayoutConfig(int dataContext, string layoutMapId, bool forceLayout)
        {
            return _ApplyLayoutConfig(dataContext, layoutMapId, forceLayout);
        }

        /// <summary>
        /// Skips only when the selected map already has layoutMapId and forceLayout is false.
        /// Example: with "A" selected, requesting "A" unforced returns false; requesting "B" looks
        /// "B" up. When the lookup returns null, that null is stored as the selection and false is
        /// returned. Returns true only when a layout was actually applied.
        /// </summary>
        private bool _ApplyLayoutConfig(int dataContext, string layoutMapId, bool forceLayout)
        {
            bool hasLayoutChanged = false;
            var layoutMapManager = GetLayoutMapManager(dataContext);
            if (layoutMapManager != null)
            {
                var layoutMap = layoutMapManager.SelectedLayoutMap;

                if (((layoutMap == null) || (layoutMap.Id != layoutMapId)) || forceLayout) // we are allowed to skip if the layout is  same.
                {
                    layoutMap = layoutMapManager[layoutMapId];
                    if (layoutMap != null)
                    {
                        // Steps run in a set order: Before hook, label text resolved against the
                        // control maps, Screen labels, Screen layout, selection stored, After
                        // hook. So the After hook sees the new SelectedLayoutMap.
                        BeforeLayoutConfigApplied(this, new BeforeLayoutConfigAppliedArgs(dataContext, layoutMap));

                        _core.LabelTextResolver.ResolveLabelText(layoutMap, GetControlMapManager(dataContext),
                            _core.LabelTextResolverData);

                        Screen?.ApplyLabelText(layoutMap);
                        Screen?.LayoutScreen(layoutMap, this);
                        layoutMapManager.SelectedLayoutMap = layoutMap;
                        AfterLayoutConfigApplied(this, new AfterLayoutConfigAppliedArgs(dataContext, layoutMap));

                        hasLayoutChanged = true;
                    }
                }
                // In the skip case this re-stores the map that was already selected. Otherwise it
                // repeats the assignment, or stores null when the lookup found nothing.
                layoutMapManager.SelectedLayoutMap = layoutMap;

            }
            return hasLayoutChanged;
        }

        public virtual void BeforeLayoutConfigApplied(object sender, BeforeLayoutConfigAppliedArgs e)
        { }
        public virtual void AfterLayoutConfigApplied(object sender, AfterLayoutConfigAppliedArgs e)
        { }

        /// <summary>
        /// Virtual overload chain that subclasses can override. It ends in the non-virtual overload
        /// that marks the layout as valid.
        /// </summary>
        protected virtual void _AfterApplyLayoutConfigsInternal(int dataContext)
        {
            _AfterApplyLayoutConfigsInternal(dataContext, false);
        }

        protected virtual void _AfterApplyLayoutConfigsInternal(int dataContext, bool adjustToLayout)
        {
            _AfterApplyLayoutConfigsInternal(dataContext, adjustToLayout, GetCurrentLayoutMap(dataContext), GetControlMapManager(dataContext));
        }

        protected void _AfterApplyLayoutConfigsInternal(int dataContext, bool adjustToLayout, ILayoutMap layoutMap,
            ControlMapManager controlMapManager)
        {
            // Once true, later ApplyLayoutConfigs calls pass forceLayout false, so re-applying the
            // same layout id is skipped.
            IsLayoutValid = true;
        }

        /// <summary>
        /// Returns null when there is no manager or no layout has been selected.
        /// </summary>
        protected virtual ILayoutMap GetCurrentLayoutMap(int dataContext)
        {
            ILayoutMap layoutMap = null;
            var layoutMapManager = GetLayoutMapManager(dataContext);
            if (layoutMapManager != null)
            {
                layoutMap = layoutMapManager.SelectedLayoutMap;
            }

            return layoutMap;
        }

        #endregion layout methods        

        #region screen data methods

        /// <summary>
        /// Empty hooks attached to the input control manager's value-change events. Subclasses
        /// override them to react to edits.
        /// </summary>
        protected virtual void BeforeInputControlValueChangedInternal(object sender, InputControlValueCancelArgs e)
        {
        }
        protected virtual void AfterInputControlValueChangedInternal(object sender, InputControlValueChangedArgs e)
        {
        }

        /// <summary>
        /// Calls the internal hook first, then the public one, for every UoM change.
        /// </summary>
        private void _OnUomChanged(object sender, OnUomChangedArgs e)
        {
            OnUomChangedInternal(sender, e);
            OnUomChanged(sender, e);
        }
        protected virtual void OnUomChangedInternal(object sender, OnUomChangedArgs e)
        { }


        protected virtual void OnUomChanged(object sender, OnUomChangedArgs e)
        { }


        /// <summary>
        /// Does nothing when there is no Screen, because GetInputControlManager then yields null.
        /// </summary>
        public void SetScreenUom(int dataContext, string controlMapId, string screenUom, bool forceRefresh)
        {
            var manager = GetInputControlManager(dataContext);
            if (manager != null)
            {
                _core.SetActiveUomForControl(manager, controlMapId, screenUom, forceRefresh);
            }
        }
        public void SetScreenUom(string controlMapId, string screenUom, bool forceRefresh)
        {
            SetScreenUom(0, controlMapId, screenUom, forceRefresh);
        }

        /// <summary>
        /// Input control manager for data context 0.
        /// </summary>
        public IInputControlManager InputControlManger
        {
            get { return GetInputControlManager(0); }
        }

        public IInputControlManager GetInputControlManager(int dataContext)
        {
            return Screen?.GetInputControlManager(dataContext);
        }

        #endregion screen data methods

        #region events

        /// <summary>
        /// Each handler is removed before it is added, so calling this more than once never leaves
        /// duplicate subscriptions. Removing a handler that is not attached has no effect.
        /// </summary>
        private void _HookInputControlManagerEvents(IInputControlManager manager)
        {
            manager.BeforeInputControlValueChanged -= BeforeInputControlValueChangedInternal;
            manager.BeforeInputControlValueChanged += BeforeInputControlValueChangedInternal;
            manager.AfterInputControlValueChanged -= AfterInputControlValueChangedInternal;
            manager.AfterInputControlValueChanged += AfterInputControlValueChangedInternal;
            manager.OnUomChanged -= _OnUomChanged;
            manager.OnUomChanged += _OnUomChanged;
        }

        private void _UnHookInputControlManagerEvents(IInputControlManager manager)
        {
            manager.BeforeInputControlValueChanged -= BeforeInputControlValueChangedInternal;
            manager.AfterInputControlValueChanged -= AfterInputControlValueChangedInternal;
            manager.OnUomChanged -= _OnUomChanged;
        }

        protected override void OnSetNavigationParameterInternal(object sender, OnSetNavigationParameterArgs e)
        {
            base.OnSetNavigationParameterInternal(sender, e);

        }

        /// <summary>
        /// Takes the first selected item id and writes it to every reference transaction. Those
        /// whose DefType is "JoinDef" also pass it to their join defs. Nothing happens when the
        /// container is null or the id is null or empty.
        /// </summary>
        private static void SetItemIdsForJoinDefs(NavigationParams navigationParams, ReferenceTransactionContainer referenceTransactionContainer)
        {
            if (referenceTransactionContainer != null)
            {
                var itemId = navigationParams.ItemSelections.FirstItemId();
                if (!string.IsNullOrEmpty(itemId))
                {
                    foreach (ReferenceTransactionBase referenceTransaction in referenceTransactionContainer.ReferenceTransactions)
                    {
                        referenceTransaction.ItemId = itemId;

                        if (referenceTransaction.DefType == "JoinDef")
                        {
                            referenceTransaction.JoinDefs.JoinDefs.SetItemIdForJoinDefs(itemId);
                        }
                    }
                }
            }
        }

        protected override void OnGetInitializeArgumentsInternal(object sender, OnGetInitializeArgumentsArgs e)
        {
            base.OnGetInitializeArgumentsInternal(sender, e);
        }

        /// <summary>
        /// Empty or null ids leave the join defs unchanged.
        /// </summary>
        internal static void SetItemIdsForJoinDefs(string itemId, IEnumerable<TransactionJoinDefBase> joinDefs)
        {
            if (!string.IsNullOrEmpty(itemId))
            {
                joinDefs.SetItemIdForJoinDefs(itemId);
            }
        }

        /// <summary>
        /// Uses the first selected item id. Nothing changes when no id is selected.
        /// </summary>
        internal static void SetItemIdsForJoinDefs(NavigationParams navigationParams, IEnumerable<TransactionJoinDefBase> joinDefs)
        {
            var itemId = navigationParams.ItemSelections.FirstItemId();
            if (!string.IsNullOrEmpty(itemId))
            {
                joinDefs.SetItemIdForJoinDefs(itemId);
            }
        }

        #endregion events

        #region mandatory feature methods

        /// <summary>
        /// Security adjustment is delegated to _core, with GetItem used to resolve items.
        /// </summary>
        public void AdjustForSecurity(ControlMapManager controlMapManager, ItemSecurityManager itemSecurityManager)
        {
            _core.AdjustForSecurity(controlMapManager, itemSecurityManager, GetItem);
        }

        #endregion mandatory feature methods

        #region graph methods

        /// <summary>
        /// Uses LastNavigationParams for the date and screen id.
        /// </summary>
        internal object GetScreenData(ControlMapManager controlMapManager, IEnumerable<Item> itemsList, IEnumerable<DataRow> rows, DataRow currentRow, ValidationManager validationManager)
        {
            return GetScreenData(controlMapManager, itemsList, rows, currentRow, validationManager, this.LastNavigationParams);
        }

        /// <summary>
        /// Builds an anonymous object for screen templates. Null items are dropped and duplicates
        /// by ItemId keep the first. Example: [A, null, A', B], where A' has A's id, becomes [A, B]
        /// with Item = A. Any exception, such as null rows, itemsList or navigationParams, makes
        /// the method return null.
        /// </summary>
        internal static object GetScreenData(ControlMapManager controlMapManager, IEnumerable<Item> itemsList, IEnumerable<DataRow> rows, DataRow currentRow, ValidationManager validationManager, NavigationParams navigationParams, Dictionary<string, DataTable> referenceTables = null)
        {
            try
            {
                var lambdaEqualityComparer = new LambdaComparer<Item>
                                    ((x, y) => x.ItemId == y.ItemId);

                var currentDate = navigationParams.SelectedDate;

                var itemList =
                    itemsList.Where(i => i != null)
                        .Distinct(lambdaEqualityComparer).ToList();
                // Only its Item member is used, as the dynamic argument to IsItemOfSubType.
                dynamic basicValues =
                    new
                    {
                        ControlMaps = controlMapManager.SortedControlMaps,
                        Items = itemList,
                        Item = itemList.FirstOrDefault(),
                        Rows = rows.OfType<DataRow>(),
                        CurrentRow = currentRow,
                        ValidationManager = validationManager,
                        ReferenceTables = referenceTables,
                        ScreenId = "",
                        ScreenSubType = "",
                        ItemId = "",
                        CurrentDate = currentDate // Used for grids

                    };
                //get current sub type.
                string currentSubType = string.Empty;
                // Sub-type defs come from the first item's type, or a null type when the list is
                // empty. The first def that matches that item at SelectedDate gives ScreenSubType.
                // If none matches, ScreenSubType stays empty.
                foreach (var subType in ItemSubTypeDefCache.GetSubTypeDefs(itemList.FirstOrDefault()?.ItemType))
                {
                    if (subType.IsItemOfSubType(basicValues.Item, currentDate))
                    {
                        currentSubType = subType.SubTypeName;
                        break;
                    }
                }

                // Unlike basicValues, this object carries the real ScreenId, the resolved sub type
                // and the first item's id, which is null when the list is empty.
                return new
                {
                    ControlMaps = controlMapManager.SortedControlMaps,
                    Items = itemList,
                    Item = itemList.FirstOrDefault(),
                    Rows = rows.OfType<DataRow>(),
                    CurrentRow = currentRow,
                    ValidationManager = validationManager,
                    ReferenceTables = referenceTables,
                    ScreenId = navigationParams.ScreenId,
                    ScreenSubType = currentSubType,
                    ItemId =
                        itemList.FirstOrDefault()?.ItemId,
                    CurrentDate = currentDate // Used for grids

                };
            }
            catch (Exception)
            {
                // do not log here as it doubles the errors in the logger with the same error message.
            }
            return null;
        }

        /// <summary>
        /// No graph table by default.
        /// </summary>
        protected virtual DataTable GetGraphTable()
        {
            return null;
        }

        #region IDisposable implementation

        /// <summary>
        /// Event unhooking runs on every call, even when disposing is false or the object is
        /// already disposed, and covers data context 0 only. base.Dispose runs only on the first
        /// call where disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            var inputControlManager = this.Screen?.GetInputControlManager(0);
            if (inputControlManager != null)
            {
                _UnHookInputControlManagerEvents(inputControlManager);
            }

            if (!disposing || _isDisposed)
                return;

            _isDisposed = true;

            base.Dispose(disposing);
        }

        #endregion IDisposable implementation
    }
    #endregion graph methods
}
