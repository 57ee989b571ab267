#region Using Directive

using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.ProcessCore;

using Velroren.AvocetVM.Resources;

using System;
using System.Collections.Generic;

using Velroren.AvocetVM.BusinessInvoker;
using Velroren.AvocetVM.UI;

#endregion // Using Directives

namespace Velroren.AvocetVM.Utilities
{
	//-------------------------------------------------------------------------

	/// <summary>
	/// Utility functions for using <see cref="IBackgroundWorker"/> objects.
	/// </summary>

	public static class BackgroundWorkerUtils
	{
		///////////////////////////////////////////////////////////////////////

		#region Static Public Methods

		///////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Gets a read only list of supported <see cref="MessageType"/> values.
		/// </summary>
		public static ReadOnlyCollectionWrapper<MessageType> GetMessageTypes()
		{
			// Built fresh on every call, so callers get their own wrapper and the order follows
			// Enum.GetValues, which is the ascending order of the underlying values.
			List<MessageType> list = new List<MessageType>();

			foreach ( MessageType messageType in Enum.GetValues( typeof( MessageType ) ) )
			{
				list.Add( messageType );
			}

			return new ReadOnlyCollectionWrapper<MessageType>( list );
		}

		/// <summary>
		/// Gets the built-in <see cref="MessageTargets"/> for a given
		/// <see cref="MessageType"/>.
		/// </summary>
		/// <param name="messageType">
		/// The <see cref="MessageType"/> value of interest.
		/// </param>
		/// <returns>
		/// The built-in <see cref="MessageTargets"/> for the given
		/// <see cref="MessageType"/>.
		/// </returns>

		public static MessageTargets GetDefaultMessageTargets( MessageType messageType )
		{
			MessageTargets messageTargets = MessageTargets.None;

			// Every MessageType must map to a target here; a new enum member without a case
			// reaches the default branch and throws instead of silently sending nowhere.
			switch ( messageType )
			{
				case MessageType.Status:
					// Status messages only replace the screen text; they are never logged or
					// traced by default.
					messageTargets = MessageTargets.ScreenReplace;
					break;
				case MessageType.Info:
					messageTargets = MessageTargets.ScreenAndTrace;
					break;
				case MessageType.Warning:
					messageTargets = MessageTargets.ScreenAndTrace;
					break;
				case MessageType.Error:
					// Errors go to every target, including the database log through the process
					// host.
					messageTargets = MessageTargets.All;
					break;
				case MessageType.Detail:
					messageTargets = MessageTargets.Trace;
					break;
				default:
					// This throw is reached only for a MessageType value with no case above, such
					// as a newly added member or a cast integer.
					throw new VmLogicalException(
						"All enum values added to the " +
						"MessageType enumeration need to be handled here." );
			}

			return messageTargets;
		}

		//---------------------------------------------------------------------

		/// <summary>
		/// A simple utility function to fixup the context of a background
		/// worker thread. 
		/// Must be called by worker thread functions, as needed.
		/// </summary>
		/// <param name="invokerContext">
		/// The <see cref="InvokerContext"/> instance to use in setting up the
		/// worker thread.
		/// This value may not be null.
		/// </param>
		/// <exception cref="System.ArgumentNullException">
		/// Thrown when the invokerContext is null.
		/// </exception>
		public static void FixupWorkerThreadContext(
			InvokerContext invokerContext )
		{
			// Checked before touching CurrentCulture so a missing context fails with a clear
			// argument error rather than a null reference.
			if ( invokerContext == null )
				throw new ArgumentNullException( "invokerContext" );

			// Setup Culture on worker thread

			ThreadUtils.CurrentCulture =
				CultureUtils.GetCorrectedCulture(
					invokerContext.CurrentCulture );
		}

		#endregion //Public Methods

		///////////////////////////////////////////////////////////////////////

		#region Service Methods

