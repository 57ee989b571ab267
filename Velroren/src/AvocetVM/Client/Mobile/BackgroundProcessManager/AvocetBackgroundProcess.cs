using System;
using System.Threading;
using System.Threading.Tasks;

namespace Velroren.AvocetVM.Client.Mobile.BackgroundProcessManager
{
    /// <summary>
    /// Avocet's BackgroundProcess runner
    /// </summary>
    public class AvocetBackgroundProcess
    {
        private readonly IAvocetBackgroundProcess _process;
        private CancellationTokenSource _cts;
        private readonly TimeSpan _defaultReattemptPeriod = TimeSpan.FromSeconds(60);

        /// <summary>
        /// Instances are built only through Create, which wraps one process in its own runner and
        /// loop.
        /// </summary>
        AvocetBackgroundProcess(IAvocetBackgroundProcess process)
        {
            _process = process;
        }

        public static AvocetBackgroundProcess Create(IAvocetBackgroundProcess process)
        {
            return new AvocetBackgroundProcess(process);
        }

        public async Task StartAsync()
        {
            try
            {
                // A fresh source on each start, so Stop only cancels the loop started most
                // recently; Stop before StartAsync has nothing to cancel.
                _cts = new CancellationTokenSource();

                // Loops until cancelled, until a non-periodic run succeeds, or until any other
                // exception ends it.
                while (true)
                {
                    // Block if our cancellation token has been cancelled
                    _cts.Token.ThrowIfCancellationRequested();

                    // Run our process
                    var runningWithoutError = await _process.RunAsync(_cts.Token).ConfigureAwait(false);

                    // Break from loop and do not re-try if our RunAsync method returns true and there is no periodic.
                    if (runningWithoutError && _process.Periodic == null)
                        break;

                    // Wait for the periodic, or for the reattempt period after an error
                    await Task.Delay(
                        runningWithoutError 
                            ? _process.Periodic.Value 
                            : _defaultReattemptPeriod, 
                            _cts.Token).ConfigureAwait(false);
                }
            }
            catch (OperationCanceledException)
            {
                // The BackgroundProcess stops when cancelled
                return;
            }
            catch (Exception)
            {
                // Errors stop the BackgroundProcess
            }
        }

        public void Stop()
        {
            // Cancelling also interrupts the pending delay, which then ends the loop through the
            // OperationCanceledException handler.
            _cts?.Cancel();
        }

        /// <summary>
        /// Stops our BackgroundProcess in the event that it expires.
        /// </summary>
        void OnExpiration()
        {
            _cts.Cancel();
        }
    }
}
