// A small replacement of the Caliburn.Micro (v1) event aggregator behind the vendored IEventAggregator in Velroren/src/Caliburn:
// the served Caliburn.Micro.Core has another (async) API, so only what the app calls is written here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Caliburn.Micro
{
	/// <summary>
	/// Hands each published message to the subscribers that implement IHandle of its type (or of a base type).
	/// Subscribers are held weakly, so a subscriber that is collected stops receiving messages.
	/// </summary>
	public class EventAggregator : IEventAggregator
	{
		private readonly List<Handler> _handlers = new List<Handler>();

		public EventAggregator()
		{
			PublicationThreadMarshaller = action => action();
		}

		public Action<Action> PublicationThreadMarshaller { get; set; }

		public bool HandlerExistsFor(Type messageType)
		{
			lock (_handlers)
				return _handlers.Any(handler => handler.Handles(messageType) && !handler.IsDead);
		}

		public void Subscribe(object subscriber)
		{
			if (subscriber == null)
				throw new ArgumentNullException(nameof(subscriber));
			lock (_handlers)
			{
				if (_handlers.Any(handler => handler.Matches(subscriber)))
					return;
				_handlers.Add(new Handler(subscriber));
			}
		}

		public void Unsubscribe(object subscriber)
		{
			if (subscriber == null)
				throw new ArgumentNullException(nameof(subscriber));
			lock (_handlers)
				_handlers.RemoveAll(handler => handler.Matches(subscriber));
		}

		public void Publish(object message)
		{
			Publish(message, PublicationThreadMarshaller);
		}

		public void Publish(object message, Action<Action> marshal)
		{
			if (message == null)
				throw new ArgumentNullException(nameof(message));
			Handler[] toNotify;
			lock (_handlers)
				toNotify = _handlers.ToArray();
			(marshal ?? PublicationThreadMarshaller)(() =>
			{
				var messageType = message.GetType();
				var dead = toNotify.Where(handler => !handler.Handle(messageType, message)).ToList();
				if (dead.Count > 0)
					lock (_handlers)
						_handlers.RemoveAll(dead.Contains);
			});
		}

		private sealed class Handler
		{
			private readonly WeakReference _subscriber;
			private readonly Dictionary<Type, MethodInfo> _methods = new Dictionary<Type, MethodInfo>();

			public Handler(object subscriber)
			{
				_subscriber = new WeakReference(subscriber);
				foreach (var handleInterface in subscriber.GetType().GetInterfaces()
					.Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IHandle<>)))
				{
					_methods[handleInterface.GetGenericArguments()[0]] = handleInterface.GetMethod("Handle");
				}
			}

			public bool IsDead => _subscriber.Target == null;

			public bool Matches(object subscriber) => ReferenceEquals(_subscriber.Target, subscriber);

			public bool Handles(Type messageType) => _methods.Keys.Any(handledType => handledType.IsAssignableFrom(messageType));

			/// <summary>Calls every Handle that takes the message; false when the subscriber is gone.</summary>
			public bool Handle(Type messageType, object message)
			{
				var target = _subscriber.Target;
				if (target == null)
					return false;
				foreach (var pair in _methods.Where(pair => pair.Key.IsAssignableFrom(messageType)))
				{
					try
					{
						pair.Value.Invoke(target, new[] { message });
					}
					catch (TargetInvocationException ex) when (ex.InnerException != null)
					{
						ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
					}
				}
				return true;
			}
		}
	}
}
