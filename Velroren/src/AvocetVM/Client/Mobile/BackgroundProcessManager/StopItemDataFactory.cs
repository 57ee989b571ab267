/*
 * Builds one stop-data process per stop, keyed by process type and stop id with no navigation
 * date. It also manages each stop's tri-state IsDataSynched flag: Create resets it to null,
 * StopDataBackgroundProcess sets it to false on failure, and UpdateProcessFactory turns any
 * remaining null into false.
 */
using System.Collections.Generic;
using System.Linq;
using Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops;
using Velroren.AvocetVM.Utilities;
using TinyIoC;

namespace Velroren.AvocetVM.Client.Mobile.BackgroundProcessManager
{
    public class StopItemDataFactory : IBackgroundProcessFactory
    {
        private readonly IEnumerable<Stop> _stops;
        public BackgroundProcessTypes ProcessType { get; } = BackgroundProcessTypes.StopDataProcess;

        public StopItemDataFactory(IEnumerable<Stop> stops)
        {
            _stops = stops;
        }

        public IDictionary<BackgroundTaskKey, IBackgroundProcess> Create()
        {
            var processDictionary = new Dictionary<BackgroundTaskKey, IBackgroundProcess>();

            foreach (Stop stop in _stops)
            {
                // Clears the result of any earlier run; UpdateProcessFactory later reads null as a
                // state not yet known.
                stop.IsDataSynched = null;

                var key = new BackgroundTaskKey(ProcessType, stop.Id);
                var process = new StopDataBackgroundProcess(stop);

                // Two stops with the same Id give equal keys, so the later stop's process replaces
                // the earlier one.
                if (processDictionary.ContainsKey(key))
                    processDictionary[key] = process;
                else
                    processDictionary.Add(key, process);
            }

            return processDictionary;
        }

        public IEnumerable<BackgroundTaskKey> GetKeys()
        {
            // A null stop list gives null rather than an empty list, and null entries in the list
            // are skipped.
            if (_stops == null)
                return null;

            return _stops
                .Where(stop => stop != null)
                .Select(stop => new BackgroundTaskKey(ProcessType, stop.Id)).ToList();
        }

        public void UpdateProcessFactory()
        {
            if (_stops == null)
                return;

            // Set IsDataSynched to false for all stops whose synch state is not yet known
            foreach (Stop stop in _stops)
            {
                if (stop.IsDataSynched == null)
                    stop.IsDataSynched = false;
            }
        }
    }
}
