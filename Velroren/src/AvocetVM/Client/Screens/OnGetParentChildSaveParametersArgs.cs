/*
 * Holds the inputs for saving a parent and child pair: target assembly, class and method names,
 * separate change objects and transaction types for parent and child, an item id and a from/to
 * range. The public constructor sets these, starts Parameter at null and Cancel at false, and
 * gives ExtraArguments a new empty dictionary. Both change objects stay writable after
 * construction, while both transaction types are fixed once the constructor has run.
 */
namespace Velroren.AvocetVM.Client.Screens
{
	using System;
	using System.Collections.Generic;
	using Velroren.AvocetVM.BusinessInvoker;

	public class OnGetParentChildSaveParametersArgs : EventArgs, ISaveOrRetrieveParametersArgs
	{
		private InvokerParameter _parameter;
		private string _assemblyName;
		private string _className;
		private string _methodName;
		/// <summary>
		/// Typed as object, so any change payload is accepted and nothing here ties it to the
		/// parent transaction type.
		/// </summary>
		private object _parentDiffGram;
		private string _parentTransactionType;
		private object _childDiffGram;
		private string _childTransactionType;
		private string _itemId;
		private DateTime _from;
		private DateTime _to;
		private Dictionary<string, object> _extraArguments;
		/// <summary>
		/// Starts false; this class only stores the value and does not act on it.
		/// </summary>
		private bool _cancel;

		private OnGetParentChildSaveParametersArgs()
		{
		}

		public OnGetParentChildSaveParametersArgs(
			string assemblyName, 
			string className,
			string methodName,
			object parentDiffGram,
			string parentTransactionType,
			object childDiffGram,
			string childTransactionType,
			string itemId,
			DateTime from, 
			DateTime to)
		{
			this._assemblyName = assemblyName;
			this._className = className;
			this._methodName = methodName;
			this._parentDiffGram = parentDiffGram;
			this._parentTransactionType = parentTransactionType;
			this._childDiffGram = childDiffGram;
			this._childTransactionType = childTransactionType;
			this._itemId = itemId;
			this._from = from;
			this._to = to;
			// Parameter starts null, and a caller fills it in later through the setter.
			this._parameter = null;
			this._extraArguments = new Dictionary<string, object>();
			this._cancel = false;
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

		public object ParentDiffGram
		{
			get { return this._parentDiffGram; }
			set { this._parentDiffGram = value; }
		}

		public string ParentTransactionType
		{
			get { return this._parentTransactionType; }
		}

		public object ChildDiffGram
		{
			get { return this._childDiffGram; }
			set { this._childDiffGram = value; }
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

		/// <summary>
		/// The reference is fixed, but entries added by one holder are seen by every other holder
		/// of the same instance.
		/// </summary>
		public Dictionary<string, object> ExtraArguments
		{
			get { return this._extraArguments; }
		}

		public bool Cancel
		{
			get { return this._cancel; }
			set { this._cancel = value; }
		}
	}
}
