/*
 * Holds the inputs for a retrieve across several join definitions: target assembly, class and
 * method names, the join definitions, an optional item id, a from/to range, a transaction-name
 * flag and switches for history, validation and item loading. Each public constructor starts
 * Parameter at null and gives ExtraArguments a new empty dictionary, so no two instances share
 * that map. Most values can still be changed through setters after construction.
 * IsTransactionNameRemoved and the ExtraArguments reference have no setter, so they cannot be
 * replaced.
 */
namespace Velroren.AvocetVM.Client.Screens
{
	using System;
	using System.Collections.Generic;
	using Velroren.AvocetVM.ItemCore.JoinDefs;
	using Velroren.AvocetVM.BusinessInvoker;
	using Velroren.AvocetVM.Utilities;

    public class OnGetMultiRetrieveParametersArgs : EventArgs, ISaveOrRetrieveParametersArgs
	{
		private InvokerParameter _parameter;
		private string _assemblyName;
		private string _className;
		private string _methodName;
		private string _itemId;
		private TransactionJoinDefBase[] _joinDefs;
		private DateTime _from;
		private DateTime _to;
		private bool _isTransactionNameRemoved;
		private Dictionary<string, object> _extraArguments;
		/// <summary>
		/// Keeps the enum's default value unless the longest constructor or the setter assigns it.
		/// </summary>
		private GetHistoryDataEnum _getHistory;
		/// <summary>
		/// Both flags start true through their initializers, so the two shorter constructors leave
		/// them true; only the longest constructor, or a setter, can make them false.
		/// </summary>
		private bool _doValidations = true;
		private bool _getItem = true;

		private OnGetMultiRetrieveParametersArgs()
		{
		}

		public OnGetMultiRetrieveParametersArgs(
			string assemblyName, 
			string className,
			string methodName,
			TransactionJoinDefBase[] joinDefs,
			DateTime from, 
			DateTime to,
			bool isTransactionNameRemoved)
		{
			this._assemblyName = assemblyName;
			this._className = className;
			this._methodName = methodName;
			this._joinDefs = joinDefs;
			this._from = from;
			this._to = to;
			this._isTransactionNameRemoved = isTransactionNameRemoved;
			// Parameter starts null, and a caller fills it in later through the setter.
			this._parameter = null;
			this._extraArguments = new Dictionary<string, object>();
		}


		/// <summary>
		/// Takes the same values as the first constructor plus an item id. It does not chain, so it
		/// repeats every assignment itself, and GetHistory keeps its default.
		/// </summary>
		public OnGetMultiRetrieveParametersArgs(
			string assemblyName, 
			string className,
			string methodName,
			TransactionJoinDefBase[] joinDefs,
			string itemId,
			DateTime from, 
			DateTime to,
			bool isTransactionNameRemoved)
		{
			this._assemblyName = assemblyName;
			this._className = className;
			this._methodName = methodName;
			this._joinDefs = joinDefs;
			this._itemId = itemId;
			this._from = from;
			this._to = to;
			this._isTransactionNameRemoved = isTransactionNameRemoved;
			this._parameter = null;
			this._extraArguments = new Dictionary<string, object>();
		}

		/// <summary>
		/// Runs the seven-argument constructor first, so ItemId stays null here; it then overwrites
		/// the history choice and the two flags with the given values, e.g. passing doValidations
		/// false turns off the initializer's true.
		/// </summary>
		public OnGetMultiRetrieveParametersArgs(
			string assemblyName, 
			string className,
			string methodName,
			TransactionJoinDefBase[] joinDefs,
			DateTime from, 
			DateTime to,
			bool isTransactionNameRemoved,
			GetHistoryDataEnum getHistoryData,
			bool doValidations,
			bool getItems) : 
			this(assemblyName, className, methodName, joinDefs, from, to, isTransactionNameRemoved)
		{
			this._getHistory = getHistoryData;
			this._doValidations = doValidations;
			this._getItem = getItems;
		}

		public InvokerParameter Parameter
		{
			get { return this._parameter; }
			set { this._parameter = value; }
		}

		public string AssemblyName
		{
			get { return this._assemblyName; }
			set { this._assemblyName = value; }
		}

		public string ClassName
		{
			get { return this._className; }
			set { this._className = value; }
		}

		public string MethodName
		{
			get { return this._methodName; }
			set { this._methodName = value; }
		}

		public string ItemId
		{
			get { return this._itemId; }
			set { this._itemId = value; }
		}

		public TransactionJoinDefBase[] JoinDefs
		{
			get { return this._joinDefs; }
			set { this._joinDefs = value; }
		}

		public DateTime From
		{
			get { return this._from; }
			set { this._from = value; }
		}

		public DateTime To
		{
			get { return this._to; }
			set { this._to = value; }
		}

		/// <summary>
		/// Has no setter, so the value is fixed by whichever constructor ran.
		/// </summary>
		public bool IsTransactionNameRemoved
		{
			get { return this._isTransactionNameRemoved; }
		}

		/// <summary>
		/// The dictionary reference cannot be replaced, but entries added to it are seen by every
		/// holder of this instance.
		/// </summary>
		public Dictionary<string, object> ExtraArguments
		{
			get { return this._extraArguments; }
		}

        public bool DoValidations
        {
            get { return _doValidations; }
            set { _doValidations = value; }
        }

		public bool GetItem
		{
			get { return _getItem; }
			set { _getItem = value; }
		}

		public GetHistoryDataEnum GetHistory
		{
			get { return _getHistory; }
			set { _getHistory = value; }
		}
	}
}
