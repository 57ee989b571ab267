/*
 * Screen-initialisation arguments for several kinds of input form, each derived from
 * OnScreenInitializeArgs. Every constructor passes the same five values (navigation parameters,
 * toolbar set ids, default title, auto form-loaded notification flag and create-toolbars flag) to
 * the base class. Each type then adds its own data, such as transaction types, join definitions,
 * grid objects or layout flags. All five types also store a business-logic assembly name and class
 * name, and a GraphDefinition that the constructor sets to null and that can be assigned later
 * through GraphDef. Every stored value has a public setter, so a handler receiving these args can
 * change any of them before the form uses them.
 */
using System;
using System.Collections.Generic;

using Velroren.AvocetVM.Validation;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.JoinDefs;
using Velroren.AvocetVM.Screens;

namespace Velroren.AvocetVM.Client.Screens
{
    #region OnTransInputFormInitialized

    /// <summary>
    /// Arguments for a form bound to one transaction type. They carry the transaction type and its
    /// config counterpart, a flag named for removing the transaction name, and the names of the
    /// datetime and row-id columns.
    /// </summary>
    public class OnTransInputFormInitializeArgs : OnScreenInitializeArgs
    {
        private string _businessLogicAssemblyName;
        private string _businessLogicClassName;
        private string _configTransactionType;
        private string _transactionType;
        private bool _isTransactionNameRemoved;
        private string _datetimeColumnName;
        private string _rowIdColumnName;
        private GraphDefinition _graphDef;

        /// <summary>
        /// The constructor takes transactionType before configTransactionType, so positional
        /// callers must keep that order; the fields are assigned one-to-one with no checks or
        /// defaults.
        /// </summary>
        public OnTransInputFormInitializeArgs(NavigationParams navigationParams, string transactionType, string configTransactionType,
            bool isTransactionNameRemoved, string datetimeColumnName, string rowIdColumnName,
            string businessLogicAssemblyName, string businessLogicClassName,
            IEnumerable<string> toolbarSetIds, string defaultTitle, bool isAutoFormLoadedNotification, bool doCreateToolbars)
            : base(navigationParams, toolbarSetIds, defaultTitle, isAutoFormLoadedNotification, doCreateToolbars)
        {
            _transactionType = transactionType;
            _configTransactionType = configTransactionType;
            _isTransactionNameRemoved = isTransactionNameRemoved;
            _datetimeColumnName = datetimeColumnName;
            _rowIdColumnName = rowIdColumnName;
            _businessLogicAssemblyName = businessLogicAssemblyName;
            _businessLogicClassName = businessLogicClassName;
            // Starts null so the graph can be attached after construction; readers of GraphDef
            // must handle null until then.
            _graphDef = null;
        }


        public string BusinessLogicAssemblyName
        {
            get
            {
                return _businessLogicAssemblyName;
            }
            set
            {
                _businessLogicAssemblyName = value;
            }
        }
        public string BusinessLogicClassName
        {
            get
            {
                return _businessLogicClassName;
            }
            set
            {
                _businessLogicClassName = value;
            }
        }

        public string ConfigTransactionType
        {
            get
            {
                return _configTransactionType;
            }
            set
            {
                _configTransactionType = value;
            }
        }

        public string TransactionType
        {
            get
            {
                return _transactionType;
            }
            set
            {
                _transactionType = value;
            }
        }
        public bool IsTransactionNameRemoved
        {
            get
            {
                return _isTransactionNameRemoved;
            }
            set
            {
                _isTransactionNameRemoved = value;
            }
        }
        public string DatetimeColumnName
        {
            get
            {
                return _datetimeColumnName;
            }
            set
            {
                _datetimeColumnName = value;
            }
        }
        public string RowIdColumnName
        {
            get
            {
                return _rowIdColumnName;
            }
            set
            {
                _rowIdColumnName = value;
            }
        }
        public GraphDefinition GraphDef
        {
            get
            {
                return _graphDef;
            }
            set
            {
                _graphDef = value;
            }
        }
    }

    #endregion OnTransInputFormInitialized

    #region OnMultiInputFormInitialized

    /// <summary>
    /// Arguments for a form driven by a sequence of TransactionJoinDefBase definitions instead of a
    /// single transaction type.
    /// </summary>
    public class OnMultiInputFormInitializeArgs : OnScreenInitializeArgs
    {
        private string _businessLogicAssemblyName;
        private string _businessLogicClassName;

        private IEnumerable<TransactionJoinDefBase> _joinDefs;
        private GraphDefinition _graphDef;

        public OnMultiInputFormInitializeArgs(NavigationParams navigationParams, IEnumerable<TransactionJoinDefBase> joinDefs,
            string businessLogicAssemblyName, string businessLogicClassName,
            IEnumerable<string> toolbarSetIds, string defaultTitle, bool isAutoFormLoadedNotification, bool doCreateToolbars)
            : base(navigationParams, toolbarSetIds, defaultTitle, isAutoFormLoadedNotification, doCreateToolbars)
        {
            // Join definitions are passed through ToSafeEnumerable both here and in the setter, so
            // the stored value always comes from that helper and never directly from the caller.
            _joinDefs = joinDefs.ToSafeEnumerable();
            _businessLogicAssemblyName = businessLogicAssemblyName;
            _businessLogicClassName = businessLogicClassName;
            _graphDef = null;
        }

