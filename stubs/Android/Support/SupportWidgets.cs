// Plain stand-in for the Android support library views (Android.Support.V4.View, .V4.Widget,
// .V4.Content, .V4.Graphics.Drawable, .V7.Widget, .Design.Widget, .Constraints), written from the
// app's calls; it renders nothing. Recycler views, pagers and tabs ask their adapters for their
// items so the item views exist and can be clicked.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidStandIn;

namespace Android.Support.V4.View
{
    using View = Android.Views.View;

    public sealed class GravityCompat : Java.Lang.Object
    {
        public const int Start = 0x00800003;

        GravityCompat() { }
    }

    public abstract class PagerAdapter : Java.Lang.Object
    {
        internal PagerAdapter() { }

        public abstract int Count { get; }

        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;

        internal abstract object InstantiateItem(ViewPager container, int position);
    }

    public class ViewPager : ViewGroup
    {
        PagerAdapter _adapter;
        readonly Dictionary<int, object> _items = new Dictionary<int, object>();
        bool _scheduled;
        internal int CurrentItem;
        internal event Action<int> PageSelected;

        public ViewPager(Context context) : base(context) { }

        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public PagerAdapter Adapter
        {
            get => _adapter;
            set
            {
                _adapter = value;
                _items.Clear();
                CurrentItem = 0;
                RequestPopulate();
            }
        }

        public override bool OnTouchEvent(MotionEvent e) => _adapter != null;

        public override bool OnInterceptTouchEvent(MotionEvent ev) => false;

        void RequestPopulate()
        {
            if (_scheduled) return;
            _scheduled = true;
            UiThread.Post(() =>
            {
                _scheduled = false;
                Populate();
            });
        }

        /// <summary>The current page and its neighbours get their fragments, as the device's pager keeps them.</summary>
        internal void Populate()
        {
            if (_adapter == null) return;
            int count = _adapter.Count;
            // Pages are only ever added: a page that stops being a neighbour keeps its fragment,
            // whereas Android's pager destroys pages beyond the offscreen limit. For example, with
            // five pages, moving from page 0 to page 3 adds pages 2, 3 and 4 while pages 0 and 1
            // stay.
            for (int i = Math.Max(0, CurrentItem - 1); i <= Math.Min(count - 1, CurrentItem + 1); i++)
                if (!_items.ContainsKey(i)) _items[i] = _adapter.InstantiateItem(this, i);
        }

        internal void SetCurrentItemInternal(int item)
        {
            if (_adapter == null || item < 0 || item >= _adapter.Count || item == CurrentItem) return;
            CurrentItem = item;
            Populate();
            PageSelected?.Invoke(item);
        }

        internal override IEnumerable<View> ShownChildren
        {
            get
            {
                if (_items.TryGetValue(CurrentItem, out var item) && item is IFragmentNode f && f.Record.View != null)
                    return Children.Where(c => c == f.Record.View);
                return Children.Take(1);
            }
        }
    }
}

namespace Android.Support.V4.Widget
{
    using View = Android.Views.View;

    public class DrawerLayout : ViewGroup
    {
        public const int LockModeUnlocked = 0;
        public const int LockModeLockedClosed = 1;

        IDrawerListener _listener;
        internal int LockMode;
        internal bool Open;

        public DrawerLayout(Context context) : base(context) { }

        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<DrawerOpenedEventArgs> DrawerOpened;

        public void SetDrawerLockMode(int lockMode)
        {
            LockMode = lockMode;
            if (lockMode == LockModeLockedClosed) Open = false;
        }

        /// <summary>
        /// The gravity is ignored: one open flag covers every drawer, whereas Android checks the
        /// drawer at that edge.
        /// </summary>
        public bool IsDrawerOpen(int drawerGravity) => Open;

        public void CloseDrawer(int gravity) => Open = false;

        public void CloseDrawers() => Open = false;

