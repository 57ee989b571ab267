/*
 * Builds the Android input control for one ControlMap by choosing an editor from the mapped
 * property type and, for some types, its UI style. Every builder names the control after
 * map.InputControl, so the control can later be looked up by that name. Property types outside the
 * switch give a null control. After creation, a control that is an Android View is hidden or shown
 * according to the property definition's Hidden flag. The other members make a group label, return
 * no display control, and supply the binding converter and its parameter for a map.
 */
using Android.Content;
using MobileClientObjectsShared.Caching;
using Velroren.AvocetVM.Client.Mobile.Caching;
using Velroren.AvocetVM.Client.Mobile.Utilities;
using Velroren.AvocetVM.Client.Utilities;
using Velroren.AvocetVM.Config;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.UI;
using Velroren.Avocet.Android.ClientObjects.Controls;
using TinyIoC;

namespace Velroren.Avocet.Android.ClientObjects.Utilities
{
    public class ControlFactoryAndroid : ControlFactoryBase<IInputControl>
    {
        public override IInputControl CreateInputControl(Context context, ControlMap map)
        {
            IInputControl control = null;

            // Cases match the exact property type strings. A type that is not listed leaves
            // control null, and null is returned.
            switch (map.PropertyType)
            {
                case "NUMBER":
                case "CURRENCY":
                case "INT":
                case "PERCENT":
                    // Numeric types normally get the numeric editor, but a Code style turns them
                    // into a selector over a code list.
                    if (map.UiStyleResolved == UIStyle.Code)
                    {
                        control = _CreateInputControlCodeCore(context, map);
                    }
                    else
                    {
                        control = _CreateInputControlNumberCore(context, map);
                    }
                    break;

                case "DURATION":

                    // Only the Number style gives a plain numeric editor. MaskedDuration and every
                    // other style fall to the masked duration editor.
                    switch (map.UiStyleResolved)
                    {
                        case UIStyle.Number:
                            control = _CreateInputControlNumberCore(context, map);
                            break;

                        case UIStyle.MaskedDuration:
                        default:
                            control = _CreateInputControlMaskedDurationCore(context, map);
                            break;
                    }
                    break;

                case "DATETIME":
                    // This switch reads UIStyle rather than UiStyleResolved. Date-plus-time styles
                    // open the editor in DateAndTime mode, the time-only styles in Time mode, and
                    // any other style in Date mode.
                    switch (map.UIStyle)
                    {
                        case UIStyle.DateColonTime:
                        case UIStyle.DateForwardSlashTime:
                        case UIStyle.DateHyphenTime:
                        case UIStyle.DateDotTime:
                        case UIStyle.DateSpaceTime:
                        case UIStyle.DateTime:
                            control = _CreateInputControlDateAndTime(context, map); 
                            break;
                        case UIStyle.TimeColonMinutesOnly:
                        case UIStyle.TimeColonMinutes:
                        case UIStyle.TimeColonSeconds:
                        case UIStyle.TimeColonSecondsFraction:
                        case UIStyle.TimeColonMinutesAM:
                        case UIStyle.TimeColonMinutesPM:
                            control = _CreateInputControlTime(context, map);
                            break;
                        default:
                            control = _CreateInputControlDateTime(context, map);
                            break;
                    }                  
                    break;

                // CODE always gets a selector whatever its style. The formatter's Format fills in
                // its code list entries later through SetCodeListEntries.
                case "CODE":
                    control = _CreateInputControlCodeCore(context, map);
                    break;

                case "GUID":
                case "TEXT":
                    // GUID and TEXT share one style choice: Code and CustomDropDown both yield a
                    // SelectorEditor, and any other style gives a free text editor.
                    switch (map.UiStyleResolved)
                    {
                        case UIStyle.Code:
                            control = _CreateInputControlCodeCore(context, map);
                            break;

                        case UIStyle.CustomDropDown:
                            control = _CreateInputControlCustomDropDown(context, map);
                            break;
                        default:
                            control = _CreateInputControlTextCore(context, map);
                            break;
                    }
                    break;

                case "ITEM":
                    control = _CreateInputControlItemRefCore(context, map);
                    break;

                case "BOOL":
                    control = _CreateInputControlCheckBoxEditor(context, map);
                    break;
            }

            // Visibility is set only when a property definition exists; without one the control
            // keeps its default visibility. Gone, unlike Invisible, also frees the control's space
            // in the layout.
            if (map.PropDef != null)
            {
                var hidden = map.PropDef.Hidden;

                if (control != null)
                {
                    // Controls that are not Android Views are returned without any visibility
                    // change.
                    var androidControl = control as global::Android.Views.View;

                    if (androidControl != null)
                    {
                        androidControl.Visibility = hidden ? global::Android.Views.ViewStates.Gone : global::Android.Views.ViewStates.Visible;
                    }                    
                }
            }

            

            return control;
        }

