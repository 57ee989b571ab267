/*
 * Shows a labelled check box whose state is held as a string Value, converted to and from the
 * checked flag by a CheckBoxConverter. Create builds the control, then Initialise inflates the
 * layout and attaches listeners, and Layout sets the label, hides both icons and assigns the
 * starting Value. User toggles reach the base class's EndEdit through OnCheckedChanged.
 * CopyFromValueToEditor and CopyFromEditorToValue move state between Value and the check box, and
 * each sets a flag the other checks so that neither direction re-enters the other.
 */
using Android.Content;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Velroren.Avocet.Android.ClientObjects.Utilities;
using Velroren.AvocetVM.Client.Utilities;
using System;

namespace Velroren.Avocet.Android.ClientObjects.Controls
{
    public class CheckBoxEditor : AvocetCustomControl<string>, TextView.IOnEditorActionListener, CompoundButton.IOnCheckedChangeListener, View.IOnTouchListener
    {
        private readonly Context _context;
        private readonly string _labelText;
        /// <summary>
        /// Holds only bool.TrueString or bool.FalseString, whatever string was passed in.
        /// </summary>
        private readonly string _isChecked;

        private readonly CheckBoxConverter _converter;

        private TextView _label;
        private CheckBox _checkBox;
        private ImageView _checkboxEditorWarning;
        private ImageView _checkboxEditorError;

        private CheckBoxEditor(Context context, string labelText = null, string isChecked = null) : base(context)
        {
            _context = context;
            _labelText = labelText ?? "Checkbox";
            // The comparison is exact, so only "True" counts as checked. For example, "true" or
            // "1" becomes "False".
            _isChecked = (isChecked != null && isChecked == bool.TrueString) ? bool.TrueString : bool.FalseString;
            _converter = new CheckBoxConverter();
        }

        public static CheckBoxEditor Create(Context context, string labelText = null, string isChecked = null)
        {
            var control = new CheckBoxEditor(context, labelText, isChecked);
            // Initialise must run before Layout, because Layout uses the views that Initialise
            // finds.
            control.Initialise();
            control.Layout();
            return control;
        }

        protected override void Initialise()
        {
            var layoutInflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            layoutInflater.Inflate(Resource.Layout.CheckBoxEditor, this, true);
            _label = FindViewById<TextView>(Resource.Id.CheckBoxEditorLabel);
            // Tags the label and the check box with the label text, so a label "Active" gives
            // "#lbl_Active" and "#chk_Active".
            _label.ContentDescription = "#lbl_" + _labelText;
            _checkBox = FindViewById<CheckBox>(Resource.Id.CheckBoxEditorCheckBox);
            _checkBox.ContentDescription = "#chk_" + _labelText;
            _checkboxEditorWarning = FindViewById<ImageView>(Resource.Id.CheckBoxEditorWarning);
            _checkboxEditorError = FindViewById<ImageView>(Resource.Id.CheckBoxEditorError);
            _checkBox.SetOnCheckedChangeListener(this);
            _label.SetOnTouchListener(this);
        }

        protected override void Layout()
        {
            if (_labelText == null)
            {
                _label.Visibility = ViewStates.Gone;
            }
            else
            {
                _label.Text = _labelText;
            }
            _checkboxEditorWarning.Visibility = ViewStates.Gone;
            _checkboxEditorError.Visibility = ViewStates.Gone;

            _checkboxEditorWarning.Click += (o,e) =>
            {
                ShowDialog("Warning", "This is a warning message!");
            };

            _checkboxEditorError.Click += (o, e) =>
            {
                ShowDialog("Error", "This is an error message!");
            };

            // Assigned last, once the views exist and the checked-change listener is attached.
            Value = _isChecked;
        }

        public void OnCheckedChanged(CompoundButton buttonView, bool isChecked)
        {
            EndEdit();
        }

        protected override void OnIsEnabled(bool value)
        {
            _checkBox.Enabled = value;
        }

        public void OnGlobalLayout()
        {
            // Caps the check box at 80% of the control's measured width, so a width of 500 px
            // allows at most 400 px.
            _checkBox.SetMaxWidth((int)(this.MeasuredWidth * 0.8));
        }

        public bool OnEditorAction(TextView v, ImeAction actionId, KeyEvent e)
        {
            // Either a hardware Enter key or the IME Done action ends the edit. The event can be
            // null for IME actions, so it is tested first.
            if ((e != null && e.KeyCode == Keycode.Enter) || actionId == ImeAction.Done)
            {
                EndEdit();
            }

            // Returning false leaves the action unhandled, so default processing still runs.
            return false;
        }

        protected override void CopyFromValueToEditor()
        {
            if (CopyingFromEditorToValue)
            {
                return;
            }

            // A null Value already matches an unchecked box, so nothing needs to change.
            if (Value == null && !_checkBox.Checked)
            {
                return;
            }

            // Touches the check box only when its converted state differs from Value. This avoids
            // needless toggles.
            if ((string)_converter.ConvertBack(_checkBox.Checked, null, null, null) != Value)
            {
                try
                {
                    CopyingFromValueToEditor = true;

                    // The listener is detached while Checked is set in code, so this change does
                    // not come back through OnCheckedChanged and EndEdit. A null Value unchecks
                    // the box.
                    _checkBox.SetOnCheckedChangeListener(null);
                    _checkBox.Checked = Value != null && ((bool?)_converter.Convert(Value, null, null, null)).GetValueOrDefault();
                    _checkBox.SetOnCheckedChangeListener(this);
                }
                finally
                {
                    CopyingFromValueToEditor = false;
                }
            }
        }

        protected override void CopyFromEditorToValue()
        {
            if (CopyingFromValueToEditor)
            {
                return;
            }

            var value = (string)_converter.ConvertBack(_checkBox.Checked, null, null, null);

            // Assigns only on a real change. The flag makes CopyFromValueToEditor return early
            // while Value is being set.
            if (Value != value)
            {
                try
                {
                    CopyingFromEditorToValue = true;

                    Value = value;
                }
                finally
                {
                    CopyingFromEditorToValue = false;
                }
            }
        }
        public bool OnTouch(View v, MotionEvent e)
        {
            v.HideSoftKeyboardAndClearFocus();
            // Returning true consumes the touch on the label after the keyboard is hidden and
            // focus is cleared.
            return true;
        }
    }
}
