// Plain stand-in for the Android platform API (Android.App dialogs), written from the app's calls;
// it renders nothing. Shown dialogs are listed by the stand-in host, and a caller can press their
// buttons, pick a date or time, or press back.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidStandIn;

namespace Android.App
{
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        internal readonly Context Context;
        internal readonly Activity OwnerActivity;
        internal readonly DecorView Decor;
        internal string Title;
        internal bool Cancelable = true;
        IDialogInterfaceOnDismissListener _dismissListener;
        bool _created;

        public Dialog(Context context)
        {
            Context = context;
            OwnerActivity = context as Activity;
            Decor = new DecorView(context, this);
        }

        protected virtual void OnCreate(Bundle savedInstanceState) { }

        public virtual void OnBackPressed()
        {
            if (Cancelable) Cancel();
        }

        public bool IsShowing { get; private set; }

        public void Show()
        {
            if (!_created)
            {
                _created = true;
                OnCreate(null);
            }
            if (IsShowing) return;
            IsShowing = true;
            Decor.IsAttached = true;
            Decor.DispatchAttachedToWindow();
            DialogRegistry.Shown(this);
        }

        public void Hide()
        {
            IsShowing = false;
            Decor.IsAttached = false;
            DialogRegistry.Gone(this);
        }

        public void Dismiss()
        {
            bool wasShowing = IsShowing;
            Hide();
            if (wasShowing && _dismissListener != null)
            {
                var listener = _dismissListener;
                UiThread.Post(() => listener.OnDismiss(this));
            }
        }

        /// <summary>
        /// Cancel only dismisses here, and there is no cancel listener to call; on Android, cancel
        /// also notifies the dialog's OnCancelListener.
        /// </summary>
        public void Cancel() => Dismiss();

        public void SetCancelable(bool flag) => Cancelable = flag;

        /// <summary>
        /// The flag is ignored in this stub, unlike Android, where a touch outside the dialog's
        /// window then cancels the dialog.
        /// </summary>
        public void SetCanceledOnTouchOutside(bool cancel) { }

        public void SetTitle(string title) => Title = title;

        public void SetOnDismissListener(IDialogInterfaceOnDismissListener listener) => _dismissListener = listener;

        public void SetContentView(int layoutResID)
        {
            Decor.RemoveAllViews();
            LayoutInflater.From(Context).Inflate(layoutResID, Decor, true);
        }

        public void SetContentView(View view)
        {
            Decor.RemoveAllViews();
            // A view that already has a parent is taken off that parent here, whereas Android
            // throws an IllegalStateException when such a view is set as the content.
            if (view.Parent is ViewGroup parent) parent.RemoveView(view);
            Decor.AddView(view);
        }

        public View FindViewById(int id) => Decor.FindViewById<View>(id);

        public T FindViewById<T>(int id) where T : View => Decor.FindViewById<T>(id);