        private IInputControl _CreateInputControlCheckBoxEditor(Context context, ControlMap map)
        {
            var checkBoxEditor = CheckBoxEditor.Create(context, map.LabelText);
            checkBoxEditor.Name = map.InputControl;

            return checkBoxEditor;
        }

        private IInputControl _CreateInputControlMaskedDurationCore(Context context, ControlMap map)
        {
            var durationEditor = DurationEditor.Create(context, map.LabelText, null);
            durationEditor.Name = map.InputControl;

            return durationEditor;
        }

        private IInputControl _CreateInputControlCustomDropDown(Context context, ControlMap map)
        {
            // Builds the same kind of control as _CreateInputControlCodeCore; only the style that
            // leads here differs.
            var selectorEditor = SelectorEditor.Create(context, map.LabelText);
            selectorEditor.Name = map.InputControl;

            return selectorEditor;   
        }

        private IInputControl _CreateInputControlCodeCore(Context context, ControlMap map)
        {
            var selectorEditor = SelectorEditor.Create(context, map.LabelText);
            selectorEditor.Name = map.InputControl;

            return selectorEditor;   
        }

        private IInputControl _CreateInputControlDateTime(Context context, ControlMap map)
        {
            // Used for DATETIME styles that are neither date-and-time nor time-only, so the editor
            // offers a date alone.
            var dateTimeEditor = DateTimeEditor.Create(context, map.LabelText, null, MobileClientObjectsShared.Controls.DateTimeEditorMode.Date);
            dateTimeEditor.Name = map.InputControl;

            return dateTimeEditor;

        }
        private IInputControl _CreateInputControlDateAndTime(Context context, ControlMap map)
        {
            var dateTimeEditor = DateTimeEditor.Create(context, map.LabelText, null, MobileClientObjectsShared.Controls.DateTimeEditorMode.DateAndTime);
            dateTimeEditor.Name = map.InputControl;

            return dateTimeEditor;

        }

        private IInputControl _CreateInputControlTime(Context context, ControlMap map)
        {
            // This needs to be Time even though the UI style specifies the granularity
            var dateTimeEditor = DateTimeEditor.Create(context, map.LabelText, null, MobileClientObjectsShared.Controls.DateTimeEditorMode.Time);
            dateTimeEditor.Name = map.InputControl;

            return dateTimeEditor;

        }

        private IInputControl _CreateInputControlItemRefCore(Context context, ControlMap map)
        {
            var control = ItemReferenceEditor.Create(context, map.LabelText);
            control.Name = map.InputControl;

            return control;
        }

        private IInputControl _CreateInputControlTextCore(Context context, ControlMap map)
        {
            var textEditor = TextEditor.Create(context, map.LabelText);
            textEditor.Name = map.InputControl;

            return textEditor;            
        }

        private IInputControl _CreateInputControlNumberCore(Context context, ControlMap map)
        {
            // Unlike the other builders, this one passes the whole map to the editor and not just
            // the label text.
            var numericEditor = UomNumericEditor.Create(context, map, map.LabelText, null);
            numericEditor.Name = map.InputControl;

            return numericEditor;
        }

        /// <summary>
        /// Android screens show each value in its input control, so no separate display control
        /// is made; the layout then places the input control.
        /// </summary>
        public override IInputControl CreateDisplayControl(Context context, ControlMap map)
        {
            return null;
        }

        public override ILabelControl CreateGroupLabelControl(Context context, ControlMap map)
        {
            // Key takes the map's LabelControl name and Text takes its label text.
            return new GroupLabel(context) { Key = map.LabelControl, Text = map.LabelText };
        }

        public object GetInputBindingValueConverterParameter(ControlMap map, Velroren.AvocetVM.ItemCore.Item item)
        {
           object converterParameter = null;
            
            // A parameter is produced only for DATETIME properties when the app's date-time type
            // is configured as "UTC"; every other case returns null.
            if (map.PropertyType == "DATETIME" && ConfigCache.GetDateTimeType(DataConfig.AppId) == "UTC")
            {
                // Reads the item's integer TIME_ZONE property as of one second before item.End.
                // For example, an item ending at 10:00:00 is read at 09:59:59.
                converterParameter = item.GetPropertyInteger("TIME_ZONE", item.End.AddSeconds(-1));
            }

            return converterParameter;
        }

        public IValueConverter GetInputBindingValueConverter(ControlMap map)
        {
            // Delegates to InputBindingValueConverter, which picks the converter from the map.
            return InputBindingValueConverter.GetInputBindingValueConverter(map);
        }


    }
}
