using System.Threading;

namespace Velroren.AvocetVM.Portable.ComponentModel
{
    /// <summary>
    /// Provides concurrency management for classes that support asynchronous method calls.
    /// </summary>
    public static class AsyncOperationManager
    {
        /// <summary>
        /// Creates a new System.ComponentModel.AsyncOperation for tracking asynchronous
        /// operations on the current System.Threading.SynchronizationContext.
        /// </summary>
        /// <param name="userSuppliedState"></param>
        /// <returns>
        /// An System.ComponentModel.AsyncOperation for tracking the duration of a particular
        /// asynchronous operation.
        /// </returns>
        public static AsyncOperation CreateOperation(object userSuppliedState)
        {
            // A null context tells the other overload to pick the thread's current context.
            return CreateOperation(null, userSuppliedState);
        }

        /// <summary>
        /// Creates a new System.ComponentModel.AsyncOperation for tracking asynchronous
        /// operations on a specified System.Threading.SynchronizationContext.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="userSuppliedState"></param>
        /// <returns>
        /// An System.ComponentModel.AsyncOperation for tracking the duration of a particular
        /// asynchronous operation.
        /// </returns>
        public static AsyncOperation CreateOperation(SynchronizationContext context, object userSuppliedState)
        {
            // When no context is installed, as on a thread-pool thread, the base
            // SynchronizationContext is used. Its Post queues to the thread pool, so callbacks do
            // not return to the calling thread.
            if (context == null) context = SynchronizationContext.Current ?? new SynchronizationContext();
            // Each call yields a separate operation; the user state is handed on unchanged.
            return new AsyncOperation(context, userSuppliedState);
        }
    }
}
