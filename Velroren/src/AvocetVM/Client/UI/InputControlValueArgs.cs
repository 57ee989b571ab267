using System.Data;

using Velroren.AvocetVM.ItemCore;

namespace Velroren.AvocetVM.Client.UI
{
    /// <summary>
    /// Event arguments for ValueChanged event on reference controls.
    /// </summary>
    public class ReferenceControlValueCancelArgs : InputControlValueCancelArgs
    {
        /// <summary>
        /// The item id is also passed to the base constructor as the Value, so Value and ItemId
        /// hold the same string.
        /// </summary>
        private string _itemId;
        private string _itemType;
        private string _itemName;

        /// <summary>
        /// Not allowed - Needs item id, type, and name parameters
        /// </summary>
        private ReferenceControlValueCancelArgs() { }

        /// <summary>
        /// Create a new instance of ValueChangedArgs
        /// </summary>
        public ReferenceControlValueCancelArgs(string itemId, string itemType, string itemName, ItemPropertyDef propDef,
            string columnName, DataRow row, int dataContext, ValueChangedSource changedSource)
            : base(itemId, propDef, columnName, row, dataContext, changedSource)
        {
            _itemId = itemId;
            _itemType = itemType;
            _itemName = itemName;
        }

        /// <summary>
        /// ItemId
        /// </summary>
        public string ItemId
        {
            get { return _itemId; }
        }

        /// <summary>
        /// ItemType
        /// </summary>
        public string ItemType
        {
            get { return _itemType; }
        }

        /// <summary>
        /// ItemName
        /// </summary>
        public string ItemName
        {
            get { return _itemName; }
        }
    }

    /// <summary>
    /// Event arguments for ValueChanged event on input controls.
    /// </summary>
    public class InputControlValueCancelArgs : System.EventArgs
    {
        private ItemPropertyDef _propDef;
        private string _columnName;
        private DataRow _row;
        private ValueChangedSource _changedSource;
        private object _value;
        /// <summary>
        /// Defaults to false, so the value is committed unless a handler sets Cancel.
        /// </summary>
        private bool _cancel;
        private int _dataContext;

        /// <summary>
        /// The DataContext of the control firing the event.
        /// </summary>
        public int DataContext
        {
            get
            {
                return _dataContext;
            }
        }

        /// <summary>
        /// The source of the change to the control's value
        /// </summary>
        /// <remarks>
        /// Only used by numeric inpu control change argus. Others may not set this.
        /// </remarks>
        public ValueChangedSource ChangedSource
        {
            get
            {
                return _changedSource;
            }
        }

        /// <summary>
        /// Not allowed - utility members and required for data binding
        /// </summary>
        protected InputControlValueCancelArgs() { }

        /// <summary>
        /// Create a new instance of ValueChangedArgs
        /// </summary>
        /// <param name="value">The new value.</param>
        /// <param name="propDef">The PropertyDefinition of the control firing the event.</param>
        /// <param name="columnName">The column name to which the control is bound.</param>
        /// <param name="row">The DataRow to which the control is bound.</param>
        /// <param name="dataContext">The DataContext of the control firing the event.</param>
        /// <param name="changedSource">The source of the change.</param>
        public InputControlValueCancelArgs(object value, ItemPropertyDef propDef, string columnName, DataRow row,
            int dataContext, ValueChangedSource changedSource)
        {
            _value = value;
            _propDef = propDef;
            _columnName = columnName;
            _row = row;
            _dataContext = dataContext;
            _changedSource = changedSource;
        }

        /// <summary>
        /// ItemPropertyDef
        /// </summary>
        public ItemPropertyDef PropDef
        {
            get { return _propDef; }
        }

        /// <summary>
        /// PropertyName
        /// </summary>
        public string PropertyName
        {
            get 
            {
                // Returns null when no property definition was supplied, so callers must check for
                // null before using the name.
                if (_propDef != null)
                    return _propDef.Name;

                return null; 
            }
        }

