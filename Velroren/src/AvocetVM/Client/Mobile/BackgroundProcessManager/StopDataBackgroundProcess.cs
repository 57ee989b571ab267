/*
 * Runs one cache-priming pass for a single stop under a cancellation source supplied by the
 * caller. It marks the stop as unsynched and rethrows when the pass fails, and returns true when
 * the pass completes.
 */
using Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops;
using Velroren.AvocetVM.Client.Mobile.Routes;
using System;
using System.Threading.Tasks;
using System.Threading;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Client.Mobile.BackgroundProcessManager
{
    public class StopDataBackgroundProcess : IBackgroundProcess
    {
        readonly Stop _stop;
        CancellationTokenSource _cts;

        public StopDataBackgroundProcess(Stop stop)
        {
            _stop = stop;
        }

        public async Task<bool> RunAsync(CancellationTokenSource cts)
        {
            bool returnValue = true;

            try
            {
                // A null stop counts as success and leaves _cts unset, so Stop then does nothing.
                if (_stop == null)
                    return true;

                // Keeps the caller's own source, so Stop cancels that shared source and every
                // operation watching its token.
                _cts = cts;

                // Block if our cancellation token has been cancelled
                _cts.Token.ThrowIfCancellationRequested();

                await RoutesHelper.PrimeTransactionDataCacheForCurrentStop(_stop, _cts).ConfigureAwait(continueOnCapturedContext: false);
            }
            catch (Exception exception)
            {
                // Any failure, cancellation included, sets the stop to unsynched before the error
                // is logged and rethrown.
                _stop.IsDataSynched = false;

                $"RunAsync Error on RunAsync for stop data background process- Id:{_stop.Id}, Name:{_stop.Name}".LogErrorWithDiagnostics(exception);

                throw;
            }

            return returnValue;
        }

        public void Stop()
        {
            _cts?.Cancel();
        }
    }
}