		///////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Deliver a message of type
		/// <see cref="MessageType.Info" /> using the worker.
		/// </summary>
		/// <param name="worker">
		/// The <see cref="IBackgroundWorker"/> that is to deliver the
		/// message.
		/// </param>
		/// <param name="message">
		/// The message to deliver.
		/// </param>

		public static void RaiseStatus( IBackgroundWorker worker,
			string message )
		{
			// This two-argument form always uses Info, so the targets come from the worker's Info
			// mapping, not from Status.
			_RaiseStatus( worker, message, MessageType.Info );
		}

		/// <summary>
		/// Deliver a message of the given <see cref="MessageType" />
		/// using the worker.
		/// </summary>
		/// <param name="worker">
		/// The <see cref="IBackgroundWorker"/> that is to deliver the
		/// message.
		/// </param>
		/// <param name="message">
		/// The message to deliver.
		/// </param>
		/// <param name="messageType">
		/// One of the <see cref="MessageType"/> enumeration values.
		/// </param>
		/// <param name="currentItem">
		/// Optional. The detailed status item. This value identifies the
		/// item for which the information applies.
		/// </param>

		public static void RaiseStatus( IBackgroundWorker worker,
			string message, MessageType messageType,
			string currentItem = null )
		{
			_RaiseStatus( worker, message, messageType, currentItem );
		}

		/// <summary>
		/// Deliver a message of type
		/// <see cref="MessageType.Error" /> using the worker.
		/// </summary>
		/// <param name="worker">
		/// The <see cref="IBackgroundWorker"/> that is to deliver the
		/// message.
		/// </param>
		/// <param name="ex">
		/// The exception associated with the message.
		/// </param>

		public static void RaiseStatus( IBackgroundWorker worker,
			Exception ex )
		{
			// A null exception produces no message at all, not even an empty one.
			if ( ex == null )
				return;

			// Uses the exception's own Message text; the overload taking a separate message lets
			// callers override it.
			_RaiseException( worker, ex.Message, ex, MessageType.Error );
		}

		/// <summary>
		/// Deliver a message of the given
		/// <see cref="MessageType"/> using the worker.
		/// </summary>
		/// <param name="worker">
		/// The <see cref="IBackgroundWorker"/> that is to deliver the
		/// message.
		/// </param>
		/// <param name="ex">
		/// The exception associated with the message.
		/// </param>
		/// <param name="messageType">
		/// One of the <see cref="MessageType"/> enumeration values.
		/// </param>

		public static void RaiseStatus( IBackgroundWorker worker,
			Exception ex, MessageType messageType )
		{
			if ( ex == null )
				return;

			_RaiseException( worker, ex.Message, ex, messageType );
		}

		/// <summary>
		/// Deliver a message of type
		/// <see cref="MessageType.Error" /> using the worker.
		/// </summary>
		/// <param name="worker">
		/// The <see cref="IBackgroundWorker"/> that is to deliver the
		/// message.
		/// </param>
		/// <param name="message">
		/// The message to deliver.
		/// </param>
		/// <param name="ex">
		/// The exception associated with the message.
		/// </param>

		public static void RaiseStatus( IBackgroundWorker worker,
			string message, Exception ex )
		{
			// The exception may be null here; the message is then delivered without exception
			// details.
			_RaiseException( worker, message, ex, MessageType.Error );
		}

		/// <summary>
		/// Deliver a message of the given
		/// <see cref="MessageType"/> using the worker.
		/// </summary>
		/// <param name="worker">
		/// The <see cref="IBackgroundWorker"/> that is to deliver the
		/// message.
		/// </param>
		/// <param name="message">
		/// The message to deliver.
		/// </param>
		/// <param name="ex">
		/// The exception associated with the message.
		/// </param>
		/// <param name="messageType">
		/// One of the <see cref="MessageType"/> enumeration values.
		/// </param>

		public static void RaiseStatus( IBackgroundWorker worker,
			string message, Exception ex, MessageType messageType )
		{
			_RaiseException( worker, message, ex, messageType );
		}

		//---------------------------------------------------------------------

