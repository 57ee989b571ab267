using Velroren.AvocetVM.Client.Mobile.BackgroundProcessManager;
using Velroren.AvocetVM.Client.Mobile.Caching;
using Velroren.AvocetVM.Client.Mobile.Caching.CacheDataKeys;
using Velroren.AvocetVM.Client.Mobile.Caching.RoutesAndStops;
using Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops;
using Velroren.AvocetVM.Client.Mobile.DataModels.Usage;
using Velroren.AvocetVM.Client.Mobile.Network;
using Velroren.AvocetVM.Client.Mobile.Offline;
using Velroren.AvocetVM.Client.Mobile.ScreenUtils;
using Velroren.AvocetVM.Client.Mobile.Settings;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Utilities.Cache;
using Velroren.AvocetVM.UI;
using static Velroren.AvocetVM.Web.WebApiClientService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using TinyIoC;
using Velroren.AvocetVM.Client.Resources;
using System.IO;
using System.Xml.Serialization;
using Velroren.AvocetVM.Security;
using Velroren.AvocetVM.Web;

namespace Velroren.AvocetVM.Client.Mobile.Routes
{
    public class RoutesHelper
    {

        /// <summary>
        /// Preload routes and stops here
        /// </summary>
        /// <returns></returns>
        public static async System.Threading.Tasks.Task<List<Route>> LoadRoutesAndStops(bool forceRefresh = false, bool setDefaultRoute = true)
        {
            var routesAndStopCache = TinyIoCContainer.Current.Resolve<RoutesAndStopCache>();
            var settingsService = TinyIoCContainer.Current.Resolve<ISettingsService>();
            var username = settingsService.LastLoggedInUser;

            var routesAndStops = await routesAndStopCache.GetRoutesAndStops(username, settingsService.AsOfDate, forceRefresh).ConfigureAwait(false);

            if (routesAndStops == null || routesAndStops.Count == 0)
                return null;

            // A refresh can change the items, so validation running against the old items is
            // stopped first, without waiting for it to finish.
            if (forceRefresh)
            {
                // Kill existing background process as items may change
                await StopBackgroundTasksForValidationProcess(false);
            }

            var lastRouteId = settingsService.LastSelectedRouteId ?? string.Empty;
            var lastStopId = settingsService.LastSelectedStopId ?? string.Empty;

            Route selectedRoute = null;
            // An empty or unknown last route id falls through to the default route choice below.
            if (routesAndStops.ContainsKey(lastRouteId))
            {
                selectedRoute = routesAndStops[lastRouteId];
            }

            // When the caller does not want a default and the saved route no longer exists, the
            // list is returned without filling items or touching the saved route and stop.
            if (selectedRoute == null && !setDefaultRoute)
            {
                return routesAndStops.Values.ToList();
            }

            // use first route
            if (selectedRoute == null)
            {
                // Takes the first entry of the dictionary; the route chosen depends on the order
                // the cache builds it in.
                selectedRoute = routesAndStops.First().Value;
            }

            //
            //pre load all stop items
            //Fill if forceresync or do not bother if route items are all filled in
            //
            if (forceRefresh || selectedRoute?.Stops != null && selectedRoute.Stops.Count > 0 && selectedRoute.Stops[0]?.StopItems == null)
            {
                await FillRouteItems(selectedRoute, settingsService.AsOfDate);
                var key = new RoutesAndStopDataCacheKey { User = username, Id = selectedRoute.Id };
                // The filled route is written back to secondary storage so the fetched items
                // survive without another server call.
                routesAndStopCache.UpdateSecondaryStorage(key, selectedRoute);
            }

            //
            // Determine the current route and stop
            //
            Stop stop = null;
            // Only for the route already saved is the saved stop reused; a newly chosen route
            // starts from its first stop.
            if (selectedRoute.Id == lastRouteId)
            {
                //
                //Pick the last selected stop - if you can find it...
                //
                stop = selectedRoute.Stops?.FirstOrDefault(x => x.Id == lastStopId); // see if we can find the last stop they where on
            }
            else
            {
                //
                // Different route selected so clear all caches as they may be stale
                //
                settingsService.LastSelectedRouteId = selectedRoute.Id;
                // Switching route clears transaction and reference caches because data held for
                // the previous route's stops may not apply.
                var transactionManager = TinyIoCContainer.Current.Resolve<ITransactionDataManager>();
                var refCacheManager = TinyIoCContainer.Current.Resolve<IReferenceItemCacheManager>();
                transactionManager.ClearCache();
                refCacheManager.ClearCache();
            }

            //
            // Pick 1st stop if no stop and there are valid stops on the route
            //
            if (stop == null && selectedRoute.Stops != null && selectedRoute.Stops.Count > 0)
            {
                stop = selectedRoute.Stops[0];
            }

            //
            // Pick the first stop on the route by default so on default screen we can load up all default stop level info
            //
            if (stop != null)
            {
                // When the route has no stops the previous stop id stays saved; GetCurrentStop
                // then finds nothing on this route and returns null.
                settingsService.LastSelectedStopId = stop.Id;
            }

            return routesAndStops.Values.ToList();
        }

