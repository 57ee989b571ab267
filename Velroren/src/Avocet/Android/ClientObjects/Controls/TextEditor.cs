using System;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

using Velroren.AvocetVM.Client.Mobile.Controls;
using Velroren.Avocet.Android.ClientObjects.Helpers;

namespace Velroren.Avocet.Android.ClientObjects.Controls
{
    /// <inheritdoc cref="AvocetCustomControl&lt;string&gt;" />
    ///  <inheritdoc cref="Android.Widget.TextView.IOnEditorActionListener" />
    ///  <inheritdoc cref="Android.Views.View.IOnFocusChangeListener" />
    ///<summary>
    /// Class representing the Text Editor 
    ///</summary>
    ///  Inherits <see cref="AvocetCustomControl&lt;string&gt;" />
    ///  <remarks>
    /// The Text Editor is used for text entries.
    ///</remarks>
    public class TextEditor : AvocetCustomControl<string>, TextView.IOnEditorActionListener, 
                              View.IOnFocusChangeListener
    {
        #region Fields

        #region Private Readonly fields
        /// <summary>
        /// Held so Initialise can reach the activity and its UI thread; a context that is not an
        /// Activity makes Initialise throw.
        /// </summary>
        private readonly Context _context;
        private readonly string _labelValue;
        private readonly string _textValue;
        #endregion

        #region Private fields
        private TextView _label;
        private EditText _editText;
        private ImageView _textEditorWarning;
        private ImageView _textEditorError;
        /// <summary>
        /// Starts false, so Layout makes the editor single line until AcceptsReturn is set to true.
        /// </summary>
        private bool _acceptsReturn;
        /// <summary>
        /// Zero means no length filter has been applied; setting zero again is a no-op because of
        /// the equality check.
        /// </summary>
        private int _maxLength;
        #endregion
        #endregion

        #region Public properties

        /// <summary>
        /// Change the AcceptsReturn.
        /// </summary>
        public bool AcceptsReturn
        {
            get => _acceptsReturn;

            set
            {
                // Value is the same, no need to update
                if (_acceptsReturn == value) return;

                _acceptsReturn = value;
                // Returning false from the guard above means _editText must already exist, so this
                // is only valid after Initialise.
                _editText.SetSingleLine(!_acceptsReturn);
            }
        }

        /// <summary>
        /// Change the MaxLength.
        /// </summary>
        public int MaxLength
        {
            get => _maxLength;

            set
            {
                // Value is the same or negative, no need to update
                if (_maxLength == value || value < 0) return;

                // Save value
                _maxLength = value;
                // Replaces every input filter on the field, so any other filter set elsewhere is
                // dropped.
                _editText.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(_maxLength) });
            }
        }

        #endregion

        #region AvocetCustomControl Overrides

        /// <summary>
        /// Text Editor constructor.
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="labelValue">Label Text. Defaulted to 'Text'</param>
        /// <param name="textValue">Text Value. Defaulted to <see cref="string.Empty"/></param>
        private TextEditor(Context context, string labelValue = null, string textValue = null) : base(context)
        {
            // Save context
            _context = context;

            // A null label becomes "Text", so the null branch in Layout can never hide the label.
            _labelValue = labelValue ?? "Text";

            _textValue = textValue ?? string.Empty;
        }

        /// <summary>
        /// Creation method for the Text Editor.
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="labelText">Label Text. Defaulted to 'Text'</param>
        /// <param name="textValue">Text Value. Defaulted to <see cref="string.Empty"/></param>
        /// <returns>TextEditor</returns>
        public new static TextEditor Create(Context context, string labelText = null, string textValue = null)
        {
            // Initialise, then Layout: Layout reads the views that Initialise finds, so the order
            // cannot be swapped.
            TextEditor item = new TextEditor(context, labelText, textValue);
            item.Initialise();
            item.Layout();
            return item;
        }

        /// <summary>
        /// Set up the display elements.
        /// </summary>
        protected override void Initialise()
        {
            // Get current activity
            if (!(_context is Activity activity)) throw new NullReferenceException("TextEditor: Initialise: Context cannot be null in TextEditor");
            // Inflation runs inside RunOnUiThread; if called from another thread, the views may
            // still be null when Layout runs.
            activity.RunOnUiThread(() => 
            {
                var inflater = _context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater;
                inflater.Inflate(Resource.Layout.TextEditor, this, true);

                // Get the label
                _label = FindViewById<TextView>(Resource.Id.TextEditorLabel);
                // The content description prefixes differ between views ("#lbl_", "#txt2",
                // "#img_warning_", "img_error_"), and anything that finds views by them must match
                // each one exactly.
                _label.ContentDescription = "#lbl_" + _labelValue;

                // Get the EditText
                _editText = FindViewById<EditText>(Resource.Id.TextEditorText);
                _editText.ContentDescription = "#txt2" + _labelValue;

                // Get the possible warning image
                _textEditorWarning = FindViewById<ImageView>(Resource.Id.TextEditorWarning);
                _textEditorWarning.ContentDescription = "#img_warning_" + _labelValue;

                // Get the possible error image
                _textEditorError = FindViewById<ImageView>(Resource.Id.TextEditorError);
                _textEditorError.ContentDescription = "img_error_" + _labelValue;

                // add listener for when focus changes
                _editText.OnFocusChangeListener = this;

                // Configure the input behaviour
                _editText.SetHorizontallyScrolling(false);
                // Raw input type leaves the keyboard's multi-line flag without changing how the
                // text is filtered or shown.
                _editText.SetRawInputType(InputTypes.TextFlagImeMultiLine);
                _editText.SetOnEditorActionListener(this);
            });
        }

        /// <summary>
        /// Initialise the layout of the display elements.
        /// </summary>
        protected override void Layout()
        {
            // Always single line here, because _acceptsReturn is still false at creation.
            _editText.SetSingleLine(!_acceptsReturn);
            _textEditorWarning.Visibility = ViewStates.Gone;
            _textEditorError.Visibility = ViewStates.Gone;
            if (_labelValue == null)
            {
                _label.Visibility = ViewStates.Gone;
            }
            else
            {
                _label.Text = _labelValue;
            }
            // Goes through Value so the base class can push the text into the box through
            // CopyFromValueToEditor.
            Value = _textValue;
        }

        /// <summary>
        /// Switch the editor controls on/off.
        /// </summary>
        /// <param name="value">true/false</param>
        protected override void OnIsEnabled(bool value)
        {
            _editText.SetEditTextStatus(value);
        }

        /// <summary>
        /// Implement the EndEdit like in WPF. 
        /// </summary>
        /// <param name="v">TextView</param>
        /// <param name="actionId">Keyboard input method action associated with the editor</param>
        /// <param name="e">KeyEvent</param>
        /// <returns>true/false</returns>
        public bool OnEditorAction(TextView v, [GeneratedEnum] ImeAction actionId, KeyEvent e)
        {
            // && binds tighter than ||, so an Enter key event or any of Done, Next or Previous
            // ends the edit. Returning false lets the system still carry out the default action,
            // such as moving focus.
            if (e != null && e.KeyCode == Keycode.Enter || actionId == ImeAction.Done || actionId == ImeAction.Next || actionId == ImeAction.Previous)
            {
                EndEdit();
                return false;
            }

            return false;
        }

        /// <summary>
        /// Handle focus changes of the text field.
        /// </summary>
        /// <param name="v">View</param>
        /// <param name="hasFocus">true/false</param>
        public void OnFocusChange(View v, bool hasFocus)
        {
            // Only the inner EditText is handled; this listener is registered on no other view
            // here.
            if (v != _editText) return;
            if (hasFocus)
            {
                (_context as Activity)?.Window.SetSoftInputMode(SoftInput.StateAlwaysVisible);
            }
            else
            {
                // Focus has changed - lost focus 
                EndEdit();
            }
        }

        /// <summary>
        /// Copy Value in label editor.
        /// </summary>
        protected override void CopyFromValueToEditor()
        {
            // Skips the write while a value is coming from the editor, which would otherwise loop
            // back. It also skips when text and Value match, including empty text with a null
            // Value.
            if (CopyingFromEditorToValue || _editText.Text == Value || string.IsNullOrEmpty(_editText.Text) && Value == null) return;

            try
            {
                CopyingFromValueToEditor = true;
                // A null Value is shown as an empty box.
                _editText.Text = Value ?? string.Empty;
            }
            finally
            {
                CopyingFromValueToEditor = false;
            }
        }

        /// <summary>
        /// Declare icon placement and colours.
        /// </summary>
        /// <param name="type"><see cref="InfoEnum"/></param>
        /// <param name="message">The message to be shown</param>
        protected override void AvocetCustomControlOnValidationUpdated(InfoEnum type, string message = null)
        {
            // The base call runs first, then the text colour is set on the UI thread. Warning and
            // Error get their own colours, and anything else goes back to the enabled or read-only
            // colour.
            base.AvocetCustomControlOnValidationUpdated(type, message);
            (_context as Activity)?.RunOnUiThread(
                () =>
                {
                    switch (type)
                    {
                        case InfoEnum.Warning:
                            _editText.SetTextColor(DefaultForegroundWarningColour);
                            break;
                        case InfoEnum.Error:
                            _editText.SetTextColor(DefaultForegroundErrorColour);                            
                            break;
                        default:
                            // Depends on IsEnabled when this runs, so a later change of enabled
                            // state does not recolour the text.
                            _editText.SetTextColor((IsEnabled) ? DefaultForegroundColour : DefaultForegroundReadOnlyColour);
                            break;
                    }
                });
        }

        /// <summary>
        /// Declare information icon that shows errors.
        /// </summary>
        protected override ImageView ErrorIcon => _textEditorError;

        /// <summary>
        /// Declare information icon that shows warnings.
        /// </summary>
        protected override ImageView WarningIcon => _textEditorWarning;

        /// <summary>
        /// Copy Editor Value.
        /// </summary>
        protected override void CopyFromEditorToValue()
        {
            if (CopyingFromValueToEditor) return;

            string newText = _editText.Text;
            // Empty text is stored as null; for example, clearing the box sets Value to null and
            // not "".
            if (string.IsNullOrEmpty(newText)) newText = null;
            // No change means no write, which avoids a needless value-changed round trip.
            if (Value == newText) return;

            try
            {
                // The flag makes CopyFromValueToEditor return early while Value is set, so typing
                // is not overwritten.
                CopyingFromEditorToValue = true;
                Value = newText;
            }
            finally
            {
                CopyingFromEditorToValue = false;
            }
        }

        #endregion

    }
}