		/// <summary>
		/// Delivers the given message based on the given message type.
		/// </summary>
		/// <param name="worker">
		/// The <see cref="IBackgroundWorker"/> that is to deliver the
		/// message.
		/// </param>
		/// <param name="message">
		/// The message to deliver.
		/// </param>
		/// <param name="messageType">
		/// The type of message.
		/// </param>
		/// <param name="currentItem">
		/// Optional. The detailed status item. This value identifies the
		/// item for which the information applies.
		/// </param>

		private static void _RaiseStatus( IBackgroundWorker worker,
			string message, MessageType messageType, string currentItem =
			null )
		{
			// A null worker makes every raise a no-op, so callers may pass an optional worker
			// without checking it.
			if ( worker == null )
				return;

			// Gets the message targets based on the message type

			MessageTargets messageTargets =
				worker.GetMessageTargets( messageType );

			// Report status to screen

			if ( worker.Worker != null )
			{
				// If we're outputting to the screen fixup the message and 
				// number of total issues

				if ( _IsScreenTarget( messageTargets ) )
				{
					// Create an event argument to carry the data for the UI

					StatusMessageEventArgs e =
						new StatusMessageEventArgs( message, currentItem );

					// Screen delivery failures are swallowed so a broken or detached UI never
					// stops the background job.
					try
					{
						// For UI firewall (BackgroundWorker implements ISynch), 
						// fires ProgressChanged

						worker.Worker.ReportProgress( 0, e );
					}
					catch ( Exception )
					{
					}
				}
				else if ( _IsScreenReplaceTarget( messageTargets ) )
				{
					// Create an event argument to carry the data for the UI

					StatusMessageEventArgs e =
						new StatusMessageEventArgs( message, false, null );

					// Replace-style messages are built without a current item; Screen takes
					// precedence over ScreenReplace when both bits are set, so only one screen
					// report is made.
					try
					{
						// For UI firewall (BackgroundWorker implements ISynch), 
						// fires ProgressChanged

						worker.Worker.ReportProgress( 0, e );
					}
					catch ( Exception )
					{
					}
				}

			}

			// Report status to database and trace

			IProcess worker2 = worker as IProcess;

			// Logging and the cancellation check only happen for workers that are also processes;
			// a plain worker gets screen output only.
			if ( worker2 != null )
			{
				// We already have the correct message to log as the caller
				// has passed the correct message

				LogMessage lmessage = new LogMessage( message );

				// Logging comes before the cancellation check so the message is recorded even when
				// this call then throws.
				_PostProcessMessage( worker2.ProcessHost, lmessage,
					messageTargets );

				// A status raise doubles as a cancellation point: it can throw after the message
				// is posted.
				ThrowIfCancellationRequested( worker );
			}
		}

		//---------------------------------------------------------------------	

		/// <summary>
		/// Throws an exception if cancellation has been requested.
		/// </summary>
		/// <param name="worker">
		/// The <see cref="IBackgroundWorker"/> that is to deliver the
		/// message.
		/// </param>

		public static void ThrowIfCancellationRequested(
			IBackgroundWorker worker )
		{
			IProcess process = worker as IProcess;

			if ( process != null )
			{
				// Throws only when a cancel was requested and the process does not handle
				// cancellation itself; with HandleCancelled set, the worker is left to stop on its
				// own.
				if ( process.CheckCancelRun() && !process.HandleCancelled )
				{
					// A plain Exception is thrown, so callers cannot distinguish cancellation by
					// type, only by message.
					throw new Exception( ResMgr.GetString(
						"Component.Process.Canceled",
						"Canceled process run." ) );
				}
			}
		}

		//---------------------------------------------------------------------

		/// <summary>
		/// Delivers the message and exception based on the given message type.
		/// </summary>
		/// <param name="worker">
		/// The <see cref="IBackgroundWorker"/> that is to deliver the
		/// message.
		/// </param>
		/// <param name="message">
		/// The message to deliver.
		/// </param>
		/// <param name="ex">
		/// The exception associated with the message.
		/// </param>
		/// <param name="messageType">
		/// The type of message.
		/// </param>