        /// <summary>
        /// Load the Stop Items for each stop of the route
        /// </summary>
        /// <param name="route">Route to load items for</param>
        public static async Task FillRouteItems(Route route, DateTime asOfDate)
        {

            // The end of the as-of day is sent to the server, so items valid at any time on that
            // date are included; for 2024-03-05 the value is 2024-03-05 23:59:59.999 local.
            var atAsOfEod = new DateTime(asOfDate.Year, asOfDate.Month, asOfDate.Day, 23, 59, 59, 999, DateTimeKind.Local);    //advance to end of day
            
            var qry = FormQueryString(route.Id);

            var routeTbl = await WebApiClientService.CallMethodAs<DataTable>(
                WebApiClientService.AvocetUriPrefix + "/navigation/TableFromAxl",
                To.Dict(new { qry = new { qry, atAsOfEod } })).ConfigureAwait(false);

            if (routeTbl != null)
            {
                // record item ids contained in this sequence
                var itemIds = new StringBuilder();

                var routeView = new DataView(routeTbl);

                //order it by the order they are on the route
                routeView.Sort = "RT_STOP_ITEMS_ORDER";

                // Iterates a sorted copy, so stop items are added in RT_STOP_ITEMS_ORDER order;
                // rows with equal or null order keep no guaranteed relative order.
                foreach (DataRow row in routeView.ToTable().Rows)
                {
                    var stopId = DataSetUtils.SafeColValue(row["STOP_ID"], "");
                    if (!string.IsNullOrEmpty(stopId))
                    {
                        if (route[stopId] != null)
                        {
                            var itemId = DataSetUtils.SafeColValue(row["STOP_ITEM_ID"], "");
                            var itemType = DataSetUtils.SafeColValue(row["STOP_ITEM_TYPE"], "");
                            var itemName = DataSetUtils.SafeColValue(row["ANY_NAME"], "");
                            var order = row.GetNullableDecimal("RT_STOP_ITEMS_ORDER");
                            var startTime = DataSetUtils.SafeColValue(row["START_DATETIME"], asOfDate);
                            var endTime = DataSetUtils.SafeColValue(row["END_DATETIME"], asOfDate);
                            var product = DataSetUtils.SafeColValue(row["ANY_PRODUCT"], (string)null);

                            //
                            //Add location if present
                            //

                            var latitude = DataSetUtils.SafeColValue(row["ANY_LATITUDE"], double.MaxValue);
                            var longitude = DataSetUtils.SafeColValue(row["ANY_LONGITUDE"], double.MaxValue);

                            // Stops with no rows in the result keep StopItems as null, which makes
                            // LoadRoutesAndStops treat the route as unfilled next time if the
                            // first stop is one of them.
                            if (route[stopId]?.StopItems == null)
                                route[stopId].StopItems = new List<ItemSelection>();

                            //
                            //Ignore Duplicate Stop Items
                            //
                            if (!string.IsNullOrWhiteSpace(itemId) && route[stopId].StopItems.All(item => item.ItemId != itemId))
                            {
                                // Only items actually added reach the id string, so duplicates and
                                // rows for stops not on the route do not change the route hash;
                                // the ids are appended with no separator.
                                itemIds.Append(itemId);
                                var stopItem = new ItemSelection(itemId, itemType, itemName, order, startTime, endTime, product);
                                route[stopId]?.StopItems.Add(stopItem);

                                //
                                //Store a reduced hash list of those items that have valid geo locations
                                //This is so that the MobileStopHeaders can display those locations on a map
                                //This is to avoid pulling down potentialy large numbers of locations and doingl calcs client side
                                //
                                if (latitude != double.MaxValue && longitude != double.MaxValue)
                                {
                                    var loc = new Location(latitude, longitude);
                                    var mStopItem = new MobileItemSelection(itemId, loc);
                                    route[stopId]?.MobileStopItems.Add(mStopItem);
                                }
                            }
                        }
                    }
                }


                //
                // MD5 hash not a cryptographic problem here
                // it's just a handy function for making unique hashes from arbitrary strings that are consistent between sessions.
                //

#pragma warning disable CA5351
#pragma warning disable
                route.RouteHash = SecurityUtil.CreateUnsaltedMD5Hash(itemIds.ToString());
#pragma warning restore CA5351
#pragma warning restore

            }
        }