        public string BusinessLogicAssemblyName
        {
            get
            {
                return _businessLogicAssemblyName;
            }
            set
            {
                _businessLogicAssemblyName = value;
            }
        }

        public string BusinessLogicClassName
        {
            get
            {
                return _businessLogicClassName;
            }
            set
            {
                _businessLogicClassName = value;
            }
        }

        /// <summary>
        /// The getter returns the stored sequence directly, so repeated enumeration follows
        /// whatever the underlying sequence does.
        /// </summary>
        public IEnumerable<TransactionJoinDefBase> JoinDefs
        {
            get
            {
                return _joinDefs;
            }
            set
            {
                _joinDefs = value.ToSafeEnumerable();
            }
        }
        public GraphDefinition GraphDef
        {
            get
            {
                return _graphDef;
            }
            set
            {
                _graphDef = value;
            }
        }
    }

    #endregion OnMultiInputFormInitialized

    #region OnParentChildFormInitialized

    /// <summary>
    /// Arguments for a parent/child form. They carry both transaction types, a
    /// ParentChildFormStyle, a flag for creating layout containers and controls automatically, and
    /// the child grid, which is held as a plain object.
    /// </summary>
    public class OnParentChildFormInitializeArgs : OnScreenInitializeArgs
    {
        private bool _doAutoCreateLayoutContainersAndControls;

        private ParentChildFormStyle _parentChildFormStyle;
        /// <summary>
        /// Not set by the constructor, so ChildIdColumn stays null until a caller assigns it.
        /// </summary>
        private string _childIdColumn;

        private string _businessLogicAssemblyName;
        private string _businessLogicClassName;

        private string _childTransactionType;
        private string _parentTransactionType;

        private GraphDefinition _graphDef;
        private Object _childGrid;

		/// <summary>
		/// The parent transaction type comes before the child one in the parameter list; swapping
		/// them at a call site compiles, because both are strings, but silently exchanges the
		/// roles.
		/// </summary>
		public OnParentChildFormInitializeArgs(NavigationParams navigationParams, string parentTransactionType, string childTransactionType,
			ParentChildFormStyle parentChildFormStyle,
			string businessLogicAssemblyName, string businessLogicClassName,
			IEnumerable<string> toolbarSetIds, string defaultTitle, bool isAutoFormLoadedNotification, bool doCreateToolbars, bool doAutoCreateLayoutContainersAndControls, Object childGrid)
			: base(navigationParams, toolbarSetIds, defaultTitle, isAutoFormLoadedNotification, doCreateToolbars)
        {
            _parentTransactionType = parentTransactionType;
            _childTransactionType = childTransactionType;
            _parentChildFormStyle = parentChildFormStyle;
            _businessLogicAssemblyName = businessLogicAssemblyName;
            _businessLogicClassName = businessLogicClassName;

            _doAutoCreateLayoutContainersAndControls = doAutoCreateLayoutContainersAndControls;
            _graphDef = null;
            // The grid is stored untyped, so code reading ChildGrid must cast it to the control
            // type it expects.
            _childGrid = childGrid;
        }

        public bool DoAutoCreateLayoutContainersAndControls
        {
            get
            {
                return _doAutoCreateLayoutContainersAndControls;
            }
            set
            {
                _doAutoCreateLayoutContainersAndControls = value;
            }
        }

        public ParentChildFormStyle ParentChildFormStyle
        {
            get
            {
                return _parentChildFormStyle;
            }
            set
            {
                _parentChildFormStyle = value;
            }
        }

        public string ChildIdColumn
        {
            get
            {
                return _childIdColumn;
            }
            set
            {
                _childIdColumn = value;
            }
        }

        public string BusinessLogicAssemblyName
        {
            get
            {
                return _businessLogicAssemblyName;
            }
            set
            {
                _businessLogicAssemblyName = value;
            }
        }

        public string BusinessLogicClassName
        {
            get
            {
                return _businessLogicClassName;
            }
            set
            {
                _businessLogicClassName = value;
            }
        }

        public string ChildTransactionType
        {
            get
            {
                return _childTransactionType;
            }
            set
            {
                _childTransactionType = value;
            }
        }

        public string ParentTransactionType
        {
            get
            {
                return _parentTransactionType;
            }
            set
            {
                _parentTransactionType = value;
            }
        }

        public GraphDefinition GraphDef
        {
            get
            {
                return _graphDef;
            }
            set
            {
                _graphDef = value;
            }
        }

        public object ChildGrid
        {
            get
            {
                return _childGrid;
            }
            set
            {
                _childGrid = value;
            }
        }
    }

    #endregion OnParentChildFormInitialized

    #region OnMultiInputMultiTransactionFormInitialized

