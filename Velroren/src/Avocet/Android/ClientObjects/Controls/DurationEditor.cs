using System;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

using Velroren.AvocetVM.Client.Mobile.Controls;
using Velroren.AvocetVM.Client.Utilities;
using Velroren.AvocetVM.Utilities;
using Velroren.Avocet.Android.ClientObjects.Helpers;

namespace Velroren.Avocet.Android.ClientObjects.Controls
{
    ///<summary>
    /// Class representing the Duration Editor
    ///</summary>
    ///  Inherits <see cref="AvocetCustomControl&lt;T&gt;" />
    ///  <remarks>
    /// The value is a duration in seconds, entered and shown as hhh:mm:ss text.
    ///</remarks>
    public class DurationEditor : AvocetCustomControl<decimal?>, TextView.IOnEditorActionListener,
                                  View.IOnFocusChangeListener
    {
        #region Fields

        private readonly Context _context;
        private readonly string _labelValue;
        private readonly decimal? _durationValue;
        private readonly DurationToTextConverter _converter = new DurationToTextConverter(false);

        private TextView _label;
        private EditText _editText;
        private ImageView _durationEditorWarning;
        private ImageView _durationEditorError;
        private int _maxLength;
        #endregion

        #region Public properties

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

                _maxLength = value;
                _editText.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(_maxLength) });
            }
        }

        #endregion

        #region AvocetCustomControl Overrides

        /// <summary>
        /// Duration Editor constructor.
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="labelValue">Label Text. Defaulted to 'Duration'</param>
        /// <param name="durationValue">Duration in seconds</param>
        private DurationEditor(Context context, string labelValue = null, object durationValue = null) : base(context)
        {
            _context = context;
            _labelValue = labelValue ?? "Duration";
            _durationValue = TypeConvertUtils.ToNullableDecimal(durationValue);
        }

        /// <summary>
        /// Creation method for the Duration Editor.
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="labelText">Label Text. Defaulted to 'Duration'</param>
        /// <param name="durationValue">Duration in seconds</param>
        /// <returns>DurationEditor</returns>
        public static DurationEditor Create(Context context, string labelText = null, object durationValue = null)
        {
            DurationEditor item = new DurationEditor(context, labelText, durationValue);
            item.Initialise();
            item.Layout();
            return item;
        }

        /// <summary>
        /// Set up the display elements.
        /// </summary>
        protected override void Initialise()
        {
            if (!(_context is Activity activity)) throw new NullReferenceException("DurationEditor: Initialise: Context cannot be null in DurationEditor");
            activity.RunOnUiThread(() =>
            {
                var inflater = _context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater;
                inflater.Inflate(Resource.Layout.TextEditor, this, true);

                _label = FindViewById<TextView>(Resource.Id.TextEditorLabel);
                _label.ContentDescription = "#lbl_" + _labelValue;

                _editText = FindViewById<EditText>(Resource.Id.TextEditorText);
                _editText.ContentDescription = "#txt2" + _labelValue;

                _durationEditorWarning = FindViewById<ImageView>(Resource.Id.TextEditorWarning);
                _durationEditorWarning.ContentDescription = "#img_warning_" + _labelValue;

                _durationEditorError = FindViewById<ImageView>(Resource.Id.TextEditorError);
                _durationEditorError.ContentDescription = "img_error_" + _labelValue;

                _editText.OnFocusChangeListener = this;
                _editText.SetSingleLine(true);
                _editText.SetOnEditorActionListener(this);
            });
        }

        /// <summary>
        /// Initialise the layout of the display elements.
        /// </summary>
        protected override void Layout()
        {
            _durationEditorWarning.Visibility = ViewStates.Gone;
            _durationEditorError.Visibility = ViewStates.Gone;
            _label.Text = _labelValue;
            Value = _durationValue;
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
        /// Ends the edit on Enter, Done, Next or Previous.
        /// </summary>
        public bool OnEditorAction(TextView v, [GeneratedEnum] ImeAction actionId, KeyEvent e)
        {
            if (e != null && e.KeyCode == Keycode.Enter || actionId == ImeAction.Done || actionId == ImeAction.Next || actionId == ImeAction.Previous)
            {
                EndEdit();
            }

            return false;
        }

        /// <summary>
        /// Ends the edit when the text field loses the focus.
        /// </summary>
        public void OnFocusChange(View v, bool hasFocus)
        {
            if (v != _editText) return;
            if (hasFocus)
            {
                (_context as Activity)?.Window.SetSoftInputMode(SoftInput.StateAlwaysVisible);
            }
            else
            {
                EndEdit();
            }
        }

        /// <summary>
        /// Shows Value as duration text.
        /// </summary>
        protected override void CopyFromValueToEditor()
        {
            if (CopyingFromEditorToValue) return;

            string text = _converter.ConvertToText(Value);
            if (_editText.Text == text) return;

            try
            {
                CopyingFromValueToEditor = true;
                _editText.Text = text;
            }
            finally
            {
                CopyingFromValueToEditor = false;
            }
        }

        /// <summary>
        /// Declare icon placement and colours.
        /// </summary>
        protected override void AvocetCustomControlOnValidationUpdated(InfoEnum type, string message = null)
        {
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
                            _editText.SetTextColor((IsEnabled) ? DefaultForegroundColour : DefaultForegroundReadOnlyColour);
                            break;
                    }
                });
        }

        /// <summary>
        /// Declare information icon that shows errors.
        /// </summary>
        protected override ImageView ErrorIcon => _durationEditorError;

        /// <summary>
        /// Declare information icon that shows warnings.
        /// </summary>
        protected override ImageView WarningIcon => _durationEditorWarning;

        /// <summary>
        /// Reads the duration text back into Value; empty text is a null duration.
        /// </summary>
        protected override void CopyFromEditorToValue()
        {
            if (CopyingFromValueToEditor) return;

            decimal? newValue = _converter.ConvertToDuration(_editText.Text);
            if (Value == newValue) return;

            try
            {
                CopyingFromEditorToValue = true;
                Value = newValue;
            }
            finally
            {
                CopyingFromEditorToValue = false;
            }
        }

        #endregion
    }
}
