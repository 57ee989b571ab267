using System.Collections.Generic;
using System.Diagnostics;
using Velroren.AvocetVM.BusinessInvoker;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Scheduler;

namespace Velroren.AvocetVM.Client.Utilities
{
	/// <summary>
	/// Event args for a client's RunProcess invoker call.  This should be passed into the invoker.
	/// </summary>
	/// <seealso cref="Velroren.AvocetVM.Client.Controllers.RunProcessController"/>
	public class GetRunProcessInvokerParametersArgs : BubbleArgs
	{
		#region Fields (10) 

		/// <summary>
		/// One parameter list per app server item. The setter swaps null for an empty dictionary,
		/// so readers never need a null check.
		/// </summary>
		private Dictionary<Item, List<InvokerParameter>> _appSrvsInvokerParameters;
		private string _processName;
		private bool _isAsync;
		private bool _isAutoUpdateProgress;
		private bool _isAllOrNothing;
		private bool _autoThrowErrors;
		private bool _isIndeterminateProgress;
		private object _args;
		private List<InvokerParameter> _parameters;
		private List<string> _codeLists;
		#endregion Fields 

		#region Constructors (2) 

		/// <summary>
		/// Kept private so every instance goes through the public constructor, which sets the
		/// defaults and creates the collections.
		/// </summary>
		private GetRunProcessInvokerParametersArgs()
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="GetRunProcessInvokerParametersArgs"/> class.
		/// </summary>
		/// <param name="processName">Name of the process.</param>
		/// <param name="args">The args.</param>
		/// <param name="isAsync">if set to <c>true</c> [is async].</param>
		/// <param name="isAutoUpdateProgress">if set to <c>true</c> [is automatic update progress].</param>
		/// <param name="isIndeterminateProgress">if set to <c>true</c> [is indeterminate progress].</param>
		public GetRunProcessInvokerParametersArgs(string processName, object args, bool isAsync, bool isAutoUpdateProgress, bool isIndeterminateProgress)
		{
			// ProcessName and Args have getters only, so they stay fixed for the life of the
			// instance.
			_processName = processName;
			_args = args;

			// override the default defensible setting
			_isAllOrNothing = true; 
			_autoThrowErrors = true;

			_isAsync = isAsync;
			_isAutoUpdateProgress = isAutoUpdateProgress;
			_isIndeterminateProgress = isIndeterminateProgress;

			// Created here so Parameters, CodeLists and AppSrvsInvokerParameters are never null.
			// Their setters keep that rule by swapping null for an empty collection.
			_parameters = new List<InvokerParameter>();
			_codeLists = new List<string>(); // either the ProcessName on this object or this string should be populated, not both.
			_appSrvsInvokerParameters = new Dictionary<Item, List<InvokerParameter>>();

			// Default with no options. The caller sets them after construction if needed.
			RunProcessOptions = RunProcessOptions.None;

			// On by default. Set it to false to skip the server lookup.
			FindServerToRun = true;
		}
		#endregion Constructors

		/// <summary>
		/// Gets or sets a value indicating whether [find server to run].
		/// </summary>
		/// <value><c>true</c> if [find server to run]; otherwise, <c>false</c>.</value>
		public bool FindServerToRun { get; set; }

		/// <summary>
		/// Gets or sets the run process options.
		/// </summary>
		/// <value>The run process options.</value>
		public RunProcessOptions RunProcessOptions { get; set; } 

		#region Properties (10) 

		/// <summary>
		/// Gets or sets the app SRVS invoker parameters.
		/// </summary>
		/// <value>The app SRVS invoker parameters.</value>
		public Dictionary<Item, List<InvokerParameter>> AppSrvsInvokerParameters
		{
			get { return _appSrvsInvokerParameters; }
			set { _appSrvsInvokerParameters = value ?? new Dictionary<Item, List<InvokerParameter>>(); }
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
		/// Gets a value indicating whether this invocation should be called in an async way.
		/// </summary>
		/// <value><c>true</c> if this instance is async; otherwise, <c>false</c>.</value>
		public bool IsAsync
		{
			get { return _isAsync; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance should automatically update progress
		/// at the controller level when the underlying process raises a Progress events.  If true, the
		/// Controller will process the progress event.
		/// </summary>
		/// <value><c>true</c> if this instance automatic update progress; otherwise, <c>false</c>.</value>
		public bool IsAutoUpdateProgress
		{
			[DebuggerStepThrough]
			get { return _isAutoUpdateProgress; }
			[DebuggerStepThrough]
			set { _isAutoUpdateProgress = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is all or nothing.  If this is set to
		/// true, the Commit operation will be a SaveChanges, otherwise the Commit-type operation will
		/// be an AcceptChanges.
		/// </summary>
		/// <value><c>true</c> if this instance is all or nothing; otherwise, <c>false</c>.</value>
		public bool IsAllOrNothing
		{
			[DebuggerStepThrough]
			get { return _isAllOrNothing; }
			[DebuggerStepThrough]
			set { _isAllOrNothing = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance should autho throw the errors
		/// it finds. If this value is false, the Controller will simply not throw the exceptions, and instead
		/// will return them in the 'AfterProcessCompletedEventArgs' object. The client
		/// will take responsibility for the exceptions at that point.
		/// </summary>
		/// <value><c>true</c> if [automatic throw errors]; otherwise, <c>false</c>.</value>
		public bool AutoThrowErrors
		{
			[DebuggerStepThrough]
			get { return _autoThrowErrors; }
			[DebuggerStepThrough]
			set { _autoThrowErrors = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is indeterminate progress.
		/// </summary>
		/// <value><c>true</c> if this instance is indeterminate progress; otherwise, <c>false</c>.</value>
		public bool IsIndeterminateProgress
		{
			[DebuggerStepThrough]
			get { return _isIndeterminateProgress; }
			[DebuggerStepThrough]
			set { _isIndeterminateProgress = value; }
		}

		/// <summary>
		/// Gets the args.
		/// </summary>
		/// <value>The args.</value>
		public object Args
		{
			get { return _args; }
		}

		/// <summary>
		/// Gets or sets the parameters.
		/// </summary>
		/// <value>The parameters.</value>
		public List<InvokerParameter> Parameters
		{
			get { return _parameters; }
			// Assigning null gives a fresh empty list, so callers that kept the old list no longer
			// share it with this instance.
			set { _parameters = value ?? new List<InvokerParameter>(); }
		}

		/// <summary>
		/// Gets or sets the code lists.
		/// </summary>
		/// <value>The code lists.</value>
		public List<string> CodeLists
		{
			get { return _codeLists; }
			set { _codeLists = value ?? new List<string>(); }
		}
		#endregion Properties
	}
}
