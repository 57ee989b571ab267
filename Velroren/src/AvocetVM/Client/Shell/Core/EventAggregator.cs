using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Client.Shell.Core
{
    /// <summary>
    /// Event aggregation logic guidelines:
    ///   - Only use appropriate publishers create events for classes on a lower layer.
    ///       - The event producer (publisher) will never maintain a reference to the subscribing class at runtime.
    ///   - Avoid aggregation publishers using more than 1 subscriber or many subscribers, use interfaces and/or combine classes if this is the case.
    ///       - Too many consumers could have event "snowball" effect.  
    ///   - Prefer this over passing delegates on events.
    ///   - Never use this for transient state updates.
    /// </summary>
    public class EventAggregator : ObservableValidatableObject, IEventAggregator
    {
        public class PublishedEventArgs : EventArgs
        {
            public StandardShellEvent ShellEvent { get; private set; }

            internal PublishedEventArgs(StandardShellEvent shellEvent)
            {
                ShellEvent = shellEvent;
            }
        }

        /// <summary>
        /// Maps each event type to its registration tokens. Every access goes through a lock on
        /// this dictionary.
        /// </summary>
        private readonly Dictionary<Type, List<EventRegistrationToken>> _subscribers;

        private readonly IApplicationPartition _partition;

        public EventAggregator(IApplicationPartition partition)
        {
            _subscribers = new Dictionary<Type, List<EventRegistrationToken>>();
            _partition = partition;
        }

        /// <summary>
        /// Return the list of event registration tokens for a particular event type.
        /// </summary>
        /// <param name="eventDataType">The event data type to search for.</param>
        /// <returns>The registration tokens for that event type. </returns>
        private List<EventRegistrationToken> GetSubscriberList(Type eventDataType)
        {
            List<EventRegistrationToken> existingList;
            if (!_subscribers.TryGetValue(eventDataType, out existingList))
            {
                existingList = new List<EventRegistrationToken>();
                _subscribers.Add(eventDataType, existingList);
            }
            return existingList;
        }

        private List<EventRegistrationToken> GetSubscriberList<TEvent>() where TEvent : StandardShellEvent
        {
            return GetSubscriberList(typeof(TEvent));
        }

        /// <summary>
        /// Registers to receive the specified event.  Note that this uses weak references to the subscriber and the event can asynchronously
        /// be raised at any time between now and when the "subscriber" is garbage collected.
        /// </summary>
        /// <typeparam name="TEvent">The type of event to received registration for (INPUT PARAMETER).</typeparam>
        /// <param name="onEvent">The event delegate to call (INPUT PARAMETER).</param>
        /// <returns>An event registration token.</returns>
        public EventRegistrationToken RegisterForEvent<TEvent>(Action<TEvent> onEvent)
            where TEvent : StandardShellEvent
        {
            // A null handler is rejected, because a null weak delegate could never be called.
            if (onEvent == null)
            {
                throw new ArgumentException("must have event handler for EventAggregator.");
            }

            var eventRegistrationToken = new EventRegistrationToken
            {
                EventType = typeof(TEvent),
                OnEvent = new WeakDelegate(onEvent),
            };

            lock (_subscribers)
            {
                GetSubscriberList<TEvent>().Add(eventRegistrationToken);
            }

            return eventRegistrationToken;
        }

        /// <summary>
        /// Unregisters to not receive the specified event anymore.
        /// </summary>
        /// <param name="token">The token returned by RegisterForEvent for the subscriber to remove. </param>
        public void UnregisterEvent(EventRegistrationToken token)
        {
            if (token == null)
            {
                return;
            }

            lock (_subscribers)
            {
                // If the type has already been removed, this adds a new empty list, which the
                // check below then removes again.
                var subscribers = GetSubscriberList(token.EventType);
                subscribers.Remove(token);
                // The whole type entry is dropped once no living handler remains, even if tokens
                // for dead handlers are still in the list.
                if (!subscribers.Any(ert => ert.OnEvent.IsAlive))
                {
                    _subscribers.Remove(token.EventType);
                }
            }
        }

        /// <summary>
        /// Indicates that an event is getting published.
        /// </summary>
        public event EventHandler<PublishedEventArgs> EventPublished;

        /// <summary>
        /// Executes the EventPublished action.
        /// </summary>
        /// <param name="shellEvent">The shell event.</param>
        private void OnEventPublished(StandardShellEvent shellEvent)
        {
            // The handler is copied to a local first, so a concurrent unsubscribe cannot null it
            // between the check and the call.
            var eventPublished = EventPublished;
            if (eventPublished == null)
            {
                return;
            }

            var eventArgs = new PublishedEventArgs(shellEvent);
            eventPublished(this, eventArgs);
        }

        /// <summary>
        /// Publish an event
        /// </summary>
        /// <typeparam name="TEvent">The type of event to publish.</typeparam>
        /// <param name="data">The data for the event to publish (INPUT PARAMETER).</param>
        /// <param name="mode">The thread to run the event on.</param>
        public void PublishEvent<TEvent>(TEvent data, DispatchMode mode = DispatchMode.Immediate)
            where TEvent : StandardShellEvent
        {
            // EventPublished fires for every publish, even when the event type has no subscribers.
            OnEventPublished(data);

            List<EventRegistrationToken> registrationTokensCopy;

            lock (_subscribers)
            {
                // Handlers are copied under the lock and called outside it. This means a handler
                // can register or unregister without deadlocking or changing the list during
                // iteration.
                registrationTokensCopy = GetSubscriberList<TEvent>().ToList();
            }

            var registeredSubscribers =
                registrationTokensCopy.Where(s => s.OnEvent.IsAlive).Select(s => (Action<TEvent>)s.OnEvent.GetDelegate())
                    .Where(s => s != null).ToList();

            // Immediate runs handlers on the caller's thread. An exception stops the remaining
            // handlers from running.
            if (mode == DispatchMode.Immediate)
            {
                foreach (var subscriber in registeredSubscribers)
                {
                    subscriber(data);
                }
            }
            else
            {
                var context = SynchronizationContext.Current ?? new SynchronizationContext();
                foreach (var subscriber in registeredSubscribers)
                {
                    var subscriber1 = subscriber;

                    // Uses the caller's SynchronizationContext so the invocation occurs on the DispatcherThread when
                    // published from it; without a context the invocation is queued to the thread pool
                    context.Post(state => subscriber1(data), null);
                }
            }
        }
    }

    /// <summary>
    /// A 'tag' used to signify to the UI that it wants to be activated.
    /// </summary>
    public class ActivateUiEvent : StandardShellEvent
    {
        public string UiElementName { get; private set; }

        public ActivateUiEvent(string elementName)
        {
            UiElementName = elementName;
        }
    }

    /// <summary>
    /// A 'tag' used to signify to the shell that the focus should be switched to the another pane.
    /// </summary>
    public class SwitchPaneEvent : StandardShellEvent
    {
    }

    /// <summary>
    /// An event fired when a screen is clearing to allow the previous UI to tear itself down
    /// </summary>
    public class ClearScreenEvent : StandardShellEvent
    {
        /// <summary> The current screen</summary>
        public object CurrentScreen { get; private set; }

        internal ClearScreenEvent(object currentScreen)
        {
            CurrentScreen = currentScreen;
        }
    }

    /// <summary>
    /// An event fired when the shell panes are to be cleared.
    /// </summary>
    public class ClearShellPanesEvent : StandardShellEvent
    {
        internal ClearShellPanesEvent()
        {
        }
    }

    /// <summary>
    /// An event fired when a new screen is displayed.
    /// </summary>
    public class DisplayNewScreenEvent : StandardShellEvent
    {
        /// <summary>
        /// New screen to be displayed.
        /// </summary>
        public object NewScreen { get; private set; }

        internal DisplayNewScreenEvent(object newScreen)
        {
            NewScreen = newScreen;
        }
    }

    /// <summary>
    /// An event fired when the shell is to be told to traverse.
    /// </summary>
    public class NavigatorTraversalEvent : StandardShellEvent
    {
        public NavigatorTraversalEvent(NavigatorTraversalRequest direction)
        {
            Request = direction;
        }

        public NavigatorTraversalRequest Request { get; private set; }
    }
}