        public static string FormQueryString(string routeId)
        {
            // changes to the query string may affect UsageData, DataCollection tables. This affects the stop's RouteHash..
            // thus you should update your local db.

            return $"route[@id='{routeId}']/route_item{{IncludeId=true, ColumnName='STOP_ID'}}/stop/rt_stop_items{{@order,\u00A0IncludeId=true, ColumnName='STOP_ITEM_ID',\u00A0IncludeType=true,\u00A0ColumnNameType='STOP_ITEM_TYPE'}}/*{{@name, @id, @product, @latitude, @longitude}}";
        }

        /// <summary>
        /// Returns without priming when the route is no longer in the cached list for the current
        /// user and date.
        /// </summary>
        public static async System.Threading.Tasks.Task PrimeTransactionDataCacheForRoute(string routeId, Action<Tuple<int, int>> reportProgressAction = null)
        {
            var settingsService = TinyIoCContainer.Current.Resolve<ISettingsService>();
            var routes = await TinyIoCContainer.Current.Resolve<RoutesAndStopCache>().GetRoutesAndStops(settingsService.LastLoggedInUser, settingsService.AsOfDate, false).ConfigureAwait(false);
            var route = routes?.FirstOrDefault(x => x.Key == routeId).Value;
            if (route == null)
                return;
            await PrimeTransactionDataCacheForRoute(route, reportProgressAction).ConfigureAwait(false);
        }

        public static Task<bool[]> PrimeTransactionDataCacheForRoute(Route route, Action<Tuple<int, int>> reportProgressAction = null)
        {
            var count = 0;
            // clear the raw stop memory cache to ensure uer can download a fresher version of the stop
            var transactionManager = TinyIoCContainer.Current.Resolve<ITransactionDataManager>();
            return Task.WhenAll(route.Stops.Select(s =>
            {
                var cacheKey = new RawStopItemDataCacheKey { StopId = s.Id };
                // Clears the whole static level of the raw stop memory cache, once for each stop,
                // before priming that stop in the SQL cache.
                transactionManager.RawStopDataMemoryCache.Clear(CacheLevel.Static);
                var task = transactionManager.RawStopDataSqlCache.PrimeCache(cacheKey, new RawStopDataCacheKeyComparer(), true, null);
                // The continuation reports progress as each stop finishes, in completion order; a
                // faulted prime reports no progress, and the returned task is the prime itself, so
                // its fault reaches the caller through WhenAll.
                task.ContinueWith(antecedent =>
                {
                    if (antecedent.Status == TaskStatus.Faulted && antecedent.Exception != null)
                        throw antecedent.Exception;
                    // The count is shared by all continuations, so with 10 stops the reports run 1
                    // of 10 up to 10 of 10 as primes complete.
                    reportProgressAction?.Invoke(new Tuple<int, int>(++count, route.Stops.Count));
                }, TaskContinuationOptions.ExecuteSynchronously);
                return task;
            }));
        }

        /// <summary>
        /// Cancellable prime transaction data cache for current stop
        /// </summary>
        /// <returns></returns>
        public static async Task PrimeTransactionDataCacheForCurrentStop(Stop stop, CancellationTokenSource cts = null)
        {
            var networkService = TinyIoCContainer.Current.Resolve<INetworkConnectionService>();
            if (!networkService.IsOnline)
                return;

            if (stop == null)
                return;

            var transactionManager = TinyIoCContainer.Current.Resolve<ITransactionDataManager>();
            var cacheKey = new RawStopItemDataCacheKey { StopId = stop.Id };

            //
            // Try prime current stop
            //
            try
            {
                // IsDataSynched is three-state: null while priming, true on success, false on
                // failure; StartBackgroundTasksForStopData treats null and false as still needing
                // a resync.
                stop.IsDataSynched = null; //in progress
                await transactionManager.RawStopDataSqlCache.PrimeCache(cacheKey, new RawStopDataCacheKeyComparer(), true, cts).ConfigureAwait(false);
                stop.IsDataSynched = true;
            }
            catch (Exception)
            {
                stop.IsDataSynched = false;
                // The failure is rethrown after the stop is marked, so callers still see the
                // cancellation or error.
                throw;
            }
        }

