// Plain stand-in for the Android platform API (Android.Widget adapters and adapter views), written
// from the app's calls; it renders nothing. List views and spinners ask their adapter for every
// row's view when the adapter is set or notified, so the rows exist and can be clicked (a spinner
// only once it is in a window).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidStandIn;

namespace Android.Widget
{
    public enum ChoiceMode
    {
        None = 0,
        Single = 1,
    }

    public interface IAdapter : IJavaObject
    {
        int Count { get; }

        Java.Lang.Object GetItem(int position);

        long GetItemId(int position);

        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter { }

    public interface ISpinnerAdapter : IAdapter { }

    public interface IFilterable : IJavaObject
    {
        Filter Filter { get; }
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        internal event Action Changed;

        protected BaseAdapter() { }

        public abstract int Count { get; }

        public abstract Java.Lang.Object GetItem(int position);

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public void NotifyDataSetChanged() => Changed?.Invoke();
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        protected BaseAdapter() { }

        public abstract T this[int position] { get; }

        public override Java.Lang.Object GetItem(int position)
        {
            object item = this[position];
            return item as Java.Lang.Object ?? (item is string s ? (Java.Lang.Object)s : null);
        }
    }

    public class ArrayAdapter : BaseAdapter
    {
        readonly Context _context;
        readonly int _resource;
        internal readonly IList Objects;
        internal int DropDownResource;

        public ArrayAdapter(Context context, int textViewResourceId, IList objects)
        {
            _context = context;
            _resource = textViewResourceId;
            // A null list is replaced with an empty one in this stub. Android keeps the null and
            // fails once the count is asked for.
            Objects = objects ?? new List<object>();
            DropDownResource = textViewResourceId;
        }

        public void SetDropDownViewResource(int resource) => DropDownResource = resource;

        public override int Count => Objects.Count;

        public override Java.Lang.Object GetItem(int position)
        {
            object item = Objects[position];
            return item as Java.Lang.Object ?? (item == null ? null : (Java.Lang.Object)item.ToString());
        }

        public override long GetItemId(int position) => position;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView ?? LayoutInflater.From(_context).Inflate(_resource, parent, false);
            // Android throws unless the inflated view is itself a TextView. This stub also accepts
            // a group and fills its first direct TextView child. When it finds neither, it throws
            // InvalidOperationException, where Android throws IllegalStateException.
            var text = view as TextView ?? (view as ViewGroup)?.Children.OfType<TextView>().FirstOrDefault();
            if (text == null) throw new InvalidOperationException("ArrayAdapter requires the resource ID to be a TextView");
            text.Text = Objects[position]?.ToString() ?? string.Empty;
            return view;
        }
    }

