/*
 * Holds the inputs for retrieving one item of one transaction type: target assembly, class and
 * method names, the transaction type, an item id, a from/to range, a transaction-name flag and
 * switches for history, validation and item loading. Both public constructors funnel into one
 * private initializer, so each of them sets every field in the same place and gives ExtraArguments
 * a new empty dictionary. The shorter constructor asks for no history data and turns validation
 * and item loading on.
 */
namespace Velroren.AvocetVM.Client.Screens
{
	using System;
	using System.Collections.Generic;
	using Velroren.AvocetVM.BusinessInvoker;
	using Velroren.AvocetVM.Utilities;

	public class OnGetRetrieveParametersArgs : EventArgs, ISaveOrRetrieveParametersArgs
	{
		private GetHistoryDataEnum _getHistory;
		private InvokerParameter _parameter;
		private string _assemblyName;
		private string _className;
		private string _methodName;
		private string _transactionType;
		private string _itemId;
		private DateTime _from;
		private DateTime _to;
		private bool _isTransactionNameRemoved;
		private Dictionary<string, object> _extraArguments;
		/// <summary>
		/// The private initializer overwrites these initializers in both public constructors, so
		/// the constructor arguments decide the final values.
		/// </summary>
		private bool _doValidations = true;
		private bool _getItem = true;

		private OnGetRetrieveParametersArgs()
		{
		}

		public OnGetRetrieveParametersArgs(
			string assemblyName, 
			string className,
			string methodName,
			string transactionType,
			string itemId,
			DateTime from, 
			DateTime to,
			bool isTransactionNameRemoved)
		{
			// Passes DoNotGetHistoryData with validation and item loading set to true, which
			// matches calling the longer constructor with those three values.
			this._Initialize(
				assemblyName, 
				className, 
				methodName, 
				transactionType, 
				itemId, 
				from, 
				to,
				isTransactionNameRemoved,
				GetHistoryDataEnum.DoNotGetHistoryData,
				true,
				true);
		}

		public OnGetRetrieveParametersArgs(
			string assemblyName, 
			string className,
			string methodName,
			string transactionType,
			string itemId,
			DateTime from, 
			DateTime to,
			bool isTransactionNameRemoved,
			GetHistoryDataEnum getHistory,
			bool doValidations,
			bool getItem)
		{
			this._Initialize(
				assemblyName, 
				className, 
				methodName, 
				transactionType, 
				itemId, 
				from, 
				to,
				isTransactionNameRemoved,
				getHistory,
				doValidations,
				getItem);
		}

		/// <summary>
		/// Shared by both public constructors so the assignment list exists only once; a field
		/// added here is covered by both.
		/// </summary>
		private void _Initialize(
			string assemblyName, 
			string className,
			string methodName,
			string transactionType,
			string itemId,
			DateTime from, 
			DateTime to,
			bool isTransactionNameRemoved,
			GetHistoryDataEnum getHistory,
			bool doValidations,
			bool getItem)
		{
			this._assemblyName = assemblyName;
			this._className = className;
			this._methodName = methodName;
			this._transactionType = transactionType;
			this._itemId = itemId;
			this._from = from;
			this._to = to;
			this._isTransactionNameRemoved = isTransactionNameRemoved;
			// Parameter starts null on each build, and a caller fills it in later through the
			// setter.
			this._parameter = null;
			this._extraArguments = new Dictionary<string, object>();
			this._getHistory = getHistory;
			this._doValidations = doValidations;
			this._getItem = getItem;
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

		/// <summary>
		/// Has no setter, so the transaction type is fixed by the constructor.
		/// </summary>
		public string TransactionType
		{
			get { return this._transactionType; }
		}

		public string ItemId
		{
			get { return this._itemId; }
			set { this._itemId = value; }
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
		/// Read-only, so the flag passed at construction holds for the life of the instance.
		/// </summary>
		public bool IsTransactionNameRemoved
		{
			get { return this._isTransactionNameRemoved; }
		}

		public Dictionary<string, object> ExtraArguments
		{
			get { return this._extraArguments; }
		}
	}
}
