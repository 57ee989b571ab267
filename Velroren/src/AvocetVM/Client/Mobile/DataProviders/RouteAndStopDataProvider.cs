/*
 * Builds the route list, with each route's stops, from one table returned by the web API for the
 * as-of date in settings. GetValues fetches only when the cache asks with a
 * RouteCacheUserComparer, and it throws when no route comes back. GetRoutesAndStops groups the
 * rows by route id, keeps the first row for each stop on a route, sorts stops by their order value
 * and sorts routes by name. ISettingsService is resolved from the TinyIoC container in the
 * constructor, so it must be registered before this provider is created.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Velroren.AvocetVM.Client.Mobile.Caching.CacheDataKeys;
using Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops;
using Velroren.AvocetVM.Client.Mobile.DataModels.Usage;
using Velroren.AvocetVM.Client.Mobile.Settings;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Utilities.Cache;
using Velroren.AvocetVM.Web;
using TinyIoC;


namespace Velroren.AvocetVM.Client.Mobile.DataProviders
{
    public class RouteAndStopDataProvider : ICacheDataProvider<RoutesAndStopDataCacheKey, Route>
    {
        private ISettingsService _settingsService;

        public RouteAndStopDataProvider()
        {
            this._settingsService = TinyIoCContainer.Current.Resolve<ISettingsService>();
        }

        /// <summary>
        /// Single-route lookup is not offered; callers must go through GetValues.
        /// </summary>
        public Task<Route> GetValue(RoutesAndStopDataCacheKey key, bool forceRefresh = false)
        {
            throw new NotSupportedException();
        }

        public async Task<IEnumerable<Route>> GetValues(RoutesAndStopDataCacheKey key, IEqualityComparer<RoutesAndStopDataCacheKey> equalityComparer, bool forceRefresh = false)
        {
            var noRoutesMsg = "No routes available or the routes have no stops. Please contact your Avocet Administrator.";            

            IEnumerable<Route> routes = null;

            // With any other comparer type, routes stays null and null is returned with no error.
            if (equalityComparer is RouteCacheUserComparer)
            {
                routes = await this.GetRoutesAndStops();

                // The check counts routes only, so a route whose Stops list is empty still passes.
                if (routes == null || !routes.Any())
                {
                    throw new Exception(noRoutesMsg);
                }
            }

            return routes;  
        }

        private async Task<IEnumerable<Route>> GetRoutesAndStops()
        {
            var asOfDate = this._settingsService.AsOfDate;

            // Keeps the as-of day and sets the time to 23:59:59.999, so anything in effect at any
            // moment that day is included. The time of AsOfDate is dropped, and its Kind is
            // replaced by Utc without any conversion.
            var endOfAsOfDate = new DateTime(asOfDate.Year, asOfDate.Month, asOfDate.Day, 23, 59, 59, 999, DateTimeKind.Utc);

            var query = "route{ @id, @name}/ route_item{ @order}/ stop{ @id, @name, @latitude, @longitude}";

            // The cast requires To.Dict to return a Dictionary<string, object>; any other type
            // makes the cast throw.
            var parameters = (Dictionary<string, object>)To.Dict(new
            {
                args = new
                {
                    axl = query,
                    asOfDate = endOfAsOfDate
                }
            });

            // ConfigureAwait(false) lets the rest of this method run off the caller's
            // synchronization context.
            var table = await WebApiClientService.CallMethodAs<DataTable>(WebApiClientService.AvocetUriPrefix + "/navigation/TableFromAxl", parameters, null, "application/json", "application/json", true).ConfigureAwait(false);
            if (table == null)
            {
                // A null table gives null here, which GetValues turns into the no-routes
                // exception.
                return null;
            }

            Dictionary<string, Route> routesDictionary = new Dictionary<string, Route>();

            foreach (DataRow row in table.Rows)
            {
                // The second argument is the value used when the column is empty. double.MaxValue
                // marks a missing coordinate and is tested below.
                var routeId = DataSetUtils.SafeColValue<string>(row["ITEM_ID"], "");
                var routeName = DataSetUtils.SafeColValue<string>(row["ROUTE_NAME"], "");
                var stopId = DataSetUtils.SafeColValue<string>(row["STOP_ITEM_ID"], "");
                var stopName = DataSetUtils.SafeColValue<string>(row["STOP_NAME"], "");
                var order = row.GetNullableDecimal("ROUTE_ITEM_ORDER");
                var latitude = DataSetUtils.SafeColValue<double>(row["STOP_LATITUDE"], double.MaxValue);
                var longitude = DataSetUtils.SafeColValue<double>(row["STOP_LONGITUDE"], double.MaxValue);

                // Rows without a route id are skipped entirely, along with any stop on them.
                if (!routeId.IsNullOrEmpty())
                {
                    if (!routesDictionary.ContainsKey(routeId))
                    {
                        // The first row seen for a route fixes its name; names on later rows are
                        // ignored.
                        routesDictionary.Add(routeId, new Route(routeId, routeName));
                    }

                    // A stop with an empty id is skipped. A stop id already on this route keeps
                    // its first row's order and location, so a stop listed twice appears once. The
                    // same stop may still belong to several routes.
                    if(!stopId.IsNullOrEmpty() && routesDictionary[routeId].Stops.All(stop => stop.Id != stopId))
                    {
                        Location location = null;

                        // A Location is built only when both coordinates are present; if either is
                        // missing, the stop gets a null location.
                        if (latitude != double.MaxValue && longitude != double.MaxValue)
                        {
                            location = new Location(latitude, longitude);
                        }

                        var stop = new Stop(stopId, stopName, order, location);

                        routesDictionary[routeId].Stops.Add(stop);
                    }
                }
            }

            foreach (var route in routesDictionary.Values)
            {
                // OrderByDescending on HasValue puts stops that have an order first, and ThenBy
                // sorts them ascending. For example, orders 3, null, 1 become 1, 3, null. The sort
                // is stable, so stops without an order keep their row order.
                route.Stops = route.Stops.OrderByDescending(item => item.Order.HasValue).ThenBy(item => item.Order).ToList();
            }

            return routesDictionary.Values.OrderBy(x => x.Name).ToList();
        }

        public void Dispose()
        {

        }
    }
}
