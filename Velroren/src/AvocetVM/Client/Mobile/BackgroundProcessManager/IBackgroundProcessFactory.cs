using System.Collections.Generic;
    
namespace Velroren.AvocetVM.Client.Mobile.BackgroundProcessManager
{
    /// <summary>
    /// Builds the background processes for one process type, keyed so that each can be stopped or
    /// queried alone.
    /// </summary>
    public interface IBackgroundProcessFactory
    {
        /// <summary>
        /// Keys must match those from GetKeys, because the manager looks up status and stops tasks
        /// by key.
        /// </summary>
        IDictionary<BackgroundTaskKey, IBackgroundProcess> Create();

        IEnumerable<BackgroundTaskKey> GetKeys();

        BackgroundProcessTypes ProcessType { get; }

        /// <summary>
        /// Method that can be used for a window of time to update the background process factory to reflect new data
        /// This would normally be used for decorator classes that wrap another factory
        /// </summary>
        void UpdateProcessFactory();
    }
}
