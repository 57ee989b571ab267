using System;
using System.Collections.Generic;
using System.Diagnostics;
using Velroren.AvocetVM.BusinessInvoker;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Client.Utilities
{
	/// <summary>
	/// Event args that get passed to the 'postprocess' progress handler, which would typically assign a
	/// WorkUI variable for the Busy status shown at the bottom of most forms.
	/// </summary>
	public class AfterProcessCompletedEventArgs : BubbleArgs
	{
		/// <summary>
		/// Defaults to the localized "Ready" text, so a handler that sets nothing still shows a
		/// neutral status.
		/// </summary>
		private string _statusMessage = Resources.ResMgr.GetString("Ready", "Ready");
		/// <summary>
		/// Starts true. The member is obsolete, and the value is kept only for callers that still
		/// read it.
		/// </summary>
		private bool _doEndWorkUi = true;
		private bool _cancelled;
		private bool _isAsync;
		private string _processName;
		private List<InvokerReturn> _invokerReturns;
		private ReadOnlyList<Exception> _exceptions;

		private AfterProcessCompletedEventArgs()
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="AfterProcessCompletedEventArgs"/> class.
		/// </summary>
		/// <param name="processName">Name of the process.</param>
		/// <param name="invokerReturns">The invoker returns.</param>
		/// <param name="exceptions">The exceptions.</param>
		/// <param name="isAsync">if set to <c>true</c> [is asynchronous].</param>
		/// <param name="cancelled">if set to <c>true</c> [cancelled].</param>
		public AfterProcessCompletedEventArgs(string processName, List<InvokerReturn> invokerReturns,
			IEnumerable<Exception> exceptions, bool isAsync, bool cancelled)
		{
			_processName = processName;
			// Stored as passed, with no copy and no null check, so InvokerReturns may be null and
			// shares the caller's list.
			_invokerReturns = invokerReturns;
			// The exceptions are wrapped read-only so handlers can inspect them but not change the
			// set.
			_exceptions = ReadOnlyList.CreateSafe(exceptions);
			_isAsync = isAsync;
			_cancelled = cancelled;
		}

		/// <summary>Gets or sets the status message.
		/// </summary>
		/// <value>The status message.</value>
		public string StatusMessage
		{
			get { return _statusMessage; }
			set { _statusMessage = value; }
		}

		/// <summary>Gets a value indicating whether [cancelled].
		/// </summary>
		/// <value><c>true</c> if [cancelled]; otherwise, <c>false</c>.</value>
		public bool Cancelled
		{
			get { return _cancelled; }
		}

		/// <summary>
		/// Gets a value indicating whether this instance is asynchronous.
		/// </summary>
		/// <value><c>true</c> if this instance is asynchronous; otherwise, <c>false</c>.</value>
		public bool IsAsync
		{
			get { return _isAsync; }
		}

		/// <summary>
		/// Gets the name of the process.
		/// </summary>
		/// <value>The name of the process.</value>
		public string ProcessName
		{
			get { return _processName; }
		}

		/// <summary>
		/// Gets the invoker returns.
		/// </summary>
		/// <value>The invoker returns.</value>
		public List<InvokerReturn> InvokerReturns
		{
			get { return _invokerReturns; }
		}

		/// <summary>
		/// Gets the exceptions.
		/// </summary>
		/// <value>The exceptions.</value>
		public ReadOnlyList<Exception> Exceptions
		{
			[DebuggerStepThrough]
			get { return _exceptions; }
		}

		/// <summary>Gets or sets a value indicating whether [do end work UI]. This will end the busy status label.
		/// </summary>
		/// <value><c>true</c> if [do end work UI]; otherwise, <c>false</c>.</value>
		[Obsolete] // handled in Controller now
		public bool DoEndWorkUi
		{
			get { return _doEndWorkUi; }
			set { _doEndWorkUi = value; }
		}
	}
}
