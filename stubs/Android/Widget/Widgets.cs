// Plain stand-in for the Android platform API (Android.Widget views), written from the app's calls;
// it renders nothing. Text, hints, checked state, images and progress are kept for the app's code,
// the stand-in host and its screen description.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using AndroidStandIn;

namespace Android.Widget
{
    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1,
    }

    public class TextView : View
    {
        string _text = string.Empty;
        IInputFilter[] _filters = new IInputFilter[0];
        IOnEditorActionListener _editorActionListener;
        internal Color? TextColor;
        internal bool SingleLine;

        public TextView(Context context) : base(context) { }

        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public string Text
        {
            get => _text;
            set
            {
                string before = _text;
                string text = value ?? string.Empty;
                // Only length filters are run on text set here. Android's setText runs every
                // filter in the array, so other IInputFilter kinds change nothing in this stub.
                foreach (var f in _filters) if (f is InputFilterLengthFilter length) text = length.Apply(text);
                _text = text;
                TextChanged?.Invoke(this, new TextChangedEventArgs(text, 0, before.Length, text.Length));
            }
        }

        public string Hint { get; set; }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public void SetTextColor(Color color) => TextColor = color;

        public void SetOnEditorActionListener(IOnEditorActionListener l) => _editorActionListener = l;

        public void SetSingleLine(bool singleLine) => SingleLine = singleLine;

        public void SetFilters(IInputFilter[] filters) => _filters = filters ?? new IInputFilter[0];

        /// <summary>
        /// This setter and the next two keep nothing in this stub. On Android they change
        /// horizontal scrolling, the widest the view may grow and the keyboard's input type.
        /// </summary>
        public void SetHorizontallyScrolling(bool whether) { }

        public void SetMaxWidth(int maxPixels) { }

        public void SetRawInputType(InputTypes type) { }

        /// <summary>The keyboard's action key (Done, Next...) pressed in this field.</summary>
        internal bool PerformEditorAction(ImeAction action)
            => _editorActionListener != null && _editorActionListener.OnEditorAction(this, action, null);

        internal override int NominalWidth() => Math.Max(48, Math.Min(1080, 16 * Math.Max(_text.Length, Hint?.Length ?? 0)));

        public interface IOnEditorActionListener : IJavaObject
        {
            bool OnEditorAction(TextView v, ImeAction actionId, KeyEvent e);
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { FocusableInTouchMode = true; Clickable = true; }

        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { FocusableInTouchMode = true; Clickable = true; }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { Clickable = true; }

        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
    }

    public abstract class CompoundButton : Button
    {
        bool _checked;
        IOnCheckedChangeListener _listener;
        bool _broadcasting;

        protected CompoundButton(Context context) : base(context) { }

        protected CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public bool Checked
        {
            get => _checked;
            set
            {
                if (_checked == value) return;
                _checked = value;
                if (_broadcasting) return;
                _broadcasting = true;
                try
                {
                    _listener?.OnCheckedChanged(this, value);
                    CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
                    (Parent as RadioGroup)?.ChildCheckedChanged(this);
                }
                finally { _broadcasting = false; }
            }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public void SetOnCheckedChangeListener(IOnCheckedChangeListener listener) => _listener = listener;

        public ColorStateList ButtonTintList { get; set; }

        internal virtual void Toggle() => Checked = !Checked;

        internal override void PerformClickInternal()
        {
            Toggle();
            base.PerformClickInternal();
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            internal CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }

            internal bool IsChecked { get; }
        }

        public interface IOnCheckedChangeListener : IJavaObject
        {
            void OnCheckedChanged(CompoundButton buttonView, bool isChecked);
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }

        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context) { }

        public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs) { }

        // A radio button is checked by a tap, never unchecked by one.
        internal override void Toggle()
        {
            if (!Checked) Checked = true;
        }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context) { }

        public Switch(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public Drawable ThumbDrawable { get; set; } = new ResourceDrawable(0);

        public Drawable TrackDrawable { get; set; } = new ResourceDrawable(0);
    }

    public class ImageView : View
    {
        internal int ImageResource;
        Drawable _drawable;

        public ImageView(Context context) : base(context) { }

        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public void SetImageResource(int resId)
        {
            ImageResource = resId;
            _drawable = resId == 0 ? null : ResourceDrawable.Get(resId);
        }

        public void SetImageDrawable(Drawable drawable)
        {
            _drawable = drawable;
            ImageResource = (drawable as ResourceDrawable)?.ResourceId ?? 0;
        }

        public Drawable Drawable => _drawable;
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { Clickable = true; }

        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }

        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }

        public Orientation Orientation { get; set; } = Orientation.Horizontal;

        internal override int NominalWidth()
        {
            var shown = Children.Where(c => c.Visibility != ViewStates.Gone);
            return Orientation == Orientation.Horizontal ? shown.Sum(c => c.NominalWidth()) : shown.Select(c => c.NominalWidth()).DefaultIfEmpty(0).Max();
        }

        internal override int NominalHeight()
        {
            var shown = Children.Where(c => c.Visibility != ViewStates.Gone);
            return Orientation == Orientation.Vertical ? shown.Sum(c => c.NominalHeight()) : shown.Select(c => c.NominalHeight()).DefaultIfEmpty(0).Max();
        }

        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }

        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ScrollView : FrameLayout
    {
        internal int ScrollY;

        public ScrollView(Context context) : base(context) { }

        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        /// <summary>
        /// Only y is kept, and it is not clamped. Android's ScrollView clamps the scroll to the
        /// range its child allows.
        /// </summary>
        public void ScrollTo(int x, int y) => ScrollY = y;
    }

    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context) : base(context) { }

        public HorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class RadioGroup : LinearLayout
    {
        int _checkedId = NoId;

        public RadioGroup(Context context) : base(context) { Orientation = Orientation.Vertical; }

        public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs) { Orientation = Orientation.Vertical; }

        public int CheckedRadioButtonId => _checkedId;

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        internal override void OnChildAdded(View child)
        {
            if (child is RadioButton rb && rb.Checked) ChildCheckedChanged(rb);
        }

        internal void ChildCheckedChanged(CompoundButton button)
        {
            if (!(button is RadioButton)) return;
            if (button.Checked)
            {
                foreach (var other in Children.OfType<RadioButton>().Where(r => r != button && r.Checked).ToList())
                    other.Checked = false;
                SetChecked(button.ViewId);
            }
            else if (_checkedId == button.ViewId && !Children.OfType<RadioButton>().Any(r => r.Checked))
            {
                SetChecked(NoId);
            }
        }

        void SetChecked(int id)
        {
            if (_checkedId == id) return;
            _checkedId = id;
            CheckedChange?.Invoke(this, new CheckedChangeEventArgs(id));
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            internal CheckedChangeEventArgs(int checkedId) { CheckedId = checkedId; }

            internal int CheckedId { get; }
        }
    }

    public class ProgressBar : View
    {
        int _progress;

        public ProgressBar(Context context) : base(context) { }

        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }

        /// <summary>
        /// Lowering Max below the current Progress leaves Progress unchanged in this stub.
        /// Android's setMax pulls the progress down to the new maximum.
        /// </summary>
        public int Max { get; set; } = 100;

        public int Min { get; set; }

        public int Progress
        {
            get => _progress;
            set => SetProgressInternal(value, false);
        }

        internal void SetProgressInternal(int value, bool fromUser)
        {
            value = Math.Max(Min, Math.Min(Max, value));
            if (value == _progress) return;
            _progress = value;
            OnProgressChanged(fromUser);
        }

        internal virtual void OnProgressChanged(bool fromUser) { }
    }

    public abstract class AbsSeekBar : ProgressBar
    {
        protected AbsSeekBar(Context context) : base(context) { }

        protected AbsSeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class SeekBar : AbsSeekBar
    {
        public SeekBar(Context context) : base(context) { }

        public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        internal override void OnProgressChanged(bool fromUser)
            => ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(Progress, fromUser));

        public class ProgressChangedEventArgs : EventArgs
        {
            internal ProgressChangedEventArgs(int progress, bool fromUser)
            {
                Progress = progress;
                FromUser = fromUser;
            }

            public int Progress { get; }

            internal bool FromUser { get; }
        }
    }

    public class DatePicker : FrameLayout
    {
        /// <summary>
        /// These starting values are fixed here, while Android's picker starts on the current day.
        /// </summary>
        internal int Year = 1970, Month, DayOfMonth = 1;

        public DatePicker(Context context) : base(context) { }

        public DatePicker(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public bool CalendarViewShown { get; set; }

        /// <summary>Milliseconds since 1970-01-01 (UTC), as on the device.</summary>
        public long MinDate { get; set; } = long.MinValue;

        /// <summary>
        /// With the default MinDate and MaxDate, this stub puts no bound on the date. Android's
        /// picker has default earliest and latest dates even when none are set.
        /// </summary>
        public long MaxDate { get; set; } = long.MaxValue;

        // The picker keeps the chosen date inside MinDate..MaxDate, as the device's does.
        internal void SetDateInternal(int year, int month, int dayOfMonth)
        {
            var date = new DateTime(year, 1, 1).AddMonths(month).AddDays(dayOfMonth - 1);
            var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            long ms = (long)(DateTime.SpecifyKind(date, DateTimeKind.Utc) - epoch).TotalMilliseconds;
            if (MinDate != long.MinValue && ms < MinDate) date = epoch.AddMilliseconds(MinDate).ToLocalTime().Date;
            if (MaxDate != long.MaxValue && ms > MaxDate) date = epoch.AddMilliseconds(MaxDate).ToLocalTime().Date;
            Year = date.Year;
            Month = date.Month - 1;
            DayOfMonth = date.Day;
        }
    }

    public class TimePicker : FrameLayout
    {
        /// <summary>
        /// Both start at zero here, while Android's TimePicker starts at the current time.
        /// </summary>
        internal int Hour, Minute;

        public TimePicker(Context context) : base(context) { }

        public TimePicker(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}
