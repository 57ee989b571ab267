/*
 * Holds the inputs for a save across several join definitions: target assembly, class and method
 * names, a change object of any type, the join definitions, a change interval, a from/to range,
 * and flags for item save, validation, item loading, history and cancellation. Both public
 * constructors start Parameter at null and Cancel at false, and give ExtraArguments a new empty
 * dictionary. JoinDefs and ChangeInterval are fixed at construction, while most other values stay
 * writable through their setters.
 */
namespace Velroren.AvocetVM.Client.Screens
{
	using System;
	using System.Collections.Generic;
	using Velroren.AvocetVM.BusinessInvoker;
	using Velroren.AvocetVM.ItemCore.JoinDefs;
	using Velroren.AvocetVM.Utilities;

    public class OnGetMultiSaveParametersArgs : EventArgs, ISaveOrRetrieveParametersArgs
	{
		private InvokerParameter _parameter;
		private string _assemblyName;
		private string _className;
		private string _methodName;
		private object _diffGram;
		private TransactionJoinDefBase[] _joinDefs;
		private string _changeInterval;
		private DateTime _from;
		private DateTime _to;
		private bool _doItemSave;
		private Dictionary<string, object> _extraArguments;
		private bool _cancel;
		/// <summary>
		/// Keeps its enum default unless the longest constructor or the setter assigns it.
		/// </summary>
		private GetHistoryDataEnum _getHistory;
		/// <summary>
		/// True by default through the initializer, so the nine-argument constructor leaves both
		/// flags true.
		/// </summary>
		private bool _doValidations = true;
		private bool _getItem = true;

		private OnGetMultiSaveParametersArgs()
		{
		}

		public OnGetMultiSaveParametersArgs(
			string assemblyName, 
			string className,
			string methodName,
			object diffGram,
			TransactionJoinDefBase[] joinDefs,
			string changeInterval,
			DateTime from, 
			DateTime to,
			bool doItemSave)
		{
			this._assemblyName = assemblyName;
			this._className = className;
			this._methodName = methodName;
			this._diffGram = diffGram;
			this._joinDefs = joinDefs;
			this._changeInterval = changeInterval;
			this._from = from;
			this._to = to;
			this._doItemSave = doItemSave;
			this._parameter = null;
			this._extraArguments = new Dictionary<string, object>();
			// Cancel begins false and a receiver can set it through the property; this class only
			// stores the value and does not act on it.
			this._cancel = false;
		}

		/// <summary>
		/// Runs the nine-argument constructor first, then overwrites the history choice and the two
		/// flags with the given values.
		/// </summary>
		public OnGetMultiSaveParametersArgs(
			string assemblyName, 
			string className,
			string methodName,
			object diffGram,
			TransactionJoinDefBase[] joinDefs,
			string changeInterval,
			DateTime from, 
			DateTime to,
			bool doItemSave,
			GetHistoryDataEnum getHistoryData,
			bool doValidations,
			bool getItems) : 
			this(assemblyName, className, methodName, diffGram, joinDefs, changeInterval, from, to, doItemSave)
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

		/// <summary>
		/// No constructor assigns this auto-property, so it reads null until a caller sets it.
		/// </summary>
		public string ItemId
		{
			get; 
            set; 
		}

		public object DiffGram
		{
			get { return this._diffGram; }
			set { this._diffGram = value; }
		}

		/// <summary>
		/// Has only a getter, so the array reference is fixed, though its elements can still be
		/// changed through the returned array.
		/// </summary>
		public TransactionJoinDefBase[] JoinDefs
		{
			get { return this._joinDefs; }
		}

		public string ChangeInterval
		{
			get { return this._changeInterval; }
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

		public bool DoItemSave
		{
			get { return this._doItemSave; }
			set { this._doItemSave = value; }
		}

		public Dictionary<string, object> ExtraArguments
		{
			get { return this._extraArguments; }
		}

		public bool Cancel
		{
			get { return this._cancel; }
			set { this._cancel = value; }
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
