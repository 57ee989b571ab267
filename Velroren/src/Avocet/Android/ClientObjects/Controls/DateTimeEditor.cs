/*
 * Edits a nullable DateTime through tappable date and time text views that open Android date and
 * time picker dialogs. A display mode chooses whether the date, the time or both are visible. A
 * picker result is first written into the pending field _dateTimeValue, keeping the other half of
 * the current value, and EndEdit then moves it toward Value. CopyFromEditorToValue and
 * CopyFromValueToEditor pass state between the pending field and Value, and their flags stop each
 * from re-entering the other. Setup and layout are posted to the UI thread of the Activity that
 * the control was created with.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Utilities;
using MobileClientObjectsShared.Controls;
using MobileResources;
using Velroren.AvocetVM.ItemCore;
using System;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Client.Utilities;

namespace Velroren.Avocet.Android.ClientObjects.Controls
{
    public class DateTimeEditor : AvocetCustomControl<DateTime?>, DatePickerDialog.IOnDateSetListener, TimePickerDialog.IOnTimeSetListener, IDialogInterfaceOnDismissListener
    {
        private readonly Context _context;
        private readonly string _labelValue;

        /// <summary>
        /// The pending value built from the pickers. CopyFromValueToEditor keeps it in step with
        /// Value, so each picker starts from the current value.
        /// </summary>
        private DateTime? _dateTimeValue;
        private DateTimeEditorMode _displayMode;

        private TextView _dateText;
        private TextView _at;
        private TextView _timeText;
        private TextView _label;

        private DatePickerDialog _datePickerDialog;
        private TimePickerDialog _timePickerDialog;

        private ImageView _dateTimeEditorWarning;
        private ImageView _dateTimeEditorError;

        private bool _isDateSetting;
        private bool _isTimeSetting;

        public DateTime? MinValue { get; set; }
        public DateTime? MaxValue { get; set; }

        public System.Globalization.CultureInfo Culture { get; set; }

        private DateTimeEditor(Context context, string labelValue = null, DateTime? dateTimeValue = null, DateTimeEditorMode displayMode = DateTimeEditorMode.DateAndTime) : base(context)
        {
            _context = context;
            _dateTimeValue = dateTimeValue;
            _labelValue = labelValue;
            _displayMode = displayMode;
            Culture = ThreadUtils.CurrentCulture;
            // The bounds start as ItemDates.Start and ItemDates.End. They are applied to the date
            // picker only when a value already exists.
            MinValue = ItemDates.Start;
            MaxValue = ItemDates.End;
        }

        /// <summary>
        /// Gives the base control the error and warning icons inflated in Initialise.
        /// </summary>
        protected override ImageView ErrorIcon
        {
            get
            {
                return _dateTimeEditorError;
            }
        }

        protected override ImageView WarningIcon
        {
            get
            {
                return _dateTimeEditorWarning;
            }
        }

        /// <summary>
        /// Create defaults to date-only mode.
        /// </summary>
        public static DateTimeEditor Create(Context context, string labelValue = null, DateTime? dateTimeValue = null, DateTimeEditorMode displayMode = DateTimeEditorMode.Date)
        {
            var control = new DateTimeEditor(context, labelValue, dateTimeValue, displayMode);
            // Both steps are posted to the UI thread in this order, so Layout runs after
            // Initialise has found the views.
            control.Initialise();
            control.Layout();
            return control;
        }

        protected override void Initialise()
        {
            // The layout is inflated on the UI thread, so the Context must be an Activity.
            // Otherwise _RunOnUiThread throws.
            _RunOnUiThread(() =>
            {
                var layoutInflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
                layoutInflater.Inflate(Resource.Layout.DateTimeEditor, this, true);
                _label = FindViewById<TextView>(Resource.Id.DateTimeEditorLabel);
                _label.ContentDescription = "#lbl_" + _labelValue;
                _at = FindViewById<TextView>(Resource.Id.AtSignSeparator);
                _dateText = FindViewById<TextView>(Resource.Id.DateEditorText);
                // Gives each view a description from a fixed prefix plus the label, so a label
                // "Due" gives "#txtDate2Due" for the date text.
                _dateText.ContentDescription = "#txtDate2" + _labelValue;
                _timeText = FindViewById<TextView>(Resource.Id.TimeEditorText);
                _timeText.ContentDescription = "#txtTime2" + _labelValue;
                _dateTimeEditorWarning = FindViewById<ImageView>(Resource.Id.DateTimeEditorWarning);
                _dateTimeEditorWarning.ContentDescription = "#img_warning_" + _labelValue;
                _dateTimeEditorError = FindViewById<ImageView>(Resource.Id.DateTimeEditorError);
                _dateTimeEditorError.ContentDescription = "#img_error_" + _labelValue;
            });
        }

        protected override void Layout()
        {
            _RunOnUiThread(() =>
            {
                _dateTimeEditorWarning.Visibility = ViewStates.Gone;
                _dateTimeEditorError.Visibility = ViewStates.Gone;

                // Any mode other than DateAndTime or Time falls back to the date-only layout.
                switch (_displayMode)
                {
                    case DateTimeEditorMode.DateAndTime:
                        _DateTimeLayout();
                        break;
                    case DateTimeEditorMode.Date:
                        _DateLayout();
                        break;
                    case DateTimeEditorMode.Time:
                        _TimeLayout();
                        break;
                    default:
                        _DateLayout();
                        break;
                }

                if (_labelValue == null)
                {
                    _label.Visibility = ViewStates.Gone;
                }
                else
                {
                    _label.Text = _labelValue;
                }

                _dateText.Click += (o, e) => ShowDatePicker();
                _timeText.Click += (o, e) => ShowTimePicker();

                // Assigns the initial value last, after the click handlers are attached.
                Value = _dateTimeValue;
            });
        }

        private void _RunOnUiThread(Action action)
        {
            Activity activity = _context as Activity;
            if (activity == null)
            {
                // Throws a NullReferenceException with a localised message when the Context is not
                // an Activity.
                throw new NullReferenceException(string.Format(AppResources.CONTEXT_NULL, "DateTimeEditor", "DateTimeEditor"));
            }
            activity.RunOnUiThread(() =>
            {
                action.Invoke();
            });
        }

        private void _DateTimeLayout()
        {
            _dateText.Visibility = ViewStates.Visible;
            _at.Visibility = ViewStates.Visible;
            _timeText.Visibility = ViewStates.Visible;
        }

        private void _DateLayout()
        {
            _dateText.Visibility = ViewStates.Visible;
            _at.Visibility = ViewStates.Gone;
            _timeText.Visibility = ViewStates.Gone;
        }

        private void _TimeLayout()
        {
            _dateText.Visibility = ViewStates.Gone;
            _at.Visibility = ViewStates.Gone;
            _timeText.Visibility = ViewStates.Visible;
        }

        public void OnDateSet(DatePicker view, int year, int month, int day)
        {
            // The DatePicker reports months from zero, so 0 becomes January (1) before the
            // DateTime is built.
            CopyFromDialogEditorToValueDate(year, month + 1, day);
            // The flag is true only while EndEdit runs for a date result. _isTimeSetting does the
            // same for time results.
            _isDateSetting = true;
            EndEdit();
            _isDateSetting = false;
        }

        public void OnTimeSet(TimePicker view, int hour, int minute)
        {
            CopyFromDialogEditorToValueTime(hour, minute);
            _isTimeSetting = true;
            EndEdit();
            _isTimeSetting = false;
        }

        new public DateTime? Value
        {
            get { return base.Value; }
            set { base.Value = value; }
        }

        protected override void OnIsEnabled(bool value)
        {
            Enabled = value;
            // Switches both text views between the normal and read-only colours and backgrounds.
            // Enabled follows the same value.
            _dateText.SetTextColor(value ? DefaultForegroundColour : DefaultForegroundReadOnlyColour);
            _timeText.SetTextColor(value ? DefaultForegroundColour : DefaultForegroundReadOnlyColour);
            _dateText.SetBackgroundResource(value ? Resource.Drawable.text_edit_azure_64x32 : Resource.Drawable.text_edit_gray_64x32);
            _timeText.SetBackgroundResource(value ? Resource.Drawable.text_edit_azure_64x32 : Resource.Drawable.text_edit_gray_64x32);
        }

        protected override void OnEndEdit()
        {
            // Ending the edit cancels any picker that is still open, so a stale dialog cannot
            // deliver a result later.
            if (_datePickerDialog != null && _datePickerDialog.IsShowing)
            {
                _datePickerDialog.Cancel();
            }

            if (_timePickerDialog != null && _timePickerDialog.IsShowing)
            {
                _timePickerDialog.Cancel();
            }
        }

        private void ShowDatePicker()
        {
            // If Dialog is Already Showing 
            if (_datePickerDialog != null && _datePickerDialog.IsShowing)
                return;

            if (!IsReadOnly && IsEnabled)
            {
                if (!Value.HasValue)
                {
                    // Value is null here, so the picker opens on today's date with no min or max
                    // limits.
                    var date = Value ?? DateTime.Now;
                    // DatePickerDialog takes a zero-based month, so March (3) is passed as 2.
                    _datePickerDialog = new DatePickerDialog(this.RootView.Context, this, date.Year, date.Month - 1, date.Day);
                }
                else
                {
                    var date = Value.Value;
                    _datePickerDialog = new DatePickerDialog(this.RootView.Context, this, date.Year, date.Month - 1, date.Day);

                    if (MaxValue.HasValue)
                    {
                        // DatePicker limits are milliseconds since the Unix epoch, so the DateTime
                        // bounds are converted first.
                        _datePickerDialog.DatePicker.MaxDate = MaxValue.Value.ToMillisecondsSince1970();
                    }

                    if (MinValue.HasValue)
                    {
                        _datePickerDialog.DatePicker.MinDate = MinValue.Value.ToMillisecondsSince1970();
                    }
                }
                _datePickerDialog.DatePicker.CalendarViewShown = true;
                _datePickerDialog.Show();
            }
        }

        private void ShowTimePicker()
        {
            // If Dialog is Already Showing 
            if (_timePickerDialog != null && _timePickerDialog.IsShowing)
                return;

            if (!IsReadOnly && IsEnabled)
            {
                // Follows the device's 12-hour or 24-hour setting.
                var is24Hour = AndroidDateUtils.Is24HourFormat(_context);

                if (!Value.HasValue)
                {
                    var date = DateTime.Now;
                    _timePickerDialog = new TimePickerDialog(RootView.Context, this, date.Hour, date.Minute, is24Hour);
                }
                else
                {
                    var time = Value.Value;

                    _timePickerDialog = new TimePickerDialog(RootView.Context, this, time.Hour, time.Minute, is24Hour);
                }

                // On dismissal, OnDismiss hides the soft keyboard.
                _timePickerDialog.SetOnDismissListener(this);
                _timePickerDialog.Show(); 
            }
        }

        private void CopyFromDialogEditorToValueDate(int year, int month, int day)
        {
            // Keeps the time of day from the current value, so an existing 14:30:15 stays 14:30:15
            // on the new day. With no value, DateTime.MinValue's parts give midnight.
            var hour = Value.HasValue ? Value.Value.Hour : DateTime.MinValue.Hour;
            var minutes = Value.HasValue ? Value.Value.Minute : DateTime.MinValue.Minute;
            var seconds = Value.HasValue ? Value.Value.Second : DateTime.MinValue.Second;
            _dateTimeValue = new DateTime(year, month, day, hour, minutes, seconds);
        }

        private void CopyFromDialogEditorToValueTime(int hour, int minute)
        {
            var date = Value ?? DateTime.Now;
            // Keeps the date of the current value, or today's date if there is none, and resets
            // seconds to 0. Picking 09:05 gives 09:05:00 on that day.
            _dateTimeValue = new DateTime(date.Year, date.Month, date.Day, hour, minute, 0);
        }

        protected override void CopyFromEditorToValue()
        {
            // A null pending value is never copied, so an empty editor does not clear Value from
            // here.
            if (CopyingFromValueToEditor || !_dateTimeValue.HasValue)
            {
                return;
            }

            if (Value == _dateTimeValue)
            {
                return;
            }

            // The flag stays set while Value is assigned, so CopyFromValueToEditor returns early
            // during that assignment.
            CopyingFromEditorToValue = true;

            Value = _dateTimeValue;
            CopyingFromEditorToValue = false;
        }

        protected override void CopyFromValueToEditor()
        {
            if (CopyingFromEditorToValue)
            {
                return;
            }
            try
            {
                CopyingFromValueToEditor = true;

                if (Value.HasValue)
                {
                    var date = AndroidDateUtils.GetToolbarDate(Value.Value, _context);
                    // The time text comes from Value's total milliseconds, formatted for the
                    // context.
                    var time = AndroidDateUtils.GetTime(AndroidDateUtils.GetTotalMilliseconds(Value.Value, 0), _context);                   

                    _dateText.Text = date;
                    _timeText.Text = time;
                    // Re-syncs the pending value, so a later picker result keeps the other half of
                    // this value.
                    _dateTimeValue = Value.Value;
                }
                else
                {
                    // A null Value blanks both texts and clears the pending value.
                    _dateText.Text = string.Empty;
                    _timeText.Text = string.Empty;
                    _dateTimeValue = null;
                }
            }
            finally
            {
                CopyingFromValueToEditor = false;
            }
        }

        public void OnDismiss(IDialogInterface dialog)
        {
            (_context as Activity).Window.SetSoftInputMode(SoftInput.StateAlwaysHidden);
        }
    }
}
