/*
 * Holds a set of validation rules built from data rows, indexes them several ways, runs them
 * against DataTable or DataRow input, and tracks which failures users have acknowledged. Load,
 * Add, Update, ApplyChanges and Remove keep three composite-key indexes and _uniqueLookup in step
 * by routing every change through _AddCore and _RemoveCore, with keys built by MiscUtils.GetKey.
 * Every ValidateAsync overload funnels into _ValidateAsync, which picks rules by item id and
 * transaction type, dispatches on each rule's scope, and appends its results to a running list
 * that AllowSave and LastValidationResults read. A second group of dictionaries, keyed by
 * validation-log row id plus rule id, carries acknowledgement records, comments, levels and
 * pending changes between loads and saves.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Velroren.AvocetVM.Utilities;
using System.Threading.Tasks;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Data.ColRef;
using System.Dynamic;

namespace Velroren.AvocetVM.Validation
{
    /// <summary>
    /// One instance owns all of its lookups, and public mutators change the rule indexes only
    /// through _AddCore, _RemoveCore or _Clear, so a rule present in _uniqueLookup is also listed
    /// under its item/type, item/type/property and item/column keys.
    /// </summary>
    public class ValidationManager
    {
        #region Private Members

        // All validations by ItemId and Transaction Type Name
        private Dictionary<string, Dictionary<string, IValidation>> _itemTypeLookup;

        // All validations by ItemId, Transaction Type Name and PropertyName
        private Dictionary<string, Dictionary<string, IValidation>> _itemTypePropertyLookup;

        // All validations by ItemId and ColumnName
        private Dictionary<string, Dictionary<string, IValidation>> _itemColumnLookup;
        // All validations by ValidationRowID + ValidationRuleID
        private Dictionary<string, IValidationReturn> _acknowledgementLookup;
        // All validations by ValidationRowID 
        private Dictionary<string, string> _acknowledgementLevelLookup;

        // All validations by ValidationRowID + ValidationRuleID
        private Dictionary<string, string> _acknowledgementCommentLookup;
        // All validations by ValidationRowID + ValidationRuleID
        private Dictionary<string, IValidationReturn> _changedAcknowledgements;

        // Last result of the Validate() function
        private List<IValidationReturn> _lastValidationResults;

        // All validations by UniqueId
        private Dictionary<string, IValidation> _uniqueLookup;

        // The host that is providing services for validation execution
        private IValidationHost _host;

        #endregion


        #region Constructors and Factory Methods

        /// <summary>
        /// Requires a host because every validation run reads _host.ValidatorName and the rules
        /// built by _Load are configured against _host.
        /// </summary>
        public ValidationManager(IValidationHost host)
        {
            // Rejecting null here lets every other member use _host without checks.
            if (host == null)
            {
                throw new ArgumentNullException("host");
            }

            _host = host;

            // Every collection is created empty here and never reassigned, so later code uses them
            // without null checks and _Clear empties them in place rather than replacing them.
            _itemTypeLookup = new Dictionary<string, Dictionary<string, IValidation>>();
            _itemTypePropertyLookup = new Dictionary<string, Dictionary<string, IValidation>>();
            _itemColumnLookup = new Dictionary<string, Dictionary<string, IValidation>>();

            _uniqueLookup = new Dictionary<string, IValidation>();

            _acknowledgementLookup = new Dictionary<string, IValidationReturn>();
            _acknowledgementLevelLookup = new Dictionary<string, string>();
            _acknowledgementCommentLookup = new Dictionary<string, string>();
            _changedAcknowledgements = new Dictionary<string, IValidationReturn>();
            _lastValidationResults = new List<IValidationReturn>();
        }

        #endregion



        #region Public Properties



        /// <summary>
        /// Get the host that this ValidationManager was constructed against
        /// </summary>
        public IValidationHost Host => _host;
        #endregion


        #region Factory Methods

        /// <summary>
        /// Standard mechanism to construct an empty validation manager.
        /// </summary>
        /// <returns></returns>
        public static ValidationManager CreateEmptyManager()
        {
            // The empty host throws on both of its members, so such a manager can hold, count and
            // look up rules, but any ValidateAsync call that reads ValidatorName fails with
            // VmLogicalException.
            return new ValidationManager(new EmptyValidationHost());
        }

        #endregion


        #region Validation Methods

        /// <summary>
        /// The table needs at least one row, because GetServerScreenContext makes the first row the
        /// CurrentRow; no scripts or reference tables go into the context.
        /// </summary>
        public Task<List<IValidationReturn>> ValidateAsync(DataTable table, string itemId, string transactionTypeName)
        {
            return _ValidateAsync(_host.ValidatorName, table, null, itemId, transactionTypeName, null, GetServerScreenContext(table, null, itemId, null));            
        }

        public async Task<List<IValidationReturn>> ValidateAsync(DataTable table, Dictionary<string, DataTable> referenceTables, string itemId, string transactionTypeName, 
            Dictionary<string, string> scripts)
        {
            // With zero rows this returns an empty list at once, appends nothing to the last
            // results and never reads Rows[0] or the host's ValidatorName.
            if(table.Rows.Count >0) //If Existing Data is being Changed
                return await _ValidateAsync(_host.ValidatorName, table, null, itemId, transactionTypeName, null, GetServerScreenContext(table, scripts, itemId, referenceTables));
            return new List<IValidationReturn>();
        }

        /// <summary>
        /// Builds the dynamic context handed to security rules: ScreenValidationExpressions holds
        /// the scripts, CurrentItem is a new Item for itemId, Items is a one-element list holding
        /// that same item, Rows lists the table's rows, and ReferenceTables is passed through as
        /// given (possibly null).
        /// </summary>
        private object GetServerScreenContext(DataTable table, Dictionary<string, string> scripts, string itemId, Dictionary<string,DataTable> referenceTables, DataRow currentRow = null)
        {
            dynamic screenContext = new ExpandoObject() as dynamic;

            screenContext.ScreenValidationExpressions = scripts;
            screenContext.CurrentItem = new Item(itemId);
            screenContext.Items = new List<Item> { screenContext.CurrentItem };
            // With no explicit row the first table row is used, so a call with neither a row nor a
            // non-empty table cannot build a context.
            screenContext.CurrentRow = currentRow == null ? table.Rows[0] : currentRow;

            // The rows are copied into a new List, so rows added to or removed from the table
            // afterwards do not show up in screenContext.Rows.
            DataRow[] rows = new DataRow[table.Rows.Count];
            table.Rows.CopyTo(rows, 0);
            List<DataRow> rowList = rows.ToList();

            screenContext.Rows = rowList;

            screenContext.ReferenceTables = referenceTables;
            return screenContext;
        }

        /// <summary>
        /// The caller's screenData reaches security rules untouched; no context is built here.
        /// </summary>
        public Task<List<IValidationReturn>> ValidateAsync(DataTable table, string itemId, string transactionTypeName, dynamic screenData)
        {
            return _ValidateAsync(_host.ValidatorName, table, null, itemId, transactionTypeName, null, screenData);
        }

        /// <summary>
        /// The context is built from the row's owning table with this row as CurrentRow, but the
        /// table argument to _ValidateAsync stays null, so Table-scope rules are skipped on this
        /// path.
        /// </summary>
        public Task<List<IValidationReturn>> ValidateAsync(DataRow row, string itemId, string transactionTypeName)
        {
            return _ValidateAsync(_host.ValidatorName, null, row, itemId, transactionTypeName, null, GetServerScreenContext(row.Table, null, itemId, null,row));
        }

        public Task<List<IValidationReturn>> ValidateAsync(DataRow row, string itemId, string transactionTypeName, dynamic screenData )
        {
            return _ValidateAsync(_host.ValidatorName, null, row, itemId, transactionTypeName, null, screenData);
        }

        /// <summary>
        /// With both a table and a row, Row-scope rules check only the row while Table-scope rules
        /// check the table, limited by rowsInTable as each rule interprets it.
        /// </summary>
        public Task<List<IValidationReturn>> ValidateAsync(DataTable table, DataRow row, string itemId, string transactionTypeName, List<int> rowsInTable, dynamic screenData)
        {
            return _ValidateAsync(_host.ValidatorName, table, row, itemId, transactionTypeName, rowsInTable, screenData);
        }

        public Task<List<IValidationReturn>> ValidateAsync(DataTable table, DataRow row, string itemId, string transactionTypeName, List<int> rowsInTable)
        {
            return _ValidateAsync(_host.ValidatorName, table, row, itemId, transactionTypeName, rowsInTable, GetServerScreenContext(table, null, itemId, null, row));
        }

        /// <summary>
        /// Looks up every rule registered for the item and transaction type, runs each according to
        /// its scope, and returns the combined results in the order the rules are enumerated; the
        /// same results are also appended to _lastValidationResults.
        /// </summary>
        async private Task<List<IValidationReturn>> _ValidateAsync(string validatorName, DataTable table, DataRow row, string itemId, string transactionTypeName, 
            List<int> rowsInTable, dynamic screenData )
        {
            List<IValidationReturn> result = new List<IValidationReturn>();

            // A null item id or transaction type name yields an empty list and still appends
            // nothing, since the result list stays empty.
            if ((itemId != null) && (transactionTypeName != null))
            {
                // _AddCore files rules under ItemId plus TargetPropertyDef.Datatype, so only rules
                // whose Datatype equals transactionTypeName are found here.
                string itemLookupKey = MiscUtils.GetKey(itemId, transactionTypeName);
                Dictionary<string, IValidation> itemLookup = null;

                if (this._itemTypeLookup.TryGetValue(itemLookupKey, out itemLookup))
                {
                    foreach (IValidation v in itemLookup.Values)
                    {
                        switch (v.Scope)
                        {

                            case ValidationScope.Row:


                                IRowValidation rowValidation = v as IRowValidation;
                                // A given row takes precedence: when both row and table are
                                // supplied, Row-scope rules never see the table.
                                if (row != null)
                                {
                                    // Rules typed VALID_SECURITY are cast to SecurityValidation
                                    // and awaited; only they receive screenData and the
                                    // transaction type name, while other Row-scope rules run
                                    // synchronously on the row alone.
                                    if (v.ValidationTypeName == "VALID_SECURITY")
                                    {
                                        IValidationReturn validReturn = await ((SecurityValidation)rowValidation).ValidateAsync(row, screenData, transactionTypeName);
                                        result.Add(_SetValidationReturnToLookup(validReturn));
                                    }
                                    else
                                    {
                                        IValidationReturn validationReturn = rowValidation.Validate(row);
                                        result.Add(_SetValidationReturnToLookup(validationReturn));
                                    }
                                }
                                else if (table != null)
                                {
                                    // Without a row, a Row-scope rule runs over the whole table
                                    // and returns a list of results, one call per rule rather than
                                    // one per row.
                                    if (v.ValidationTypeName == "VALID_SECURITY")
                                    {
                                        List<IValidationReturn> validationReturns = await ((SecurityValidation)rowValidation).ValidateAsync(table, screenData, transactionTypeName);

                                        _SetValidationReturnToLookup(validationReturns);
                                        result.AddRange(validationReturns);
                                    }
                                    else
                                    {
                                        List<IValidationReturn> validationReturns = rowValidation.Validate(table);

                                        _SetValidationReturnToLookup(validationReturns);
                                        result.AddRange(validationReturns);
                                    }
                                }
                                break;

                            case ValidationScope.Table:
                                // Table-scope rules need a table, so row-only calls skip them;
                                // rowsInTable is forwarded as given and may be null.
                                if (table != null)
                                {
                                    var tableValidations = (v as ITableValidation).Validate(table, rowsInTable);
                                    _SetValidationReturnToLookup(tableValidations);
                                    result.AddRange(tableValidations);
                                }
                                break;
                            // Any scope other than Row or Table aborts the run; results gathered
                            // so far are lost, because they are only appended to
                            // _lastValidationResults after the loop.
                            default:
                                throw new VmLogicalException(String.Format("Unhandled validation scope: {0}", v.Scope));
                        }
                    }
                }
            }
            // Results accumulate across calls until ClearLastValidationResults, Clear or a Load
            // empties the list, so AllowSave reflects every run since then, not just this one.
            _lastValidationResults.AddRange(result);
            return result;
        }

        #endregion

        #region api

        /// <summary>
        /// This clears the last validation results.
        /// It can be used after a save call, in the event that errors occurred.
        /// </summary>
        public void ClearLastValidationResults()
        {
            // Only the result list is emptied; rules and acknowledgement lookups are kept.
            _lastValidationResults.Clear();
        }

        /// <summary>
        /// Allow the host to explicitly request that the manager clear all of its data.
        /// </summary>
        public void Clear()
        {
            // Same as _Clear, exposed so the host can drop all rules, stored acknowledgements and
            // results before loading again.
            this._Clear();
        }

        /// <summary>
        /// This method clears all of the data structures.
        /// </summary>
        private void _Clear()
        {
            // The acknowledgement level and comment lookups are not emptied here, so values loaded
            // by LoadAcknowledgementCommentsLookup stay in place across a reload of the rules.
            _itemTypeLookup.Clear();
            _itemTypePropertyLookup.Clear();
            _itemColumnLookup.Clear();
            _uniqueLookup.Clear();
            _acknowledgementLookup.Clear();
            _changedAcknowledgements.Clear();
            _lastValidationResults.Clear();
        }

        /// <summary>
        /// Clears once and then loads every table in the set, so rules from all tables combine; a
        /// rule whose UniqueId repeats one loaded earlier replaces it in _uniqueLookup.
        /// </summary>
        public void Load(DataSet dataSet)
        {
            this._Clear();
            foreach (DataTable validationTable in dataSet.Tables)
            {
                _Load(validationTable);
            }
        }


        /// <summary>
        /// Get the error validations based on the specified system attributes.
        /// </summary>
        /// <param name="validationRowId"></param>
        /// <param name="validationRuleId"></param>
        /// <returns></returns>
        public IValidationReturn GetValidationErrorAcknowledgement(string validationRowId, string validationRuleId)
        {
            // Returns null when no acknowledgement is stored under the combined row id and rule id
            // key.
            IValidationReturn acknowledgement = null;

            string keyValidationRowId = MiscUtils.GetKey(validationRowId, validationRuleId);
            if (_acknowledgementLookup.ContainsKey(keyValidationRowId))
            {
                acknowledgement = _acknowledgementLookup[keyValidationRowId];
                return acknowledgement;
            }

            return acknowledgement;

        }

        /// <summary>
        /// Reads the four validation-log columns and records, per row, the comment and an
        /// acknowledgement level; a non-empty comment forces the level to ACKNOWLEDGED, e.g.
        /// comment "checked" with stored level OPEN is kept as ACKNOWLEDGED, while an empty comment
        /// keeps the stored level. When two rows share a key, the later row wins.
        /// _acknowledgementLookup is not touched.
        /// </summary>
        public void LoadAcknowledgementCommentsLookup(DataTable table)
        {
            if (table != null)
            {
                int ordValidationRowId = table.Columns["VALIDATION_LOG_VALID_ROW_ID"].Ordinal;
                int ordValidationRule = table.Columns["VALIDATION_LOG_VALID_RULE_ID"].Ordinal;
                int ordAckComment = table.Columns["VALIDATION_LOG_ACK_COMMENT"].Ordinal;
                int ordAckLevel = table.Columns["VALIDATION_LOG_ACK_LEVEL"].Ordinal;


                if ((ordValidationRowId >= 0) && (ordValidationRule >= 0) && (ordAckComment >= 0) && (ordAckLevel >= 0))
                {
                    foreach (DataRow row in table.Rows)
                    {
                        var validationRowId = row.GetString(ordValidationRowId);
                        var validationRuleId = row.GetString(ordValidationRule);
                        var acknowledgementComment = row.GetString(ordAckComment);
                        var acknowledgementLevel = row.GetString(ordAckLevel);

                        var key = MiscUtils.GetKey(validationRowId, validationRuleId);

                        // Rows whose combined key comes back null or empty are skipped.
                        if (!string.IsNullOrEmpty(key))
                        {
                            _acknowledgementCommentLookup[key] = acknowledgementComment;

                            if (string.IsNullOrEmpty(acknowledgementComment))
                            {
                                _acknowledgementLevelLookup[key] = acknowledgementLevel;
                            }
                            else
                            {
                                _acknowledgementLevelLookup[key] = "ACKNOWLEDGED";
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes stored acknowledgement comments and levels back into the given validation-log
        /// table in place and returns that same instance; rows without a matching entry keep their
        /// values.
        /// </summary>
        public DataTable GetUpdatedValidationTable(DataTable table)
        {
            // The rights check comes first, so a caller without rights gets null even for a valid
            // table.
            if (!ValidationUtils.HasSecurityRights())
            {
                return null;
            }

            if (table != null)
            {
                int ordValidationRowId = table.Columns["VALIDATION_LOG_VALID_ROW_ID"].Ordinal;
                int ordValidationRule = table.Columns["VALIDATION_LOG_VALID_RULE_ID"].Ordinal;
                int ordAckComment = table.Columns["VALIDATION_LOG_ACK_COMMENT"].Ordinal;
                int ordAckLevel = table.Columns["VALIDATION_LOG_ACK_LEVEL"].Ordinal;


                if ((ordValidationRowId >= 0) && (ordValidationRule >= 0) && (ordAckComment >= 0) && (ordAckLevel >= 0))
                {
                    foreach (DataRow row in table.Rows)
                    {
                        var validationRowId = row.GetString(ordValidationRowId);
                        var validationRuleId = row.GetString(ordValidationRule);
                        var keyValidationRowId = MiscUtils.GetKey(validationRowId, validationRuleId);
                        if (_acknowledgementLookup.ContainsKey(keyValidationRowId))
                        {
                            IValidationReturn acknowledgement = _acknowledgementLookup[keyValidationRowId];
                            // The comment comes from the full acknowledgement object, while the
                            // level below comes from the separate level lookup, so a row can
                            // receive one without the other.
                            row.TrySetValue(ordAckComment, acknowledgement.AcknowledgementComment);
                        }

                        if (_acknowledgementLevelLookup.ContainsKey(keyValidationRowId))
                        {
                            row.TrySetValue(ordAckLevel, _acknowledgementLevelLookup[keyValidationRowId]);
                        }
                    }
                }

                return table;
            }

            return null;
        }

        /// <summary>
        /// Adds or updates a validation result to the lookup.
        /// If the record is based on a persisted change, then
        /// we want to use the ValidationRowId + ValidationRuleId.
        /// Otherwise, we use the scoped key + the validation rule id.
        /// This way later reloads can find the acknoweldgement record from the table.
        /// </summary>
        /// <param name="validationReturn"></param>
        private void _AddValidationReturnToLookup(IValidationReturn validationReturn)
        {
            var key = ValidationUtils.GetValidationLogKey(validationReturn);

            // Results for which no log key can be built are not stored, so they cannot be found
            // later by GetValidationErrorAcknowledgement.
            if (!string.IsNullOrEmpty(key))
            {
                _acknowledgementLookup[key] = validationReturn;
            }
        }

        /// <summary>
        /// Does nothing unless both the acknowledgement and its Validation are set; otherwise
        /// removes the key from the acknowledgement and level lookups and leaves the comment lookup
        /// alone.
        /// </summary>
        private void _RemoveAcknowledgementFromLookup(IValidationReturn acknowledgement)
        {
            if ((acknowledgement != null) && (acknowledgement.Validation != null))
            {
                var key = ValidationUtils.GetValidationLogKey(acknowledgement);
                if (_acknowledgementLookup.ContainsKey(key))
                {
                    _acknowledgementLookup.Remove(key);
                }

                if (_acknowledgementLevelLookup.ContainsKey(key))
                {
                    _acknowledgementLevelLookup.Remove(key);
                }
            }
        }

        /// <summary>
        /// Explicitly request that the host load validations information from a datas
        /// </summary>
        /// <param name="table"></param>
        public void Load(DataTable table)
        {
            // Replaces every rule and stored acknowledgement with what this one table describes.
            _Clear();
            _Load(table);
        }

        /// <summary>
        /// Each row names a rule class by TYPE_NAME, ASSEMBLY_NAME and CLASS_NAME; the class is
        /// instantiated, configured from the row, filtered by IsLoadValidation and indexed through
        /// _AddCore.
        /// </summary>
        private void _Load(DataTable table)
        {
            if (table != null)
            {                    
                int ordTypeName = table.Columns["TYPE_NAME"].Ordinal;
                int ordAssemblyName = table.Columns["ASSEMBLY_NAME"].Ordinal;
                int ordClassName = table.Columns["CLASS_NAME"].Ordinal;

                if ((ordTypeName >= 0) && (ordAssemblyName >= 0) && (ordClassName >= 0))
                {
                    // Both caches live for this call only, so each assembly and type is resolved
                    // at most once per table load.
                    Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

                    Dictionary<string, Assembly> assemblyCache = new Dictionary<string, Assembly>();

                    foreach (DataRow row in table.Rows)
                    {
                        // Every row needs a non-null TYPE_NAME string, since it is used as a
                        // dictionary key just below.
                        var typeName = row[ordTypeName] as string;

                        Type type;
                        // Rows sharing a TYPE_NAME reuse the type resolved for the first such row,
                        // whatever their own ASSEMBLY_NAME and CLASS_NAME say.
                        if (!typeCache.TryGetValue(typeName, out type))
                        {                            
                            var assemblyName = row[ordAssemblyName] as string;
                            var className = row[ordClassName] as string;

                            Assembly assembly;
                            if (!assemblyCache.TryGetValue(assemblyName, out assembly))
                            {
                                assembly = AssemblyUtils.GetAssembly(assemblyName, GetAssemblyLocationEnum.Both);
                                assemblyCache[assemblyName] = assembly;
                            }
                            
                            // Any exception while getting the type is swallowed and the row is
                            // skipped; a failed name is not cached, so the next row with the same
                            // TYPE_NAME tries again.
                            try
                            {
                                type = assembly.GetType(className);
                                if (type != null)
                                {
                                    typeCache[typeName] = type;
                                }
                            }
                            catch(Exception)
                            {
                            }                                
                        }

                        if (type != null)
                        {
                            // A fresh instance is created for every row, even when the type was
                            // cached, so each row yields its own configured rule; classes not
                            // implementing IValidation are skipped.
                            IValidation validation = type.Assembly.CreateInstance(type.FullName) as IValidation;
                            if (validation != null)
                            {
                                // Configure runs before the filter because IsLoadValidation reads
                                // UniqueId and TargetValueColRef, which the row supplies.
                                validation.Configure(_host, row);

                                if (IsLoadValidation(validation))
                                {
                                    _AddCore(validation);
                                }
                            }                           
                        }
                    }


                }
            }
        }

        /// <summary>
        /// Accepts a rule whose UniqueId parses as a Guid; otherwise the text before the first pipe
        /// must start the target column name, e.g. UniqueId "AMOUNT|7" with column "AMOUNT_USD" is
        /// accepted, while column "PRICE" is not.
        /// </summary>
        public bool IsLoadValidation(IValidation validation)
        {
            Guid guid;
            if (Guid.TryParse(validation.UniqueId, out guid))
            {
                return true;
            }
            string[] keys = validation.UniqueId.Split("|".ToCharArray());

            if(keys.Length > 0)
            {
                var columnNameRoot = keys[0];
                if (validation.TargetValueColRef.ColumnName.StartsWith(columnNameRoot))
                {
                    return true;
                }

            }

            return false;
        }

        /// <summary>
        /// Applies adds, then updates, then removals, so a unique id listed both in ToAdd and
        /// ToRemove ends up removed.
        /// </summary>
        public void ApplyChanges(ValidationManagerChanges changes)
        {
            foreach(DataRow row in changes.ToAdd)
            {
                // Rows from which ValidationUtils cannot build a rule are skipped without error.
                var validation = ValidationUtils.CreateValidation(this.Host, row);
                if(validation!=null)
                {
                    this._AddCore(validation);
                }                
            }

            foreach (DataRow row in changes.ToUpdate)
            {
                // Each update goes through Update, which drops the old entry from every index
                // before adding the new one.
                var validation = ValidationUtils.CreateValidation(this.Host, row);
                if (validation != null)
                {
                    this.Update(validation);
                }
            }

            foreach(string uniqueId in changes.ToRemove)
            {
                this._RemoveCore(uniqueId);
            }
        }

        #endregion


        #region Add/Remove/Update Methods

        /// <summary>
        /// A null collection is ignored, and each rule must pass the null and IsInitialized checks
        /// in _AddCore to be indexed.
        /// </summary>
        public void Add(ICollection<IValidation> validations)
        {
            if (validations != null)
            {
                foreach (var validation in validations)
                {
                    _AddCore(validation);
                }
            }
        }

        public void Remove(string uniqueId)
        {
            _RemoveCore(uniqueId);
        }

        /// <summary>
        /// Removes only the first recorded result whose log row id and rule UniqueId both match;
        /// empty or null ids do nothing.
        /// </summary>
        public void RemoveValidationResult(string validationRowId, string validationRuleId)
        {
            if (!string.IsNullOrEmpty(validationRowId) && !string.IsNullOrEmpty(validationRuleId))
            {
                var validationResult = _lastValidationResults.FirstOrDefault(x => ValidationUtils.GetValidationLogRowId(x) == validationRowId
                                                                                  && x.Validation.UniqueId == validationRuleId);
                if (validationResult != null)
                {
                    _lastValidationResults.Remove(validationResult);
                }
            }
        }

        /// <summary>
        /// Removing first matters when the new rule's datatype, property or column differs, because
        /// _AddCore alone would leave the old instance filed under its old keys.
        /// </summary>
        public void Update(IValidation validation)
        {
            if (validation != null)
            {
                this._RemoveCore(validation.UniqueId);
                this._AddCore(validation);
            }
        }

        public void Add(IValidation validation)
        {
            _AddCore(validation);
        }


        /// <summary>
        /// Uses the stored instance, not a caller-supplied one, to rebuild the keys, so they match
        /// exactly what _AddCore wrote; unknown or empty ids do nothing. Emptied inner maps are
        /// left in place, which is why ContainsValidations checks their count.
        /// </summary>
        private void _RemoveCore(string uniqueId)
        {
            IValidation validation = null;
            if (!string.IsNullOrEmpty(uniqueId))
            {
                if (this._uniqueLookup.TryGetValue(uniqueId, out validation))
                {
                    string key = MiscUtils.GetKey(validation.ItemId, validation.TargetPropertyDef.Datatype);
                    Dictionary<string, IValidation> validationMap;
                    if (_itemTypeLookup.TryGetValue(key, out validationMap))
                    {
                        validationMap.Remove(uniqueId);
                    }
                    key = MiscUtils.GetKey(validation.ItemId, validation.TargetPropertyDef.Datatype, validation.TargetPropertyDef.Name);
                    if (_itemTypePropertyLookup.TryGetValue(key, out validationMap))
                    {
                        validationMap.Remove(uniqueId);
                    }
                    key = MiscUtils.GetKey(validation.ItemId, validation.TargetValueColRef.ColumnName);
                    if (_itemColumnLookup.TryGetValue(key, out validationMap))
                    {
                        validationMap.Remove(uniqueId);
                    }

                    this._uniqueLookup.Remove(uniqueId);
                }
            }
        }

        /// <summary>
        /// Null or uninitialized rules are ignored silently. A rule with an existing UniqueId
        /// replaces the old one in each map it lands in, but only under the new rule's keys.
        /// </summary>
        private void _AddCore(IValidation validation)
        {
            if ((validation != null) && validation.IsInitialized)
            {
                string key;
                Dictionary<string, IValidation> validationMap;

                // TargetPropertyDef.Datatype fills the transaction-type part of the key, which is
                // what _ValidateAsync and GetValidations query with.
                key = MiscUtils.GetKey(validation.ItemId, validation.TargetPropertyDef.Datatype);
                if (!_itemTypeLookup.TryGetValue(key, out validationMap))
                {
                    validationMap = new Dictionary<string, IValidation>();
                    _itemTypeLookup[key] = validationMap;
                }
                validationMap[validation.UniqueId] = validation;

                key = MiscUtils.GetKey(validation.ItemId, validation.TargetPropertyDef.Datatype, validation.TargetPropertyDef.Name);
                if (!_itemTypePropertyLookup.TryGetValue(key, out validationMap))
                {
                    validationMap = new Dictionary<string, IValidation>();
                    _itemTypePropertyLookup[key] = validationMap;
                }
                validationMap[validation.UniqueId] = validation;

                // This column index is what UpdatePropertyErrorAcknowledgement and
                // ContainsValidations search.
                key = MiscUtils.GetKey(validation.ItemId, validation.TargetValueColRef.ColumnName);
                if (!_itemColumnLookup.TryGetValue(key, out validationMap))
                {
                    validationMap = new Dictionary<string, IValidation>();
                    _itemColumnLookup[key] = validationMap;
                }
                validationMap[validation.UniqueId] = validation;

                this._uniqueLookup[validation.UniqueId] = validation;
            }
        }




        #endregion


        #region Accessor Methods

        /// <summary>
        /// Check if we already have the validation in question before
        /// prompting to persist anything into the validation log.
        /// </summary>
        /// <param name="uniqueId"></param>
        /// <returns></returns>
        public bool ContainsValidation(string uniqueId)
        {
            // A null uniqueId makes the dictionary throw ArgumentNullException rather than
            // returning false.
            return _uniqueLookup.ContainsKey(uniqueId);
        }

        public IValidation GetValidation(string uniqueId)
        {
            // Throws KeyNotFoundException for an unknown id; call ContainsValidation first when
            // absence is possible.
            return _uniqueLookup[uniqueId];
        }


        #endregion


        #region Public Properties

        public int Count
        {
            get
            {
                // Counts distinct unique ids, not entries across the three composite indexes.
                return _uniqueLookup.Count;
            }
        }

        /// <summary>
        /// This flag indicates if the last validation results indicate that we are permitted to perform
        /// a save operation.  There is typically an error UI that prompts the user for this information
        /// and is generically provided by the framework.
        /// </summary>
        public bool AllowSave
        {
            get
            {
                // True when no recorded result is a failure of an Error-level rule, so an empty
                // result list allows saving and failed warnings never block it; since results
                // accumulate, old failures keep blocking until the results are cleared.
                return LastValidationResults.Where(rv => (rv.ResultType == ValidationResultType.Failed) && (rv.Validation.Level == ValidationLevel.Error)).Count() == 0;
            }
        }

        /// <summary>
        /// Get the last validation results that
        /// was returned from the validate operation.
        /// </summary>
        public ReadOnlyCollectionWrapper<IValidationReturn> LastValidationResults
        {
            get
            {
                // A new wrapper is built on every read.
                return new ReadOnlyCollectionWrapper<IValidationReturn>(_lastValidationResults);
            }
        }

        #endregion


        #region Error Acknowledgement Methods

        /// <summary>
        /// Ends a save cycle: pending changes are forgotten, deleted acknowledgements leave the
        /// lookups, and the rest are marked Unchanged.
        /// </summary>
        public void UpdateAcknowledgementsAfterSave()
        {
            _changedAcknowledgements.Clear();

            // The snapshot is needed because _RemoveAcknowledgementFromLookup removes entries from
            // the dictionary being walked, which would otherwise throw during enumeration.
            foreach (var validationReturn in _acknowledgementLookup.Values.ToArray())
            {
                if (validationReturn.Status == ObjectStatus.Deleted)
                {
                    _RemoveAcknowledgementFromLookup(validationReturn);
                }
                else
                {
                    validationReturn.Status = ObjectStatus.Unchanged;
                }
            }
        }

        /// <summary>
        /// Check if there are validations that have changes.
        /// </summary>
        /// <returns></returns>
        public bool HasAcknowledgementChanges()
        {
            // True once ApplyAcknowledgement or UpdatePropertyErrorAcknowledgement has recorded a
            // change, until UpdateAcknowledgementsAfterSave or a clear.
            return _changedAcknowledgements.Any();
        }

        /// <summary>
        /// Stores or removes the acknowledgement according to its status, then derives its level
        /// from the comment and records it as a pending change along with its level and comment.
        /// </summary>
        public void ApplyAcknowledgement(IValidationReturn acknowledgement)
        {
            if (acknowledgement.Status == ObjectStatus.Deleted)
            {
                _RemoveAcknowledgementFromLookup(acknowledgement);
            }
            else
            {
                _AddValidationReturnToLookup(acknowledgement);
            }

            // Without a log key the level is left as it was and nothing is recorded as changed.
            var key = ValidationUtils.GetValidationLogKey(acknowledgement);
            if (!string.IsNullOrEmpty(key))
            {
                //if AckComment is empty And it's not already OPEN then apply Ignored.
                if (string.IsNullOrEmpty(acknowledgement.AcknowledgementComment) && acknowledgement.AckLevel != "OPEN")
                {
                    acknowledgement.AckLevel = "IGNORED";
                }
                // if AckComment is not empty Then Acknowledged
                else if (!string.IsNullOrEmpty(acknowledgement.AcknowledgementComment))
                {
                    acknowledgement.AckLevel = "ACKNOWLEDGED";
                }
                else
                {
                    // Reached only with an empty comment and a level already OPEN, so the level
                    // stays OPEN; e.g. an empty comment with level null becomes IGNORED above.
                    acknowledgement.AckLevel = "OPEN";
                }

                // These run for deleted acknowledgements too, so their level and comment are
                // recorded even after removal from the lookups above.
                _changedAcknowledgements[key] = acknowledgement;
                _acknowledgementLevelLookup[key] = acknowledgement.AckLevel;
                _acknowledgementCommentLookup[key] = acknowledgement.AcknowledgementComment;
            }
        }

        /// <summary>
        /// Applies each acknowledgement in order; a later one with the same key overwrites an
        /// earlier pending change.
        /// </summary>
        public void ApplyAcknowledgements(IEnumerable<IValidationReturn> acknowledgements)
        {
            foreach (var acknowledgement in acknowledgements)
            {
                ApplyAcknowledgement(acknowledgement);
            }
        }

        /// <summary>
        /// When a column has changes, clear acknowledgement validations for the validation rules
        /// that find issues with that column for a particular target item and row id.
        /// This method should be invoked on every column that has changes as part of
        /// a save operation, or since the last save operation.
        /// </summary>
        public void UpdatePropertyErrorAcknowledgement(string itemId, string columnName, string propertyName, string refRowId, DateTime asOf)
        {
            // Finds the rule for this item and column that targets propertyName and is active at
            // asOf, then withdraws any acknowledgement stored for refRowId under that rule.
            string keyColumn = MiscUtils.GetKey(itemId, columnName);

            Dictionary<string, IValidation> validations;
            if (_itemColumnLookup.TryGetValue(keyColumn, out validations))
            {
                // The window includes ValidationStart and excludes ValidationEnd, and only the
                // first matching rule is handled even if several match.
                var validation = validations.Values.Where(v => ((v.ValidationStart <= asOf) && (asOf < v.ValidationEnd) && (v.TargetPropertyName == propertyName))).FirstOrDefault();
                if (validation != null)
                {
                    // The key is the referenced row id plus the rule's UniqueId, matching the row
                    // id and rule id form used by the acknowledgement lookup.
                    var key = MiscUtils.GetKey(refRowId, validation.UniqueId);
                    IValidationReturn acknowledgement;
                    if (_acknowledgementLookup.TryGetValue(key, out acknowledgement))
                    {
                        //Check that we dont have any existing Ackmnowledgements
                        _RemoveAcknowledgementFromLookup(acknowledgement);

                        // Recorded as a change even for a New acknowledgement, so
                        // HasAcknowledgementChanges reports true after this call.
                        _changedAcknowledgements[key] = acknowledgement;

                        // New acknowledgements are only dropped from the lookups; persisted ones
                        // are marked Deleted, and an already Deleted one is left as is.
                        if (!acknowledgement.Status.Equals(ObjectStatus.New))
                        {
                            // NEW objects are just removed from lookup
                            if (!acknowledgement.Status.Equals(ObjectStatus.Deleted))
                            {
                                acknowledgement.Status = ObjectStatus.Deleted;
                            }
                        }
                    }
                }
            }
        }

        //New Code for Bulk Validation
        private void _SetValidationReturnToLookup(IEnumerable<IValidationReturn> validReturns)
        {
        }

        /// <summary>
        /// Hands back its argument unchanged; _ValidateAsync adds whatever it returns.
        /// </summary>
        private IValidationReturn _SetValidationReturnToLookup(IValidationReturn validReturn)
        {
            return validReturn;
        }

        #endregion




        #region Accessor Methods

        public ReadOnlyCollectionWrapper<IValidation> Validations
        {
            get
            {
                // Lists every distinct rule, by unique id, regardless of item or type.
                return new ReadOnlyCollectionWrapper<IValidation>(_uniqueLookup.Values);
            }
        }

        public ReadOnlyCollectionWrapper<IValidation> GetValidations(string itemId, string transactionType)
        {
            ReadOnlyCollectionWrapper<IValidation> lookup;
            // The transactionType must match a rule's TargetPropertyDef.Datatype, since that is
            // how _AddCore builds this key; an unknown key returns the shared empty wrapper
            // instead of null.
            var key = MiscUtils.GetKey(itemId, transactionType);

            Dictionary<string, IValidation> validationMap;
            if (_itemTypeLookup.TryGetValue(key, out validationMap))
            {
                lookup = new ReadOnlyCollectionWrapper<IValidation>(validationMap.Values);
            }
            else
            {
                lookup = ReadOnlyCollectionWrapper<IValidation>.Empty;
            }
            return lookup;
        }

        public ReadOnlyCollectionWrapper<IValidation> GetValidations(string itemId, string transactionType, string propertyName)
        {
            ReadOnlyCollectionWrapper<IValidation> lookup;

            // Same lookup narrowed by property name; unknown combinations return the empty
            // wrapper.
            var key = MiscUtils.GetKey(itemId, transactionType, propertyName);

            Dictionary<string, IValidation> validationMap;
            if (_itemTypePropertyLookup.TryGetValue(key, out validationMap))
            {
                lookup = new ReadOnlyCollectionWrapper<IValidation>(validationMap.Values);
            }
            else
            {
                lookup = ReadOnlyCollectionWrapper<IValidation>.Empty;
            }

            return lookup;
        }
        public bool ContainsValidations(string itemId, string columnName)
        {
            bool returnValue = false;

            var key = MiscUtils.GetKey(itemId, columnName);

            Dictionary<string, IValidation> validationMap;
            if (_itemColumnLookup.TryGetValue(key, out validationMap))
            {
                // Checks the count because _RemoveCore leaves emptied maps behind, so a key can
                // exist with no rules under it.
                returnValue = validationMap.Count > 0;
            }

            return returnValue;
        }

        /// <summary>
        /// An unknown item and column pair returns the empty wrapper instead of null.
        /// </summary>
        public ReadOnlyCollectionWrapper<IValidation> GetValidationsByItemIdAndColumn(string itemId, string columnName)
        {
            ReadOnlyCollectionWrapper<IValidation> lookup;

            var key = MiscUtils.GetKey(itemId, columnName);

            Dictionary<string, IValidation> validationMap;
            if (_itemColumnLookup.TryGetValue(key, out validationMap))
            {
                lookup = new ReadOnlyCollectionWrapper<IValidation>(validationMap.Values);
            }
            else
            {
                lookup = ReadOnlyCollectionWrapper<IValidation>.Empty;
            }

            return lookup;
        }



        #endregion


        #region Private Helper Classes

        /// <summary>
        /// EmptyValidationHost provides a host that is not used for any services.
        /// It's purpose is to allow a validation manager to be created that has no
        /// validation rules.
        /// </summary>
        private class EmptyValidationHost : IValidationHost
        {
            /// <summary>
            /// Both members throw, so any code path that needs host services fails clearly instead
            /// of returning a meaningless value.
            /// </summary>
            public DbColRef GetOrdinal(GetOrdinalArgs args)
            {
                throw new VmLogicalException("EmptyValidationHost is not intended to be used outside of empty validation managers");
            }

            /// <summary>
            /// Every ValidateAsync overload reads this property, so validating through an empty
            /// manager throws, except for the scripts overload called with a table that has no
            /// rows.
            /// </summary>
            public string ValidatorName
            {
                get
                {
                    throw new VmLogicalException("EmptyValidationHost is not intended to be used outside of empty validation managers");
                }
            }
        }

        #endregion

    }
}
