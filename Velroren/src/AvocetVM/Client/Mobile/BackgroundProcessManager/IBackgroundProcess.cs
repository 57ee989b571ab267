/*
 * Contract for a background job that runs with a caller-supplied CancellationTokenSource and has a
 * separate Stop call.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Velroren.AvocetVM.Client.Mobile.BackgroundProcessManager
{
    public interface IBackgroundProcess
    {
        Task<bool> RunAsync(CancellationTokenSource cts);
        void Stop();
    }
}
