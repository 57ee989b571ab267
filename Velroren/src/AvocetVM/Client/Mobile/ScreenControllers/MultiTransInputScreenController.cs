/*
 * Drives a mobile data-entry screen where one table row combines several joined transactions: one
 * primary and any number of secondaries, each described by a join def with its own column prefix.
 * SetJoinDefs validates the join defs and builds per-join-def arrays plus a column-to-index
 * lookup. GetItem, the permission checks and the row-status updates read that state, so it must be
 * set before rows are created or edited. New rows get standard column values and generated row ids
 * for every join def. Edits rewrite status and update-source columns. Saving merges the changed
 * rows with pending offline changes and hands one invoker call to the offline saving service.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Xml.XPath;
using Velroren.AvocetVM.Client.Mobile.TransactionHelpers;
using Velroren.AvocetVM.Client.Mobile.Offline;
using Velroren.AvocetVM.Client.Screens;
using Velroren.AvocetVM.Client.UI;
using Velroren.AvocetVM.Client.Utilities;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.JoinDefs;
using Velroren.AvocetVM.BusinessInvoker;
using Velroren.AvocetVM.Navigation;
using Velroren.AvocetVM.Screens;
using Velroren.AvocetVM.Security;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Validation;
using Resources = Velroren.AvocetVM.Client.Resources;
using System.Security.Principal;
using Xamarin.Essentials;
using Velroren.AvocetVM.Screens.ReturnInterpreter;

namespace Velroren.AvocetVM.Client.Mobile.ScreenControllers
{
    public class MultiTransInputScreenController : TransInputScreenController
    {
        /// <summary>
        /// One ItemDef per join def, in the same order as _joinDefs, so index 0 is the primary
        /// transaction.
        /// </summary>
        private ItemDef[] _joinTransactionDefs;
        /// <summary>
        /// Per join def, the full name of its UPDATE_SOURCE column, which is set to "U" after an
        /// input value changes.
        /// </summary>
        private string[] _updateSourceColumnNames;
        /// <summary>
        /// Per join def, the full name of its ROW_STATUS column; GetCombinedCrud reads it and a
        /// start-date change rewrites it.
        /// </summary>
        private string[] _rowStatusColumnNames;
        /// <summary>
        /// Maps a column or control map id to a position that is used both as a join def index and
        /// as an Items index. _SetJoinDefs clears it and fills it from property defs, then
        /// _SetItemProps adds item-property ids. On duplicate keys the later write wins.
        /// </summary>
        private Dictionary<string, int> _columnToIndexLookup = new Dictionary<string, int>();
        /// <summary>
        /// Change interval of the first (primary) transaction def, sent along with the save
        /// parameters.
        /// </summary>
        private string _changeIntervalType;

        public MultiTransInputScreenController(string screenId)
            : base(screenId, true)
        {
            // Marks the controller as multi-input and starts with an empty join def lookup that
            // _PopulateJoinDefLookup fills later.
            _isMultiInputScreen = true;
            _returnInterpreter = new MultiInputFormReturnInterpreter();
            _joinDefLookup = new Dictionary<string, TransactionJoinDefBase>();
        }

        /// <summary>
        /// Needed since the overridden base class OnScreenInitialize is not called with the new InitializeScreen logic
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected sealed override void OnGetInitializeArgumentsInternal(
            object sender,
            OnGetInitializeArgumentsArgs e)
        {
            // The title falls back to the runtime type's full name when DefaultTitle is null or
            // empty.
            var retvalArgs = new OnMultiInputFormInitializeArgs(
                e.InitializeScreenParams.NavigationParams,
                _joinDefs, null, null, null,
                !String.IsNullOrEmpty(DefaultTitle) ? DefaultTitle : GetType().FullName,
                true, true);

            e.InitializeArguments = retvalArgs;
        }

        protected virtual Task OnScreenInitialize(object sender, OnMultiInputFormInitializeArgs e)
        {
            return Task.FromResult(0);
        }

        protected sealed override async Task OnScreenInitializeInternal(
            object sender,
            OnScreenInitializeArgs e)
        {
            // Base initialization finishes before the notification flag is cleared and before the
            // subclass hook runs.
            await base.OnScreenInitializeInternal(sender, e).ConfigureAwait(false);

            // SAVE TIME - No autoform loaded notification needed for transaction screens
            e.IsAutoFormLoadedNotification = false;

            var e2 = e as OnMultiInputFormInitializeArgs;

            // The OnScreenInitialize hook runs only when the args are the multi-input type; other
            // args skip it without error.
            if (e2 != null)
            {
                try
                {
                    await OnScreenInitialize(sender, e2).ConfigureAwait(false);
                }
                catch (Exception) { throw; }
            }
        }

        /// <summary>
        /// Overridden to process the navigation parameters
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected sealed override async void AfterScreenInitializeInternal(object sender, OnScreenInitializeArgs e)
        {
            base.AfterScreenInitializeInternal(sender, e);

            // These fixed names are read later by the value-changed handler and by new-row
            // creation as the date and period columns.
            DatetimeColumnName = "START_DATETIME";
            PeriodColumnName = "PERIOD";

            await _SetTransactionTypeAsync(e.NavigationParams.PrimaryTransactionType);
        }

        /// <summary>
        /// Gets the polymorphic item defined as the primary
        /// </summary>
        public Item PrimaryItem
        {
            // Null when Items is empty.
            get { return Items.FirstOrDefault(); }
        }

        /// <summary>
        /// Gets an Item defined in the screen
        /// </summary>
        /// <param name="controlMapId">Control map id (column name) for the desired Item</param>
        /// <returns>Requested Item, or null if not found.</returns>
        public override Item GetItem(string controlMapId)
        {
            var index = 0;

            // TryGetValue writes 0 when the key is missing, so a null or unknown id resolves to
            // index 0, the first item. Null comes back only when Items is null or the stored index
            // is out of range. Example: an id mapped to 2 with three items returns Items[2].
            if (controlMapId != null)
                _columnToIndexLookup.TryGetValue(controlMapId, out index);

            Item retval = null;

            if (Items != null && index >= 0 && index < Items.Count)
            {
                retval = Items[index];
            }

            return retval;
        }

        /// <summary>
        /// Gets the ItemDefs of the joined transactions
        /// </summary>
        public ItemDef[] JoinTransactionDefs { get { return _joinTransactionDefs; } }

        protected sealed override void PopulateJoinDefLookup(Dictionary<string, TransactionJoinDefBase> joinDefLookup, DataTable table, TransactionJoinDefBase[] joinDefs, TransactionJoinDefBase primaryJoinDef)
        {
            // The arguments are ignored and the controller's own fields are passed instead, so the
            // lookup is built from _screenTable and the current join defs.
            _PopulateJoinDefLookup(_joinDefLookup, _screenTable, _joinDefs, _primaryJoinDef);
        }

        private static void _PopulateJoinDefLookup(Dictionary<string, TransactionJoinDefBase> joinDefLookup, DataTable table, TransactionJoinDefBase[] joinDefs, TransactionJoinDefBase primaryJoinDef)
        {
            // The lookup is rebuilt from scratch on each call, so columns from an earlier table do
            // not remain.
            joinDefLookup.Clear();

            foreach (DataColumn column in table.Columns)
            {
                TransactionJoinDefBase foundJoinDef = null;

                foreach (var joinDef in joinDefs)
                {
                    // The first join def in array order whose non-empty prefix starts the column
                    // name wins, compared ordinally. Example: with prefixes "A_" and "B_", column
                    // "B_QTY" maps to the second, while "START_DATETIME" matches neither and falls
                    // to the primary.
                    if (!string.IsNullOrEmpty(joinDef.Prefix) && column.ColumnName.StartsWith(joinDef.Prefix, StringComparison.Ordinal))
                    {
                        foundJoinDef = joinDef;
                        break;
                    }
                }

                if (foundJoinDef == null)
                    foundJoinDef = primaryJoinDef;

                // Without a primary join def, columns that match no prefix are left out of the
                // lookup.
                if (foundJoinDef != null)
                {
                    joinDefLookup[column.ColumnName] = foundJoinDef;
                }
            }
        }

        /// <summary>
        /// Returns one message per mismatch, or an empty list when there is none or the lookup is
        /// null; it reports problems instead of throwing.
        /// </summary>
        public List<string> ValidateJoinDefToControlMapTransactionMapping()
        {
            var retval = new List<string>();

            if (_joinDefLookup != null)
            {
                foreach (var controlMap in ControlMapManager.ControlMaps)
                {
                    TransactionJoinDefBase joinDef;

                    // Only unbound control maps that have a property def and an id present in the
                    // lookup are checked. Each is checked by comparing the join def's transaction
                    // type with the property's data type.
                    if (!string.IsNullOrEmpty(controlMap.Id) && 
                        controlMap.PropDef != null && 
                        controlMap.AutoBind == AutoBindType.None &&
                        _joinDefLookup.TryGetValue(controlMap.Id, out joinDef) &&
                        joinDef.TransactionType != controlMap.PropDef.Datatype)
                    {
                        var message = String.Format(
                                Resources.ResMgr.GetString("Screen.MultiInputFormBase.JoinDefTransMismatch_2", "The JoinDef transaction ({0}) does not match the ControlMap Transaction ({1})."),
                                joinDef.TransactionType,
                                controlMap.PropDef.Datatype);
                            retval.Add(message);
                    }
                }
            }

            return retval;
        }

        protected sealed override void SetItemProps()
        {
            _SetItemProps();
        }

        private void _SetItemProps()
        {
            // Builds item-property ids in the same prefix, type and property form used for table
            // columns, so GetItem can find the item behind a control. Example: prefix "A_", type
            // "FLOW" and property "QTY" give "A_FLOW_QTY".
            for (var i = 0; i < Items.Count; i++)
            {
                TransactionJoinDefBase joinDef =
                    _joinDefs.FirstOrDefault(x => x.ItemId == Items[i].ItemId);

                // Every item must belong to a join def; an item with no matching ItemId aborts
                // with an exception.
                if (joinDef == null)
                    throw new Exception("No joinDef found for item " + Items[i].ItemId);

                foreach (KeyValuePair<string, ItemProperty> kvp in Items[i].PropertiesLookup)
                {
                    var controlMapId = string.Format("{0}{1}_{2}", joinDef.Prefix, kvp.Value.ItemType, kvp.Value.PropertyName);
                    // Here the stored position is the item's index in Items.
                    _columnToIndexLookup[controlMapId] = i;
                }
            }
        }

        protected sealed override void SetJoinDefs(TransactionJoinDefBase[] joinDefs)
        {
            // _SetJoinDefs must run first, because the row id name is derived from the
            // _primaryJoinDef it assigns.
            _SetJoinDefs(joinDefs);
            _SetRowIdColumnName();
        }

        private void _SetRowIdColumnName()
        {
            RowIdColumnName = @"ROW_ID";

            // Plain ROW_ID stays only when the primary has no transaction type. Otherwise the name
            // carries the primary's prefix and type; for example "A_" and "FLOW" give
            // "A_FLOW_ROW_ID".
            if (_primaryJoinDef.TransactionType != null)
            {
                RowIdColumnName = string.Format("{0}{1}_{2}",
                    _primaryJoinDef.Prefix,
                    _primaryJoinDef.TransactionType,
                    @"ROW_ID");
            }
        }

        private void _SetJoinDefs(TransactionJoinDefBase[] joinDefs)
        {
            // An empty array, or a first entry whose JoinType is not exactly "Primary", is a
            // configuration error. Code below then treats index 0 as the primary.
            if (!joinDefs.Any())
            {
                throw new ConfigurationException(string.Format("No JoinDefs specified. The first joinDef must be a Primary joindef."));
            }
            else if (joinDefs[0].JoinType != @"Primary")
            {
                throw new ConfigurationException(string.Format(@"The first joinDef must be a Primary.  JoinType={0}.", joinDefs[0].JoinType));
            }

            _joinDefs = joinDefs;
            // These arrays run parallel to _joinDefs and are recreated at full length on every
            // call.
            _joinTransactionDefs = new ItemDef[_joinDefs.Length];
            _rowStatusColumnNames = new string[_joinDefs.Length];
            _updateSourceColumnNames = new string[_joinDefs.Length];
            _columnToIndexLookup.Clear();

            for (var i = 0; i < _joinDefs.Length; i++)
            {
                var joinDef = _joinDefs[i];
                _joinTransactionDefs[i] = ItemTypeDefCache.GetItemDef(joinDef.TransactionType);

                foreach (var propDef in ItemTypeDefCache.GetPropertyDefs(joinDef.TransactionType).Values)
                {
                    // Each property of the transaction is registered under its join-def-qualified
                    // column name; if two join defs give the same name, the later index wins.
                    var columnName = joinDef.GetColumnName(propDef.Name);
                    _columnToIndexLookup[columnName] = i;
                }

                // Status and update-source names are qualified per join def so each transaction in
                // the combined row keeps its own columns.
                _rowStatusColumnNames[i] = joinDef.GetColumnName("ROW_STATUS");
                _updateSourceColumnNames[i] = joinDef.GetColumnName("UPDATE_SOURCE");
            }

            // ChangeInterval will always be the same across all joinDefs
            _changeIntervalType = _joinTransactionDefs[0].ChangeInterval;

            _primaryJoinDef = _joinDefs[0] as PrimaryJoinDef;
            _primaryTransactionDef = _joinTransactionDefs[0];
        }

        public override IEnumerable<string> GetTransactionTypes()
        {
            // Duplicates are removed, so two join defs over the same transaction type give one
            // entry.
            return JoinTransactionDefs.Select(def => def.Type).Distinct().ToArray();
        }

        public override Crud GetCombinedCrud(DataRow row)
        {
            // Starts with all four permissions granted and folds in each join def's permission
            // with the & operator, so an empty join def list returns the full grant.
            Crud retval = new Crud(true, true, true, true);

            for (int i = 0; i < _joinDefs.Length; i++)
            {
                var joinDef = _joinDefs[i];

                string rowStatus = "RAW";
                if (row != null)
                {
                    // Each pass reads the row status from its own join def's column; a blank or
                    // missing status falls back to RAW.
                    rowStatus = MiscUtils.GetFirstNonBlank(row.GetString(_rowStatusColumnNames[i], DataRowVersion.Default), "RAW");
                }

                // Permission is looked up from the join def's transaction type and that join def's
                // own row status.
                Crud secondaryCrud = SecurityCache.GetTypePermission(joinDef.TransactionType, rowStatus, null);

                retval = retval & secondaryCrud;
            }

            return retval;
        }

        protected sealed override async void AfterInputControlValueChangedInternal(object sender, InputControlValueChangedArgs e)
        {
            try
            {
                var intervalValue = e.Row.GetNullableDateTime(DatetimeColumnName, DataRowVersion.Default);

                // The hook and the column rewrites below are skipped while the row has no start
                // date.
                if (intervalValue != null)
                {
                    AfterInputControlValueChanged(sender, e);

                    // Only a change to the start date recomputes row statuses. Each join def's
                    // item supplies its DATA_STATUS code value for that date, and RAW is written
                    // when the item is missing or the value is blank.
                    if (e.ColumnName == DatetimeColumnName)
                    {
                        for (int i = 0; i < JoinDefs.Length; i++)
                        {
                            string rowStatus = null;
                            Item item = Items.FirstOrDefault(x => x.ItemId == JoinDefs[i].ItemId);

                            if (item != null)
                            {
                                rowStatus = item.GetPropertyCodeListValue("DATA_STATUS", intervalValue.Value, "RAW");
                            }
                            e.Row.TrySetValue(_rowStatusColumnNames[i], MiscUtils.GetFirstNonBlank(rowStatus, "RAW"));
                        }
                    }

                    // Sets "U" in each update-source column that the table contains; columns it
                    // lacks are skipped.
                    foreach (var updateSourceColumnName in _updateSourceColumnNames)
                    {
                        if (e.Row.Table.Columns.Contains(updateSourceColumnName))
                        {
                            e.Row.TrySetValue(updateSourceColumnName, "U");
                        }
                    }
                }

                // These steps run even without a start date, so validation messages and control
                // values stay current after any edit.
                await _ShowValidationErrorsInternal(_screenTable, ScreenMessageEventArgs.EmptyMessageFilters).ConfigureAwait(false);
                UpdateControlValues();
                _RaiseInputControlValueChanged(sender, e);
            }
            catch (Exception exc)
            {
                // Failures appear as a status message instead of escaping, since nothing awaits
                // this async void handler.
                RaiseStatusMessage(exc);
            }
        }

        protected sealed override async Task<string> _NewDataRowInternal(DataRow sourceRow, DateTime date)
        {
            // Create permission is checked join def by join def, and the first refusal stops the
            // loop. rowStatuses keeps the status each check reported, so the refused one can be
            // named in the message.
            string[] rowStatuses = new string[JoinDefs.Length];
            bool permission = false;
            int invalidCreateRowStatusIndex = 0;

            for (int i = 0; i < JoinDefs.Length; i++)
            {
                var joinDef = JoinDefs[i];

                permission = InputFormUtils.ValidateCreatePermissions(
                    Items.FirstOrDefault(x => x.ItemId == joinDef.ItemId),
                    joinDef.TransactionType, 
                    date,
                    out rowStatuses[i]);
                if (!permission)
                {
                    invalidCreateRowStatusIndex = i;
                    break;
                }
            }

            if (!permission)
            {
                // The refusing join def's status code is turned into display text for the message.
                var rowStatus = await CodeListCache.GetCodeTextAsync("ROW_STATUS", rowStatuses[invalidCreateRowStatusIndex]).ConfigureAwait(false);

                RaiseStatusMessage(string.Format(
                    Resources.ResMgr.GetString("Screen.Generic.ItemLockedForNewTransactionRows", "The creation of new {0} rows is prohibited for items with the {1} data status."),
                    ScreenTitle,
                    rowStatus));
                // An empty string tells the caller that no row was created.
                return "";
            }

            DataRow newRow;
            var e = new BeforeNewDataArgs(_duplicatePrevious, sourceRow, false);
            BeforeNewData(this, e);

            // A BeforeNewData handler can cancel creation, which also returns an empty id.
            if (e.Cancel) return "";

            newRow = _screenTable.NewRow();
            newRow[DatetimeColumnName] = date;

            newRow[PeriodColumnName] = _primaryTransactionDef.ChangeInterval;
            // Both the plain ROW_ID column and the primary-qualified row id column get fresh ids.
            // When RowIdColumnName is itself ROW_ID, the second assignment replaces the first.
            newRow["ROW_ID"] = MiscUtils.NewId();
            newRow[RowIdColumnName] = MiscUtils.NewId();

            // A selected scenario item supplies the scenario id for the standard columns; without
            // one, an empty string is passed.
            var selectedScenarioItem = UISettingCache.GetData("SCENARIO") as Item;
            
            for (int i = 0; i < _joinDefs.Length; i++)
            {
                // set the standard columns on the secondary table
                if (selectedScenarioItem == null)
                {
                    TransactionHelper.NewRowAddStandardColumnValues(
                        string.Empty,
                        _joinDefs[i].Prefix,
                        _joinTransactionDefs[i].Type,
                        _joinDefs[i].IsTransactionNameRemovedResolved,
                        newRow,
                        _joinDefs[i].ItemId,
                        _joinTransactionDefs[i].ChangeInterval,
                        date,
                        MiscUtils.GetFirstNonBlank(rowStatuses[i], "RAW"));
                }
                else
                {
                    TransactionHelper.NewRowAddStandardColumnValues(
                        selectedScenarioItem.ItemId,
                        _joinDefs[i].Prefix,
                        _joinTransactionDefs[i].Type, 
                        _joinDefs[i].IsTransactionNameRemovedResolved, 
                        newRow, 
                        _joinDefs[i].ItemId,
                        _joinTransactionDefs[i].ChangeInterval,
                        date,
                        MiscUtils.GetFirstNonBlank(rowStatuses[i], "RAW"));
                }
            }


            // Copying happens after the standard columns are set, so any column CopyValues writes
            // replaces the value set above.
            if (sourceRow != null && _duplicatePrevious)
            {
                DataSetUtils.CopyValues(sourceRow, newRow, false, _duplicateExcludeColumnNames);
            }

            // The row is added to the table before mapping, the security adjustment and
            // SetCurrentRecord, so those steps work on the stored row.
            _screenView.Table.Rows.Add(newRow);
            MapData(ControlMapManager, newRow);
            ControlMapManager.PopulateEnabledInfoLookup(newRow, _primaryJoinDef);
            AdjustFormToSecurityForRow(newRow);
            RaiseStatusMessage(StatusMessageEventArgs.CreateEmptyMainMessage());

            var afterNewDataEventArgs = new Client.Screens.AfterNewDataArgs(newRow, _duplicatePrevious, sourceRow);

            // Both the returned id and the TransactionKey use the primary-qualified row id.
            string newRecordId = newRow[RowIdColumnName] as string;
            var key = new TransactionKey(date, newRecordId);

            await SetCurrentRecord(key, afterNewDataEventArgs).ConfigureAwait(false);
                       
            return newRecordId;
        }

        protected sealed override async Task<bool> _SaveDataFinal(bool isAsync)
        {
            var beforeSaveArgs = new BeforeSaveArgs(false, true);
            BeforeSave(this, beforeSaveArgs);

            // A false DoSave from a BeforeSave handler is the only path that returns false; every
            // other early exit returns true because nothing needed saving.
            if (beforeSaveArgs.DoSave)
            {
                var saveArgs = await _GetDefaultOnGetSaveParametersArgs();

                // If there are no changes, then exit
                if (saveArgs == null)
                {
                    return true;
                }

                // Subclasses can edit or cancel the default args here before they become invoker
                // parameters.
                OnGetSaveParameters(this, saveArgs);

                List<InvokerParameter> parameters = _ParseOnGetSaveParametersArgs(
                    saveArgs,
                    UserScreenContextInfo,
                    Items,
                    ItemSelection,
                    _screenParams.MobileScreenDef.Id);

                // A null list means the args were cancelled or carried neither a parameter nor a
                // diffgram, and that also counts as success.
                if (parameters != null)
                {
                    try
                    {
                        // The save goes through the offline service under the screen's cache key,
                        // with the resolved title and the current validation state as context.
                        await _offlineSavingService.SaveData(_transactionDataCacheKey, parameters, new OfflineTransactionContext()
                        {
                            ScreenTitle = InputFormUtils.GetTitle(LastNavigationParams.ConfigXml, ScreenTitle ?? ""),
                            HasValidationErrors = HasValidationErrors(),
                        }).ConfigureAwait(false);

                        return true;
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return false;
            }
        }

        protected virtual void OnGetSaveParameters(object sender, OnGetMultiSaveParametersArgs e)
        {
        }

        private async Task<OnGetMultiSaveParametersArgs> _GetDefaultOnGetSaveParametersArgs()
        {
            System.Xml.Linq.XElement argsNode;

            try
            {
                // Any failure along the Args, Value, BLMethod path, including a missing element,
                // surfaces as an ArgumentException that names the screen configuration.
                argsNode = LastNavigationParams.ConfigXml.XPathSelectElement(@"Args[@Key='BLMethod']").Element("Value").Element("BLMethod");
            }
            catch (Exception)
            {
                throw new ArgumentException(
                    "Missing or invalid <BLMethod> args node in the " + LastNavigationParams.ScreenConfigId + " screen configuration.",
                    "BLMethod");
            }

            var xOverrides = new System.Xml.Serialization.XmlAttributeOverrides();
            xOverrides = NamedBLMethod.AppendXmlAttributeOverrides(xOverrides);

            // The configured BLMethod supplies the assembly and type that the save call will
            // target.
            NamedBLMethod blMethod = argsNode.Deserialize<NamedBLMethod>(xOverrides);

            // Item property edits are applied to the table before GetChanges, so they are part of
            // the change set.
            ApplyItemPropertyChanges(this.ControlMapManager, _screenTable);

            OnGetMultiSaveParametersArgs retVal = null;

            var changedTable = _screenTable.GetChanges();

            if (changedTable != null && changedTable.Rows.Count > 0)
            {
                // GetErrors returns an array, so rows can be removed inside the loop. Rows whose
                // error text equals the Info level are dropped unless they are deleted, so
                // deletions still go through.
                foreach (DataRow row in changedTable.GetErrors())
                {
                    if (row.RowError.Equals(ValidationLevel.Info.ToString()) && row.RowState != DataRowState.Deleted)
                    {
                        changedTable.Rows.Remove(row);
                    }
                }
            }

            // Current changes are merged with pending offline changes under the same cache key,
            // with rows matched on the row id column.
            var mergedChanges = await _offlineSavingService.MergeTransaction(_transactionDataCacheKey, changedTable, new List<string> { RowIdColumnName });

            if (mergedChanges != null && mergedChanges.Rows.Count > 0)
            {
                // The second argument is the inverse of the validation manager's AllowSave flag.
                var diffGram = DataSetUtils.GetDataTableDiffGram(mergedChanges, !_validationManager.AllowSave);

                // The method name is fixed as SaveMobileChanges; only the assembly and type come
                // from configuration.
                retVal = new Client.Screens.OnGetMultiSaveParametersArgs(
                    blMethod.Assembly,
                    blMethod.TypeToInvoke,
                    "SaveMobileChanges",
                    diffGram,
                    _joinDefs,
                    _changeIntervalType,
                    StartDate,
                    EndDate,
                    true);
            }
            else
            {
                // When nothing remains after merging, pending offline changes for this key are
                // cancelled and null is returned.
                await _offlineSavingService.CancelPendingChanges(_transactionDataCacheKey);
            }

            return retVal;
        }

        private static List<InvokerParameter> _ParseOnGetSaveParametersArgs(
            OnGetMultiSaveParametersArgs args,
            UserScreenContextInfo userScreenContextInfo,
            List<Item> items,
            ItemSelection itemSelection,
            string screenDefId)
        {
            List<InvokerParameter> parameters = null;

            if (!args.Cancel)
            {
                // Cancelled args yield null. An explicit Parameter is used as-is and takes
                // precedence over the diffgram.
                if (args.Parameter != null)
                {
                    parameters = new List<InvokerParameter> { args.Parameter };
                }
                else if (args.DiffGram != null)
                {
                    parameters = new List<InvokerParameter>();

                    string serializedScreenContextInfo = XUtils.SerializeToString(userScreenContextInfo);

                    if (items != null)
                    {
                        // The list keeps one slot per item, with null for unchanged or null items,
                        // so positions line up with Items. When item saving is off, the reserved
                        // key is removed instead.
                        if (args.DoItemSave == true)
                        {
                            List<Item> itemsToBeSaved = new List<Item>();
                            foreach (Item item in items)
                            {
                                Item itemSelectedForSave = default(Item);
                                if ((item != null) && (item.Status != ObjectStatus.Unchanged))
                                {
                                    itemSelectedForSave = item;
                                }
                                itemsToBeSaved.Add(itemSelectedForSave);
                            }
                            args.ExtraArguments.Add("_RESV_ItemsToSave", itemsToBeSaved);
                        }
                        else
                        {
                            args.ExtraArguments.Remove("_RESV_ItemsToSave");
                        }
                    }

                    // These nine values are passed positionally, so reordering them changes what
                    // the invoked method receives.
                    var parms = new List<object> { 
                        serializedScreenContextInfo, 
                        args.JoinDefs.ToList(), 
                        args.DiffGram, 
                        args.ChangeInterval, 
                        args.From, 
                        args.To,
                        itemSelection,
                        screenDefId,
                        args.ExtraArguments 
                    };

                    parameters.Add(new InvokerParameter(args.AssemblyName, args.ClassName, args.MethodName, parms.ToArray()));
                }
            }

            return parameters;
        }
    }
}
