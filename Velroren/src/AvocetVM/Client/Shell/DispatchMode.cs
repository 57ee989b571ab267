namespace Velroren.AvocetVM.Client.Shell
{
    /// <summary>
    /// Controls how an event is handled: synchronously or asynchronously.
    /// </summary>
    public enum DispatchMode
    {
        /// <summary>
        /// The event is dispatched and handled immediately.
        /// </summary>
        Immediate,

        /// <summary>
        /// The event is queued up, and will be handled later.
        /// </summary>
        Deferred
    }
}
