// Plain stand-in for the Android platform API (Android.Views.View and ViewGroup), written from the
// app's calls; it renders nothing. Views form a tree that FindViewById walks; clicks, focus,
// visibility and measuring behave as the app's code expects.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views.Animations;
using AndroidStandIn;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    public enum MeasureSpecMode
    {
        Unspecified = 0,
        Exactly = 0x40000000,
        AtMost = unchecked((int)0x80000000),
    }

    public interface IViewParent : IJavaObject { }

    public class View : Java.Lang.Object
    {
        internal const int NoId = -1;
        const int ModeMask = unchecked((int)0xc0000000);

        ViewStates _visibility = ViewStates.Visible;
        IOnClickListener _clickListener;
        IOnTouchListener _touchListener;
        internal int ViewId = NoId;
        internal Color? BackgroundColor;
        internal int BackgroundResource;
        internal Android.Views.Animations.Animation RunningAnimation;
        int _measuredWidth, _measuredHeight;

        public View(Context context) { Context = context; }

        /// <summary>
        /// The attribute set is ignored here, so XML attributes such as an id are not applied,
        /// unlike Android, which reads them in this constructor.
        /// </summary>
        public View(Context context, IAttributeSet attrs) : this(context) { }

        public Context Context { get; }

        public IViewParent Parent { get; internal set; }

        public ViewStates Visibility
        {
            get => _visibility;
            set => _visibility = value;
        }

        public virtual bool Enabled { get; set; } = true;

        public bool Clickable { get; set; }

        /// <summary>
        /// Defaults to true in this stub, whereas a plain Android View is not focusable unless it
        /// is set so.
        /// </summary>
        public bool Focusable { get; set; } = true;

        public bool FocusableInTouchMode { get; set; }

        public string ContentDescription { get; set; }

        public Java.Lang.Object Tag { get; set; }

        public Drawable Foreground { get; set; }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public event EventHandler Click;

        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public IOnFocusChangeListener OnFocusChangeListener { get; set; }

        public void SetOnClickListener(IOnClickListener l)
        {
            _clickListener = l;
            if (l != null) Clickable = true;
        }

        public void SetOnTouchListener(IOnTouchListener l) => _touchListener = l;

        public void SetBackgroundColor(Color color) => BackgroundColor = color;

        public void SetBackgroundResource(int resid) => BackgroundResource = resid;

        /// <summary>
        /// The padding is dropped in this stub; Android stores it, and it changes the view's layout
        /// and what its padding getters return.
        /// </summary>
        public void SetPadding(int left, int top, int right, int bottom) { }

        // Nothing is laid out on a screen, so every view sits at the origin.
        public int Left => 0;
        public int Top => 0;
        public int Right => _measuredWidth;
        public int Bottom => _measuredHeight;

        /// <summary>
        /// This stub always writes 0 and 0; Android fills the array with the view's actual position
        /// on the screen.
        /// </summary>
        public void GetLocationOnScreen(int[] location)
        {
            if (location != null && location.Length >= 2) { location[0] = 0; location[1] = 0; }
        }

        public View RootView
        {
            get
            {
                View v = this;
                while (v.Parent is View p) v = p;
                return v;
            }
        }

        internal DecorView Decor => RootView as DecorView;

        /// <summary>True when this view and all its ancestors are visible and it hangs in a shown window.</summary>
        public bool IsShown
        {
            get
            {
                View v = this;
                while (true)
                {
                    if (v.Visibility != ViewStates.Visible) return false;
                    if (v is DecorView d) return d.IsAttached;
                    if (!(v.Parent is View p)) return false;
                    v = p;
                }
            }
        }

        public IBinder WindowToken => Decor?.IsAttached == true ? Decor.Token : null;

        /// <summary>The view (with the views below it) now hangs in a shown window.</summary>
        internal virtual void DispatchAttachedToWindow() { }

        public bool IsFocused => Decor != null && Decor.Focused == this;

        public bool HasFocus
        {
            get
            {
                var focused = Decor?.Focused;
                for (View v = focused; v != null; v = v.Parent as View)
                    if (v == this) return true;
                return false;
            }
        }

        public bool RequestFocusFromTouch() => RequestFocusInternal();

        internal bool RequestFocusInternal()
        {
            var decor = Decor;
            if (decor == null || !Focusable) return false;
            var old = decor.Focused;
            if (old == this) return true;
            decor.Focused = this;
            old?.DispatchFocusChanged(false);
            DispatchFocusChanged(true);
            return true;
        }

        public void ClearFocus()
        {
            var decor = Decor;
            if (decor == null || decor.Focused != this) return;
            decor.Focused = null;
            DispatchFocusChanged(false);
        }

        internal void DispatchFocusChanged(bool hasFocus)
        {
            OnFocusChangeListener?.OnFocusChange(this, hasFocus);
            FocusChange?.Invoke(this, new FocusChangeEventArgs(hasFocus));
        }

        /// <summary>A tap: the touch listener first, then the click (for an enabled view).</summary>
        internal bool PerformTap()
        {
            if (_touchListener != null && _touchListener.OnTouch(this, new MotionEvent(MotionEventActions.Up)))
                return true;
            if (!Enabled) return false;
            if (Focusable && FocusableInTouchMode) RequestFocusInternal();
            PerformClickInternal();
            return true;
        }

        internal virtual void PerformClickInternal()
        {
            _clickListener?.OnClick(this);
            Click?.Invoke(this, EventArgs.Empty);
        }

        internal bool HasClickHandler => _clickListener != null || Click != null;

        public T FindViewById<T>(int id) where T : View
        {
            var view = FindViewTraversal(id);
            if (view == null) return null;
            if (view is T typed) return typed;
            throw new InvalidCastException("View " + (ResourceTable.IdName(id) ?? id.ToString()) + " is a " + view.GetType().FullName + ", not a " + typeof(T).FullName);
        }

        internal virtual View FindViewTraversal(int id) => ViewId == id && id != NoId ? this : null;

        /// <summary>
        /// Always false in this stub; Android's View.onTouchEvent returns true for a clickable
        /// view, consuming the event, and performs the click when the touch is released.
        /// </summary>
        public virtual bool OnTouchEvent(MotionEvent e) => false;

        public ViewPropertyAnimator Animate() => new ViewPropertyAnimator(this);

        public void StartAnimation(Android.Views.Animations.Animation animation) => RunningAnimation = animation;

        public void ClearAnimation() => RunningAnimation = null;

        protected virtual int ComputeVerticalScrollOffset() => 0;

        public void Measure(int widthMeasureSpec, int heightMeasureSpec) => OnMeasure(widthMeasureSpec, heightMeasureSpec);

        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            _measuredWidth = DefaultSize(NominalWidth(), widthMeasureSpec);
            _measuredHeight = DefaultSize(NominalHeight(), heightMeasureSpec);
        }

        static int DefaultSize(int nominal, int spec)
        {
            switch (MeasureSpec.GetMode(spec))
            {
                case MeasureSpecMode.Exactly: return MeasureSpec.GetSize(spec);
                // Android's getDefaultSize gives the spec size for AtMost just as for Exactly;
                // this stub instead caps the nominal size by it, so a 48-pixel control under
                // AtMost 100 measures 48 here but 100 on Android.
                case MeasureSpecMode.AtMost: return Math.Min(nominal, MeasureSpec.GetSize(spec));
                default: return nominal;
            }
        }

        // The size a view wants when nothing bounds it: a nominal 48-pixel row for a control.
        internal virtual int NominalWidth() => 48;
        internal virtual int NominalHeight() => 48;

        public int MeasuredWidth => _measuredWidth;

        public int MeasuredHeight => _measuredHeight;

        public interface IOnClickListener : IJavaObject
        {
            void OnClick(View v);
        }

        public interface IOnFocusChangeListener : IJavaObject
        {
            void OnFocusChange(View v, bool hasFocus);
        }

        public interface IOnTouchListener : IJavaObject
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public class FocusChangeEventArgs : EventArgs
        {
            internal FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; }

            public bool HasFocus { get; }
        }

        public static class MeasureSpec
        {
            public static MeasureSpecMode GetMode(int measureSpec) => (MeasureSpecMode)(measureSpec & ModeMask);

            public static int GetSize(int measureSpec) => measureSpec & ~ModeMask;

            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & ~ModeMask) | ((int)mode & ModeMask);
        }
    }

    public abstract class ViewGroup : View, IViewParent
    {
        internal readonly List<View> Children = new List<View>();

        protected ViewGroup(Context context) : base(context) { }

        protected ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int ChildCount => Children.Count;

        public View GetChildAt(int index) => index >= 0 && index < Children.Count ? Children[index] : null;

        public void AddView(View child) => AddViewInternal(child, -1);

        internal void AddViewInternal(View child, int index)
        {
            if (child == null) throw new ArgumentNullException(nameof(child));
            if (child.Parent != null)
                throw new InvalidOperationException("The specified child already has a parent. You must call RemoveView() on the child's parent first.");
            child.Parent = this;
            if (index < 0 || index > Children.Count) Children.Add(child); else Children.Insert(index, child);
            OnChildAdded(child);
            if (WindowToken != null) child.DispatchAttachedToWindow();
        }

        internal virtual void OnChildAdded(View child) { }

        internal override void DispatchAttachedToWindow() { foreach (var c in Children.ToList()) c.DispatchAttachedToWindow(); }

        public void RemoveView(View view)
        {
            if (view != null && Children.Remove(view)) Detach(view);
        }

        public void RemoveAllViews()
        {
            var old = Children.ToList();
            Children.Clear();
            foreach (var v in old) Detach(v);
        }

        void Detach(View v)
        {
            var decor = Decor;
            if (decor != null && decor.Focused != null)
                for (View f = decor.Focused; f != null; f = f.Parent as View)
                    if (f == v) { decor.Focused = null; break; }
            v.Parent = null;
        }

        public virtual bool OnInterceptTouchEvent(MotionEvent ev) => false;

        internal override View FindViewTraversal(int id)
        {
            var self = base.FindViewTraversal(id);
            if (self != null) return self;
            foreach (var child in Children.ToList())
            {
                var found = child.FindViewTraversal(id);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>Children a user would see now (a pager shows one page, a closed drawer none).</summary>
        internal virtual IEnumerable<View> ShownChildren => Children;

        internal override int NominalWidth() => Children.Where(c => c.Visibility != ViewStates.Gone).Select(c => c.NominalWidth()).DefaultIfEmpty(0).Max();

        internal override int NominalHeight() => Children.Where(c => c.Visibility != ViewStates.Gone).Select(c => c.NominalHeight()).DefaultIfEmpty(0).Max();

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // Android's ViewGroup keeps View's onMeasure and measures no children itself; this
            // stub measures each child that is not Gone with no bounds, then sizes itself from the
            // nominal sizes.
            int unspecified = MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
            foreach (var c in Children.Where(c => c.Visibility != ViewStates.Gone)) c.Measure(unspecified, unspecified);
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            internal const int WrapContent = -2;

            public LayoutParams(int width, int height) { Width = width; Height = height; }

            internal int Width;
            internal int Height;
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
        }
    }

    public sealed class ViewPropertyAnimator : Java.Lang.Object
    {
        readonly View _view;

        internal ViewPropertyAnimator(View view) { _view = view; }

        /// <summary>
        /// SetInterpolator and TranslationY ignore their arguments and Start does nothing in this
        /// stub, so the view never moves; Android's animator animates the view's translationY
        /// property once started.
        /// </summary>
        public ViewPropertyAnimator SetInterpolator(Android.Animation.ITimeInterpolator value) => this;

        public ViewPropertyAnimator TranslationY(float value) => this;

        public void Start() { }
    }
}

namespace AndroidStandIn
{
    using Android.Content;
    using Android.Views;
    using Android.Widget;

    /// <summary>The root of a window's view tree (an activity's or a dialog's).</summary>
    internal sealed class DecorView : FrameLayout
    {
        internal readonly object Owner;
        internal readonly Android.OS.IBinder Token = new WindowToken();
        internal View Focused;
        internal bool IsAttached;

        internal DecorView(Context context, object owner) : base(context) { Owner = owner; }

        sealed class WindowToken : Java.Lang.Object, Android.OS.IBinder { }
    }
}
