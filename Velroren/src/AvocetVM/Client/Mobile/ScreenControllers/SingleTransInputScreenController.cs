/*
 * Drives an input screen that edits rows of one transaction type for one item, and saves them
 * through an offline cache. Initialization runs in stages: OnGetInitializeArgumentsInternal
 * supplies fallback column names, OnScreenInitializeInternal calls the derived OnScreenInitialize
 * hook, and AfterScreenInitializeInternal resolves the start-date, row-id, row-status and
 * update-source column names that every later step reads. Control edits stamp the row, revalidate
 * and refresh the controls, and _NewDataRowInternal adds rows after a permission check. Saving
 * goes from _SaveDataFinal to _GetDefaultOnGetSaveParametersArgs, which merges changed rows into
 * the cache and builds a diffgram, then through the derived hooks and
 * _ParseOnGetSaveParametersArgs into invoker parameters for the offline saving service.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Data;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Xml.Serialization;

using Velroren.AvocetVM.Client.Utilities;
using Velroren.AvocetVM.Calculation;
using Velroren.AvocetVM.Client.Screens;
using Velroren.AvocetVM.BusinessInvoker;
using Velroren.AvocetVM.Client.UI;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.JoinDefs;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.Screens;
using Velroren.AvocetVM.Client.Mobile.TransactionHelpers;
using Velroren.AvocetVM.Client.Mobile.Offline;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Validation;

namespace Velroren.AvocetVM.Client.Mobile.ScreenControllers
{
    /// <summary>
    /// Single-input variant: GetItem and GetTransactionTypes always answer with the one Item and
    /// the one TransactionType, whatever they are asked for.
    /// </summary>
    public class SingleTransInputScreenController : TransInputScreenController
    {
        /// <summary>
        /// Forwards the screen id and a fixed true to the base constructor, marks the screen as not
        /// multi-input and installs the transaction-input return interpreter.
        /// </summary>
        public SingleTransInputScreenController
        (
            string screenId
        )
        :
        base
        (
            screenId
            ,
            true
        )
        {
            _isMultiInputScreen = false;
            _returnInterpreter = new Velroren.AvocetVM.Screens.ReturnInterpreter.TransInputFormReturnInterpreter();
        }

        /// <summary>
        /// Builds the initialize arguments before the column names are resolved from configuration,
        /// so fallbacks are derived from the transaction type. With type "TEST" and no configured
        /// names, the start column becomes "TEST_START_DATETIME" and the row id "TEST_ROW_ID"; if
        /// the type is also empty the names stay as they were.
        /// </summary>
        protected sealed override void OnGetInitializeArgumentsInternal(object sender, OnGetInitializeArgumentsArgs e)
        {
            var dateTime = DatetimeColumnName;
            if (string.IsNullOrEmpty(dateTime) && !string.IsNullOrEmpty(TransactionType))
            {//Fallback
                dateTime = TransactionType + "_START_DATETIME";
            }
            var rowId = RowIdColumnName;
            if (string.IsNullOrEmpty(rowId) && !string.IsNullOrEmpty(TransactionType))
            {//Fallback
                rowId = TransactionType + "_ROW_ID";
            }

            // The transaction type is passed twice, and the title falls back to the controller's
            // full type name when DefaultTitle is empty. The two trailing true flags defer
            // base-transaction creation and data loading to this class.
            var args = new OnTransInputFormInitializeArgs
            (
                e.InitializeScreenParams.NavigationParams,
                TransactionType,
                TransactionType,
                false,//Non-multi
                dateTime,
                rowId,
                null,
                null,
                null,
                !string.IsNullOrEmpty(DefaultTitle) ? DefaultTitle : GetType().FullName
                ,
                true//We'll handle creation of the base transactions in -> PrepareBeforeScreenCreation
                ,
                true//We'll handle initialization of the data in OnScreenInitialize
            );

            e.InitializeArguments = args;
        }

        /// <summary>
        /// Hook for derived screens to load their data; the default finishes at once with nothing
        /// loaded.
        /// </summary>
        protected virtual Task OnScreenInitialize(object sender, OnTransInputFormInitializeArgs e)
        {
            return Task.FromResult(0);
        }

        /// <summary>
        /// The base initialization completes before the derived hook runs.
        /// </summary>
        protected sealed override async Task OnScreenInitializeInternal(object sender, OnScreenInitializeArgs e)
        {
            await base.OnScreenInitializeInternal(sender, e).ConfigureAwait(false);

            e.IsAutoFormLoadedNotification = false;//Let the screen handle the "focus item control" notifications/focus itself

            // The hook only runs when the arguments are the transaction-input kind built in
            // OnGetInitializeArgumentsInternal; other argument types skip it silently.
            var args = e as OnTransInputFormInitializeArgs;
            if (args != null)
            {
                try
                {
                    // Exceptions from the derived initializer are passed on to the caller, so a
                    // failure there stops the screen from loading.
                    await OnScreenInitialize(sender, args).ConfigureAwait(false);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Must run before any edit, new-row or save path, because it sets the column names those
        /// paths read and rejects a screen whose configuration lacks them.
        /// </summary>
        protected override void AfterScreenInitializeInternal(object sender, OnScreenInitializeArgs e)
        {
            base.AfterScreenInitializeInternal(sender, e);

            //set the primary transaction type as we need this in many places...
            _SetTransactionType(e.NavigationParams.PrimaryTransactionType);

            string isRemovedStr;
            bool isTransactionNameRemoved;
            // A missing config arg means names are used without the transaction prefix; a present
            // value that does not parse as a bool yields false, so names keep the prefix.
            if (e.NavigationParams.TryGetConfigArgValue("IsTransactionNameRemovedFromConfig", out isRemovedStr))
            {
                isTransactionNameRemoved = TypeConvertUtils.ToNullableBool(isRemovedStr).GetValueOrDefault();
            }
            else
            {
                isTransactionNameRemoved = true;
            }

            // Generated control ids carry the type name only when names keep the prefix;
            // _GetDefaultOnGetSaveParametersArgs reads this flag back when building save
            // arguments.
            ControlMapManager.IncludeTypeNameInGeneratedIds = !isTransactionNameRemoved;
            _primaryJoinDef.IsTransactionNameRemoved = isTransactionNameRemoved;

            DatetimeColumnName = _ResolveGenericPropertyCore("START_DATETIME", TransactionType, IsTransactionNameRemoved);
            RowIdColumnName = _ResolveGenericPropertyCore("ROW_ID", TransactionType, IsTransactionNameRemoved);
            _rowStatusColumnName = _ResolveGenericPropertyCore("ROW_STATUS", TransactionType, IsTransactionNameRemoved);
            _updateSourceColumnName = _ResolveGenericPropertyCore("UPDATE_SOURCE", TransactionType, IsTransactionNameRemoved);

            // These checks run after the names are resolved; the update-source column is not
            // required, since later steps only write it when the table has that column.
            if (DatetimeColumnName == null)
            {
                throw new ConfigurationException("The DateTime column has not been configured for this screen.");
            }
            if (RowIdColumnName == null)
            {
                throw new ConfigurationException("The RowId column has not been configured for this screen.");
            }
            if (TransactionType == null)
            {
                throw new ConfigurationException("The item type has not been configured for this screen.");
            }
            if (_rowStatusColumnName == null)
            {
                throw new ConfigurationException("The row status column has not been configured for this screen.");
            }
        }

        /// <summary>
        /// Returns the bare property name when the transaction name is removed, else the extended
        /// name from ItemPropertyKey. For "ROW_ID" with the name removed the result is just
        /// "ROW_ID".
        /// </summary>
        private static string _ResolveGenericPropertyCore
            (
                string propertyName,
                string transactionType
                , bool isTransactionNameRemoved
            )
        {
            string retVal = null;
            if (isTransactionNameRemoved)
            {
                retVal = propertyName;
            }
            else
            {
                retVal = ItemPropertyKey.GetExtendedName(transactionType, propertyName);
            }
            return retVal;
        }

        /// <summary>
        /// The control map id is ignored: every control on this screen binds to the same Item.
        /// </summary>
        public sealed override Item GetItem(string controlMapId)
        {
            return Item;
        }

        public sealed override IEnumerable<string> GetTransactionTypes()
        {
            return new[] { TransactionType };
        }

        /// <summary>
        /// Being async void, no caller can observe a failure, so every exception is caught and
        /// shown as a status message instead of escaping.
        /// </summary>
        protected sealed override async void AfterInputControlValueChangedInternal(object sender, InputControlValueChangedArgs e)
        {
            try
            {
                // do nothing if new transaction start date is null
                var dateTime = e.Row.GetNullableDateTime(DatetimeColumnName, DataRowVersion.Default);
                // The date is read from the Default version (the proposed value while the row is
                // being edited, else the current one), as MultiTransInputScreenController does; the
                // control has already written its value, so there is no Proposed version to read.
                // With no start date the custom handler, row status and update source steps are
                // all skipped, but validation and refresh still run.
                if (dateTime != null)
                {
                    // custom
                    if (!InputScreenDynamicCodeCache.AfterInputControlValueChangedContainer.TryExecute(UserScreenContextInfo.ScreenGuid, e))
                    {
                        // The derived handler runs only when no dynamic code for this screen GUID
                        // handled the change.
                        AfterInputControlValueChanged(sender, e);
                    }

                    // update row status for altered rows.
                    if (e.ColumnName == DatetimeColumnName && _hasRowStatusColumn)
                    {
                        // Looks up the item's data status at the row's start date, defaulting to
                        // "RAW"; GetFirstNonBlank also substitutes "RAW" if the looked-up value is
                        // blank.
                        var dataStatus = Item.GetPropertyCodeListValue("DATA_STATUS", dateTime.Value, "RAW");
                        e.Row.TrySetValue(_rowStatusColumnName, MiscUtils.GetFirstNonBlank(new[] { dataStatus, "RAW" }));
                    }

                    // update UPDATE_SOURCE column value for altered columns
                    if (e.Row.Table.Columns.Contains(_updateSourceColumnName))
                    {
                        // Written only when the table has the update-source column, so screens
                        // without it need no configuration.
                        e.Row.TrySetValue(_updateSourceColumnName, "U");
                    }
                }

                await _ShowValidationErrorsInternal(_screenTable, 0).ConfigureAwait(false);

                // Controls are refreshed after validation so they show values and errors set by
                // the steps above.
                UpdateControlValues();

                // Listeners are notified last, after the row has been stamped, validated and
                // redisplayed.
                _RaiseInputControlValueChanged(sender, e);
            }
            catch (Exception ex)
            {
                RaiseStatusMessage(ex);
            }
        }

        /// <summary>
        /// Returns the new row's id, or an empty string when creation is refused by permissions or
        /// cancelled by a BeforeNewData handler; in both cases no row is added.
        /// </summary>
        protected sealed override async Task<string> _NewDataRowInternal(DataRow sourceRow, DateTime date)
        {
            string itemStatus = null;
            // The status returned here serves twice: as the text in the refusal message and, when
            // creation is allowed, as the new row's status, with "RAW" when it is blank.
            if (!InputFormUtils.ValidateCreatePermissions(Item, TransactionType, date, out itemStatus))
            {
                var itemStatusText = await CodeListCache.GetCodeTextAsync("ROW_STATUS", itemStatus).ConfigureAwait(false);
                RaiseStatusMessage(string.Format(Resources.ResMgr.GetString("Screen.Generic.ItemLockedForNewTransactionRows", "The creation of new {0} rows is prohibited for items with the {1} data status."), ScreenTitle, itemStatusText));
                return "";
            }

            // Derived classes see whether the previous row will be duplicated and may cancel
            // before any row exists.
            var beforeNewData = new BeforeNewDataArgs(_duplicatePrevious, sourceRow, false);
            BeforeNewData(this, beforeNewData);
            if (beforeNewData.Cancel)
            {//Sume derived class canceled...
                return "";
            }

            DataRow newRow = _screenTable.NewRow();

            // When a SCENARIO setting holds an Item, its id is passed to the scenario overload so
            // the standard column values belong to that scenario; otherwise the standard overload
            // is used.
            var scenarioObj = UISettingCache.GetData("SCENARIO");
            var scenario = scenarioObj as Item;
            if (scenario == null)
            {
                // Standard | Main list with batch methods - (BasicInputScreen)
                TransactionHelper.NewRowAddStandardColumnValues(string.Empty, TransactionType, IsTransactionNameRemoved, newRow, Item.ItemId, _primaryTransactionDef.ChangeInterval, date,
                    MiscUtils.GetFirstNonBlank(new[] { itemStatus, "RAW" }));
            }
            else
            {
                // Scenario | Child list with batch methods - (BasicInputScreen)
                TransactionHelper.NewRowAddStandardColumnValues(scenario.ItemId, string.Empty, TransactionType, IsTransactionNameRemoved, newRow, Item.ItemId, _primaryTransactionDef.ChangeInterval, date,
                    MiscUtils.GetFirstNonBlank(new[] { itemStatus, "RAW" }));
            }

            // Duplication copies the source row except the excluded columns, overwriting the
            // standard values just set on those columns.
            if (sourceRow != null && _duplicatePrevious)
            {
                DataSetUtils.CopyValues(sourceRow, newRow, false, _duplicateExcludeColumnNames);

                //Remove the [END_DATETIME] after the call to CopyValues, as that would have set a non-null value
                if (_duplicatePrevious)
                {
                    // The end-date column name follows the same prefix rule as
                    // _ResolveGenericPropertyCore, built from the primary transaction definition's
                    // type.
                    var endDateTimeColName =
                        IsTransactionNameRemoved
                            ? "END_DATETIME"
                            : ItemPropertyKey.GetExtendedName(_primaryTransactionDef.Type, "END_DATETIME");
                    
                    if (newRow.Table.Columns.Contains(endDateTimeColName))
                    {
                        newRow.TrySetNull(endDateTimeColName);
                    }
                }
            }

            // The row is added to the table before mapping, enabling and security run, since those
            // steps work on the stored row.
            _screenView.Table.Rows.Add(newRow);

            MapData(ControlMapManager, newRow);

            ControlMapManager.PopulateEnabledInfoLookup(newRow, _primaryJoinDef);

            // apply security on screen
            AdjustFormToSecurityForRow(newRow);

            RaiseStatusMessage(StatusMessageEventArgs.CreateEmptyMainMessage());

            var afterNewData = new AfterNewDataArgs(newRow, _duplicatePrevious, sourceRow);

            // The row id was filled in by NewRowAddStandardColumnValues or the copy; a non-string
            // value gives null here.
            var rowId = newRow[RowIdColumnName] as string;

            // Makes the new row current under its date and row id, passing the after-new-data
            // arguments along.
            var transactionKey = new TransactionKey(date, rowId);
            await SetCurrentRecord(transactionKey, afterNewData).ConfigureAwait(false);

            return rowId;
        }

        /// <summary>
        /// Returns false only when a BeforeSave handler clears DoSave. Nothing to save, a null
        /// parameter list after the hooks, and a completed offline save all return true; exceptions
        /// from the offline save reach the caller.
        /// </summary>
        protected sealed override async Task<bool> _SaveDataFinal(bool isAsync)
        {
            var retVal = false;

            var saveArgs = new BeforeSaveArgs(false, true);
            BeforeSave(this, saveArgs);
            if (saveArgs.DoSave)
            {
                // A null result means the merge found no differences and pending cached changes
                // were cancelled.
                var args = await _GetDefaultOnGetSaveParametersArgs();

                if (args == null)
                {
                    // no changes to save
                    retVal = true;
                }
                else
                {
                    // call custom save handler
                    OnGetSaveParameters(this, args);
                    var invokerParameters = _ParseOnGetSaveParametersArgs
                    (
                        args: args,
                        userScreenContextInfo: UserScreenContextInfo,
                        item: Item,
                        itemSelection: ItemSelection,
                        screenDefId: _screenParams.MobileScreenDef.Id,
                        transactionType: TransactionType
                    );

                    // OnExtendSaveParameters may replace or clear the list; a null list is treated
                    // as success with nothing sent.
                    var afterArgs = new OnExtendSaveParametersArgs(invokerParameters);
                    OnExtendSaveParameters(this, afterArgs);
                    invokerParameters = afterArgs.InvokerParams;
                    if (invokerParameters != null)
                    {
                        try
                        {
                            // Saves under the same cache key used for the merge, recording the
                            // screen title from config and whether validation errors remain.
                            await _offlineSavingService.SaveData(_transactionDataCacheKey, invokerParameters
                                , new OfflineTransactionContext
                                {
                                    ScreenTitle = InputFormUtils.GetTitle
                                        (
                                            LastNavigationParams.ConfigXml
                                            , ScreenTitle ?? ""
                                        ),
                                    HasValidationErrors = HasValidationErrors()
                                }).ConfigureAwait(false);

                            retVal = true;
                        }
                        catch (Exception ex)
                        {
                            throw;
                        }
                    }
                    else
                    {
                        retVal = true;
                    }
                }
            }
            else
            {
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// By default, return the args as is. The derived class can customize this method to change the Cancel property of the event args.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void OnGetSaveParameters(object sender, OnGetSaveParametersArgs e)
        {
        }

        /// <summary>
        /// Reads the business-logic method from the screen config, snapshots changed rows, merges
        /// them into the offline cache and, when differences remain, wraps them as a diffgram in
        /// save arguments.
        /// </summary>
        private async Task<OnGetSaveParametersArgs> _GetDefaultOnGetSaveParametersArgs()
        {
            XElement node;
            try
            {
                // Any missing element along this chain throws, and every such failure is reported
                // as one ArgumentException naming the screen configuration.
                node = LastNavigationParams
                    .ConfigXml
                    .XPathSelectElement("Args[@Key='BLMethod']")
                    .Element("Value")
                    .Element("BLMethod")
                    ;
            }
            catch (Exception)
            {
                throw new ArgumentException("Missing or invalid <BLMethod> args node in the " + LastNavigationParams.ScreenConfigId + " screen configuration.", "BLMethod");
            }

            // The overrides from NamedBLMethod drive deserialization of the BLMethod element into
            // its assembly and type names.
            var xAttrOverrides = new XmlAttributeOverrides();
            xAttrOverrides = NamedBLMethod.AppendXmlAttributeOverrides(xAttrOverrides, null, false);
            var blMethod = node.Deserialize<NamedBLMethod>(xAttrOverrides);

            // Runs before GetChanges so whatever it writes into _screenTable is part of the
            // changes snapshot.
            ApplyItemPropertyChanges(ControlMapManager, _screenTable);

            // GetChanges gives a copy holding only added, modified and deleted rows, or null when
            // nothing changed, so removing rows below leaves _screenTable unchanged.
            var changesTable = _screenTable.GetChanges();

            // Only rows whose RowError is the text of ValidationLevel.Info are dropped, and never
            // deleted rows, so rows carrying a real error level and every deletion still reach the
            // merge and the save.
            if (changesTable != null && changesTable.Rows.Count > 0)
            {
                // Remove the currect pending validation errors.
                foreach (var row in changesTable.GetErrors())
                {
                    // Validation Summary errors.
                    if (row.RowError.Equals(ValidationLevel.Info.ToString())
                        && row.RowState != DataRowState.Deleted)
                    {
                        // GetErrors returns an array, so removing rows from the table while
                        // looping over it is allowed.
                        changesTable.Rows.Remove(row);
                    }
                }
            }

            // The merge matches rows by the row-id column and returns the rows that differ from
            // what is already cached.
            var diffTable = await _offlineSavingService.MergeTransaction(_transactionDataCacheKey, changesTable, new List<string>() { RowIdColumnName });

            OnGetSaveParametersArgs args = null;
            // With no differences the cached pending changes are cancelled and null is returned,
            // which _SaveDataFinal treats as a successful save.
            if (diffTable != null && diffTable.Rows.Count > 0)
            {
                // BL methods are required to call JoinDef.ParseDataSet to get the primary row id.
                // That method throws exceptions if it encounters null primary key data or duplicate IDs.
                object diffGram = DataSetUtils.GetDataTableDiffGram(diffTable, !_validationManager.AllowSave);

                // Targets the SaveMobileChanges method on the configured type; the last-but-one
                // flag is the inverse of IncludeTypeNameInGeneratedIds, matching
                // IsTransactionNameRemoved from initialization.
                args = new OnGetSaveParametersArgs(
                                                    blMethod.Assembly
                                                    , blMethod.TypeToInvoke
                                                    , "SaveMobileChanges"
                                                    , diffGram
                                                    , TransactionType
                                                    , _screenParams.ItemSelection.ItemId
                                                    , StartDate
                                                    , EndDate
                                                    , !ControlMapManager.IncludeTypeNameInGeneratedIds
                                                    , true);
            }
            else
            {
                await _offlineSavingService.CancelPendingChanges(_transactionDataCacheKey);
            }

            return args;
        }


        /// <summary>
        /// Turns save arguments into the invoker call list, or null when nothing should be sent:
        /// when cancelled, when the item id is empty, or when there is neither a diffgram nor any
        /// extra argument.
        /// </summary>
        private static List<InvokerParameter> _ParseOnGetSaveParametersArgs
        (
            OnGetSaveParametersArgs args
            , UserScreenContextInfo userScreenContextInfo
            , Item item
            , ItemSelection itemSelection
            , string screenDefId
            , string transactionType
        )
        {
            List<InvokerParameter> invokerParameters = null;

            if (!args.Cancel)
            {
                // An explicit Parameter set by a handler replaces the built call entirely,
                // skipping the item-save and item-id checks.
                if (args.Parameter != null)
                {
                    invokerParameters = new List<InvokerParameter> { args.Parameter };
                }
                else
                {
                    // Item saving adds the current item under the reserved key unless it is
                    // missing or deleted; without item saving, the key is removed so a handler's
                    // stale entry is not sent.
                    if (args.DoItemSave)
                    {
                        if (item != null && item.Status != ObjectStatus.Deleted)
                        {
                            args.ExtraArguments.Add("_RESV_ItemsToSave", new List<Item> { item });
                        }
                    }
                    else
                    {
                        args.ExtraArguments.Remove("_RESV_ItemsToSave");
                    }

                    if (!string.IsNullOrEmpty(args.ItemId))
                    {
                        // An item save alone still produces a call, because the reserved key
                        // counts as an extra argument even without a diffgram.
                        if (args.DiffGram != null || args.ExtraArguments.Count > 0)
                        {
                            var primaryJoinDef = new PrimaryJoinDef(args.TransactionType, args.ItemId, args.IsTransactionNameRemoved, false);

                            var ctxInfoStr = userScreenContextInfo.SerializeToString();

                            // The order of these values is positional and must match the
                            // parameters of the invoked business-logic method.
                            var parameters = new List<object>
                                                {
                                                   ctxInfoStr
                                                    , primaryJoinDef
                                                    , args.DiffGram
                                                    , args.From
                                                    , args.To
                                                    , itemSelection
                                                    , screenDefId
                                                    , transactionType
                                                    , args.ExtraArguments
                                                };


                            invokerParameters = new List<InvokerParameter>
                                                {
                                                    new InvokerParameter(args.AssemblyName, args.ClassName, args.MethodName, parameters.ToArray())
                                                };
                        }
                    }
                }
            }

            return invokerParameters;
        }
    }
}
