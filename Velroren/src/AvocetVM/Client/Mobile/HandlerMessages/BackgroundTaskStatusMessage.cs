/*
 * Reports the state of a background process as a message: its process type, an optional task key,
 * a TaskStatus and an optional exception. The constructors chain so that process type and status
 * are always set first. The exception is only exposed while the status is Faulted.
 */
using Velroren.AvocetVM.Client.Mobile.BackgroundProcessManager;
using System;
using System.Threading.Tasks;

namespace Velroren.AvocetVM.Client.Mobile.HandlerMessages
{
    /// <summary>
    ///class to communicate with the state of the process 
    /// </summary>
    public class BackgroundTaskStatusMessage
    {
        /// <summary>
        /// Stored as given; the Exception getter decides whether it is visible.
        /// </summary>
        private Exception _exception;

        public BackgroundTaskStatusMessage(BackgroundProcessManager.BackgroundProcessTypes processType,  TaskStatus status)
        {
            ProcessType = processType;
            Status = status;
        }

        public BackgroundTaskStatusMessage(BackgroundProcessManager.BackgroundProcessTypes processType, TaskStatus status, Exception exception) : this(processType, status)
        {
            Exception = exception;
        }

        public BackgroundTaskStatusMessage(BackgroundProcessManager.BackgroundProcessTypes processType, BackgroundTaskKey key, TaskStatus status) : this(processType, status)
        {
            Key = key;
        }

        public BackgroundTaskStatusMessage(BackgroundProcessManager.BackgroundProcessTypes processType, BackgroundTaskKey key, TaskStatus status, Exception exception) : this(processType, key, status)
        {
            Exception = exception;
        }

        public BackgroundTaskKey Key { get; private set; }

        public TaskStatus Status { get; private set; }

        public BackgroundProcessTypes ProcessType { get; private set; }

        /// <summary>
        /// For example, a message built with Canceled plus an exception returns null here, while
        /// Faulted returns the stored exception.
        /// </summary>
        public Exception Exception
        {
            get
            {
                if (Status == TaskStatus.Faulted)
                {
                    return _exception;
                }

                return null;
            }
            private set
            {
                _exception = value;
            }
        }

        /// <summary>
        /// A Faulted message with no exception supplied still gives false.
        /// </summary>
        public bool IsFaulted
        {
            get
            {
                return Exception != null;
            }
        }
    }
}
