/*
 * Works out, for one stop on one navigation date, whether any screen's transaction data exists
 * (IsCompleted) and the worst validation level found (ValidationStatus). RunAsync calls
 * _SetStopValidationStatus, which takes a per-stop list of transaction cache keys and date column
 * names built once by _GetTransactionDataKeysAndDateColumns. It checks each screen in the
 * transaction SQL cache and, when that result is not final, in the raw stop-data memory cache.
 * Both checks OR their findings into three flags passed by ref, which reach the stop only after a
 * last cancellation check.
 */
using Velroren.AvocetVM.Client.Mobile.Caching;
using Velroren.AvocetVM.Client.Mobile.Caching.CacheDataKeys;
using Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops;
using Velroren.AvocetVM.Client.Mobile.ScreenControllers;
using Velroren.AvocetVM.Client.Mobile.ScreenUtils;
using Velroren.AvocetVM.Client.Mobile.Settings;
using Velroren.AvocetVM.Client.Screens;
using Velroren.AvocetVM.Config;
using Velroren.AvocetVM.Config.UiConfig;
using Velroren.AvocetVM.Screens;
using Velroren.AvocetVM.Screens.ReturnInterpreter;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Utilities.Cache;
using Velroren.AvocetVM.Validation;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TinyIoC;

namespace Velroren.AvocetVM.Client.Mobile.BackgroundProcessManager
{
    public class ValidationProcess : IBackgroundProcess
    {
        readonly Stop _stop;
        readonly Route _route;
        readonly DateTime _navigationDate;
        CancellationTokenSource _cts;
        /// <summary>
        /// Maps a stop id to its screens' pairs of transaction cache key and date column name. Each
        /// list is filled once and reused by later runs of this instance, so later changes to the
        /// stop's items or screen setup are not picked up.
        /// </summary>
        private readonly ConcurrentDictionary<string, List<Tuple<TransactionDataCacheKey, string>>> _tdCacheKeysAndDateColumnsDictionary;

        public ValidationProcess(Route route, Stop stop, DateTime navigationDate)
        {
            _stop = stop;
            _route = route;
            _navigationDate = navigationDate;
            _tdCacheKeysAndDateColumnsDictionary = new ConcurrentDictionary<string, List<Tuple<TransactionDataCacheKey, string>>>();
        }

        public async Task<bool> RunAsync(CancellationTokenSource cts)
        {
            bool returnValue = true;

            try
            {
                // A null stop returns true without storing the source, so Stop stays a no-op.
                if (_stop == null)
                    return true;

                // Must be set before the status pass, because both confirm methods and the final
                // cancellation check read _cts.Token directly.
                _cts = cts;

                await _SetStopValidationStatus().ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                returnValue = false;

                $"Error on RunAsync for stop- Id:{_stop.Id}, Name:{_stop.Name}".LogErrorWithDiagnostics(exception);

                throw;
            }

            return returnValue;
        }

