/*
 * Times named operations in memory and folds each finished duration into per-name fastest, slowest
 * and average figures kept by the settings service. StartTrace stores a UTC start time under a
 * name, and StopTrace turns it into milliseconds and updates or creates that name's Metric.
 * GetResults formats every stored Metric as text. Running timers live only in the static
 * dictionary, while the summaries go through the PerformanceMetrics property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Velroren.AvocetVM.Client.Mobile.Settings;
using TinyIoC;
using Velroren.AvocetVM.Client.Mobile.DataModels.Usage;

namespace Velroren.AvocetVM.Client.Mobile.Utilities
{
    /// <summary>
    /// This is a very rudimentray performance measurement tool.
    /// </summary>
    public static class MetricsManager
    {
        private static Dictionary<string, DateTime> _timers = new Dictionary<string, DateTime>();
        /// <summary>
        /// Resolved when the class is first used, so ISettingsService must already be registered in
        /// the TinyIoC container by then.
        /// </summary>
        private static ISettingsService _settingsService = TinyIoCContainer.Current.Resolve<ISettingsService>();

        public static void StartTrace(string traceName)
        {
            // A repeated start for a name that is already running is ignored and keeps the first
            // start time.
            if(!_timers.ContainsKey(traceName))
            {
                _timers.Add(traceName, DateTime.UtcNow);
            }
        }

        public static void StopTrace(string traceName)
        {
            if (_timers.ContainsKey(traceName))
            {
                // The entry is removed on stop, so the next StartTrace begins a new measurement.
                var duration = DateTime.UtcNow.Subtract(_timers[traceName]);
                _timers.Remove(traceName);

                var performanceMetrics = _settingsService.PerformanceMetrics;
                if (performanceMetrics.ContainsKey(traceName))
                {
                    performanceMetrics[traceName].Update(duration.TotalMilliseconds);
                }
                else
                {
                    performanceMetrics.Add(traceName, new Metric(duration.TotalMilliseconds));
                }

                // The changed dictionary is assigned back, so the update passes through the
                // property's setter.
                _settingsService.PerformanceMetrics = performanceMetrics;
            }

        }

        public static string GetResults()
        {
            StringBuilder sb = new StringBuilder();
            var performanceMetrics = _settingsService.PerformanceMetrics;
            foreach (var key in performanceMetrics.Keys)
            {
                sb.AppendFormat("{0}: {1}, {2}, {3}\r\n", key, performanceMetrics[key].Average, performanceMetrics[key].Fastest, performanceMetrics[key].Slowest);
            }

            return sb.ToString();
        }
    }
}
