/*
 * Builds one validation background process for each non-null stop and keys it by process type,
 * stop id and navigation date. The stops come from a list, a single stop or a route. Create clears
 * each stop's ValidationStatus before it builds that stop's process. GetKeys builds the same keys
 * without creating any process. Only the route constructor stores a route, so processes built
 * through the other two constructors receive a null route.
 */
using Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velroren.AvocetVM.Client.Mobile.BackgroundProcessManager
{
    /// <summary>
    /// <see cref="ValidationProcessFactory"/> creates or updates <see cref="ValidationProcess"/>. These processes are for tracking <see cref="Stop"/> LastTransactionDateTime,
    /// so that when the LastTransactionDateTime changes, the Validation background worker is triggered to check the latest validation status. 
    /// </summary>
    public class ValidationProcessFactory : IBackgroundProcessFactory
    {
        private readonly IEnumerable<Stop> _stops;
        private readonly Route _route;
        private readonly DateTime _navigationDate;

        public ValidationProcessFactory(IEnumerable<Stop> stops, DateTime navigationDateTime)
        {
            _stops = stops;
            _navigationDate = navigationDateTime;
        }

        public ValidationProcessFactory(Stop stop, DateTime navigationDateTime)
        {
            var  stops = new List<Stop>() { stop };
            _stops = stops;
            _navigationDate = navigationDateTime;
        }

        public ValidationProcessFactory(Route route, DateTime navigationDateTime)
        {
            // When the route is null, its Stops is null, or it has no stops, every field keeps its
            // default value. _stops stays null, so Create returns an empty dictionary and GetKeys
            // returns null.
            if (route?.Stops?.Any() != true)
            {
                return;
            }
            _route = route;
            // ToList builds a new list when the factory is constructed, so stops added to the
            // route afterwards are not part of this factory.
            _stops = route.Stops.ToList();
            _navigationDate = navigationDateTime;
        }

        public IDictionary<BackgroundTaskKey, IBackgroundProcess> Create()
        {
            var dicInfo = new Dictionary<BackgroundTaskKey, IBackgroundProcess>();
 
            if (_stops == null)
            {
                return dicInfo;
            }

            foreach (var stop in _stops)
            {
                if (stop != null)
                {
                    // Create resets the stop's ValidationStatus to null as a side effect, at the
                    // moment the dictionary is built.
                    stop.ValidationStatus = null;
                    var key = new BackgroundTaskKey(BackgroundProcessTypes.ValidationProcess, stop.Id, _navigationDate);
                    var process = new ValidationProcess(_route, stop, _navigationDate);
                    // If two stops produce equal keys, the process built later overwrites the
                    // earlier entry instead of Add throwing on the duplicate.
                    if (dicInfo.ContainsKey(key))
                    {
                        dicInfo[key] = process;
                    }
                    else
                    {
                        dicInfo.Add(key, process);
                    } 
                }
            }
            return dicInfo;
        }

        public IEnumerable<BackgroundTaskKey> GetKeys()
        {
            // Null stops are skipped here just as in Create. When _stops is null the result is
            // null rather than an empty list. ProcessType equals the type that Create uses, so
            // both methods produce matching keys.
            return _stops?.Where(stop => stop != null)
                .Select(stop => new BackgroundTaskKey(ProcessType, stop.Id, _navigationDate)).ToList();
        }

        public void UpdateProcessFactory()
        {
            // This method always throws NotSupportedException, so callers must not invoke it on
            // this factory.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Set to ValidationProcess, so GetKeys builds the same keys that Create makes.
        /// </summary>
        public BackgroundProcessTypes ProcessType { get; } = BackgroundProcessTypes.ValidationProcess;
    }
}