        /// <summary>
        /// Reconnected so load up fresh data
        /// </summary>
        public static async Task<Route> RouteChanged(bool savePendingChanges, Action<string> reportProgressAction = null)
        {
            var settingsService = TinyIoCContainer.Current.Resolve<ISettingsService>();
            var transactionDataManager = TinyIoCContainer.Current.Resolve<ITransactionDataManager>();
            var offlineSavingService = TinyIoCContainer.Current.Resolve<IOfflineSavingService>();
            var currentRouteId = settingsService.LastSelectedRouteId;
            Route currentRoute = null;
            try
            {
                // cancel routes active work
                await StopAllBackgroundTasks(false);

                // Pending work is either auto saved or the offline queue is processed; the two
                // paths never both run in one call.
                if (savePendingChanges)
                {
                    reportProgressAction?.Invoke(Velroren.AvocetVM.Client.Resources.ResMgr.GetString("MOBILE.AutoSavingPendingTransactions", "Auto saving pending transactions..."));
                    await transactionDataManager.AutoSavePendingTransactions(offlineSavingService);
                }
                else
                {
                    reportProgressAction?.Invoke(Velroren.AvocetVM.Client.Resources.ResMgr.GetString("MOBILE.ProcessingOfflineQueue", "Processing offline queue..."));
                    await offlineSavingService.ProcessQueue();
                }

                reportProgressAction?.Invoke(Velroren.AvocetVM.Client.Resources.ResMgr.GetString("MOBILE.UpdatingRoutesAndStops","Updating routes and stops..."));

                // No default route is chosen here, so the saved route id stays as it was until it
                // is confirmed below.
                var routes = await LoadRoutesAndStops(false, false).ConfigureAwait(false);
                // Throws if no routes load, since LoadRoutesAndStops returns null; the catch below
                // then turns that into a null result.
                currentRoute = routes.Find(r => r.Id == currentRouteId);

                if (currentRoute != null)
                {
                    reportProgressAction?.Invoke(Velroren.AvocetVM.Client.Resources.ResMgr.GetString("MOBILE.ClearingCaches","Clearing caches..."));

                    // pull down reference items 
                    var refItemCacheManager = TinyIoCContainer.Current.Resolve<IReferenceItemCacheManager>();

                    transactionDataManager.ClearCache();
                    refItemCacheManager.ClearCache();

                    // reset screen caches
                    ScreenCoordinator.ClearAllScreenCaches();

                    settingsService.LastSelectedRouteId = currentRoute.Id;

                    // A route with no stops skips reference item priming but still counts as the
                    // current route.
                    if (currentRoute.Stops?.Count == 0)
                        return currentRoute;

                    reportProgressAction?.Invoke(Velroren.AvocetVM.Client.Resources.ResMgr.GetString("MOBILE.LoadingRefItems", "Loading reference items"));

                    await refItemCacheManager.PrimeReferenceItemCacheForRoute(currentRoute.Id, true);
                }

                return currentRoute;
            }
            catch (OperationCanceledException)
            {
                // background job work was cancelled. Nothing much we can do:
                return currentRoute;
            }
            catch
            {
                return null;
            }
        }

        public static int GetRouteIndex(List<Route> routes, string routeId, int defaultIfNotFound = -1)
        {
            int index = routes.FindIndex(route => route.Id == routeId);
            if (index >= 0)
            {
                return index;
            }

            return defaultIfNotFound;
        }


