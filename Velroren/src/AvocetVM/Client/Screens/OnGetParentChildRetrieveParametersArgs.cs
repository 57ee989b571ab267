/*
 * Holds the inputs for retrieving a parent and child pair: target assembly, class and method
 * names, the parent and child transaction types, an item id, a from/to range and a
 * transaction-name flag. The one public constructor sets all of these, starts Parameter at null
 * and gives ExtraArguments a new empty dictionary. The two transaction types, the flag and the
 * dictionary reference have no setters, so they stay as constructed, while the names, item id and
 * range remain writable.
 */
namespace Velroren.AvocetVM.Client.Screens
{
	using System;
	using System.Collections.Generic;
	using Velroren.AvocetVM.BusinessInvoker;

    /// <summary>
    /// Unlike the single and multi retrieve variants in this folder, it has no history, validation
    /// or item-loading switches.
    /// </summary>
    public class OnGetParentChildRetrieveParametersArgs : EventArgs, ISaveOrRetrieveParametersArgs
	{
		private InvokerParameter _parameter;
		private string _assemblyName;
		private string _className;
		private string _methodName;
		private string _parentTransactionType;
		private string _childTransactionType;
		private string _itemId;
		private DateTime _from;
		private DateTime _to;
		private bool _isTransactionNameRemoved;
		private Dictionary<string, object> _extraArguments;

		private OnGetParentChildRetrieveParametersArgs()
		{
		}

		public OnGetParentChildRetrieveParametersArgs(
			string assemblyName, 
			string className,
			string methodName,
			string parentTransactionType,
			string childTransactionType,
			string itemId,
			DateTime from, 
			DateTime to,
			bool isTransactionNameRemoved)
		{
			this._assemblyName = assemblyName;
			this._className = className;
			this._methodName = methodName;
			this._parentTransactionType = parentTransactionType;
			this._childTransactionType = childTransactionType;
			this._itemId = itemId;
			this._from = from;
			this._to = to;
			this._isTransactionNameRemoved = isTransactionNameRemoved;
			// Parameter starts null, and a caller fills it in later through the setter.
			this._parameter = null;
			this._extraArguments = new Dictionary<string, object>();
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

		public string ParentTransactionType
		{
			get { return this._parentTransactionType; }
		}

		public string ChildTransactionType
		{
			get { return this._childTransactionType; }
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
		/// Any holder of this instance can add entries, even though the dictionary reference itself
		/// cannot be swapped.
		/// </summary>
		public Dictionary<string, object> ExtraArguments
		{
			get { return this._extraArguments; }
		}
	}
}