		private static void _RaiseException( IBackgroundWorker worker,
			string message, Exception ex, MessageType messageType )
		{
			// Like the status path, a null worker silently drops the message.
			if ( worker == null )
				return;

			// Gets the message target based on the message type

			MessageTargets messageTargets =
				worker.GetMessageTargets( messageType );

			// Report status to screen

			if ( worker.Worker != null && _IsScreenTarget( messageTargets ) )
			{
				// Create an event argument to carry the data for the UI

				StatusMessageEventArgs e =
					( ex == null ) ? new StatusMessageEventArgs( message, ( string )null ) :
					new StatusMessageEventArgs( message, ex );

				// Exception messages go to the screen only for the Screen bit; ScreenReplace alone
				// is not shown here.
				try
				{
					// For UI firewall (BackgroundWorker implements ISynch),
					// fires ProgressChanged

					worker.Worker.ReportProgress( 0, e );
				}
				catch ( Exception )
				{
				}
			}

			// Report status to database and trace

			IProcess worker2 = worker as IProcess;

			// Unlike the status path, no cancellation check follows, so raising an error never
			// throws for a pending cancel.
			if ( worker2 != null )
			{
				// We already have the correct message to log as the caller
				// has passed the correct message

				LogMessage lmessage = ( ex == null ) ? new LogMessage( message )
					: new LogMessage( ex, message );

				_PostProcessMessage( worker2.ProcessHost, lmessage,
					messageTargets );
			}
		}

		///////////////////////////////////////////////////////////////////////

		#endregion // Service Methods

		///////////////////////////////////////////////////////////////////////

		#region Static Public Methods

		///////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Function to report progress only if there's a BackgroundWorker.
		/// If there's an IProcess also, then it checks if cancellation has
		/// been requested (and reported progress first), and if it has,
		/// it records the cancellation in the IProcess and throws an
		/// exception.
		/// </summary>
		/// <param name="worker">
		/// The <see cref="IBackgroundWorker"/> that is to deliver the
		/// message.
		/// </param>
		/// <param name="progress">
		/// The progress, a % between 0 and 100. If the value is greater
		/// than 100, it's truncated to 100.
		/// </param>
		/// <param name="message">
		/// The message to deliver.
		/// </param>

		public static void ReportProgress( IBackgroundWorker worker,
			int progress, string message )
		{
			// The worker must not be null here, unlike RaiseStatus; the private helper
			// dereferences it directly.
			_ReportProgress( worker, progress, message );
		}

		/// <summary>
		/// This report progress will just return the data send and also reset
		/// the Percentage value to 100 through the ProgressEventArgs if the
		/// percentage value is greater than 100.
		/// </summary>
		public static void ReportProgressData( IBackgroundWorker worker,
			int progress, object data )
		{
			// Throws NullReferenceException for a null worker; only the ReportProgress call itself
			// is guarded.
			if ( worker.Worker != null )
			{
				try
				{
					// Values over 100 are clamped, e.g. 130 is reported as 100; negative values
					// pass through unchanged.
					worker.Worker.ReportProgress( progress > 100 ? 100 : progress, data );
				}
				catch ( Exception )
				{
				}
			}
		}

		/// <summary>
		/// Function to report progress only if there's a BackgroundWorker.
		/// If there's an IProcess also, then it checks if cancellation has
		/// been requested (and reported progress first), and if it has,
		/// it records the cancellation in the IProcess and throws an
		/// exception.
		/// </summary>
		/// <param name="worker">
		/// The <see cref="IBackgroundWorker"/> that is to deliver the
		/// message.
		/// </param>
		/// <param name="progress">
		/// The progress, a % between 0 and 100. If the value is greater
		/// than 100, it's truncated to 100.
		/// </param>

