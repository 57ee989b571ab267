/*
 * Gathers small shared client types. Event argument classes cover bubbling, async operation calls,
 * results and progress, record changes, and row deletion. BindableBase stores a value and raises
 * PropertyChanged only when the value actually changes. Constant tables list toolbar sets, form
 * names and reserved screen argument keys. ConfigArgumentKey pairs a default key with alternates
 * and lists them with the default first. The three keys in ReservedScreenArgKey that have
 * alternates are ConfigArgumentKey objects, built on first read and cached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.UI;

namespace Velroren.AvocetVM.Client.Utilities
{
    #region EventArgs

    public abstract class BubbleArgs : EventArgs
    {
        /// <summary>
        /// Starts false and changes only through the public setter.
        /// </summary>
        private bool _handled;

        public BubbleArgs()
        {
            _handled = false;
        }

        public bool Handled
        {
            [DebuggerStepThrough]
            get { return _handled; }
            [DebuggerStepThrough]
            set { _handled = value; }
        }
    }

    public class AfterClientAsyncCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// The private parameterless constructor forces callers to supply every value. All three
        /// values are read-only afterwards.
        /// </summary>
        private AfterClientAsyncCompletedEventArgs()
        {
        }

        public AfterClientAsyncCompletedEventArgs(string operationName, object returnValue, bool cancelled)
        {
            _operationName = operationName;
            _returnValue = returnValue;
            _cancelled = cancelled;
        }

        private string _operationName;
        private object _returnValue;
        private bool _cancelled;

        public bool Cancelled
        {
            get { return _cancelled; }
        }

        public string OperationName
        {
            get { return _operationName; }
        }

        public object ReturnValue
        {
            get { return _returnValue; }
        }
    }

    public class OnClientAsyncOperationArgs : EventArgs
    {
        private OnClientAsyncOperationArgs()
        {
        }

        /// <summary>
        /// The operation name and arguments are fixed here. ReturnValue starts null and is the only
        /// writable member.
        /// </summary>
        public OnClientAsyncOperationArgs(string operationName, object args)
        {
            _operationName = operationName;
            _args = args;
        }

        private string _operationName;
        private object _args;
        private object _returnValue;

        public string OperationName
        {
            [DebuggerStepThrough]
            get { return _operationName; }
        }

        public object Args
        {
            [DebuggerStepThrough]
            get { return _args; }
        }

        public object ReturnValue
        {
            get { return _returnValue; }
            set { _returnValue = value; }
        }
    }

    public class AfterClientAsyncProgressChangedEventArgs : EventArgs
    {
        private AfterClientAsyncProgressChangedEventArgs()
        {
        }

        public AfterClientAsyncProgressChangedEventArgs(string operationName, System.ComponentModel.ProgressChangedEventArgs innerArgs)
        {
           // When UserState is not a StatusMessageEventArgs, including when it is null, a new
           // instance is built from an empty message and a null second argument. StatusArgs is
           // therefore never null.
           _statusArgs = innerArgs.UserState as StatusMessageEventArgs ?? new StatusMessageEventArgs(string.Empty, (string)null);
            _progressPercentage = innerArgs.ProgressPercentage;
            _operationName = operationName;
        }

        private string _operationName;
        private int _progressPercentage;
        private StatusMessageEventArgs _statusArgs;

        /// <summary>
        /// Unlike the other two values, the operation name can be changed after construction.
        /// </summary>
        public string OperationName
        {
            get { return _operationName; }
            set { _operationName = value; }
        }

        public int ProgressPercentage
        {
            get { return _progressPercentage; }
        }

        public StatusMessageEventArgs StatusArgs
        {
            get { return _statusArgs; }
        }
    }

    public class AfterCurrentRecordChangedArgs : EventArgs
    {
        /// <summary>
        /// Holds the row reference exactly as given to the constructor.
        /// </summary>
        private System.Data.DataRow _row;

        private AfterCurrentRecordChangedArgs()
        {
        }

        public AfterCurrentRecordChangedArgs(System.Data.DataRow row)
        {
            _row = row;
        }

        public System.Data.DataRow Row
        {
            [DebuggerStepThrough]
            get { return _row; }
        }
    }

    public class BeforeRowsDeletedArgs : EventArgs
    {
        private System.Collections.Generic.IEnumerable<System.Data.DataRow> _rows;
        private bool _cancel;

        private BeforeRowsDeletedArgs()
        {}

        public BeforeRowsDeletedArgs(System.Collections.Generic.IEnumerable<System.Data.DataRow> rows, bool cancel)
        {
            _rows = rows;
            // The initial Cancel value comes from the caller, and handlers may change it through
            // the setter afterwards.
            _cancel = cancel;
        }

        public System.Collections.Generic.IEnumerable<System.Data.DataRow> Rows
        {
            [DebuggerStepThrough]
            get { return _rows; }
        }

        public bool Cancel
        {
            get { return _cancel; }
            set { _cancel = value; }
        }
    }
    #endregion

    [DataContract]
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling member's name. Copying the event to a local means
        /// a handler removed during the call cannot make it null between the check and the invoke.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            // Static Equals treats two nulls as equal and compares value types by value. Setting 5
            // over 5 returns false and raises nothing. Changing 5 to 6 stores 6, raises
            // PropertyChanged with the caller's name, and returns true.
            if (Equals(storage, value))
                return false;

            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }

    /// <summary>
    /// Use this class to manage toolbarSet attribute values.
    /// </summary>
    public class ToolbarSetsEnum
    {
        public const string BaseActions = "baseActions";
        public const string BaseActionsWithCalculate = "baseActionsCalc";
        public const string DiagramStandard = "diagramStandard";
        public const string DiagramReadonly = "diagramReadonly";
    }

    /// <summary>
    /// Use this class to manage LogicalForm "name" attribute values.
    /// </summary>
    public class LogicalFormName
    {
        public const string Options = "Options";

        public const string TreeChild = "TreeChild";
    }

    /// <summary>
    /// Use this to define configArgument names that may not be RegKeys in the .xml used by multiple tools.
    /// These are the .xml keys themselves. These values are present in .xml files as
    /// [key name='whatever'] value='whatever'[/key]
    /// </summary>
    public static class ReservedScreenArgKey
    {   
        /// <summary>
        /// Each plain string constant equals its own member name. The three keys further down that
        /// also accept alternate spellings are ConfigArgumentKey objects instead.
        /// </summary>
        public const string AutoCreateRecordConfig = "AutoCreateRecordConfig";
        public const string AutoEndDatetimePeriod = "AutoEndDatetimePeriod";
        public const string ChangeIntervalSetting = "ChangeIntervalSetting";
        public const string ChildTransactionType = "ChildTransactionType";
        public const string CodeListRestriction = "CodeListRestriction";
        public const string CreateBlankRows = "CreateBlankRows";
        public const string SaveBlankRows = "SaveBlankRows";
        public const string CreateBlankParentRows = "CreateBlankParentRows";
        public const string LoadFullHistory = "LoadFullHistory";
        public const string SavePromptAutoAddedChanges = "SavePromptAutoAddedChanges";
        public const string DefaultStartTime = "DefaultStartTime";
        public const string DiagramMode = "DiagramMode";
        public const string DowntimeCalculationPriority = "DowntimeCalculationPriority";
        public const string EntityCompareId = "EntityCompareId";
        public const string ItemLinkChain = "ItemLinkChain";
        public const string ItemLinkChainChildType = "ItemLinkChainChildType";
        public const string MultiItemPeriod = "MultiItemPeriod";
        public const string JoinDefs = "JoinDefs";
        public const string ParentChildFormStyle = "ParentChildFormStyle";
        public const string ParentTransactionType = "ParentTransactionType";
        public const string ParentChildRelationInfos = "ParentChildRelationInfos";
        public const string GraphDataContext = "GraphDataContext";
        public const string ChildGridSortColumn = "ChildGridSortColumn";
        public const string ProcessGroupId = "ProcessGroupId";
        public const string TransactionDataGridDef = "TransactionDataGridDef";
        public const string RowStatusEditorConfig = "RowStatusEditorConfig";
        public const string TargetDirection = "TargetDirection";
        public const string ConfirmChildRowDelete = "ConfirmChildRowDelete";
        public const string TransactionType = "TransactionType";
        public const string IsDefaultPropertyGeneration = "IsDefaultPropertyGeneration";
        public const string IsTransactionNameRemovedFromConfig = "IsTransactionNameRemovedFromConfig";
        public const string DuplicatePrevious = "DuplicatePrevious";
        public const string ShiftDayScreenConfig = "ShiftDayScreenConfig";
        public const string TransactionViewId = "TransactionViewId";
        public const string KeepDuplicatedDataPoints = "KeepDuplicatedDataPoints";
        public const string LinkType = "LinkType";
        public const string ItemType = "ItemType";

        private static ConfigArgumentKey _calculationPriority;
        public static ConfigArgumentKey CalculationPriority
        {
            [DebuggerStepThrough]
            get
            {
                // Built on the first read and returned from the field afterwards. The default key
                // is "CalculationPriority" with one alternate, "calculationPriority", so
                // GetKeyList yields those two strings in that order.
                if (_calculationPriority == null)
                {
                    _calculationPriority = new ConfigArgumentKey("CalculationPriority", new [] { "calculationPriority" });
                }
                return _calculationPriority;
            }
        }

        private static ConfigArgumentKey _crudPermissions;
        public static ConfigArgumentKey CRUDPermissions
        {
            [DebuggerStepThrough]
            get
            {
                // Same lazy pattern: "CRUDPermissions" first, then "crudPermissions".
                if (_crudPermissions == null)
                {
                    _crudPermissions = new ConfigArgumentKey("CRUDPermissions", new [] { "crudPermissions" });
                }
                return _crudPermissions;
            }
        }

        private static ConfigArgumentKey _newTransactionDataPolicy;
        public static ConfigArgumentKey NewTransactionDataPolicy
        {
            [DebuggerStepThrough]
            get
            {
                // Same lazy pattern: "NewTransactionDataPolicy" first, then
                // "newTransactionDataPolicy".
                if (_newTransactionDataPolicy == null)
                {
                    _newTransactionDataPolicy = new ConfigArgumentKey("NewTransactionDataPolicy", new [] { "newTransactionDataPolicy" });
                }
                return _newTransactionDataPolicy;
            }
        }
    }

    /// <summary>
    /// If a ConfigKey has a local name and multiple cross
    /// screenDefsInstance keys, use this class. If it has
    /// a local name which differs from all cross-screenDefsInstance keys, 
    /// use this class. 
    /// </summary>
    public class ConfigArgumentKey
    {
        /// <summary>
        /// Be sure that the defaultKeys used do not duplicated argKeys cross-tool.
        /// </summary>
        private  ConfigArgumentKey()
        {
        }

        /// <summary>
        /// A call with a single string binds to this overload rather than the params one, because
        /// C# prefers a match without params expansion. It passes null, which _Initialize turns
        /// into an empty array.
        /// </summary>
        public ConfigArgumentKey(string defaultKey)
        {
            _Initialize(defaultKey,null);
        }

        /// <summary>
        /// Passing an explicit null array as alternates is also turned into an empty array by
        /// _Initialize.
        /// </summary>
        public ConfigArgumentKey(string defaultKey, params string[] alternates)
        {
           _Initialize(defaultKey,alternates);
        }

        private void _Initialize(string defaultKey, string[] alternates)
        {
            // Both public constructors reject a null or empty default with
            // ArgumentOutOfRangeException naming "defaultKey".
            if (String.IsNullOrEmpty(defaultKey))
            {
                throw new ArgumentOutOfRangeException("defaultKey");
            }
            _default = defaultKey;
            // The alternates array is stored as the same reference, so later writes to the
            // caller's array show through Alternates.
            _alternates = alternates ?? new string[0];
        }

        private string _default;
        private string[] _alternates;

        /// <summary>
        /// The setters skip the construction checks, so Default can later become null or empty and
        /// Alternates can become null.
        /// </summary>
        public string Default
        {
            [DebuggerStepThrough]
            get { return _default; }
            [DebuggerStepThrough]
            set{_default = value; }
        }

        public string[] Alternates
        {
            [DebuggerStepThrough]
            get { return _alternates; }
            [DebuggerStepThrough]
            set { _alternates = value; }
        }

        public override string ToString()
        {
            return _default;
        }

        /// <summary>
        /// The hash comes only from the default key. Equals is not overridden here, so equality
        /// still compares references.
        /// </summary>
        public override int GetHashCode()
        {
            return _default.GetHashCode();
        }

        public List<string> GetKeyList()
        {
            //the double key priority: first the default key, then the alternates
            var result = new List<string>();
            // A new list is built on each call, so callers can change it freely. For example, a
            // key with default "CRUDPermissions" and alternate "crudPermissions" yields
            // ["CRUDPermissions", "crudPermissions"]. The null check covers Alternates set to null
            // through its setter.
            result.Add(_default);
            if (_alternates != null)
            {
                result.AddRange(_alternates);
            }
            return result;
        }
    }
}
