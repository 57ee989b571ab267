using System.Threading;

namespace Velroren.AvocetVM.Portable.ComponentModel
{
    /// <summary>
    /// Tracks one asynchronous operation: the context its callbacks go back to and the state the
    /// caller handed in. Made by AsyncOperationManager.CreateOperation.
    /// </summary>
    public class AsyncOperation
    {
        public AsyncOperation(SynchronizationContext context, object userSuppliedState)
        {
            SynchronizationContext = context;
            UserSuppliedState = userSuppliedState;
        }

        public SynchronizationContext SynchronizationContext { get; private set; }

        public object UserSuppliedState { get; private set; }
    }
}