		public static void ReportProgress( IBackgroundWorker worker,
			int progress )
		{
			// An empty message rather than null is passed so the event arguments always carry a
			// string.
			_ReportProgress( worker, progress, String.Empty );
		}

		/// <summary>
		/// Function to report progress only if there's a BackgroundWorker.
		/// If there's an IProcess also, then it checks if cancellation has
		/// been requested (and reported progress first), and if it has,
		/// it records the cancellation in the IProcess and throws an
		/// exception.
		/// </summary>
		/// <param name="worker">
		/// The <see cref="IBackgroundWorker"/> that is to deliver the
		/// message.
		/// </param>
		/// <param name="progress">
		/// The progress, a % between 0 and 100. If the value is greater
		/// than 100, it's truncated to 100.
		/// </param>
		/// <param name="message">
		/// The message to deliver.
		/// </param>

		private static void _ReportProgress( IBackgroundWorker worker,
			int progress, string message )
		{
			// Report status to screen

			if ( worker.Worker != null )
			{
				// Create an event argument to carry the data for the UI

				StatusMessageEventArgs e =
					new StatusMessageEventArgs( progress, message );

				// Exceptions from reporting are ignored so progress display can never abort the
				// work.
				try
				{
					// For UI firewall (BackgroundWorker implements ISynch),
					// fires ProgressChanged

					if ( worker.Worker.WorkerReportsProgress )
					{
						// Clamped to 100 for the percentage only; the event args still hold the
						// original value, e.g. 150.
						worker.Worker.ReportProgress( progress > 100 ?
							100 : progress, e );
					}
				}
				catch ( Exception )
				{
				}

				// Check for cancelled.

				IProcess process = worker as IProcess;

				// The cancellation check sits inside the Worker check, so a process without a
				// BackgroundWorker is never cancelled here.
				if ( process != null && process.CheckCancelRun() &&
					!process.HandleCancelled )
				{
					// Get message target for Info messages

					MessageTargets messageTargets =
						worker.GetMessageTargets( MessageType.Info );

					// Log that cancelation was processed.

					LogMessage lmessage = new LogMessage( ResMgr.GetString(
						"Component.Process.Canceled",
						"Canceled process run." ) );

					// The cancel notice is logged with Info targets before throwing so the run
					// record shows why it stopped.
					_PostProcessMessage( process.ProcessHost,
						lmessage, messageTargets );

					throw new Exception( ResMgr.GetString(
						"Component.Process.Canceled",
						"Canceled process run." ) );
				}
			}
		}

		//---------------------------------------------------------------------

		private static void _PostProcessMessage( IProcessHost host,
			LogMessage message, MessageTargets targets )
		{
			// With no host, or no message, nothing is logged or traced; the screen side is handled
			// by the callers.
			if ( host != null && message != null )
			{
				// If targeting database

				if ( _IsDatabaseTarget( targets ) )
				{
					// Database and trace are independent bits, so one message can go to both.
					host.LogMessage( message );
				}

				// If targeting trace
				if ( _IsTraceTarget( targets ) )
				{
					host.TraceMessage( message );
				}
			}
		}

		//---------------------------------------------------------------------

		private static bool _IsTraceTarget( MessageTargets target )
		{
			// A full mask test, so a combined flag counts only when all of its bits are set.
			if ( ( target & MessageTargets.Trace ) == MessageTargets.Trace )
				return true;
			return false;
		}

		private static bool _IsScreenTarget( MessageTargets target )
		{
			if ( ( target & MessageTargets.Screen ) == MessageTargets.Screen )
				return true;
			return false;
		}

		private static bool _IsScreenReplaceTarget( MessageTargets target )
		{
			if ( ( target & MessageTargets.ScreenReplace )
				== MessageTargets.ScreenReplace )
				return true;
			return false;
		}

		private static bool _IsDatabaseTarget( MessageTargets target )
		{
			if ( ( target & MessageTargets.Database ) ==
				MessageTargets.Database )
				return true;
			return false;
		}

		#endregion // Static Methods
	}
}