        /// <summary>
        /// The listener is only stored and never called, whereas Android tells it of slides, opens,
        /// closes and state changes.
        /// </summary>
        public void SetDrawerListener(IDrawerListener listener) => _listener = listener;

        /// <summary>The user swipes the drawer open or taps the toolbar's drawer button.</summary>
        internal bool OpenDrawerInternal()
        {
            if (LockMode == LockModeLockedClosed || Children.Count < 2) return false;
            if (Open) return true;
            Open = true;
            DrawerOpened?.Invoke(this, new DrawerOpenedEventArgs(Children[1]));
            return true;
        }

        // The first child is the content; the others are drawers, seen only while open.
        internal override IEnumerable<View> ShownChildren => Open ? Children : Children.Take(1);

        public class DrawerOpenedEventArgs : EventArgs
        {
            internal DrawerOpenedEventArgs(View drawerView) { DrawerView = drawerView; }

            internal View DrawerView { get; }
        }

        public interface IDrawerListener : IJavaObject { }
    }

    public abstract class CursorAdapter : BaseAdapter
    {
        readonly Context _context;

        protected CursorAdapter(Context context, ICursor c, int flags)
        {
            // The flags are ignored, so no content observer is registered, unlike Android with
            // FLAG_REGISTER_CONTENT_OBSERVER.
            _context = context;
            Cursor = c;
        }

        public ICursor Cursor { get; private set; }

        public void ChangeCursor(ICursor cursor)
        {
            // The old cursor is not closed here, whereas Android's ChangeCursor closes it.
            Cursor = cursor;
            NotifyDataSetChanged();
        }

        public abstract View NewView(Context context, ICursor cursor, ViewGroup parent);

        public abstract void BindView(View view, Context context, ICursor cursor);

        public override int Count => Cursor?.Count ?? 0;

        public override Java.Lang.Object GetItem(int position)
        {
            Cursor?.MoveToPosition(position);
            return Cursor as Java.Lang.Object;
        }

        /// <summary>
        /// This returns the position, whereas Android reads the row's _id column.
        /// </summary>
        public override long GetItemId(int position) => position;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (Cursor == null || !Cursor.MoveToPosition(position))
                throw new InvalidOperationException("couldn't move cursor to position " + position);
            var view = convertView ?? NewView(_context, Cursor, parent);
            BindView(view, _context, Cursor);
            return view;
        }
    }
}

namespace Android.Support.V4.Content
{
    public partial class ContextCompat : Java.Lang.Object
    {
        ContextCompat() { }

        public static Drawable GetDrawable(Context context, int id) => context.Resources.GetDrawable(id);

        public static int GetColor(Context context, int id) => context.Resources.GetColor(id);
    }
}

namespace Android.Support.V4.Graphics.Drawable
{
    public class DrawableCompat : Java.Lang.Object
    {
        DrawableCompat() { }

        public static void SetTint(Android.Graphics.Drawables.Drawable drawable, int tint)
        {
            if (drawable != null) drawable.Tint = tint;
        }
    }
}

namespace Android.Support.Constraints
{
    public class ConstraintLayout : ViewGroup
    {
        public ConstraintLayout(Context context) : base(context) { }

        public ConstraintLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}

namespace Android.Support.V7.Widget.Helper
{
    /// <summary>Placeholder: the app imports this namespace but uses nothing from it.</summary>
    public static class HelperNamespace { }
}

namespace Android.Support.V7.Widget
{
    using Android.Support.V4.Widget;
    using View = Android.Views.View;

    public class AppCompatImageView : ImageView
    {
        public AppCompatImageView(Context context) : base(context) { }

        public AppCompatImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class Toolbar : ViewGroup
    {
        StandInMenu _menu;
        internal Android.App.Activity OwnerActivity;

        public Toolbar(Context context) : base(context) { }

        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs) { }

        internal StandInMenu MenuInternal => _menu ?? (_menu = new StandInMenu(Context));

        public IMenu Menu => MenuInternal;

        public string Subtitle { get; set; }
    }

