using System;

namespace Velroren.AvocetVM.Client.Shell
{
    /// <summary>
    /// This provides a way to dispatch and receive non-standard events.
    /// Any number of clients can subscribe to events, and any number of clients can dispatch events.
    /// The two sets of clients are unrelated in terms of implementation or relationships.
    /// </summary>
    public interface IEventAggregator
    {
        /// <summary>
        /// Registers to receive notifications of an event.
        /// </summary>
        EventRegistrationToken RegisterForEvent<TEvent>(Action<TEvent> onEvent)
            where TEvent : StandardShellEvent;

        /// <summary>
        /// Unregisters a callbak that was previously registered with <see cref="RegisterForEvent{TEvent}(Action{TEvent})"/>.
        /// </summary>
        void UnregisterEvent(EventRegistrationToken token);

        /// <summary>
        /// Publish an event with synchronous callbacks.
        /// </summary>
        void PublishEvent<TEvent>(TEvent data, DispatchMode mode = DispatchMode.Immediate)
            where TEvent : StandardShellEvent;
    }
}