        /// <summary>
        /// Convert XmlDoc to string for POST
        ///
        /// RouteId
        /// Xml - list of item ids, their new ordering - and a RDate to link this data up
        /// </summary>
        /// <returns></returns>
        public static async Task<bool> SaveStopOrder(Route route)
        {
            //  
            //Create a list of stop id and order 
            //
            var items = route.Stops.Select(stop => new NameValuePair(stop.Id, stop.Order)).ToList();

            // The serializer is built from the list's runtime type, so the XML root and element
            // names follow the List<NameValuePair> serialization.
            XmlSerializer serializer = new XmlSerializer(items.GetType());
            using (StringWriter textWriter = new StringWriter())
            {
                serializer.Serialize(textWriter, items);
                var xml = textWriter.ToString();

                try
                {
                    await WebApiClientService.WebApiClient.CallMethod(
                              WebApiClientService.AvocetMobileUriPrefix + "/routesandstops/SaveStopsOrdering",
                              To.Dict(new { routeId= route.Id, xml= xml, clientRDate = DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Local) })).ConfigureAwait(false);
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 1. Kill existing stop data background process
        /// 2. Kill existing validation background process
        /// 3. Start new stop data background process
        /// </summary>
        /// <param name="route"></param>
        /// <param name="currentStop"></param>
        /// <param name="resync"></param>
        /// <param name="force"></param>
        /// <param name="includeCurrentStop"></param>
        /// <returns></returns>
        public static async Task StartBackgroundTasksForStopData(Route route, Stop currentStop = null, bool resync = false, bool force = false, bool includeCurrentStop = false)
        {
            if (!TinyIoCContainer.Current.Resolve<INetworkConnectionService>().IsOnline || route?.Stops == null || !route.Stops.Any())
                return;

            if (currentStop == null)
            {
                var settingsService = TinyIoCContainer.Current.Resolve<ISettingsService>();
                currentStop = route.Stops.FirstOrDefault(x => x.Id.Equals(settingsService.LastSelectedStopId));
            }

            var bgManager = TinyIoCContainer.Current.Resolve<IBackgroundManager>(BackgroundProcessTypes.StopDataProcess.ToString());
            // queue up the background job for the stop data
            if ((force || !bgManager.IsRunning.HasValue) && bgManager.IsRunning != true)
            {
                IEnumerable<Stop> stops;
                if (includeCurrentStop)
                {
                    // With resync, only stops not yet synced or whose sync failed are queued;
                    // without it every stop is queued again.
                    stops = resync ? route.Stops.Where(s => !s.IsDataSynched.HasValue || s.IsDataSynched.Value == false) : route.Stops;
                }
                else
                {
                    // The current stop is left out because PrimeTransactionDataCacheForCurrentStop
                    // primes it separately; a null current stop excludes nothing.
                    stops = resync ? route.Stops.Where(s => s.Id != currentStop?.Id && (!s.IsDataSynched.HasValue || s.IsDataSynched.Value == false)) : route.Stops.Where(s => s.Id != currentStop?.Id);
                }
                var stopsJob = new StopItemDataFactory(stops);
                await bgManager.Start(stopsJob).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Stop the background work
        /// </summary>
        /// <returns></returns>
        public static async Task StopBackgroundTasksForValidationProcess(bool waitforstop = false)
        {
            var bgManager = TinyIoCContainer.Current.Resolve<IBackgroundManager>(BackgroundProcessTypes.ValidationProcess.ToString());
            await bgManager.Stop(waitforstop);
        }

        /// <summary>
        /// Validation is stopped before stop data; with waitforstop false neither job may have
        /// finished when this returns.
        /// </summary>
        public static async Task StopAllBackgroundTasks(bool waitforstop = false)
        {
            await StopBackgroundTasksForValidationProcess(waitforstop);
            var bgManager = TinyIoCContainer.Current.Resolve<IBackgroundManager>(BackgroundProcessTypes.StopDataProcess.ToString());
            await bgManager.Stop(waitforstop);
        }

        public static async Task<Route> GetCurrentRoute()
        {
            var settingsService = TinyIoCContainer.Current.Resolve<ISettingsService>();
            if (string.IsNullOrEmpty(settingsService.LastSelectedRouteId))
                return null;

            // May choose and save a default route and stop if the saved route is gone, and then
            // return no route because the saved id no longer matches.
            var routes = await LoadRoutesAndStops(false, true);
            return routes?.FirstOrDefault(r => r.Id == settingsService.LastSelectedRouteId);
        }

        public static Stop GetCurrentStop(Route route)
        {
            var settingsService = TinyIoCContainer.Current.Resolve<ISettingsService>();
            if (route == null)
                return null;

            if (string.IsNullOrEmpty(settingsService.LastSelectedStopId))
                return null;

            return route.Stops?.FirstOrDefault(s => s.Id == settingsService.LastSelectedStopId);
        }
    }
}
