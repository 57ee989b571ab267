/*
 * Holds the inputs for saving one item of one transaction type: target assembly, class and method
 * names, a change object of any type, the transaction type, an item id, a from/to range, and flags
 * for transaction names, item save, history, validation, item loading and cancellation. Both
 * public constructors route through one private initializer, which sets each field, starts
 * Parameter at null and Cancel at false, and gives ExtraArguments a new empty dictionary.
 * TransactionType and IsTransactionNameRemoved stay as constructed, while most other values remain
 * writable through their setters.
 */
namespace Velroren.AvocetVM.Client.Screens
{
	using System;
	using System.Collections.Generic;
	using Velroren.AvocetVM.BusinessInvoker;
	using Velroren.AvocetVM.Utilities;

	public class OnGetSaveParametersArgs : EventArgs, ISaveOrRetrieveParametersArgs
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
		private object _diffGram;
		private bool _doItemSave;
		private bool _cancel;
		/// <summary>
		/// The private initializer overwrites these initializers in both public constructors, so
		/// they take effect only for the private parameterless constructor.
		/// </summary>
		private bool _doValidations = true;
		private bool _getItem = true;

		private OnGetSaveParametersArgs()
		{
		}

		public OnGetSaveParametersArgs(
			string assemblyName, 
			string className,
			string methodName,
			object diffGram,
			string transactionType,
			string itemId,
			DateTime from, 
			DateTime to,
			bool isTransactionNameRemoved,
			bool doItemSave)
		{
			// Supplies the defaults for the three extra switches. For example, an instance built
			// this way has GetHistory set to DoNotGetHistoryData, DoValidations true and GetItem
			// true.
			this._Initialize(
				assemblyName, 
				className, 
				methodName, 
				diffGram, 
				transactionType, 
				itemId, 
				from, 
				to, 
				isTransactionNameRemoved, 
				doItemSave,
				GetHistoryDataEnum.DoNotGetHistoryData,
				true,
				true);
		}

		public OnGetSaveParametersArgs(
			string assemblyName, 
			string className,
			string methodName,
			object diffGram,
			string transactionType,
			string itemId,
			DateTime from, 
			DateTime to,
			bool isTransactionNameRemoved,
			bool doItemSave,
			GetHistoryDataEnum getHistory,
			bool doValidations,
			bool getItem)
		{
			this._Initialize(
				assemblyName, 
				className, 
				methodName, 
				diffGram, 
				transactionType, 
				itemId, 
				from, 
				to, 
				isTransactionNameRemoved, 
				doItemSave,
				getHistory,
				doValidations,
				getItem);
		}

		/// <summary>
		/// The single place that assigns every field, which keeps both public constructors in step;
		/// a new field must be added here to be set by either of them.
		/// </summary>
		private void _Initialize(
			string assemblyName, 
			string className,
			string methodName,
			object diffGram,
			string transactionType,
			string itemId,
			DateTime from, 
			DateTime to,
			bool isTransactionNameRemoved,
			bool doItemSave,
			GetHistoryDataEnum getHistory,
			bool doValidations,
			bool getItem)
		{
			this._assemblyName = assemblyName;
			this._className = className;
			this._methodName = methodName;
			this._diffGram = diffGram;
			this._transactionType = transactionType;
			this._itemId = itemId;
			this._from = from;
			this._to = to;
			this._isTransactionNameRemoved = isTransactionNameRemoved;
			this._doItemSave = doItemSave;
			this._parameter = null;
			this._extraArguments = new Dictionary<string, object>();
			// Cancel begins false on each build; this class stores the value but does not act on
			// it.
			this._cancel = false;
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

		public bool IsTransactionNameRemoved
		{
			get { return this._isTransactionNameRemoved; }
		}

		/// <summary>
		/// The reference cannot be replaced, but entries added by one holder are visible to all
		/// others sharing this instance.
		/// </summary>
		public Dictionary<string, object> ExtraArguments
		{
			get { return this._extraArguments; }
		}

		/// <summary>
		/// Typed as object, so this class puts no constraint on the shape of the payload.
		/// </summary>
		public object DiffGram
		{
			get { return this._diffGram; }
			set { this._diffGram = value; }
		}

		public bool DoItemSave
		{
			get { return this._doItemSave; }
			set { this._doItemSave = value; }
		}

		public bool Cancel
		{
			get { return this._cancel; }
			set { this._cancel = value; }
		}
	}
}