        /// <summary>
        /// Cancel - Set to true to cancel committal of the new value to the BindingSource
        /// </summary>
        /// <remarks>
        /// Only used by the number controls to indicate that the value entered was bad.
        /// </remarks>
        public bool Cancel
        {
            // Handlers share one instance, so a later handler can reset a cancel set by an earlier
            // one.
            get { return _cancel; }
            set { _cancel = value; }
        }

        /// <summary>
        /// Value
        /// </summary>
        public object Value
        {
            // This is the new, not yet committed value; the bound row may still hold the old one.
            get { return _value; }
        }

        /// <summary>
        /// ColumnName
        /// </summary>
        public string ColumnName
        {
            get { return _columnName; }
        }

        /// <summary>
        /// Row
        /// </summary>
        public DataRow Row
        {
            get { return _row; }
        }
    }

    /// <summary>
    /// Event arguments for ValueChanged event on reference controls.
    /// </summary>
    public class ReferenceControlValueChangedArgs : InputControlValueChangedArgs
    {
        private string _itemId;
        private string _itemType;
        private string _itemName;

        /// <summary>
        /// Create a new instance of ValueChangedArgs
        /// </summary>
        public ReferenceControlValueChangedArgs(string itemId, string itemType, string itemName, 
            ItemPropertyDef propDef, string columnName, DataRow row, int dataContext, 
            ValueChangedSource changedSource)
            : base(propDef, columnName, row, dataContext, changedSource)
        {
            _itemId = itemId;
            _itemType = itemType;
            _itemName = itemName;
        }

        /// <summary>
        /// ItemId
        /// </summary>
        public string ItemId
        {
            get { return _itemId; }
        }

        /// <summary>
        /// ItemType
        /// </summary>
        public string ItemType
        {
            get { return _itemType; }
        }

        /// <summary>
        /// ItemName
        /// </summary>
        public string ItemName
        {
            get { return _itemName; }
        }
    }

    /// <summary>
    /// Event arguments for ValueChanged event on input controls.
    /// </summary>
    public class InputControlValueChangedArgs : System.EventArgs
    {
        private ItemPropertyDef _propDef;
        private string _columnName;
        private DataRow _row;
        private ValueChangedSource _changedSource;
        private int _dataContext;

        /// <summary>
        /// The DataContext of the control firing the event.
        /// </summary>
        public int DataContext
        {
            get
            {
                return _dataContext;
            }
        }

        /// <summary>
        /// The source of the change to the control's value
        /// </summary>
        public ValueChangedSource ChangedSource
        {
            get { return _changedSource; }
        }

        /// <summary>
        /// Not allowed - utility members and required for data binding
        /// </summary>
        protected InputControlValueChangedArgs() { }

        /// <summary>
        /// Create a new instance of ValueChangedArgs
        /// </summary>
        /// <param name="propDef">The PropertyDefinition of the control firing the event.</param>
        /// <param name="columnName">The column name to which the control is bound.</param>
        /// <param name="row">The DataRow to which the control is bound.</param>
        /// <param name="dataContext">The DataContext of the control firing the event.</param>
        /// <param name="changedSource">The source of the change.</param>
        public InputControlValueChangedArgs(ItemPropertyDef propDef, string columnName, DataRow row, int dataContext, ValueChangedSource changedSource)
        {
            _propDef = propDef;
            _columnName = columnName;
            _row = row;
            _dataContext = dataContext;
            _changedSource = changedSource;
        }

        /// <summary>
        /// The PropertyDef of the control firing the event.
        /// </summary>
        public ItemPropertyDef PropDef
        {
            get { return _propDef; }
        }

        /// <summary>
        /// The property name of the control firing the event.
        /// </summary>
        public string PropertyName
        {
            get 
            {
                // Null when no property definition was supplied.
                if (_propDef != null)
                    return _propDef.Name;

                return null; 
            }
        }

        /// <summary>
        /// The name of the data column to which the control is bound.
        /// </summary>
        public string ColumnName
        {
            get { return _columnName; }
        }

        /// <summary>
        /// The DataRow to which the control is bound.
        /// </summary>
        public DataRow Row
        {
            get { return _row; }
        }
    }
}
