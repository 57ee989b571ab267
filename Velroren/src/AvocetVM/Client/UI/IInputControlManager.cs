/*
 * Declares a manager that binds input controls to control maps, sets their values and validation
 * messages, tracks screen units of measure, and raises status messages through
 * IStatusMessageRaiser. A control is reached either by its ControlMap or by its control-map id
 * string. Value changes are reported through a Before event with cancel-style args and an After
 * event.
 */
using Velroren.AvocetVM.Client.Mobile.Controls;
using Velroren.AvocetVM.Client.Screens;
using Velroren.AvocetVM.Client.UI.Status;
using Velroren.AvocetVM.UI;
using System;
using System.Data;

namespace Velroren.AvocetVM.Client.UI
{
    //Preparetion for View Model using
    public interface IInputControlManager : IStatusMessageRaiser
    {
        Int32 DataContext { get; }

        void RegisterUomMappable (ControlMapManager manager);
        void RegisterUomMappable (ControlMap map);
        void SetScreenUom (string controlMapId, string screenUom, bool forceRefresh);

        bool TryRegisterInput (string columnName);

        ControlMapManager GetControlMapManager();

        IInputControl GetInputControlByName (ControlMap map);

        void SetValue (ControlMap map, object value);

        void SetValue (String controlMapId, Object value);
        void SetValidationMessage (String controlMapId, InfoEnum info, String value);

        void SetValidationMessage (ControlMap map, InfoEnum info, String value);

        bool RegisterInput (string columnName);

        /// <summary>
        /// Unlike SetValue, ChangeValue and GetValue take a DataRow, so each value is addressed in
        /// a specific row.
        /// </summary>
        void ChangeValue(String controlMapId, DataRow row, Object newValue);

        object GetValue(string controlMapId, DataRow row);

        /// <summary>
        /// Pairs with AfterInputControlValueChanged; its argument type is the cancel variant,
        /// unlike the After event's.
        /// </summary>
        event EventHandler<InputControlValueCancelArgs> BeforeInputControlValueChanged;

        event EventHandler<OnUomChangedArgs> OnUomChanged;

        event EventHandler<InputControlValueChangedArgs> AfterInputControlValueChanged;

    }
}
