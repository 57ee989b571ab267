/*
 * Contract for a cancellable asynchronous background job that returns a bool and carries an
 * optional period.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Velroren.AvocetVM.Client.Mobile.BackgroundProcessManager
{
    public interface IAvocetBackgroundProcess
    {
        TimeSpan? Periodic { get; set; }

        Task<bool> RunAsync(CancellationToken cancellationToken);
        
    }
}