    public class SearchView : LinearLayout
    {
        IOnQueryTextListener _listener;
        CursorAdapter _suggestions;
        readonly ListView _suggestionList;

        IOnSuggestionListener _suggestionListener;

        public SearchView(Context context) : this(context, null) { }

        public SearchView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            _suggestionList = new ListView(context);
            _suggestionList.ItemClick += (sender, e) => _suggestionListener?.OnSuggestionClick(e.Position);
            AddView(_suggestionList);
        }

        public event EventHandler<QueryTextChangeEventArgs> QueryTextChange;

        public event EventHandler<QueryTextSubmitEventArgs> QueryTextSubmit;

        /// <summary>The row list under the field that shows <see cref="SuggestionsAdapter"/>.</summary>
        internal ListView SuggestionList => _suggestionList;

        public string Query { get; private set; } = string.Empty;

        public string QueryHint { get; set; }

        public CursorAdapter SuggestionsAdapter
        {
            get => _suggestions;
            set
            {
                _suggestions = value;
                _suggestionList.Adapter = value;
            }
        }

        public void SetOnQueryTextListener(IOnQueryTextListener listener) => _listener = listener;

        public void SetOnSuggestionListener(IOnSuggestionListener listener) => _suggestionListener = listener;

        public void SetQuery(string query, bool submit)
        {
            query = query ?? string.Empty;
            if (query != Query)
            {
                Query = query;
                _listener?.OnQueryTextChange(query);
                // These args carry neither the new text nor a Handled flag, unlike the Xamarin
                // binding's args.
                QueryTextChange?.Invoke(this, new QueryTextChangeEventArgs());
            }
            if (submit)
            {
                _listener?.OnQueryTextSubmit(query);
                QueryTextSubmit?.Invoke(this, new QueryTextSubmitEventArgs());
            }
        }

        public interface IOnQueryTextListener : IJavaObject
        {
            bool OnQueryTextChange(string newText);

            bool OnQueryTextSubmit(string query);
        }

        public interface IOnSuggestionListener : IJavaObject
        {
            bool OnSuggestionClick(int position);

            bool OnSuggestionSelect(int position);
        }

        public class QueryTextChangeEventArgs : EventArgs
        {
            internal QueryTextChangeEventArgs() { }
        }

        public class QueryTextSubmitEventArgs : EventArgs
        {
            internal QueryTextSubmitEventArgs() { }
        }
    }

    public class DividerItemDecoration : RecyclerView.ItemDecoration
    {
        public const int Vertical = 1;
        internal Drawable Divider;

        public DividerItemDecoration(Context context, int orientation) { }

        public override void SetDrawable(Drawable drawable) => Divider = drawable;
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Vertical = 1;

        public LinearLayoutManager(Context context) { }

        public LinearLayoutManager(Context context, int orientation, bool reverseLayout) { }
    }

    public class RecyclerView : ViewGroup
    {
        Adapter _adapter;
        LayoutManager _layout;
        readonly List<ItemDecoration> _decorations = new List<ItemDecoration>();
        List<ViewHolder> _holders = new List<ViewHolder>();
        bool _scheduled;

        public RecyclerView(Context context) : base(context) { }

        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public void SetAdapter(Adapter adapter)
        {
            if (_adapter != null) _adapter.Changed -= OnAdapterChanged;
            _adapter = adapter;
            if (_adapter != null) _adapter.Changed += OnAdapterChanged;
            _holders = new List<ViewHolder>();
            RemoveAllViews();
            RequestLayoutInternal();
        }

        public void SetLayoutManager(LayoutManager layout)
        {
            _layout = layout;
            RequestLayoutInternal();
        }

        public void AddItemDecoration(ItemDecoration decor) => _decorations.Add(decor);

        public ViewHolder FindViewHolderForAdapterPosition(int position)
            => _holders.FirstOrDefault(h => h.Position == position);