    public class ArrayAdapter<T> : ArrayAdapter
    {
        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects)
            : base(context, textViewResourceId, objects as IList ?? objects?.ToList()) { }
    }

    public abstract class Filter : Java.Lang.Object
    {
        protected Filter() { }

        protected abstract FilterResults PerformFiltering(Java.Lang.ICharSequence constraint);

        protected abstract void PublishResults(Java.Lang.ICharSequence constraint, FilterResults results);

        /// <summary>Filters on a worker thread, then publishes the results on the UI thread, as the device does.</summary>
        public void InvokeFilter(string constraint)
        {
            var text = constraint == null ? null : new Java.Lang.String(constraint);
            var context = UiThread.Context;
            context.OperationStarted();
            Task.Run(() =>
            {
                // Each call here runs on its own pool task, so several calls may filter at once
                // and publish in either order. Android filters on one worker thread, one request
                // at a time, and drops requests still waiting when a new one arrives. When
                // PerformFiltering throws, this stub publishes null, where Android publishes an
                // empty FilterResults.
                FilterResults results;
                try { results = PerformFiltering(text); }
                catch (Exception) { results = null; }  // the device logs it and publishes no results
                UiThread.Post(() =>
                {
                    try { PublishResults(text, results); }
                    finally { context.OperationCompleted(); }
                });
            });
        }

        public class FilterResults : Java.Lang.Object
        {
            public FilterResults() { }

            public Java.Lang.Object Values { get; set; }

            public int Count { get; set; }
        }
    }

    public abstract class AdapterView : ViewGroup
    {
        internal const int InvalidPosition = -1;
        internal IAdapter AdapterInternal;
        BaseAdapter _observed;
        bool _layoutScheduled;

        protected AdapterView(Context context) : base(context) { }

        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public IOnItemClickListener OnItemClickListener { get; set; }

        public int SelectedItemPosition { get; private set; } = InvalidPosition;

        public Java.Lang.Object SelectedItem
            => SelectedItemPosition == InvalidPosition ? null : GetItemAtPosition(SelectedItemPosition);

        public Java.Lang.Object GetItemAtPosition(int position)
        {
            var adapter = AdapterInternal;
            // A position past the end gives null in this stub. Android's getItemAtPosition checks
            // only for a missing adapter and a negative position, so there a position that is too
            // large reaches the adapter.
            return adapter == null || position < 0 || position >= adapter.Count ? null : adapter.GetItem(position);
        }

        public void SetSelection(int position)
        {
            SelectedItemPosition = AdapterInternal == null || AdapterInternal.Count == 0 ? InvalidPosition
                : Math.Max(0, Math.Min(position, AdapterInternal.Count - 1));
            OnSelectionSet();
        }

        internal virtual void OnSelectionSet() { }

        internal void SetAdapterInternal(IAdapter adapter)
        {
            if (_observed != null) _observed.Changed -= RequestLayoutInternal;
            AdapterInternal = adapter;
            _observed = adapter as BaseAdapter;
            if (_observed != null) _observed.Changed += RequestLayoutInternal;
            SelectedItemPosition = adapter != null && adapter.Count > 0 ? 0 : InvalidPosition;
            RemoveAllViews();
            RequestLayoutInternal();
        }

        /// <summary>The rows are (re)built on the next UI turn, like a layout pass.</summary>
        internal void RequestLayoutInternal()
        {
            if (_layoutScheduled) return;
            _layoutScheduled = true;
            UiThread.Post(() =>
            {
                _layoutScheduled = false;
                LayoutChildren();
            });
        }

        internal abstract void LayoutChildren();

        /// <summary>A tap on a row.</summary>
        internal bool PerformItemClick(int position)
        {
            var adapter = AdapterInternal;
            if (adapter == null || position < 0 || position >= adapter.Count) throw new ArgumentOutOfRangeException(nameof(position));
            var view = RowView(position);
            long id = adapter.GetItemId(position);
            OnItemClicking(position);
            OnItemClickListener?.OnItemClick(this, view, position, id);
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, view, position, id));
            return OnItemClickListener != null || ItemClick != null;
        }

        internal virtual void OnItemClicking(int position) { }

        internal virtual View RowView(int position) => GetChildAt(position);

        internal void FireItemSelected(int position)
        {
            var adapter = AdapterInternal;
            if (adapter == null || position < 0 || position >= adapter.Count) return;
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, RowView(position), position, adapter.GetItemId(position)));
        }

        public interface IOnItemClickListener : IJavaObject
        {
            void OnItemClick(AdapterView parent, View view, int position, long id);
        }

        public class ItemClickEventArgs : EventArgs
        {
            internal ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            internal AdapterView Parent { get; }
            internal View View { get; }
            public int Position { get; }
            internal long Id { get; }
        }

        public class ItemSelectedEventArgs : EventArgs
        {
            internal ItemSelectedEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }
            internal View View { get; }
            public int Position { get; }
            internal long Id { get; }
        }
    }

    public abstract class AbsListView : AdapterView
    {
        internal readonly HashSet<int> CheckedPositions = new HashSet<int>();

        protected AbsListView(Context context) : base(context) { }

        protected AbsListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public ChoiceMode ChoiceMode { get; set; }

        public void SetItemChecked(int position, bool value)
        {
            if (ChoiceMode == ChoiceMode.None) return;
            if (value && ChoiceMode == ChoiceMode.Single) CheckedPositions.Clear();
            if (value) CheckedPositions.Add(position); else CheckedPositions.Remove(position);
            ApplyChecks();
        }

        internal void ApplyChecks()
        {
            for (int i = 0; i < ChildCount; i++)
                if (GetChildAt(i) is CheckedTextView row) row.IsChecked = CheckedPositions.Contains(i);
        }

        internal override void OnItemClicking(int position)
        {
            if (ChoiceMode == ChoiceMode.Single) SetItemChecked(position, true);
        }

        /// <summary>Every row of the adapter, each from GetView with the row's old view to reuse.</summary>
        internal override void LayoutChildren()
        {
            var adapter = AdapterInternal;
            var old = Children.ToList();
            RemoveAllViews();
            if (adapter == null) return;
            int count = adapter.Count;
            // Android's ListView builds only the rows that fit on screen and hands GetView a
            // recycled view of a matching type. Here all rows are built in one pass, and each gets
            // the view that held the same index before. So GetView is also called for rows a
            // device would not show.
            for (int i = 0; i < count; i++)
            {
                var view = adapter.GetView(i, i < old.Count ? old[i] : null, this);
                if (view == null) continue;
                if (view.Parent is ViewGroup p) p.RemoveView(view);
                AddView(view);
            }
            ApplyChecks();
        }
    }

    public class ListView : AbsListView
    {
        public ListView(Context context) : base(context) { }

        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public ListView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }

        public ListView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs) { }

        public IListAdapter Adapter
        {
            get => AdapterInternal as IListAdapter;
            set => SetAdapterInternal(value);
        }

        internal override int NominalHeight() => Children.Sum(c => c.NominalHeight());
    }

    public abstract class AbsSpinner : AdapterView
    {
        protected AbsSpinner(Context context) : base(context) { }

        protected AbsSpinner(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class Spinner : AbsSpinner
    {
        int _firedPosition = InvalidPosition;

        public Spinner(Context context) : base(context) { }

        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public ISpinnerAdapter Adapter
        {
            get => AdapterInternal as ISpinnerAdapter;
            set
            {
                _firedPosition = InvalidPosition;
                SetAdapterInternal(value);
            }
        }

        internal override void OnSelectionSet() => RequestLayoutInternal();

        internal override void DispatchAttachedToWindow() => RequestLayoutInternal();

        /// <summary>The spinner shows the selected row; a new selection is reported once it is laid out, which is only in a window.</summary>
        internal override void LayoutChildren()
        {
            if (WindowToken == null) return;
            var adapter = AdapterInternal;
            var old = GetChildAt(0);
            RemoveAllViews();
            if (adapter == null || SelectedItemPosition == InvalidPosition || SelectedItemPosition >= adapter.Count) return;
            var view = adapter.GetView(SelectedItemPosition, old, this);
            if (view != null)
            {
                if (view.Parent is ViewGroup p) p.RemoveView(view);
                AddView(view);
            }
            if (_firedPosition != SelectedItemPosition)
            {
                _firedPosition = SelectedItemPosition;
                FireItemSelected(SelectedItemPosition);
            }
        }

        internal override View RowView(int position) => position == SelectedItemPosition ? GetChildAt(0) : null;
    }

    /// <summary>The row of the framework's checked list item layout.</summary>
    internal sealed class CheckedTextView : TextView
    {
        internal bool IsChecked;

        internal CheckedTextView(Context context) : base(context) { }
    }
}