    /// <summary>
    /// Arguments for a form that combines several transactions through join definitions. They are
    /// like OnMultiInputFormInitializeArgs, but also carry a grid view object.
    /// </summary>
    public class OnMultiInputMultiTransactionFormInitializeArgs : OnScreenInitializeArgs
    {
        private string _businessLogicAssemblyName;
        private string _businessLogicClassName;

        private IEnumerable<TransactionJoinDefBase> _joinDefs;
        private GraphDefinition _graphDef;
        private Object _gridView;

        public OnMultiInputMultiTransactionFormInitializeArgs(NavigationParams navigationParams, IEnumerable<TransactionJoinDefBase> joinDefs,
            string businessLogicAssemblyName, string businessLogicClassName,
            IEnumerable<string> toolbarSetIds, string defaultTitle, bool isAutoFormLoadedNotification, bool doCreateToolbars, Object gridView)
            : base(navigationParams, toolbarSetIds, defaultTitle, isAutoFormLoadedNotification, doCreateToolbars)
        {
            // Same handling as in OnMultiInputFormInitializeArgs: both the constructor and the
            // JoinDefs setter store the result of ToSafeEnumerable instead of the raw argument.
            _joinDefs = joinDefs.ToSafeEnumerable();
            _businessLogicAssemblyName = businessLogicAssemblyName;
            _businessLogicClassName = businessLogicClassName;
            _graphDef = null;
            _gridView = gridView;
        }

        public string BusinessLogicAssemblyName
        {
            get
            {
                return _businessLogicAssemblyName;
            }
            set
            {
                _businessLogicAssemblyName = value;
            }
        }

        public string BusinessLogicClassName
        {
            get
            {
                return _businessLogicClassName;
            }
            set
            {
                _businessLogicClassName = value;
            }
        }

        public IEnumerable<TransactionJoinDefBase> JoinDefs
        {
            get
            {
                return _joinDefs;
            }
            set
            {
                _joinDefs = value.ToSafeEnumerable();
            }
        }
        public GraphDefinition GraphDef
        {
            get
            {
                return _graphDef;
            }
            set
            {
                _graphDef = value;
            }
        }

        /// <summary>
        /// Held as object, so consumers must cast it to the concrete grid type; no type is checked
        /// when it is assigned.
        /// </summary>
        public object GridView
        {
            get
            {
                return _gridView;
            }
            set
            {
                _gridView = value;
            }
        }
    }

    #endregion OnMultiInputMultiTransactionFormInitialized

    /// <summary>
    /// Arguments for a group input form. They carry the business-logic names, the auto-create
    /// layout flag, a child id column and a public list of join definitions.
    /// </summary>
    public class OnGroupInputFormInitializeArgsXaml : OnScreenInitializeArgs
    {
        private bool _doAutoCreateLayoutContainersAndControls;

        /// <summary>
        /// Not covered by the constructor, so ChildIdColumn is null until it is set explicitly.
        /// </summary>
        private string _childIdColumn;

        private string _businessLogicAssemblyName;
        private string _businessLogicClassName;

        private GraphDefinition _graphDef;
        /// <summary>
        /// Unlike the JoinDefs of the multi-input types, this auto-property is a plain List that is
        /// not run through ToSafeEnumerable and is not set by the constructor, so it stays null
        /// until assigned.
        /// </summary>
        public List<TransactionJoinDefBase> JoinDefs { get; set; }

        /// <summary>
        /// This constructor takes no transaction types or join definitions; only the business-logic
        /// names and the layout flag are stored, along with the values passed to the base class.
        /// </summary>
        public OnGroupInputFormInitializeArgsXaml(NavigationParams navigationParams, string businessLogicAssemblyName, string businessLogicClassName,
            IEnumerable<string> toolbarSetIds, string defaultTitle, bool isAutoFormLoadedNotification, bool doCreateToolbars, bool doAutoCreateLayoutContainersAndControls)
            : base(navigationParams, toolbarSetIds, defaultTitle, isAutoFormLoadedNotification, doCreateToolbars)
        {
            _businessLogicAssemblyName = businessLogicAssemblyName;
            _businessLogicClassName = businessLogicClassName;

            _doAutoCreateLayoutContainersAndControls = doAutoCreateLayoutContainersAndControls;
            // GraphDef starts null here as in the other form types and must be assigned before any
            // code that needs a graph reads it.
            _graphDef = null;
        }

        public bool DoAutoCreateLayoutContainersAndControls
        {
            get
            {
                return _doAutoCreateLayoutContainersAndControls;
            }
            set
            {
                _doAutoCreateLayoutContainersAndControls = value;
            }
        }

        public string ChildIdColumn
        {
            get
            {
                return _childIdColumn;
            }
            set
            {
                _childIdColumn = value;
            }
        }

        public string BusinessLogicAssemblyName
        {
            get
            {
                return _businessLogicAssemblyName;
            }
            set
            {
                _businessLogicAssemblyName = value;
            }
        }

        public string BusinessLogicClassName
        {
            get
            {
                return _businessLogicClassName;
            }
            set
            {
                _businessLogicClassName = value;
            }
        }

        public GraphDefinition GraphDef
        {
            get
            {
                return _graphDef;
            }
            set
            {
                _graphDef = value;
            }
        }
    }
}
