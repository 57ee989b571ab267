using System;
using Velroren.AvocetVM.Calculation.Core;
using Velroren.AvocetVM.Client.UI.Status;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.Validation;

namespace Velroren.AvocetVM.Client.Utilities
{
	/// <summary>
	/// A collection of extension methods that exist to remove the effort and syntax difficulty of raising status messages to
	/// log (i.e. status) upon receipt of a event in the Client.
	/// </summary>
	public static class StatusMessageRaiserExtensions
	{
		public static void ClearValidationStatusMessage(this IStatusMessageRaiser raiser)
		{
			// Each overload passes the raiser as both target and sender. Only the (object sender,
			// args) overload lets the caller choose the sender.
			_RaiseStatusMessage(raiser, raiser, StatusMessageEventArgs.CreateEmptyValidationMessage());
		}

		public static void ClearAllStatusMessages(this IStatusMessageRaiser raiser)
		{
			_RaiseStatusMessage(raiser, raiser, StatusMessageEventArgs.CreateClearAllMessage());
		}

		/// <summary>
		/// Raises the status message.
		/// </summary>
		/// <param name="raiser">The raiser.</param>
		/// <param name="message">The message.</param>
		public static void RaiseStatusMessage(this IStatusMessageRaiser raiser, string message)
		{
			_RaiseStatusMessage(raiser, raiser, new StatusMessageEventArgs(message));
		}

		public static void RaiseStatusMessage(this IStatusMessageRaiser raiser, ValidationLevel level, string validationMessage)
		{
			_RaiseStatusMessage(raiser, raiser, new StatusMessageEventArgs(level, validationMessage));
		}

		/// <summary>
		/// Raises the status message.
		/// </summary>
		/// <param name="raiser">The raiser.</param>
		/// <param name="message">The message.</param>
		/// <param name="ex">The ex.</param>
		public static void RaiseStatusMessage(this IStatusMessageRaiser raiser, string message, Exception ex)
		{
			_RaiseStatusMessage(raiser, raiser, new StatusMessageEventArgs(message, ex));
		}

		/// <summary>
		/// Raises the status message.
		/// </summary>
		/// <param name="raiser">The raiser.</param>
		/// <param name="ex">The exception.</param>
		public static void RaiseStatusMessage(this IStatusMessageRaiser raiser, Exception ex)
		{
			// ex must not be null, because its Message is read before anything is raised.
			_RaiseStatusMessage(raiser, raiser, new StatusMessageEventArgs(ex.Message, ex));
		}

		public static void RaiseStatusMessage(this IStatusMessageRaiser raiser, CalcResultInfo info)
		{
			// A CalcResultInfo can give several messages, and each one is raised as its own event.
			foreach (StatusMessageEventArgs args in StatusMessageEventArgs.ToStatusMessageEventArgsSet(info))
			{
				_RaiseStatusMessage(raiser, raiser, args);
			}
		}

        public static void RaiseStatusMessage(this IStatusMessageRaiser raiser, StatusMessageEventArgs args)
		{
			_RaiseStatusMessage(raiser, raiser, args);
		}

		// standard safe raising of a status event
		/// <summary>
		/// Raises the status message.
		/// </summary>
		/// <param name="raiser">The raiser.</param>
		/// <param name="sender">The sender.</param>
		/// <param name="args">The args.</param>
		public static void RaiseStatusMessage(this IStatusMessageRaiser raiser, object sender, StatusMessageEventArgs args)
		{
			_RaiseStatusMessage(raiser, sender, args);
		}

		/// <summary>
		/// All overloads send through here, so raiser.RaiseStatusMessage is the one place events go
		/// out. A null raiser throws.
		/// </summary>
		private static void _RaiseStatusMessage(IStatusMessageRaiser raiser, object sender, StatusMessageEventArgs args)
		{
			 raiser.RaiseStatusMessage(sender, args);  
		}
	}
}
