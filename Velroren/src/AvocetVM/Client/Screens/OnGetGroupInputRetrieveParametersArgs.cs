/*
 * Event arguments that carry an assembly, class and method name, the group's items and data
 * context definitions, an item id and a From/To time range, plus an initially empty Parameter and
 * a dictionary of extra arguments. They implement ISaveOrRetrieveParametersArgs, so code that
 * accepts that interface can receive them. Every value given to the constructor can be replaced
 * afterwards through a property setter. The only members not set from constructor parameters are
 * Parameter, which starts null, and ExtraArguments, which starts as a new empty dictionary.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;

using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Screens;
using Velroren.AvocetVM.BusinessInvoker;

namespace Velroren.AvocetVM.Client.Screens
{
    #region OnGetGroupInputRetrieveParametersArgs



    public class OnGetGroupInputRetrieveParametersArgs : EventArgs, ISaveOrRetrieveParametersArgs
    {
        /// <summary>
        /// Stays null until a caller assigns Parameter, so readers must handle the null case.
        /// </summary>
        private InvokerParameter _parameter;

        private string _assemblyName;
        private string _className;
        private string _methodName;

        private string _itemId;

        /// <summary>
        /// No ordering between From and To is enforced here; both are stored exactly as given.
        /// </summary>
        private DateTime _from;
        private DateTime _to;

        private Dictionary<string, object> _extraArguments;
        /// <summary>
        /// Both lists are kept as the references passed in, so changes through GroupItems or
        /// ContextDefs also change the caller's lists, and a null argument stays null.
        /// </summary>
        public List<Item> GroupItems { get; set; }
        public List<DataContextDef> ContextDefs { get; set; }
        private OnGetGroupInputRetrieveParametersArgs()
        {
        }

        public OnGetGroupInputRetrieveParametersArgs(string assemblyName, string className, string methodName,
            List<Item> groupItems,
            List<DataContextDef> contextDefs, string itemId,
            DateTime from, DateTime to)
        {
            GroupItems = groupItems;
            ContextDefs = contextDefs;
            _assemblyName = assemblyName;
            _className = className;
            _methodName = methodName;

            _itemId = itemId;

            _from = from;
            _to = to;
             _parameter = null;
            _extraArguments = new Dictionary<string, object>();
        }

        public InvokerParameter Parameter
        {
            get
            {
                return _parameter;
            }
            set
            {
                _parameter = value;
            }
        }


        public string AssemblyName
        {
            get
            {
                return _assemblyName;
            }
            set
            {
                _assemblyName = value;
            }
        }

        public string ClassName
        {
            get
            {
                return _className;
            }
            set
            {
                _className = value;
            }
        }

        public string MethodName
        {
            get
            {
                return _methodName;
            }
            set
            {
                _methodName = value;
            }
        }

        public string ItemId
        {
            get
            {
                return _itemId;
            }
            set
            {
                _itemId = value;
            }
        }

        public DateTime From
        {
            get
            {
                return _from;
            }
            set
            {
                _from = value;
            }
        }
        public DateTime To
        {
            get
            {
                return _to;
            }
            set
            {
                _to = value;
            }
        }

        /// <summary>
        /// There is no setter, but the dictionary is created in the constructor and is mutable, so
        /// any holder of the args can add entries under string keys that both sides agree on.
        /// </summary>
        public Dictionary<string, object> ExtraArguments
        {
            get
            {
                return _extraArguments;
            }
        }
    }

    #endregion OnGetGroupInputRetrieveParametersArgs
}
