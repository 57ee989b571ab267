using System;

namespace Caliburn.Micro
{
	public interface IEventAggregator
	{
		/// <summary>
		/// Runs each handler call through this action, which decides the thread it runs on.
		/// </summary>
		Action<Action> PublicationThreadMarshaller { get; set; }

		bool HandlerExistsFor(Type messageType);

		void Subscribe(object subscriber);

		void Unsubscribe(object subscriber);

		void Publish(object message);

		/// <summary>
		/// Sends the message using the given marshaller instead of the default one.
		/// </summary>
		void Publish(object message, Action<Action> marshal);
	}

	/// <summary>
	/// Marks a class that handles messages; the typed form is <see cref="IHandle{TMessage}"/>.
	/// </summary>
	public interface IHandle
	{
	}

	public interface IHandle<TMessage> : IHandle
	{
		void Handle(TMessage message);
	}
}