        internal virtual IEnumerable<string> DescribeLines() => Enumerable.Empty<string>();
    }

    public class AlertDialog : Dialog
    {
        internal const int ButtonPositive = -1;
        internal const int ButtonNegative = -2;
        internal const int ButtonNeutral = -3;

        internal string Message;
        internal int IconId;
        internal readonly SortedDictionary<int, (string Text, Action<AlertDialog, int> OnClick)> Buttons
            = new SortedDictionary<int, (string, Action<AlertDialog, int>)>();
        internal string[] Items;
        internal int CheckedItem = -1;
        internal IDialogInterfaceOnClickListener ItemListener;

        internal AlertDialog(Context context) : base(context) { }

        /// <summary>A button press as the device does it: the button's handler, then the dialog closes.</summary>
        internal void PressButton(int which)
        {
            if (!Buttons.TryGetValue(which, out var button))
                throw new InvalidOperationException("The dialog has no such button.");
            button.OnClick?.Invoke(this, which);
            Dismiss();
        }

        internal void ChooseItem(int index)
        {
            if (Items == null || index < 0 || index >= Items.Length) throw new ArgumentOutOfRangeException(nameof(index));
            CheckedItem = index;
            ItemListener?.OnClick(this, index);
        }

        internal override IEnumerable<string> DescribeLines()
        {
            if (!string.IsNullOrEmpty(Message)) yield return "message: " + Message;
            if (Items != null)
                for (int i = 0; i < Items.Length; i++)
                    yield return (i == CheckedItem ? "(*) " : "( ) ") + Items[i];
            foreach (var b in Buttons.Values) yield return "[" + b.Text + "]";
        }

        public class Builder : Java.Lang.Object
        {
            readonly Context _context;
            string _title, _message;
            int _icon;
            bool _cancelable = true;
            string[] _items;
            int _checkedItem = -1;
            IDialogInterfaceOnClickListener _itemListener;
            readonly SortedDictionary<int, (string, Action<AlertDialog, int>)> _buttons = new SortedDictionary<int, (string, Action<AlertDialog, int>)>();

            public Builder(Context context) { _context = context; }

            public Builder SetTitle(string title) { _title = title; return this; }

            public Builder SetMessage(string message) { _message = message; return this; }

            public Builder SetIcon(int iconId) { _icon = iconId; return this; }

            public Builder SetCancelable(bool cancelable) { _cancelable = cancelable; return this; }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
                => SetButton(ButtonPositive, text, handler);

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
                => SetButton(ButtonNegative, text, handler);

            public Builder SetNegativeButton(string text, IDialogInterfaceOnClickListener listener)
            {
                _buttons[ButtonNegative] = (text, (d, which) => listener?.OnClick(d, which));
                return this;
            }

            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler)
                => SetButton(ButtonNeutral, text, handler);

            Builder SetButton(int which, string text, EventHandler<DialogClickEventArgs> handler)
            {
                _buttons[which] = (text, (d, w) => handler?.Invoke(d, new DialogClickEventArgs(w)));
                return this;
            }

            public Builder SetSingleChoiceItems(string[] items, int checkedItem, IDialogInterfaceOnClickListener listener)
            {
                _items = items;
                _checkedItem = checkedItem;
                _itemListener = listener;
                return this;
            }

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(_context)
                {
                    Message = _message,
                    IconId = _icon,
                    Items = _items,
                    CheckedItem = _checkedItem,
                    ItemListener = _itemListener,
                };
                dialog.SetTitle(_title);
                dialog.SetCancelable(_cancelable);
                foreach (var b in _buttons) dialog.Buttons[b.Key] = b.Value;
                return dialog;
            }

            public AlertDialog Show()
            {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }

    public enum ProgressDialogStyle
    {
        Spinner = 0,
        Horizontal = 1,
    }

    public class ProgressDialog : AlertDialog
    {
        internal ProgressDialogStyle Style;
        internal string NumberFormat;

        public ProgressDialog(Context context) : base(context) { }

        public void SetMessage(string message) => Message = message;

        public void SetProgressStyle(ProgressDialogStyle style) => Style = style;

        public void SetProgressNumberFormat(string format) => NumberFormat = format;

        public int Max { get; set; } = 100;

        public int Progress { get; set; }

        internal override IEnumerable<string> DescribeLines()
        {
            foreach (var line in base.DescribeLines()) yield return line;
            if (Style == ProgressDialogStyle.Horizontal)
                yield return "progress: " + Progress + "/" + Max + (string.IsNullOrEmpty(NumberFormat) ? "" : " " + NumberFormat);
        }
    }

    public class DatePickerDialog : AlertDialog
    {
        public DatePickerDialog(Context context, IOnDateSetListener listener, int year, int monthOfYear, int dayOfMonth) : base(context)
        {
            DatePicker = new DatePicker(context);
            DatePicker.SetDateInternal(year, monthOfYear, dayOfMonth);
            // The picker is the dialog's content, so it is shown while the dialog is.
            Decor.AddView(DatePicker);
            Buttons[ButtonPositive] = ("OK", (d, w) => listener?.OnDateSet(DatePicker, DatePicker.Year, DatePicker.Month, DatePicker.DayOfMonth));
            Buttons[ButtonNegative] = ("Cancel", null);
        }

        public DatePicker DatePicker { get; }

        internal override IEnumerable<string> DescribeLines()
        {
            yield return "date: " + DatePicker.Year.ToString("0000") + "-" + (DatePicker.Month + 1).ToString("00") + "-" + DatePicker.DayOfMonth.ToString("00");
            foreach (var line in base.DescribeLines()) yield return line;
        }

        public interface IOnDateSetListener : IJavaObject
        {
            void OnDateSet(DatePicker view, int year, int month, int dayOfMonth);
        }
    }

    public class TimePickerDialog : AlertDialog
    {
        internal readonly TimePicker Picker;

        /// <summary>
        /// is24HourView is ignored by this stub; on Android it picks a 24-hour or an AM/PM clock.
        /// </summary>
        public TimePickerDialog(Context context, IOnTimeSetListener listener, int hourOfDay, int minute, bool is24HourView) : base(context)
        {
            Picker = new TimePicker(context) { Hour = hourOfDay, Minute = minute };
            Buttons[ButtonPositive] = ("OK", (d, w) => listener?.OnTimeSet(Picker, Picker.Hour, Picker.Minute));
            Buttons[ButtonNegative] = ("Cancel", null);
        }

        internal override IEnumerable<string> DescribeLines()
        {
            yield return "time: " + Picker.Hour.ToString("00") + ":" + Picker.Minute.ToString("00");
            foreach (var line in base.DescribeLines()) yield return line;
        }

        public interface IOnTimeSetListener : IJavaObject
        {
            void OnTimeSet(TimePicker view, int hourOfDay, int minute);
        }
    }
}

namespace AndroidStandIn
{
    using Android.App;

    /// <summary>The dialogs on screen, oldest first.</summary>
    internal static class DialogRegistry
    {
        static readonly object Gate = new object();
        static readonly List<Dialog> Showing = new List<Dialog>();

        internal static void Shown(Dialog d)
        {
            lock (Gate) { Showing.Remove(d); Showing.Add(d); }
        }

        internal static void Gone(Dialog d)
        {
            lock (Gate) Showing.Remove(d);
        }

        internal static void ForgetOwner(Activity a)
        {
            lock (Gate) Showing.RemoveAll(d => d.OwnerActivity == a);
        }

        internal static void Clear()
        {
            lock (Gate) Showing.Clear();
        }

        internal static List<Dialog> All
        {
            get { lock (Gate) return Showing.ToList(); }
        }

        /// <summary>A dialog that waits for the user: one with buttons or items (a progress dialog does not).</summary>
        internal static bool WaitsForUser
        {
            get
            {
                lock (Gate)
                    return Showing.Any(d => !(d is ProgressDialog) && (!(d is AlertDialog a) || a.Buttons.Count > 0 || a.Items != null || a.Decor.ChildCount > 0));
            }
        }
    }
}