        /// <summary>
        /// This does nothing; every item already has a view here and nothing scrolls.
        /// </summary>
        public void ScrollToPosition(int position) { }

        void OnAdapterChanged(int position)
        {
            if (position >= 0)
            {
                UiThread.Post(() =>
                {
                    if (position < _holders.Count && _adapter != null && position < _adapter.ItemCount) Bind(_holders[position], position);
                });
            }
            else RequestLayoutInternal();
        }

        void RequestLayoutInternal()
        {
            if (_scheduled) return;
            _scheduled = true;
            UiThread.Post(() =>
            {
                _scheduled = false;
                LayoutItems();
            });
        }

        /// <summary>Every item gets a holder (an old one of the same view type is reused) and is bound.</summary>
        void LayoutItems()
        {
            if (_adapter == null || _layout == null) return;
            int count = _adapter.ItemCount;
            var holders = new List<ViewHolder>();
            // Every item gets a holder and is bound, not just the ones on screen as on a device.
            // For example, 500 rows get 500 holders and 500 item views.
            for (int i = 0; i < count; i++)
            {
                int type = _adapter.ViewTypeOf(i);
                var holder = i < _holders.Count && _holders[i].ItemViewType == type ? _holders[i] : _adapter.CreateHolder(this, type);
                holders.Add(holder);
            }
            foreach (var h in _holders.Except(holders)) h.Position = -1;
            _holders = holders;
            RemoveAllViews();
            foreach (var h in holders)
            {
                if (h.ItemView.Parent is ViewGroup p) p.RemoveView(h.ItemView);
                AddView(h.ItemView);
            }
            for (int i = 0; i < holders.Count; i++) Bind(holders[i], i);
        }

        void Bind(ViewHolder holder, int position)
        {
            holder.Position = position;
            _adapter.OnBindViewHolder(holder, position);
        }

        internal override int NominalHeight() => Children.Sum(c => c.NominalHeight());

        public abstract class Adapter : Java.Lang.Object
        {
            internal event Action<int> Changed;

            protected Adapter() { }

            public abstract int ItemCount { get; }

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public void NotifyDataSetChanged() => Changed?.Invoke(-1);

            public void NotifyItemChanged(int position) => Changed?.Invoke(position);

            /// <summary>
            /// This always returns 0, so OnCreateViewHolder always receives view type 0, whereas
            /// Android passes the adapter's GetItemViewType result.
            /// </summary>
            internal int ViewTypeOf(int position) => 0;

            internal ViewHolder CreateHolder(RecyclerView parent, int viewType)
            {
                var holder = OnCreateViewHolder(parent, viewType);
                if (holder == null || holder.ItemView == null) throw new InvalidOperationException("OnCreateViewHolder must return a ViewHolder with an item view");
                holder.ItemViewType = viewType;
                return holder;
            }
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            internal int Position = -1;
            internal int ItemViewType;

            protected ViewHolder(View itemView)
            {
                ItemView = itemView ?? throw new ArgumentNullException(nameof(itemView));
            }

            public View ItemView { get; set; }

            public int LayoutPosition => Position;

            public int AdapterPosition => Position;
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
            internal LayoutManager() { }
        }

        public abstract class ItemDecoration : Java.Lang.Object
        {
            internal ItemDecoration() { }

            // Not on the device's class: the app calls it on a variable of this type (MyStopsFragment).
            public virtual void SetDrawable(Drawable drawable) { }
        }
    }
}

namespace Android.Support.Design.Widget
{
    using Android.Support.V4.View;
    using View = Android.Views.View;

    public class FloatingActionButton : ImageButton
    {
        public FloatingActionButton(Context context) : base(context) { }

        public FloatingActionButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class BottomSheetDialog : Dialog
    {
        public BottomSheetDialog(Context context) : base(context) { }
    }

    public class NavigationView : FrameLayout
    {
        internal readonly StandInMenu MenuInternal;

        public NavigationView(Context context) : base(context) { MenuInternal = new StandInMenu(context); }

