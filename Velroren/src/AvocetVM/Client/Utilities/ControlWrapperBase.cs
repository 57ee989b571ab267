using System.Collections.Generic;

using Android.Content;
using Velroren.AvocetVM.Client.UI;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.UI.Layout;

namespace Velroren.AvocetVM.Client.Utilities
{
    /// <summary>
    /// This class is not EditorControlFactory because it should not be responsible
    ///   for managing the collections of controls. It does construct them, though.
    /// </summary>
    public abstract class ControlFactoryBase<T>
    {
        /// <summary>
        /// Subclasses build the control from the map's settings; this class does not keep the
        /// controls it creates.
        /// </summary>
        public abstract T CreateInputControl(Context context, ControlMap map);

        public abstract T CreateDisplayControl(Context context, ControlMap map);

        public abstract ILabelControl CreateGroupLabelControl(Context context, ControlMap map);
    }

    public abstract class ControlFormatterBase<T>
    {
        /// <summary>
        /// Sets the control enabled status, read only status, selectable
        /// status, data, required and hightlight.
        /// </summary>
        /// <param name="map"></param>
        /// <param name="input"></param>
        /// <param name="label"></param>
        /// <param name="display"></param>
        /// <param name="inputControlManager"></param>
        public abstract void Format(ControlMap map, T input, T label, T display, IInputControlManager inputControlManager, string refFromItemId = null);

        /// <summary>
        /// Sets the labe to data, required and highlight.
        /// </summary>
        /// <param name="map"></param>
        /// <param name="label"></param>
        public abstract void FormatLabel(ControlMap map, T label);

        public abstract void SetControlEnabledStatus(T control, bool isEnabled);

        /// <summary>
        /// Each pair holds a stored value and its display text; value is the current selection.
        /// </summary>
        public abstract void SetPickerValues(ControlMap map, ILayoutForm form, IEnumerable<KeyValuePair<object, string>> values, string value = null);
    }
}
