/*
 * Serves route and stop data through two chained cache managers: a memory manager whose source is
 * a SQLite-backed manager, which in turn loads from RouteAndStopDataProvider. GetRoutesAndStops
 * records the upper-cased user and fetches every route for that user. The single-route lookups
 * reuse that stored user in their keys, so they rely on GetRoutesAndStops having run first.
 * UpdateSecondaryStorage writes a route straight into the SQLite layer.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Velroren.AvocetVM.Client.Mobile.Caching.CacheDataKeys;
using Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops;
using Velroren.AvocetVM.Client.Mobile.DataProviders;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Utilities.Cache;
using SharedInterfacesShared.Utilities.Cache;

namespace Velroren.AvocetVM.Client.Mobile.Caching.RoutesAndStops
{
    public class RoutesAndStopCache
    {
        /// <summary>
        /// This is the front layer: its storage is wrapped in AsOfDateCacheStorageDecorator, and it
        /// takes the SQL manager below as its source.
        /// </summary>
        private readonly CacheManager<RoutesAndStopDataCacheKey, Route> _routesAndStopsMemoryCache;
        private readonly CacheManager<RoutesAndStopDataCacheKey, Route> _routesAndStopsSqlCache;

        /// <summary>
        /// Holds the upper-cased user from the last GetRoutesAndStops call; it is null until then,
        /// which leaves User unset in the lookup keys of the other getters.
        /// </summary>
        private string _user;

        public RoutesAndStopCache(string databasePassword)
        {
            _routesAndStopsSqlCache =
                new CacheManager<RoutesAndStopDataCacheKey, Route>(
                    (new RouteAndStopDataProvider()),
                    new SqliteCacheStorage<RoutesAndStopDataCacheKey, Route>(Constants.RouteAndStopCache, databasePassword), "RoutesAndStopsSqlCache");

            _routesAndStopsMemoryCache =
                new CacheManager<RoutesAndStopDataCacheKey, Route>(
                    _routesAndStopsSqlCache, 
                    new AsOfDateCacheStorageDecorator<RoutesAndStopDataCacheKey, Route>(new MemoryCacheStorage<RoutesAndStopDataCacheKey, Route>()), "RouteAndStopMemoryCache");
        }

        public async Task<ReadOnlyDictionary<string, Route>> GetRoutesAndStops(string user, DateTime date, bool forceRefresh = false)
        {
            // A null user throws NullReferenceException here before any cache work, and
            // upper-casing means "abc" and "ABC" share one key.
            _user = user.ToUpper();
            var RoutesAndStopDataCacheKey = new RoutesAndStopDataCacheKey
            {
                User = _user
            };

            // as a workaround to an issue in the apps
            var result = await _routesAndStopsMemoryCache.GetValues(RoutesAndStopDataCacheKey,
                new RouteCacheUserComparer(), forceRefresh).ContinueWith(antecedent =>
                {
                    // A faulted task is rethrown as its AggregateException, so an awaiting caller
                    // receives the wrapper rather than the inner exception.
                    if (antecedent.Status == TaskStatus.Faulted && antecedent.Exception != null)
                        throw antecedent.Exception;

                    return antecedent.Result;
                });

            // Routes are sorted by Name before being keyed by Id; two routes sharing an Id make
            // ToDictionary throw ArgumentException.
            return new ReadOnlyDictionary<string, Route>(result.OrderBy(x => x.Name).ToDictionary(x => x.Id,
                x => x));
        }

        public async Task<IReadOnlyCollection<ItemSelection>> GetStopItems(DateTime date, string routeId,
           string stopId, bool forceRefresh = false)
        {
            // Returns null both when the route or stop is missing and when the stop has no
            // StopItems, so callers cannot tell these cases apart.
            var route = await _routesAndStopsMemoryCache.GetValue(new RoutesAndStopDataCacheKey() { User = _user, Id = routeId },forceRefresh);

            if (route != null && route.Stops.Exists(x => x.Id == stopId))
            {
                if (route[stopId].StopItems != null)
                    return route[stopId].StopItems.AsReadOnly();
            }

            return null;
        }

        public async Task<ItemSelection> GetStopItem(DateTime date, string routeId,
           string stopId, string itemId, bool forceRefresh = false)
        {
            var route = await _routesAndStopsMemoryCache.GetValue(new RoutesAndStopDataCacheKey() { User = _user, Id = routeId },forceRefresh);

            if (route != null && route.Stops.Exists(x => x.Id == stopId))
            {
                // Only the stop's presence is checked here, so what a missing itemId yields is
                // left to the stop's indexer.
                return route[stopId][itemId];
            }

            return null;
        }

        public async Task<Stop> GetStop(DateTime date, string routeId, string stopId, bool forceRefresh = false)
        {
            var route = await _routesAndStopsMemoryCache.GetValue(new RoutesAndStopDataCacheKey() { User = _user, Id = routeId }, forceRefresh);

            if (route != null && route.Stops.Exists(x => x.Id == stopId))
            {
                return route[stopId];
            }
            return null;
        }

        /// <summary>
        /// Only the SQL manager is written by this call; the memory layer is not touched.
        /// </summary>
        public void UpdateSecondaryStorage(RoutesAndStopDataCacheKey key, Route route)
        {
            _routesAndStopsSqlCache.PersistInStorage(key, route);
        }
    }
}