        public NavigationView(Context context, IAttributeSet attrs) : base(context, attrs) { MenuInternal = new StandInMenu(context); }

        public IMenu Menu => MenuInternal;

        public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;

        public void SetCheckedItem(int id) => MenuInternal.CheckOnly(id);

        /// <summary>A tap on a menu item of the drawer.</summary>
        internal bool SelectItem(int id)
        {
            var item = MenuInternal.FindItemInternal(id) ?? throw new InvalidOperationException("No navigation item " + (ResourceTable.IdName(id) ?? id.ToString()));
            if (!item.IsVisible || !item.IsEnabled) return false;
            if (item.IsCheckable) MenuInternal.CheckOnly(id);
            NavigationItemSelected?.Invoke(this, new NavigationItemSelectedEventArgs(item));
            return true;
        }

        public class NavigationItemSelectedEventArgs : EventArgs
        {
            internal NavigationItemSelectedEventArgs(IMenuItem menuItem) { MenuItem = menuItem; }

            public IMenuItem MenuItem { get; }
        }
    }

    public class TabLayout : HorizontalScrollView
    {
        readonly List<Tab> _tabs = new List<Tab>();
        IOnTabSelectedListener _listener;
        ViewPager _pager;

        public TabLayout(Context context) : base(context) { }

        public TabLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int TabCount => _tabs.Count;

        public int SelectedTabPosition { get; private set; } = -1;

        public Tab GetTabAt(int index) => index >= 0 && index < _tabs.Count ? _tabs[index] : null;

        public void SetOnTabSelectedListener(IOnTabSelectedListener listener) => _listener = listener;

        public void SetSelectedTabIndicatorHeight(int height) { }

        public void SetupWithViewPager(ViewPager viewPager)
        {
            if (_pager != null) _pager.PageSelected -= SelectFromPager;
            _pager = viewPager;
            _tabs.Clear();
            SelectedTabPosition = -1;
            if (viewPager?.Adapter == null) return;
            viewPager.PageSelected += SelectFromPager;
            // The tabs are built once from the adapter's count and titles, and later adapter
            // changes leave them as they are. The support library rebuilds the tabs when the
            // pager's adapter data changes.
            for (int i = 0; i < viewPager.Adapter.Count; i++)
                _tabs.Add(new Tab(this, i) { Text = viewPager.Adapter.GetPageTitleFormatted(i)?.ToString() });
            if (_tabs.Count > 0) SelectedTabPosition = viewPager.CurrentItem;
        }

        void SelectFromPager(int position) => SelectInternal(position);

        /// <summary>A tap on a tab: the listener hears of it and the pager shows the tab's page.</summary>
        internal void SelectInternal(int index)
        {
            if (index < 0 || index >= _tabs.Count) throw new ArgumentOutOfRangeException(nameof(index));
            if (index == SelectedTabPosition)
            {
                _listener?.OnTabReselected(_tabs[index]);
                return;
            }
            var old = SelectedTabPosition >= 0 ? _tabs[SelectedTabPosition] : null;
            SelectedTabPosition = index;
            if (old != null) _listener?.OnTabUnselected(old);
            _listener?.OnTabSelected(_tabs[index]);
            _pager?.SetCurrentItemInternal(index);
        }

        public interface IOnTabSelectedListener : IJavaObject
        {
            void OnTabReselected(Tab tab);

            void OnTabSelected(Tab tab);

            void OnTabUnselected(Tab tab);
        }

        public sealed class Tab : Java.Lang.Object
        {
            internal readonly TabLayout Owner;
            internal readonly int Index;
            internal View CustomView;

            internal Tab(TabLayout owner, int index)
            {
                Owner = owner;
                Index = index;
            }

            public string Text { get; internal set; }

            public Tab SetText(string text)
            {
                Text = text;
                return this;
            }

            public Tab SetCustomView(View view)
            {
                CustomView = view;
                return this;
            }
        }
    }
}
