namespace Velroren.AvocetVM.Client.Mobile.UI
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using Velroren.AvocetVM.Client.UI;
    using Velroren.AvocetVM.Client.UI.Status;
    using Velroren.AvocetVM.Client.Utilities;
    using Velroren.AvocetVM.ItemCore;
    using Velroren.AvocetVM.UI;
    using Velroren.AvocetVM.Utilities;
    using Velroren.AvocetVM.Client.Mobile.Utilities;
    using System.Linq;

    using ControlFactoryBase = Velroren.AvocetVM.Client.Utilities.ControlFactoryBase<Velroren.AvocetVM.UI.IInputControl>;
    using IScreenController = Velroren.AvocetVM.Client.Mobile.ScreenControllers.IScreenController;
    using Velroren.AvocetVM.Client.Screens;
    using Velroren.AvocetVM.Client.Mobile.Controls;

    /// <summary>
    /// The base class for the platform-specific implementations of the input control manager.
    /// </summary>
    /// <typeparam name="T">
    /// The concrete type of the input control.
    /// </typeparam>
    public abstract class InputControlManagerMobileBase<T> : IInputControlManager, IStatusMessageRaiser, IDisposable where T : class
    {
        /// <summary>
        /// Tracks whether the after-change event is being raised for a control edit or a script;
        /// only _RaiseAfterInputControlValueChanged reads and resets it.
        /// </summary>
        private enum LocalEventSource
        {
            View,
            Script
        }

        #region Fields

        /// <summary>
        /// The platform-specific control factory.
        /// </summary>
        protected ControlFactoryBase _factory;

        /// <summary>
        /// The screen controller doubles as the control map manager source, so both fields are set
        /// from the same object in _Initialize.
        /// </summary>
        private IControlMapManagerContainer _controlMapManagerContainer;
        private IInputControlContainer _inputControlContainer;
        private IScreenController _screenController;

        // When this is set to a non-null object, we are form-wide EndEditing using that object as the caller.  Individual
        // control EndEdit handlers can subscribe to edit ended events that they have caused.
        private object _formEndEditCaller;

        /// <summary>
        /// The mapping of control map Ids to input controls.
        /// </summary>
        private Dictionary<string, T> _inputControlLookup;

        /// <summary>
        /// The mapping of control map Ids to Uom input controls.
        /// </summary>
        private Dictionary<string, IUomNumericEditor> _uomInputControlLookup = new Dictionary<string, IUomNumericEditor>();

        /// <summary>
        /// Every control and control map lookup passes this value, so one manager only ever sees
        /// the controls of one data context.
        /// </summary>
        private int _dataContext;

        private LocalEventSource eventSource;
        #endregion

        #region Ctor/Dtor

        /// <summary>
        /// Must run before any other member, because the lookup dictionary and the container fields
        /// are only created here. Both objects must be non-null, or an ArgumentNullException is
        /// thrown. The data context is stored before the checks, so it stays set even when one of
        /// them throws.
        /// </summary>
        protected void _Initialize(int dataContext, IInputControlContainer inputControlContainer, IScreenController screenController)
        {
            _dataContext = dataContext;

            if (inputControlContainer == null)
            {
                throw new ArgumentNullException("inputControlContainer");
            }

            _inputControlContainer = inputControlContainer;

            if (screenController == null)
            {
                throw new ArgumentNullException("screenController");
            }

            _screenController = screenController;
            // The screen controller is also the control map manager container, so any map lookup
            // fails once Dispose clears it.
            _controlMapManagerContainer = _screenController;

            _inputControlLookup = new Dictionary<string, T>();
        }
        #endregion

        #region IInputControlManager Members

        /// <summary>
        /// Gets the data context that this input control manager is working with.
        /// </summary>
        public int DataContext
        {
            get
            {
                return _dataContext;
            }
        }

        /// <summary>
        /// Gets the read-only collection of input control IDs currently registered through RegisterInput.
        /// </summary>
        public ReadOnlyCollectionWrapper<string> RegisteredIds
        {
            get
            {
                return new ReadOnlyCollectionWrapper<string>(this._inputControlLookup.Keys);
            }
        }
        /// <summary>
        /// Registers all of the controls in a given form's control map manager.
        /// </summary>
        /// <param name="manager">The control map manager for a given form.</param>
        /// <returns>True if any of the controls was registered, false otherwise.</returns>
        /// <exception cref="ArgumentNullException">Thrown when a control map is null.</exception>
        public bool RegisterInput(ControlMapManager manager)
        {
            // Becomes true as soon as one control is newly registered, so the result means "any
            // registered", not "all registered".
            bool allRegistered = false;

            foreach (ControlMap controlMap in manager.ControlMaps)
            {
                // A null map throws partway through the loop, and the maps handled before it stay
                // registered.
                if (controlMap == null)
                {
                    throw new ArgumentNullException("controlMap");
                }

                // Controls that are missing or not of type T are skipped without an error.
                var control = this._inputControlContainer.GetControlByName(_dataContext, controlMap.InputControl) as T;

                if (control != null)
                {
                    allRegistered |= this._RegisterInput(controlMap, control);
                }
            }

            return allRegistered;
        }

        /// <summary>
        /// Try register input.
        /// </summary>
        /// <param name="columnName">The column name for the input to be registered.</param>
        /// <returns>True if the control was registered, false otherwise.</returns>
        public bool TryRegisterInput(string columnName)
        {
            bool alreadyRegistered = true;
            // A missing map for the column makes this return false instead of throwing, which is
            // the only difference from RegisterInput(string).
            var controlMap = _controlMapManagerContainer?.GetControlMapManager(_dataContext).GetControlMap(columnName);

            if (controlMap != null)
            {
                var control = _inputControlContainer.GetControlByName(_dataContext, controlMap.InputControl) as T;

                // The control can be null here. _RegisterInput then stores a null entry under the
                // map id, so later registrations of that id are refused.
                alreadyRegistered = _RegisterInput(controlMap, control);
            }
            else
            {
                alreadyRegistered = false; 
            }

            return alreadyRegistered;
        }

        /// <summary>
        /// Get input control by name.
        /// </summary>
        /// <param name="map">The control map.</param>
        /// <returns>Input controls.</returns>
        public IInputControl GetInputControlByName(ControlMap map)
        {
            return _inputControlContainer.GetControlByName(_dataContext, map.InputControl);
        }

        /// <summary>
        /// Registers the control for a given control map if it hasn't already been registered as input.
        /// </summary>
        /// <param name="map">The control map that describes this control.</param>
        /// <returns>True if the control was registered as input provided there was no previous registration, false otherwise.</returns>
        /// <exception cref="VmLogicalException">Thrown when a control map is defined without a corresponding control.</exception>
        public bool RegisterInput(ControlMap map)
        {
            if (map == null)
            {
                throw new ArgumentNullException("map");
            }

            var input = this._inputControlContainer.GetControlByName(_dataContext, map.InputControl) as T;

            if (input == null)
            {
                throw new VmLogicalException(
                    string.Format("There is no control corresponding to the controlMap={0}.", map.Id));
            }

            return _RegisterInput(map, input);
        }

        /// <summary>
        /// Registers the displayed column for a given ControlMap.
        /// </summary>
        /// <param name="columnName">The column that holds values for the displayed column to register.</param>
        /// <returns>True if the control not previously register, false otherwise.</returns>
        /// <exception cref="VmLogicalException">Thrown when no control map is defined for the column name.</exception>
        public bool RegisterInput(string columnName)
        {
            bool alreadyRegistered = true;
            ControlMap controlMap = _controlMapManagerContainer?.GetControlMapManager(_dataContext).GetControlMap(columnName);

            if (controlMap != null)
            {
                var control = this._inputControlContainer.GetControlByName(_dataContext, controlMap.InputControl) as T;

                alreadyRegistered = _RegisterInput(controlMap, control);
            }
            else
            {
                throw new VmLogicalException(
                    string.Format("There is no ControlMap defined for columnName={0}.", columnName));
            }

            return alreadyRegistered;
        }

        /// <summary>
        /// Returns true only when a new non-grid entry is added to the lookup. Grid controls skip
        /// the duplicate check and are never stored, so each call subscribes their handlers again.
        /// </summary>
        private bool _RegisterInput(ControlMap map, T input, bool isGridControl = false)
        {
            bool alreadyRegistered = false;

            if (!_inputControlLookup.ContainsKey(map.Id) || isGridControl == true)
            {
                if (input != null)
                {
                    var editable = input as IEditEnded;
                    if (editable != null)
                    {
                        // A property type not listed here gets no edit handler, but the control is
                        // still added to the lookup.
                        switch (map.PropertyType)
                        {
                            case "DATETIME":
                                editable.EditEnded += this._DateTimeEditEnded;
                                break;
                            case "BOOL":
                            case "TEXT":
                            case "CODE":
                                editable.EditEnded += this._StringEditEnded;
                                break;
                            case "TYPE_REF":
                            case "PROP_REF":
                                editable.EditEnded += this._StringEditEnded;
                                break;
                            case "DURATION":
                            case "PERCENT":
                            case "NUMBER":
                            case "CURRENCY":
                            case "INT":
                                // A numeric property whose style resolves to Code (as a code
                                // list makes it) is edited in a selector, whose value is text, as
                                // the control factory and _UnhookManagerEvents expect.
                                if (map.UiStyleResolved == UIStyle.Code)
                                {
                                    editable.EditEnded += this._StringEditEnded;
                                }
                                else
                                {
                                    editable.EditEnded += this._NumericEditEnded;
                                }
                                break;
                            case "ITEM":
                                editable.EditEnded += this._ReferenceEditEnded;
                                break;
                        }
                    }
                }

                if (!isGridControl)
                {
                    _inputControlLookup.Add(map.Id, input);
                    alreadyRegistered = true;
                }
            }

            return alreadyRegistered;
        }

        /// <summary>
        /// The hard cast throws InvalidCastException if a control registered as a string type does
        /// not expose a string value.
        /// </summary>
        private void _StringEditEnded(object sender, EditEndedArgs e)
        {
            this._GenericEditEndedHandler<string>((IInputControlValue<string>)sender, TypeConvertUtils.ToString);
        }

        private void _DateTimeEditEnded(object sender, EditEndedArgs e)
        {
            this._GenericEditEndedHandler<DateTime?>((IInputControlValue<DateTime?>)sender, TypeConvertUtils.ToNullableDateTime);
        }

        private void _NumericEditEnded(object sender, EditEndedArgs e)
        {
            this._GenericEditEndedHandler<decimal?>((IInputControlValue<decimal?>)sender, TypeConvertUtils.ToNullableDecimal);
        }

        private void _ReferenceEditEnded(object sender, EditEndedArgs e)
        {
            this._ReferenceEditEndedHandler<ReferenceItem>((IInputControlValue<ReferenceItem>)sender);
        }

        #region ControlManager Members

        /// <summary>
        /// Resturns control map manager associated with the form's current data context.
        /// </summary>
        /// <returns>Control map manager corresponding to this form's controls.</returns>
        public ControlMapManager GetControlMapManager()
        {
            return _controlMapManagerContainer?.GetControlMapManager(_dataContext);
        }
        #endregion

        #endregion

        #region interal methods

        /// <summary>
        /// Writes a finished control edit back to the current row. A before-change event can veto
        /// it, and an after-change event is raised only when the row really took the value.
        /// </summary>
        private void _GenericEditEndedHandler<TValue>(IInputControlValue<TValue> sender, Func<object, TValue> rowValueConverter)
        {
            var inputControlValue = sender;

            // Skips the control that started a form-wide EndEdit. Without this, the EndEdit in the
            // cancel path below would re-enter this handler for the same control.
            if (inputControlValue == null || ReferenceEquals(inputControlValue, this._formEndEditCaller))
            {
                return;
            }

            #region Fetch sender's map and row

            ControlMap senderMap = this._GetControlMap(inputControlValue);

            // Reference maps are handled by _ReferenceEditEndedHandler, and maps without a
            // property definition cannot be written to the row.
            if (senderMap == null || senderMap.PropDef == null || senderMap.IsReference)
            {
                return;
            }

            DataRow senderRow = this._GetCurrentRecord();

            // Deleted or detached rows cannot be read or set, so edits made against them are
            // dropped.
            if (senderRow == null || senderRow.RowState == DataRowState.Deleted || senderRow.RowState == DataRowState.Detached)
            {
                return;
            }
            #endregion

            #region Get original value from the DB

            // The map id column is tried first, then the property's extended name. If neither
            // column exists, the value stays default(TValue), so any non-null control value counts
            // as a change.
            TValue dbValue = default(TValue);
            // The new value is written back to the column it was read from.
            string valueColumn = senderMap.Id;
            if (senderRow.Table.Columns.Contains(senderMap.Id))
            {
                dbValue = rowValueConverter(senderRow[senderMap.Id]);
            }
            else if (senderMap.PropDef != null && senderRow.Table.Columns.Contains(senderMap.PropDef.ExtendedName))
            {
                valueColumn = senderMap.PropDef.ExtendedName;
                dbValue = rowValueConverter(senderRow[senderMap.PropDef.ExtendedName]);
            }
            #endregion

            #region Check for value change

            TValue newValue = inputControlValue.Value;

            // An unchanged value raises no events and does not touch the row.
            if (EqualityComparer<TValue>.Default.Equals(newValue, dbValue))
            {
                return;
            }

            InputControlValueCancelArgs args =
                new InputControlValueCancelArgs(newValue, senderMap.PropDef, senderMap.Id, senderRow, _dataContext, ValueChangedSource.Control);

            // On cancel, the control is reset to the row value. Then a form-wide EndEdit runs with
            // this control as the caller, so its own handler returns early at the check above.
            if (this._RaiseBeforeInputControlValueChanged(sender, args))
            {
                // Input change canceled, restore the original, endedited value from the DB.
                this.SetValue(senderMap, dbValue);
                this._FormEndEdit(inputControlValue);
                return;
            }
            #region Bind to data row

            // bind the new value back to the data row
            newValue = inputControlValue.Value;
            // The value is read again because before-change handlers may have changed the control.
            // The converter then maps the control's representation to the stored one.
            var converter = InputBindingValueConverter.GetInputBindingValueConverter(senderMap);
            if(converter != null)
            {
                newValue = (TValue)converter.Convert(newValue, typeof(TValue), null, ThreadUtils.CurrentCulture);
            }
            // The after-change event fires only when TrySetValue reports the row was set.
            if (true == senderRow.TrySetValue(
                valueColumn, senderMap.PropDef, newValue))
#endregion
            {
                this._RaiseAfterInputControlValueChanged(
                    sender, senderMap.PropDef, senderMap.Id, senderRow, ValueChangedSource.Control);
            }
            #endregion
        }

        private void _ReferenceEditEndedHandler<TValue>(IInputControlValue<TValue> sender)
        {
            DataRow senderRow = this._GetCurrentRecord();

            if (senderRow == null)
            {
                return;
            }

            #region Get the item selection from the sender and check for null

            // Null when the control holds no ReferenceItem or no selection, which sends the flow
            // to the clearing branch below.
            ItemSelection selection = (sender.Value as ReferenceItem)?.ItemSelection;
            ControlMap senderMap = this._GetControlMap(sender);

            // Only a registered control with a selection goes through the cancelable path. Other
            // cases write to the row directly, with no before-change event.
            if (selection != null && _inputControlLookup.ContainsKey(senderMap.Id))
            {
                var itemId = selection.ItemId;
                var itemType = selection.ItemType;
                var itemName = selection.Name;

                // Construct event args to fire
                ReferenceControlValueCancelArgs args =
                    new ReferenceControlValueCancelArgs(
                        itemId, itemType, itemName, senderMap.PropDef, senderMap.Id, senderRow, _dataContext, ValueChangedSource.Control);

                #endregion

                // The manager is passed as sender here, not the control.
                if (!this._RaiseBeforeInputControlValueChanged(this, args))
                {
                    // The display name, the id and, when mapped, the type are written together so
                    // the three reference columns stay consistent.
                    senderRow.TrySetValue(senderMap.DisplayDataMemberResolved, TypeConvertUtils.ToDbFriendly(itemName));
                    senderRow.TrySetValue(senderMap.Id, TypeConvertUtils.ToDbFriendly(itemId));

                    // Some reference types do not have refType.
                    if (!string.IsNullOrEmpty(senderMap.RefTypeDataMemberResolved))
                    {
                        senderRow.TrySetValue(senderMap.RefTypeDataMemberResolved, TypeConvertUtils.ToDbFriendly(itemType));
                    }
                    // Commits the row edit so that after-change listeners see the new reference
                    // values.
                    senderRow.EndEdit();

                    ReferenceControlValueChangedArgs afterArgs =
                        new ReferenceControlValueChangedArgs(
                            itemId, itemType, itemName, senderMap.PropDef, senderMap.Id, senderRow, _dataContext, ValueChangedSource.Control);

                    this._RaiseAfterInputControlValueChanged(this, afterArgs);
                }
            }
            else
            {
                // With no selection, the reference columns are set to the database-friendly form
                // of empty strings, which clears the reference.
                string itemId = selection?.ItemId ?? string.Empty;
                string itemtype = selection?.ItemType ?? string.Empty;
                string value = selection?.Name ?? string.Empty;

                senderRow.TrySetValue(senderMap.DisplayDataMemberResolved, TypeConvertUtils.ToDbFriendly(value));
                senderRow.TrySetValue(senderMap.Id, TypeConvertUtils.ToDbFriendly(itemId));

                // Some reference types do not have refType.
                if (!string.IsNullOrEmpty(senderMap.RefTypeDataMemberResolved))
                {
                    senderRow.TrySetValue(senderMap.RefTypeDataMemberResolved, TypeConvertUtils.ToDbFriendly(itemtype));
                }
                senderRow.EndEdit();

                ReferenceControlValueChangedArgs afterArgs =
                    new ReferenceControlValueChangedArgs(
                        itemId, itemtype, value, senderMap.PropDef, senderMap.Id, senderRow, _dataContext, ValueChangedSource.Control);

                this._RaiseAfterInputControlValueChanged(this, afterArgs);
            }
        }

        /// <summary>
        /// CurrentControlMap is only a fallback. When the control has a name, the lookup by name
        /// wins even if it returns null.
        /// </summary>
        private ControlMap _GetControlMap(IInputControl resolvedInput)
        {
            ControlMap controlMap = null;
            var iCtrl = resolvedInput;
            if(iCtrl != null && iCtrl.CurrentControlMap != null)
            {
                controlMap = iCtrl.CurrentControlMap;
            }
            if (iCtrl != null && iCtrl.Name != null)
            {
                var resolver = _controlMapManagerContainer;
                if (resolver != null)
                {
                    var cmm = resolver.GetControlMapManager(_dataContext);
                    if (cmm != null)
                    {
                        controlMap = cmm.GetControlMapByControlName(iCtrl.Name);
                    }
                }
            }
            return controlMap;
        }

        /// <summary>
        /// Gets the value associated with the given control.
        /// </summary>
        /// <param name="controlMapId">The id of the control map whos value should be fetched.</param>
        /// <param name="row">The row that controlMap comes from.</param>
        /// <returns>The row's value for the control map, or null if there is none.</returns>
        public virtual object GetValue(string controlMapId, DataRow row)
        {
            object returnValue = null;

            ControlMap controlMap = _controlMapManagerContainer?.GetControlMapManager(_dataContext).GetControlMap(controlMapId);

            if (controlMap != null && row != null && !string.IsNullOrEmpty(controlMap.Id))
            {
                returnValue = row[controlMap.Id];
            }

            return returnValue;
        }

        /// <summary>
        /// Sets the validation message of the control for the given control map.
        /// </summary>
        /// <param name="map">The control map of the desired control.</param>
        /// <param name="info">The kind of message.</param>
        /// <param name="value">The message text.</param>
        public void SetValidationMessage(ControlMap map, InfoEnum info, string value) {

            IInputControl inputControl = this.GetInputControlByName(map);
            if (inputControl == null)
            {
                return;
            }
            this.SetValidationMessage(inputControl, info, value);
        }


        /// <summary>
        /// Sets the value of the given control.
        /// </summary>
        /// <param name="controlMapId">The id from the desired sqlite ControlMap table row.</param>
        /// <param name="value">The value that the desired control should have.</param>
        public void SetValue(string controlMapId, object value)
        {
            ControlMap controlMap = _controlMapManagerContainer?.GetControlMapManager(_dataContext).GetControlMap(controlMapId);

            if (controlMap != null)
            {
                this.SetValue(controlMap, value);
            }
        }

        /// <summary>
        /// Each platform subclass must override this, because the base version always throws.
        /// </summary>
        protected virtual void SetControlValue<TValue>(IInputControlValue<TValue> control, TValue value)
        {
            throw new NotImplementedException("You must override IInputControlManager.SetControlValue<T> in the platform-specific input control manager");
        }

        public void SetValidationMessage(string controlMapId, InfoEnum info, string value)
        {
            ControlMap controlMap = _controlMapManagerContainer?.GetControlMapManager(_dataContext).GetControlMap(controlMapId);

            if (controlMap != null) {
                this.SetValidationMessage(controlMap, info, value);
            }
        }

        /// <summary>
        /// Each platform subclass must override this, because the base version always throws.
        /// </summary>
        protected virtual void SetValidationMessage(IInputControl control, InfoEnum info, string value)
        {
            throw new NotImplementedException("You must override IInputControlManager.SetValidationMessage<T> in the platform-specific input control manager");
        }

        /// <summary>
        /// Sets only the control, never the row. A missing control is ignored.
        /// </summary>
        public void SetValue(ControlMap map, object value)
        {
            IInputControl control = GetInputControlByName(map);
            if (control == null)
            {
                return;
            }
            var converter = InputBindingValueConverter.GetInputBindingValueConverter(map);
            // UI style decides before property type. A Number style uses the numeric path, and a
            // Code or Combo style uses the string path even for numeric properties.
            string uiStyle = map.UiStyleResolved == UIStyle.Number ? "NUMBER" : (map.UiStyleResolved == UIStyle.Code || map.UiStyleResolved == UIStyle.Combo) ? "CODE" : map.PropertyType;

            switch (uiStyle)
            {
                case "DATETIME":
                    IInputControlValue<DateTime?> dateControl = control as IInputControlValue<DateTime?>;
                    DateTime? date = null;
                    if (value is string)
                    {
                        // DateTime.Parse uses the current culture and throws FormatException for
                        // unparsable text. Values that are neither string nor DateTime clear the
                        // control.
                        date = DateTime.Parse(value as string);
                    }
                    else if (value is DateTime)
                    {
                        date = value as DateTime?;
                    }
                    this.SetControlValue(dateControl, date);
                    break;
                case "NUMBER":
                case "CURRENCY":
                case "INT":
                case "PERCENT":
                    IInputControlValue<decimal?> decControl = control as IInputControlValue<decimal?>;
                    decimal? decimalNulllable = TypeConvertUtils.ToNullableDecimal(value);
                    decimal? convertedDecimal = decimalNulllable;
                    if (converter != null)
                    {
                        Type propertyType = Velroren.AvocetVM.ItemCore.PropertyTypes.GetDataType(map.PropertyType);
                        // The converter turns the stored value into its display form, the reverse
                        // of the direction used in _GenericEditEndedHandler. DURATION values get
                        // no conversion.
                        convertedDecimal = TypeConvertUtils.ToNullableDecimal(converter.Convert(decimalNulllable, propertyType, null, ThreadUtils.CurrentCulture));
                    }
                    this.SetControlValue(decControl, convertedDecimal);
                    break;
                case "DURATION":
                    IInputControlValue<decimal?> durationControl = control as IInputControlValue<decimal?>;
                    decimal? duration = TypeConvertUtils.ToNullableDecimal(value);
                    this.SetControlValue(durationControl, duration);
                    break;
                case "BOOL":
                case "TEXT":
                case "CODE":
                case "GUID":
                case "TYPE_REF":
                case "PROP_REF":
                    // Hard casts throw if the control does not match the value type, while the
                    // value itself falls back to null when it is not of the expected type.
                    IInputControlValue<string> strControl = (IInputControlValue<string>)control;
                    this.SetControlValue(strControl, value as string);
                    break;
                case "ITEM":
                    IInputControlValue<ReferenceItem> referenceControl = (IInputControlValue<ReferenceItem>)control;
                    this.SetControlValue(referenceControl, value as ReferenceItem);
                    break;
            }
        }

        /// <summary>
        /// The row is only carried in the event args. The value goes to the control, and ending the
        /// edit is left to the control when it supports IEndEditable.
        /// </summary>
        public void ChangeValue(string controlMapId, DataRow row, object newValue)
        {
            ControlMap map = _controlMapManagerContainer?.GetControlMapManager(_dataContext).GetControlMap(controlMapId);
            if(map == null)
            {
                return;
            }
            InputControlValueCancelArgs args =
               new InputControlValueCancelArgs(newValue, map.PropDef, map.Id, row, _dataContext, ValueChangedSource.Control);

            // A cancel leaves the control untouched.
            if (this._RaiseBeforeInputControlValueChanged(this, args))
            {
                return;
            }
            this.SetValue(controlMapId, newValue);
            
            (this.GetInputControlByName(map) as IEndEditable)?.EndEdit();
            return;
        }

        #region UOM
        public void RegisterUomMappable(ControlMapManager manager)
        {

            // Check each control map whether it's UOM mappable. 
            // If it is, keep track of its input control so that we can fire the UOM change event.
            foreach (ControlMap controlMap in manager.ControlMaps)
            {
                if (controlMap == null)
                {
                    throw new ArgumentNullException("controlMap");
                }
                if (controlMap.IsUomMappable)
                {
                    var control = this._inputControlContainer.GetControlByName(_dataContext, controlMap.InputControl) as T;

                    if (control != null)
                    {
                        this._RegisterUomMappable(controlMap, control);
                    }
                }
            }
        }

        public void RegisterUomMappable(ControlMap map)
        {
            if (map.IsUomMappable)
            {
                var input = this._inputControlContainer.GetControlByName(_dataContext, map.InputControl) as T;

                if(input != null)
                {
                    this._RegisterUomMappable(map, input);
                }
            }
        }

        /// <summary>
        /// Only the first registration per map id subscribes, so repeated calls never add duplicate
        /// UomChanged handlers.
        /// </summary>
        private void _RegisterUomMappable(ControlMap map, T input)
        {
            var tryCast = input as IUomNumericEditor;
            if (tryCast != null && !_uomInputControlLookup.ContainsKey(map.Id))
            {
                tryCast.UomChanged += this._UomNumericEditorUomChanged;
                _uomInputControlLookup.Add(map.Id, tryCast);
            }
        }

        private void _UomNumericEditorUomChanged(object sender, EventArgs e)
        {
            IInputControl inputControl = sender as IInputControl;

            if (inputControl != null)
            {
                this._RaiseOnUomChanged(this, new OnUomChangedArgs(inputControl.CurrentControlMap, false));
            }
        }

        public void SetScreenUom(string controlMapId, string screenUom, bool forceRefresh)
        {
            IUomNumericEditor inputControl;

            // Unregistered ids and controls without a current control map are ignored. The
            // forceRefresh argument is not read.
            if (!string.IsNullOrEmpty(controlMapId) && _uomInputControlLookup.TryGetValue(controlMapId, out inputControl) && ((inputControl as IInputControl).CurrentControlMap != null))
            {
                inputControl.Uom = screenUom;
            }
        }
        #endregion UOM

        /// <summary>
        /// Raised when any control that has been registered gets a new value.
        /// </summary>
        public event EventHandler<InputControlValueChangedArgs> AfterInputControlValueChanged;

        /// <summary>
        /// Raise after input control value changed event.
        /// </summary>
        /// <param name="sender">The input control.</param>
        /// <param name="propDef">The control's properties definition.</param>
        /// <param name="columnName">The column name for property value.</param>
        /// <param name="row">The data row.</param>
        /// <param name="changedSource">The changedSource.</param>
        public void RaiseAfterInputControlValueChanged(object sender, ItemPropertyDef propDef, string columnName, DataRow row, ValueChangedSource changedSource)
        {
            _RaiseAfterInputControlValueChanged(sender, propDef, columnName, row, changedSource);
        }

        /// <summary>
        /// Raise after input control value changed event. event source is used to prevent an infinite loop in the Firing of the event.
        /// </summary>
        /// <param name="sender">The input control.</param>
        /// <param name="propDef">The control's properties definition.</param>
        /// <param name="columnName">The column name for property value.</param>
        /// <param name="row">The data row.</param>
        /// <param name="changedSource">The changedSource.</param>
        private void _RaiseAfterInputControlValueChanged(object sender, ItemPropertyDef propDef, string columnName, DataRow row, ValueChangedSource changedSource)
        {
            // Nothing is raised without subscribers. The event source always ends as View.
            if (this.AfterInputControlValueChanged != null)
            {
                this.AfterInputControlValueChanged(sender, new InputControlValueChangedArgs(propDef, columnName, row, _dataContext, changedSource));
                if (eventSource == LocalEventSource.Script)
                {
                    eventSource = LocalEventSource.View;
                    return;
                }
                else
                {
                    eventSource = LocalEventSource.Script;
                    eventSource = LocalEventSource.View;
                }
            }
        }

        /// <summary>
        /// Used for reference edits, whose args carry the item id, type and name.
        /// </summary>
        private void _RaiseAfterInputControlValueChanged(object sender, ReferenceControlValueChangedArgs args)
        {
            var handler = this.AfterInputControlValueChanged;
            if (handler != null)
            {
                handler(sender, args);
            }
        }

        /// <summary>
        /// Raised before a registered control's new value is stored; the change can be cancelled.
        /// </summary>
        public event EventHandler<InputControlValueCancelArgs> BeforeInputControlValueChanged;

        /// <summary>
        /// Private implementation to raise Input
        /// </summary>
        /// <param name="sender">The control making the change</param>
        /// <param name="e">CancelEventArgs to receive cancellation</param>
        /// <returns>True if the edit event is cancelled to indicated that the value was not changed.</returns>
        private bool _RaiseBeforeInputControlValueChanged(object sender, InputControlValueCancelArgs e)
        {
            // Without subscribers the change is never cancelled.
            bool cancel = false;
            EventHandler<InputControlValueCancelArgs> beforeInputControlValueChanged =
                this.BeforeInputControlValueChanged;

            if (beforeInputControlValueChanged != null)
            {
                beforeInputControlValueChanged(sender, e);

                cancel = e.Cancel;
            }

            return cancel;
        }

        /// <summary>
        /// Raised when the unit of measure of a registered control changes.
        /// </summary>
        public event EventHandler<OnUomChangedArgs> OnUomChanged;

        /// <summary>
        /// Raises the OnUomChanged event.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The unit of measure change arguments.</param>
        private void _RaiseOnUomChanged(object sender, OnUomChangedArgs e)
        {
            EventHandler<OnUomChangedArgs> onUomChanged = this.OnUomChanged;

            if (onUomChanged != null)
            {
                onUomChanged(sender, e);
            }
        }

        /// <summary>
        /// Removes the handlers added by _RegisterInput and clears all event subscribers, so the
        /// controls stop calling back into this manager. Needs the control map manager, so it must
        /// run before Dispose clears the container.
        /// </summary>
        private void _UnhookManagerEvents()
        {
            foreach (var kvPair in _inputControlLookup)
            {
                ControlMap map = GetControlMapManager().GetControlMap(kvPair.Key);

                IEditEnded editableControl = kvPair.Value as IEditEnded;
                if (editableControl != null)
                {
                    switch (map.PropertyType)
                    {
                        case "DATETIME":
                            editableControl.EditEnded -= this._DateTimeEditEnded;
                            break;
                        case "BOOL":
                        case "TEXT":
                        case "CODE":
                            editableControl.EditEnded -= this._StringEditEnded;
                            break;
                        case "TYPE_REF":
                        case "PROP_REF":
                            editableControl.EditEnded -= this._StringEditEnded;
                            break;
                        case "DURATION":
                        case "PERCENT":
                        case "NUMBER":
                        case "CURRENCY":
                        case "INT":
                            if (map.UiStyleResolved == UIStyle.Code)
                            {
                                editableControl.EditEnded -= this._StringEditEnded;
                            }
                            else
                            {
                                editableControl.EditEnded -= this._NumericEditEnded;
                            }
                            break;
                        case "ITEM":
                            editableControl.EditEnded -= this._ReferenceEditEnded;
                            break;
                    }
                }
            }
            this.AfterInputControlValueChanged = null;
            this.BeforeInputControlValueChanged = null;
            this.OnUomChanged = null;
            this.StatusMessage = null;
        }
        #endregion

        #region IDisposable

        bool _isDisposed;

        ~InputControlManagerMobileBase()
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs once; later calls do nothing. The unhooking must come before the container and
        /// controller are cleared, because it resolves maps through them.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                this._formEndEditCaller = null;
                this._UnhookManagerEvents();
                this._screenController = null;
                this._controlMapManagerContainer = null;
                _isDisposed = true;
            }
        }
        #endregion

        /// <summary>
        /// The finally block resets the caller even if EndEdit throws, so later edits from that
        /// control are not silently skipped.
        /// </summary>
        private void _FormEndEdit(object formEndEditCaller)
        {
            if (this._screenController != null)
            {
                try
                {
                    this._formEndEditCaller = formEndEditCaller;
                    this._screenController.EndEdit();    // This sets up to prevent us from causing an infinite loop
                }
                finally
                {
                    this._formEndEditCaller = null;
                }
            }
        }

        /// <summary>
        /// Returns the current data row that is bound to the form
        /// </summary>
        /// <returns>The current data row on the form, or null if the fetch failed.</returns>
        private DataRow _GetCurrentRecord()
        {
            // Returns null after Dispose, which makes the edit handlers return early.
            DataRow row = null;
            if (_screenController != null)
            {
                row = _screenController.CurrentRecord;
            }
            return row;
        }

        /// <summary>
        /// Raised when an Input Control contains warning or error behavior.
        /// </summary>
        public event EventHandler<StatusMessageEventArgs> StatusMessage;

        /// <summary>
        /// Raises the "StatusMessage" event.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="args">
        /// A StatusMessageEventArgs containing information about the raised event.
        /// </param>
        public void RaiseStatusMessage(object sender, StatusMessageEventArgs args)
        {
            if (this.StatusMessage != null)
            {
                this.StatusMessage(sender, args);
            }
        }

    }
}