        private async Task _SetStopValidationStatus()
        {
            try
            {
                // Null means the stop has no item selections; IsCompleted and ValidationStatus are
                // then left unchanged.
                var tdCacheKeysAndDateColumns = await _GetTransactionDataKeysAndDateColumns(_route, _stop, _navigationDate).ConfigureAwait(false);

                if (tdCacheKeysAndDateColumns == null)
                    return;

                var transactionManager = TinyIoCContainer.Current.Resolve<ITransactionDataManager>();
                // These flags only ever go from false to true across the screens; no screen clears
                // what an earlier screen set.
                var isCompleted = false;
                var hasErrors = false;
                var hasWarnings = false;

                foreach (var (transactionDataCacheKey, dateColumnName) in tdCacheKeysAndDateColumns)
                {
                    try
                    {
                        // Raw stop data is keyed by screen, stop and item only, so the fallback
                        // lookup reuses just these three parts of the transaction key.
                        var cacheKey = new RawStopItemDataCacheKey
                        {
                            ScreenId = transactionDataCacheKey.ScreenId,
                            StopId = transactionDataCacheKey.StopId,
                            ItemId = transactionDataCacheKey.ItemId
                        };

                        var isProcessed = false;
                        // It checks in TransactionDataCache first
                        if (transactionManager.TransactionDataSqlCache.HasKey(transactionDataCacheKey))
                        {
                            var getTransactionDataTask = transactionManager.TransactionDataSqlCache.GetValue(transactionDataCacheKey);

                            // Blocks this thread until the cache read ends. A faulted or cancelled
                            // read makes Wait throw an AggregateException, which the handler below
                            // catches.
                            getTransactionDataTask.Wait();

                            if (getTransactionDataTask.Status == TaskStatus.RanToCompletion)
                                isProcessed = ConfirmValidationStatusUsingTransactionDataSqlCache(
                                    getTransactionDataTask.Result,
                                    transactionManager,
                                    transactionDataCacheKey,
                                    dateColumnName,
                                    _navigationDate,
                                    ref isCompleted,
                                    ref hasErrors,
                                    ref hasWarnings);
                        }

                        // If it does not processes from TransactionDataCache, it checks in RawStopDataSqlCache
                        if (!isProcessed)
                        {
                            // The cast selects the GetValue that takes a RawStopItemDataCacheKey
                            // and returns the name-value list.
                            var getTask = ((ICacheDataProviderSlim<RawStopItemDataCacheKey, List<NameValuePair>>)transactionManager.RawStopDataMemoryCache).GetValue(cacheKey);

                            getTask.Wait();

                            if (getTask.Status == TaskStatus.RanToCompletion)
                            {
                                var rawData = getTask.Result;

                                // A screen with no raw data adds nothing to the flags.
                                if (rawData != null)
                                    ConfirmValidationUsingRawStopDataSqlCache(
                                        rawData,
                                        transactionDataCacheKey,
                                        dateColumnName,
                                        _navigationDate,
                                        ref isCompleted,
                                        ref hasErrors,
                                        ref hasWarnings);
                                
                            }
                        }

                        // The final status is Error whatever later screens hold, so the loop stops
                        // here. isCompleted and hasWarnings then reflect only the screens examined
                        // up to this point.
                        if (hasErrors)
                            break;
                    }
                    catch (AggregateException aggEx)
                    {
                        // Flatten lifts nested AggregateExceptions into a single level of inner
                        // exceptions before logging and rethrowing.
                        var flatEx = aggEx.Flatten();
                        $"Error on initialize background validation process for all stops from Route- Id:{_route.Id}, Name:{_route.Name}".LogErrorWithDiagnostics(flatEx);

                        throw flatEx;
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
                // Checked after the loop so that a cancelled run throws before it writes any
                // result to the stop.
                _cts.Token.ThrowIfCancellationRequested();

                _stop.IsCompleted = isCompleted;
                // Error outranks Warning, which outranks Valid. For example, hasErrors false with
                // hasWarnings true gives Warning, and both false give Valid even when no screen
                // was completed.
                _stop.ValidationStatus = hasErrors ? ValidationLevel.Error : hasWarnings ? ValidationLevel.Warning : ValidationLevel.Valid;
            }
            catch (AggregateException aggEx)
            {
                var flatEx = aggEx.Flatten();
                $"Error on initialize background validation process for all stops from Route- Id:{_route.Id}, Name:{_route.Name}".LogErrorWithDiagnostics(flatEx);

                throw flatEx;
            }
            catch (Exception ex)
            {
                $"Error on initialize background validation process for all stops from Route- Id:{_route.Id}, Name:{_route.Name}".LogErrorWithDiagnostics(ex);

                throw;
            }
        }

        private async Task<List<Tuple<TransactionDataCacheKey, string>>> _GetTransactionDataKeysAndDateColumns(Route route, Stop stop, DateTime navigationDate)
        {
            var settingsService = TinyIoCContainer.Current.Resolve<ISettingsService>();

            // On a miss, TryGetValue leaves the list null, which triggers the build below.
            _tdCacheKeysAndDateColumnsDictionary.TryGetValue(stop.Id, out var tdCacheKeyAndDateColumnList);

            if (tdCacheKeyAndDateColumnList == null)
            {
                tdCacheKeyAndDateColumnList = new List<Tuple<TransactionDataCacheKey, string>>();
                var asofDate = settingsService.AsOfDate;
                // Produces the EVENT change-interval bounds for the as-of date; they go to
                // BuildScreenParamsList as fromDate and toDate.
                ScreenCoordinator.GetChangeInterval(asofDate, "EVENT", settingsService.LastApplicationId.Key, out var fromDate, out var toDate);

                var itemSelections =
                    await TinyIoCContainer.Current
                        .Resolve<Caching.RoutesAndStops.RoutesAndStopCache>()
                        .GetStopItems(asofDate, route.Id, stop.Id).ConfigureAwait(false);

                // Returns before anything is stored, so the next run attempts the build again.
                if (itemSelections == null)
                    return null;

                var screenDefs = UiConfigCache.GetScreenDefs();
                var screenParamsList = await ScreenCoordinator.BuildScreenParamsList(itemSelections.ToList(), screenDefs, route.Id, stop.Id, fromDate, toDate, asofDate, asofDate);

                foreach (var screenParams in screenParamsList)
                {
                    // A screen whose key or date column cannot be built is left out of the list,
                    // so it never counts toward this stop's status.
                    try
                    {
                        var screenType = GetScreenType(screenParams);
                        var tdCacheKey = screenParams.BuildTransactionDataCacheKey(screenType);
                        var dateColumn = GetDateTimeColumn(screenParams, navigationDate, screenType);

                        tdCacheKeyAndDateColumnList.Add(new Tuple<TransactionDataCacheKey, string>(tdCacheKey, dateColumn));
                    }
                    catch (Exception)
                    {
                        // Do nothing
                    }
                }

                // Stored even when empty, so a stop with no usable screens is not rebuilt on later
                // runs.
                _tdCacheKeysAndDateColumnsDictionary[stop.Id] = tdCacheKeyAndDateColumnList;
            }

            return tdCacheKeyAndDateColumnList;
        }

        /// <summary>
        /// GetScreenType from screenParams
        /// </summary>
        /// <param name="screenParams"></param>
        /// <returns></returns>
        private TransactionScreenType GetScreenType(ScreenParams screenParams)
        {
            // With no controller type name the screen type is null, and that null is passed on
            // as-is to BuildTransactionDataCacheKey and GetDateTimeColumn.
            if (screenParams?.MobileScreenDef?.ControllerTypeName == null)
                return null;

            var type = Type.GetType(screenParams.MobileScreenDef.ControllerTypeName);

            // When Type.GetType cannot resolve the name it returns null, IsAssignableFrom(null) is
            // false, and the screen is treated as SINGLE.
            return typeof(MultiTransInputScreenController).IsAssignableFrom(type) ? TransactionScreenType.MULTI : TransactionScreenType.SINGLE;
        }

        private string GetDateTimeColumn(ScreenParams screenParams, DateTime navigationDate, TransactionScreenType screenType)
        {
            // MULTI screens always use the plain START_DATETIME column without consulting the
            // navigation parameters.
            if (screenType == TransactionScreenType.MULTI)
                return "START_DATETIME";

            var navigationParams = ScreenCoordinator.BuildScreenNavigationParams(screenParams, null, navigationDate);
            var primaryTransactionType = navigationParams.PrimaryTransactionType;
            // If the config arg is present it is converted, and a value that converts to null
            // counts as false; if the arg is absent the result is true. For example, "false" leads
            // to the extended column name for the primary transaction type, while no arg leads to
            // plain START_DATETIME.
            var isTransactionNameRemoved = navigationParams.TryGetConfigArgValue(
                    "IsTransactionNameRemovedFromConfig", out string IsTransactionNameRemovedString)
                ?
                TypeConvertUtils.ToNullableBool(IsTransactionNameRemovedString).GetValueOrDefault() //false for backward compatible
                : true;

            return _ResolveGenericPropertyCore("START_DATETIME", primaryTransactionType,
                isTransactionNameRemoved);
        }

        private string _ResolveGenericPropertyCore(string propertyName, string transactionType, bool isTransactionNameRemoved)
        {
            string propertyNameString = null;

            // True keeps the bare property name; false asks ItemPropertyKey.GetExtendedName to
            // combine it with the transaction type.
            if (isTransactionNameRemoved)
                propertyNameString = propertyName;
            else
                propertyNameString = ItemPropertyKey.GetExtendedName(transactionType, propertyName);

            return propertyNameString;
        }

        private void ConfirmValidationUsingRawStopDataSqlCache(List<NameValuePair> rawData,
            TransactionDataCacheKey transactionDataCacheKey, string dateColumnName, DateTime navigationDate, ref bool isCompleted, ref bool hasErrors, ref bool hasWarnings, bool ignoreTransactionData = false)
        {
            _cts.Token.ThrowIfCancellationRequested();

            // Chosen by comparing the key's ScreenType text with the MULTI name; any other value,
            // null included, uses the single-transaction interpreter.
            var returnInterpreter = transactionDataCacheKey.ScreenType == TransactionScreenType.MULTI.Name ?
                (BaseInputFormReturnInterpreter)new MultiInputFormReturnInterpreter() : new TransInputFormReturnInterpreter();
            // For a MONTH interval, rows are matched against the day returned by BeginningOfMonth
            // for the navigation date. Every other interval uses the navigation date itself, and
            // both cases ignore the time of day.
            var startDateTime = transactionDataCacheKey.ChangeInterval == "MONTH" ? navigationDate.BeginningOfMonth() : navigationDate;

            // No caller here passes ignoreTransactionData, so this block always runs.
            if (!ignoreTransactionData)
            {
                var transactionData = returnInterpreter.GetTransactionData(rawData);

                if (transactionData == null)
                    return;

                var transactionDataTable = DataSetUtils.LoadDataTableFromResults(transactionData);
                var isTransactionFound = _GetRowsForDateIgnoringTime(transactionDataTable, dateColumnName, startDateTime).Any();

                // Without a transaction row on that day the screen adds nothing, and its
                // validation log is not read.
                if (!isTransactionFound)
                    return;

                isCompleted = true;
            }

            var validationData = returnInterpreter.GetValidationData(rawData);
            DataTable validationDataTable = null;

            if (validationData != null)
                validationDataTable = DataSetUtils.LoadDataTableFromResults(validationData);

            // With no validation rows the flags stay as they are, so a completed screen without
            // log rows counts as valid.
            if (validationDataTable == null || validationDataTable.Rows.Count <= 0)
                return;

            // Receives startDateTime rather than the navigation date, so a MONTH screen's log rows
            // must fall on that same first day.
            var validationLevel = GetValidationLogStatus(validationDataTable, startDateTime);

            // Only raises flags; a Valid level changes nothing.
            switch (validationLevel)
            {
                case ValidationLevel.Error:
                    hasErrors = true;
                    break;
                case ValidationLevel.Warning:
                    hasWarnings = true;
                    break;
                default:
                    break;
            }
        }

        private ValidationLevel GetValidationLogStatus(DataTable targetTable, DateTime navigationDate)
        {
            if (targetTable == null || targetTable.Rows.Count <= 0)
                return ValidationLevel.Valid;

            // Error is tested first, so a day that has both ERROR and WARNING log rows yields
            // Error.
            if (_GetRowsForDateIgnoringTime(targetTable, "VALIDATION_LOG_START_DATETIME", navigationDate, "ERROR").Any())
                return ValidationLevel.Error;

            if (_GetRowsForDateIgnoringTime(targetTable, "VALIDATION_LOG_START_DATETIME", navigationDate, "WARNING").Any())
                return ValidationLevel.Warning;

            return ValidationLevel.Valid;
        }

        private bool ConfirmValidationStatusUsingTransactionDataSqlCache(DataTable screenTable,
            ITransactionDataManager transactionManager, TransactionDataCacheKey transactionDataCacheKey, string dateColumnName,DateTime navigationDate, ref bool isCompleted, ref bool hasErrors, ref bool hasWarnings)
        {
            _cts.Token.ThrowIfCancellationRequested();

            var startDateTime = transactionDataCacheKey.ChangeInterval == "MONTH" ? navigationDate.BeginningOfMonth() : navigationDate;
            // The cache's dirty state is the starting value for unsaved changes; further down,
            // Added rows can also set it when the cache is clean.
            var hasUnsavedChanges = transactionManager.TransactionDataSqlCache.IsDirty(transactionDataCacheKey);
            var tableRows = _GetRowsForDateIgnoringTime(screenTable, dateColumnName, startDateTime);
            // Set only by this screen's rows; the shared flags may come from earlier screens.
            var hasScreenErrorsOrWarnings = false;

            // Worked cases: rows on the day with no Error or Warning mark and a clean cache with
            // no Added rows return true, so the raw cache is skipped. The same rows with a dirty
            // cache return false, so raw data is read as well, though isCompleted is already true.
            // No rows for the day also return true.
            if (tableRows.Any())
            {
                isCompleted = true;

                // RowError is compared with the text of ValidationLevel.Error and then Warning, so
                // one error row outweighs any warning rows in the same screen.
                if (tableRows.Any(row => row.RowError.Equals(ValidationLevel.Error.ToString())))
                    hasErrors = hasScreenErrorsOrWarnings = true;
                else if (tableRows.Any(row => row.RowError.Equals(ValidationLevel.Warning.ToString())))
                    hasWarnings = hasScreenErrorsOrWarnings = true;
                else if (!hasUnsavedChanges)
                    hasUnsavedChanges = tableRows.Any(row => row.RowState == DataRowState.Added);
            }
            else
                hasUnsavedChanges = false;

            // True means the SQL cache result is final; this screen's errors or warnings are final
            // even with unsaved changes.
            return !hasUnsavedChanges || hasScreenErrorsOrWarnings;
        }

        /// <summary>
        /// Returns a deferred query, which each Any call on the result runs over the table again.
        /// </summary>
        IEnumerable<DataRow> _GetRowsForDateIgnoringTime(DataTable dataTable, string dateColumnName, DateTime navigationDate, string status = null)
        {
            if (dataTable == null || dataTable.Rows.Count == 0)
                return new List<DataRow>();

            // Deleted and Detached rows are dropped before any field is read, and a given status
            // filters on VALIDATION_LOG_VALID_STATUS. Rows with a null date are excluded, and the
            // rest match on the date part only. For example, 10:30 and 23:59 on the navigation day
            // both match.
            return dataTable.Rows.Cast<DataRow>()
                .Where(row =>
                    row.RowState != DataRowState.Deleted &&
                    row.RowState != DataRowState.Detached &&
                    (string.IsNullOrEmpty(status) || row.GetString("VALIDATION_LOG_VALID_STATUS") == status)
                )
                .Select(row => new
                {
                    row,
                    startDate = row.GetNullableDateTime(dateColumnName)
                })
                .Where(a => a.startDate.HasValue && a.startDate.Value.Date == navigationDate.Date)
                .Select(a => a.row);
        }

        public void Stop()
        {
            // _cts is null until RunAsync stores a source, and it is never stored when the stop is
            // null.
            _cts?.Cancel();
        }
    }
}
