/*
 * Contract for a manager that starts the processes a factory creates, tracks them by
 * BackgroundTaskKey, stops them, pauses and resumes them, and collects their errors.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Client.Mobile.BackgroundProcessManager
{
    public interface IBackgroundManager
    {
        Task Start(IBackgroundProcessFactory factory);
        Task Stop(bool waitforStop = false);
        void Stop(BackgroundTaskKey key);
        TaskStatus? GetStatus(BackgroundTaskKey factory);
        IEnumerable<BackgroundTaskKey> GetBackgroundProcessKey(IBackgroundProcessFactory factory);
        /// <summary>
        /// IsRunning is nullable, so callers must handle null as well as true and false.
        /// </summary>
        bool? IsRunning { get; }
        bool IsSuspended { get; set; }
        bool IsCancelled { get; }
        IList<ErrorInfo> Errors { get; }
        bool HasError { get; }
        bool PauseAll();
        bool Resume();
    }
}
