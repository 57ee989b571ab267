/*
 * Supplies and merges the transaction table for a screen, item and stop. It reads raw name/value
 * data through the injected raw-data provider and turns it into a DataTable through a return
 * interpreter. GetValue returns a fresh table marked unchanged. MergeValue refetches and then, for
 * single- and multi-input screens, lays the user's pending edits from currentTable over the
 * fetched rows. A local edit survives only if its start datetime is on or after the change
 * interval's from date and either the fetched row with the same row id has matching version values
 * or no such row exists. Settings and change-interval services are resolved from TinyIoC at
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Velroren.AvocetVM.Client.Mobile.Caching.CacheDataKeys;
using Velroren.AvocetVM.Client.Mobile.Settings;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.JoinDefs;
using Velroren.AvocetVM.Screens;
using Velroren.AvocetVM.Screens.ReturnInterpreter;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Utilities.Cache;
using TinyIoC;


namespace Velroren.AvocetVM.Client.Mobile.DataProviders
{
    public class TransactionDataProvider : ICacheDataProviderSlim<TransactionDataCacheKey, DataTable>, ICacheDataMerger<TransactionDataCacheKey, DataTable>
    {
        /// <summary>
        /// Source of raw data keyed by screen, item and stop. Every path reads through it and
        /// passes forceRefresh on.
        /// </summary>
        private readonly ICacheDataProviderSlim<RawStopItemDataCacheKey, List<NameValuePair>> _rdcs;

        private readonly ISettingsService _settingsService;
        private readonly IChangeIntervalSetting _changeIntervalSetting;


        public TransactionDataProvider(ICacheDataProviderSlim<RawStopItemDataCacheKey, List<NameValuePair>> rdcs)
        {
            this._rdcs = rdcs;
            this._settingsService = TinyIoCContainer.Current.Resolve<ISettingsService>();
            this._changeIntervalSetting = TinyIoCContainer.Current.Resolve<IChangeIntervalSetting>();
        }

        /// <summary>
        /// Returns null when the raw data is null or the interpreter yields no transaction data.
        /// </summary>
        public async Task<DataTable> GetValue(TransactionDataCacheKey key, bool forceRefresh = false)
        {
            DataTable transactionDataDictionary = null;

            var rdck = new RawStopItemDataCacheKey(key.ScreenId, key.ItemId, key.StopId);

            var rawData = await this._rdcs.GetValue(rdck, forceRefresh).ConfigureAwait(false);

            if (rawData != null)
            {
                var ri = new TransInputFormReturnInterpreter();

                var transactionData = ri.GetTransactionData(rawData);

                if (transactionData != null)
                {
                    transactionDataDictionary = DataSetUtils.LoadDataTableFromResults(transactionData);
                    // Marking every loaded row Unchanged means GetChanges, as the merge methods
                    // call it on currentTable, reports only edits made after loading.
                    transactionDataDictionary.AcceptChanges();
                }
            }

            return transactionDataDictionary;
        }

        public Task<DataTable> MergeValue(TransactionDataCacheKey key, DataTable currentTable, bool forceRefresh = false)
        {
            // Any screen type other than SINGLE or MULTI falls through to a plain refetch, and
            // currentTable's pending edits are not carried over.
            if (TransactionScreenType.ToValue(key.ScreenType) == TransactionScreenType.SINGLE)
            {
                return MergeSingleInputScreenType(key, currentTable, forceRefresh);
            }
            else if (TransactionScreenType.ToValue(key.ScreenType) == TransactionScreenType.MULTI)
            {
                return MergeMultiInputScreenType(key, currentTable, forceRefresh);
            }

            return GetValue(key, forceRefresh);
        }

        private async Task<DataTable> MergeSingleInputScreenType(TransactionDataCacheKey key, DataTable currentTable, bool forceRefresh = false)
        {
            DateTime fromDate;
            DateTime toDate;

            var rdck = new RawStopItemDataCacheKey(key.ScreenId, key.ItemId, key.StopId);

            var rawData = await this._rdcs.GetValue(rdck, forceRefresh).ConfigureAwait(false);

            var ri = new TransInputFormReturnInterpreter();

            var transactionData = ri.GetTransactionData(rawData);

            if (transactionData != null)
            {
                var transactionDataTable = DataSetUtils.LoadDataTableFromResults(transactionData);

                // The fetched rows become Unchanged, while rows brought in with ImportRow keep
                // their own row state. A merged table therefore still reports the user's edits as
                // changes on the next merge.
                transactionDataTable.AcceptChanges();

                var def = ri.GetJoinDef(rawData);

                // The column prefix is def.Prefix, plus TransactionType and "_" unless
                // IsTransactionNameRemoved is true. A null flag counts as false. For example,
                // Prefix "P_" and TransactionType "TT" give the column "P_TT_ROW_ID".
                var tableType = def.Prefix;
                if (!def.IsTransactionNameRemoved ?? false)
                {
                    tableType += def.TransactionType + "_";
                }

                string rowIDColType = tableType + "ROW_ID";
                string versionColType = tableType + "VERSION";
                string startDateColType = tableType + "START_DATETIME";

                var asOfDate = this._settingsService.AsOfDate;

                // A blank change interval falls back to EVENT. Of the two dates filled in, only
                // fromDate is used below.
                this._changeIntervalSetting.TrySetFromAndToDate(
                    this._settingsService.LastApplicationId.Key,
                    string.IsNullOrWhiteSpace(key.ChangeInterval) ? "EVENT" : key.ChangeInterval,
                    asOfDate,
                    out fromDate,
                    out toDate);

                // Added, modified and deleted rows are carried over: a new row the save left out
                // for its errors is still the user's unsaved entry.
                var recordsToModify = currentTable.GetChanges(DataRowState.Added | DataRowState.Modified | DataRowState.Deleted)?.Rows;

                // GetChanges returns null when the table has no changes, hence ?.Rows and this
                // check.
                if (recordsToModify != null)
                {
                    foreach (DataRow recordToModify in recordsToModify)
                    {
                        // A deleted row cannot be read through its current values, so its original
                        // values are read from a copy.
                        var readableRow = GetReadableRow(recordToModify);
                        var startDate = readableRow.GetNullableDateTime(startDateColType);

                        // A null start datetime compares as false, so edits without one are
                        // dropped, as are edits dated before fromDate; the fetched row stands for
                        // both.
                        if (startDate >= fromDate)
                        {
                            var rowId = readableRow.GetString(rowIDColType);
                            var version = readableRow.GetString(versionColType);

                            // Single quotes in the id are doubled so the value stays one string
                            // literal in the DataTable filter expression.
                            var referenceFilter = rowIDColType + " = '" + rowId?.Replace("'", "''") + "'";
                            var recordFound = transactionDataTable.Select(referenceFilter).FirstOrDefault();

                            if (recordFound != null)
                            {
                                var verionOnFetch = recordFound.GetString(versionColType);

                                // Equal versions mean the fetched row has not changed since the
                                // edit, so the edit replaces it. Otherwise the edit is dropped and
                                // the fetched row is kept.
                                if (version == verionOnFetch)
                                {
                                    transactionDataTable.Rows.Remove(recordFound);
                                    // ImportRow copies the row with its state, so an imported
                                    // deleted row stays deleted in the new table.
                                    transactionDataTable.ImportRow(recordToModify);
                                }
                            }
                            else
                            {
                                // With no fetched row for this id, the edit is added as is; this
                                // covers new rows and rows the server no longer returns.
                                transactionDataTable.ImportRow(recordToModify);
                            }
                        }
                    }
                }

                return transactionDataTable;
            }

            return null;
        }

        private async Task<DataTable> MergeMultiInputScreenType(TransactionDataCacheKey key, DataTable currentTable, bool forceRefresh = false)
        {
            DateTime fromDate;
            DateTime toDate;

            var rdck = new RawStopItemDataCacheKey(key.ScreenId, key.ItemId, key.StopId);

            var rawData = await this._rdcs.GetValue(rdck, forceRefresh).ConfigureAwait(false);

            var ri = new MultiInputFormReturnInterpreter();

            var transactionData = ri.GetTransactionData(rawData);

            if (transactionData != null)
            {
                var transactionDataTable = DataSetUtils.LoadDataTableFromResults(transactionData);

                transactionDataTable.AcceptChanges();

                var defs = ri.GetJoinDefs(rawData);

                // The first join def is taken as the primary one. If it is not a PrimaryJoinDef,
                // the as cast yields null.
                var primaryJoinDef = defs[0] as PrimaryJoinDef;

                // Built by the same prefix rule as the single-input screen, but from the primary
                // def only.
                string rowIDColType = primaryJoinDef.Prefix + (!primaryJoinDef.IsTransactionNameRemoved ?? false ? primaryJoinDef.TransactionType + "_" : string.Empty) + "ROW_ID";
                // On multi-input screens the start datetime column has no prefix.
                string startDateColType = "START_DATETIME";

                var asOfDate = this._settingsService.AsOfDate;

                this._changeIntervalSetting.TrySetFromAndToDate(
                    this._settingsService.LastApplicationId.Key,
                    string.IsNullOrWhiteSpace(key.ChangeInterval) ? "EVENT" : key.ChangeInterval,
                    asOfDate,
                    out fromDate,
                    out toDate);

                // Only modified and deleted rows are taken here; unlike the single-input merge,
                // added rows are not carried over.
                var recordsToModify = currentTable.GetChanges(DataRowState.Modified | DataRowState.Deleted)?.Rows;

                if (recordsToModify != null)
                {
                    foreach (DataRow recordToModify in recordsToModify)
                    {
                        var readableRow = GetReadableRow(recordToModify);
                        var startDate = readableRow.GetNullableDateTime(startDateColType);

                        if (startDate >= fromDate)
                        {
                            var rowId = readableRow.GetString(rowIDColType);

                            var referenceFilter = rowIDColType + " = '" + rowId?.Replace("'", "''") + "' ";
                            var recordFound = transactionDataTable.Select(referenceFilter).FirstOrDefault();

                            if (recordFound != null)
                            {
                                // Every def's VERSION column must match between the fetched row
                                // and the edit. With two defs, a matching primary version and a
                                // differing second one keep the fetched row.
                                bool allVersionsMatch = true;
                                foreach (var def in defs)
                                {
                                    var tableType = def.Prefix;
                                    if (!def.IsTransactionNameRemoved ?? false)
                                    {
                                        tableType += def.TransactionType + "_";
                                    }

                                    string versionColType = tableType + "VERSION";

                                    var verionOnFetch = recordFound.GetString(versionColType);
                                    var versionOnEdit = readableRow.GetString(versionColType);

                                    if (versionOnEdit != verionOnFetch)
                                    {
                                        allVersionsMatch = false;
                                        break;
                                    }
                                }

                                if (allVersionsMatch)
                                {
                                    transactionDataTable.Rows.Remove(recordFound);
                                    transactionDataTable.ImportRow(recordToModify);
                                }
                            }
                            else
                            {
                                transactionDataTable.ImportRow(recordToModify);
                            }
                        }
                    }
                }

                return transactionDataTable;
            }

            return null;
        }

        /// <summary>
        /// Returns the row itself unless it is deleted. For a deleted row it builds a detached new
        /// row of the same table and copies each non-computed column's original value; expression
        /// columns are computed and cannot be assigned. The copy is only read and is never added to
        /// the table.
        /// </summary>
        private static DataRow GetReadableRow(DataRow row)
        {
            if (row.RowState != DataRowState.Deleted)
            {
                return row;
            }

            var copy = row.Table.NewRow();
            foreach (DataColumn column in row.Table.Columns)
            {
                if (string.IsNullOrEmpty(column.Expression))
                {
                    copy[column] = row[column, DataRowVersion.Original];
                }
            }

            return copy;
        }

        public void Dispose()
        {

        }
    }
}
