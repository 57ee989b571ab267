// Plain stand-in for the Android support library (Android.Support.V4.App, Android.Support.V13.App,
// Android.Support.V7.App), written from the app's calls; it renders nothing. Support fragments run
// on the stand-in's fragment engine, as the framework ones do.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Views;
using AndroidStandIn;

namespace Android.Support.V4.App
{
    using View = Android.Views.View;

    public class Fragment : Java.Lang.Object, IFragmentNode
    {
        internal readonly FragmentRecord Rec = new FragmentRecord();
        bool _hasOptionsMenu;

        public Fragment() { }

        public FragmentActivity Activity => Rec.Activity as FragmentActivity;

        public Context Context => Rec.Activity;

        public Bundle Arguments { get; set; }

        public bool HasOptionsMenu
        {
            get => _hasOptionsMenu;
            set
            {
                if (_hasOptionsMenu == value) return;
                _hasOptionsMenu = value;
                if (Rec.Engine != null && Rec.State >= FragmentEngine.ActivityCreated) Rec.Activity?.InvalidateOptionsMenuInternal();
            }
        }

        public bool IsVisible
            => Rec.Engine != null && Rec.View != null && Rec.View.IsShown && Rec.State >= FragmentEngine.ActivityCreated;

        public Resources Resources
        {
            get
            {
                if (Rec.Activity == null) throw new InvalidOperationException("Fragment " + GetType().Name + " not attached to Activity");
                return Rec.Activity.Resources;
            }
        }

        public FragmentManager ChildFragmentManager
        {
            get
            {
                if (Rec.Engine == null) throw new InvalidOperationException("Fragment " + GetType().Name + " has not been attached yet.");
                return Rec.Engine.ChildEngine(this).SupportManager;
            }
        }

        public FragmentManager FragmentManager => Rec.Engine?.SupportManager;

        public LayoutInflater LayoutInflater
        {
            get
            {
                if (Rec.Activity == null) throw new InvalidOperationException("Fragment " + GetType().Name + " not attached to Activity");
                return new StandInLayoutInflater(Rec.Activity, Rec.Activity.Fragments, Rec.Engine.ChildEngine(this));
            }
        }

        public View View => Rec.View;

        public void StartActivity(Intent intent)
        {
            if (Rec.Activity == null) throw new InvalidOperationException("Fragment " + GetType().Name + " not attached to Activity");
            Rec.Activity.StartActivity(intent);
        }

        public virtual void OnCreate(Bundle savedInstanceState) { }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }

        public virtual void OnActivityCreated(Bundle savedInstanceState) { }

        public virtual void OnResume() { }

        public virtual void OnDestroyView() { }

        public virtual void OnDestroy() { }

        public virtual void OnPrepareOptionsMenu(IMenu menu) { }

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        FragmentRecord IFragmentNode.Record => Rec;
        /// <summary>
        /// These always pass a null savedInstanceState, whereas Android passes the saved bundle
        /// when it recreates a fragment.
        /// </summary>
        void IFragmentNode.PerformCreate() => OnCreate(null);
        View IFragmentNode.PerformCreateView(LayoutInflater inflater, ViewGroup container) => OnCreateView(inflater, container, null);
        void IFragmentNode.PerformViewCreated(View view) => OnViewCreated(view, null);
        void IFragmentNode.PerformActivityCreated() => OnActivityCreated(null);
        void IFragmentNode.PerformStart() { }
        void IFragmentNode.PerformResume() => OnResume();
        void IFragmentNode.PerformPause() { }
        void IFragmentNode.PerformStop() { }
        void IFragmentNode.PerformDestroyView() => OnDestroyView();
        void IFragmentNode.PerformDestroy() => OnDestroy();
        bool IFragmentNode.WantsOptionsMenu => _hasOptionsMenu;
        void IFragmentNode.PrepareOptionsMenu(IMenu menu) => OnPrepareOptionsMenu(menu);
        bool IFragmentNode.OptionsItemSelected(IMenuItem item) => OnOptionsItemSelected(item);
    }

    public class FragmentActivity : Android.App.Activity
    {
        internal readonly FragmentEngine SupportFragments;

        public FragmentActivity()
        {
            SupportFragments = new FragmentEngine(this, null, support: true);
        }

        public FragmentManager SupportFragmentManager => SupportFragments.SupportManager;

        internal override FragmentEngine SupportFragmentEngine => SupportFragments;

        internal override void DispatchFragments(int state)
        {
            base.DispatchFragments(state);
            SupportFragments.DispatchHostState(state);
        }

        public override void OnBackPressed()
        {
            if (SupportFragments.PopBackStackImmediate(null, false)) return;
            base.OnBackPressed();
        }
    }

    public abstract class FragmentManager : Java.Lang.Object
    {
        internal readonly FragmentEngine Engine;

        internal FragmentManager(FragmentEngine engine) { Engine = engine; }

        public FragmentTransaction BeginTransaction() => new StandInFragmentTransaction(Engine);

        public int BackStackEntryCount => Engine.BackStackCount;

        public void PopBackStack() => Engine.EnqueuePop();

        public const int PopBackStackInclusive = 1;

        public Android.App.FragmentManager.IBackStackEntry GetBackStackEntryAt(int index)
            => new BackStackEntry(Engine.BackStackAt(index));

        public bool PopBackStackImmediate(string name, int flags)
            => Engine.PopBackStackImmediate(name, (flags & PopBackStackInclusive) != 0);

        sealed class BackStackEntry : Java.Lang.Object, Android.App.FragmentManager.IBackStackEntry
        {
            readonly FragmentEngine.BackStackRecord _record;

            internal BackStackEntry(FragmentEngine.BackStackRecord record) { _record = record; }

            public string Name => _record.Name;
        }

        public Fragment FindFragmentById(int id) => Engine.FindById(id) as Fragment;

        public Fragment FindFragmentByTag(string tag) => Engine.FindByTag(tag) as Fragment;
    }

    internal sealed class StandInFragmentManager : FragmentManager
    {
        internal StandInFragmentManager(FragmentEngine engine) : base(engine) { }
    }

    public abstract class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentEngine _engine;
        readonly FragmentEngine.Transaction _t = new FragmentEngine.Transaction();

        internal FragmentTransaction(FragmentEngine engine) { _engine = engine; }

        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag)
            => AddOp(FragmentEngine.OpKind.Add, containerViewId, fragment, tag);

        public FragmentTransaction Replace(int containerViewId, Fragment fragment)
            => AddOp(FragmentEngine.OpKind.Replace, containerViewId, fragment, null);

        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag)
            => AddOp(FragmentEngine.OpKind.Replace, containerViewId, fragment, tag);

        public FragmentTransaction AddToBackStack(string name)
        {
            _t.AddToBackStack = true;
            _t.Name = name;
            return this;
        }

        /// <summary>
        /// The saved-state check is missing here, so Commit behaves just like
        /// CommitAllowingStateLoss. Android's Commit throws once the activity has saved its state.
        /// </summary>
        public int Commit() => CommitInternal();

        public int CommitAllowingStateLoss() => CommitInternal();

        FragmentTransaction AddOp(FragmentEngine.OpKind kind, int containerId, Fragment fragment, string tag)
        {
            if (fragment == null) throw new ArgumentNullException(nameof(fragment));
            _t.Ops.Add(new FragmentEngine.Op { Kind = kind, ContainerId = containerId, Fragment = fragment, Tag = tag });
            return this;
        }

        int CommitInternal()
        {
            if (_t.Committed) throw new InvalidOperationException("commit already called");
            _t.Committed = true;
            _engine.Enqueue(_t);
            return _t.AddToBackStack ? _engine.BackStackCount : -1;
        }
    }

    internal sealed class StandInFragmentTransaction : FragmentTransaction
    {
        internal StandInFragmentTransaction(FragmentEngine engine) : base(engine) { }
    }

    public abstract class FragmentPagerAdapter : PagerAdapter
    {
        readonly FragmentManager _fm;

        protected FragmentPagerAdapter(FragmentManager fm) { _fm = fm; }

        public abstract Fragment GetItem(int position);

        internal override object InstantiateItem(ViewPager container, int position)
            => PagerFragments.Instantiate(_fm.Engine, container, position, () => GetItem(position));
    }
}

namespace Android.Support.V13.App
{
    using Android.App;

    public abstract class FragmentPagerAdapter : PagerAdapter
    {
        readonly FragmentManager _fm;

        protected FragmentPagerAdapter(FragmentManager fm) { _fm = fm; }

        public abstract Fragment GetItem(int position);

        internal override object InstantiateItem(ViewPager container, int position)
            => PagerFragments.Instantiate(_fm.Engine, container, position, () => GetItem(position));
    }
}

namespace AndroidStandIn
{
    using Android.Support.V4.View;

    /// <summary>A pager page's fragment: found again by its tag, else made by the adapter and added to the pager.</summary>
    internal static class PagerFragments
    {
        internal static object Instantiate(FragmentEngine engine, ViewPager pager, int position, Func<object> create)
        {
            string tag = "android:switcher:" + pager.ViewId + ":" + position;
            var existing = engine.FindByTag(tag);
            if (existing != null) return existing;
            var fragment = create() as IFragmentNode;
            if (fragment == null) return null;
            var t = new FragmentEngine.Transaction();
            t.Ops.Add(new FragmentEngine.Op { Kind = FragmentEngine.OpKind.Add, ContainerId = pager.ViewId, Fragment = fragment, Tag = tag });
            engine.ExecuteNow(t);
            return fragment;
        }
    }
}

namespace Android.Support.V7.App
{
    using View = Android.Views.View;
    using Android.Support.V4.App;
    using Android.Support.V7.Widget;

    public abstract class ActionBar : Java.Lang.Object
    {
        internal bool HomeAsUp;

        internal ActionBar() { }

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => HomeAsUp = showHomeAsUp;
    }

    internal sealed class ToolbarActionBar : ActionBar
    {
        internal readonly Toolbar Toolbar;

        internal ToolbarActionBar(Toolbar toolbar) { Toolbar = toolbar; }
    }

    public class AppCompatActivity : FragmentActivity
    {
        ToolbarActionBar _actionBar;

        public ActionBar SupportActionBar => _actionBar;

        public void SetSupportActionBar(Toolbar toolbar)
        {
            _actionBar = toolbar == null ? null : new ToolbarActionBar(toolbar);
            if (toolbar != null) toolbar.OwnerActivity = this;
            InvalidateOptionsMenuInternal();
        }

        internal override StandInMenu OptionsMenuHolder() => _actionBar?.Toolbar.MenuInternal;

        internal ActionBarDrawerToggle DrawerToggle;
    }

    public class ActionBarDrawerToggle : Java.Lang.Object, DrawerLayout.IDrawerListener
    {
        internal readonly DrawerLayout Drawer;

        public ActionBarDrawerToggle(Android.App.Activity activity, DrawerLayout drawerLayout, Toolbar toolbar, int openDrawerContentDescRes, int closeDrawerContentDescRes)
        {
            // The toolbar and both content description ids are ignored. The toolbar gets no
            // navigation click handler here, whereas the support library's toggle sets one that
            // opens and closes the drawer.
            Drawer = drawerLayout;
            if (activity is AppCompatActivity compat) compat.DrawerToggle = this;
        }

        public View.IOnClickListener ToolbarNavigationClickListener { get; set; }

        public bool DrawerIndicatorEnabled { get; set; } = true;

        /// <summary>
        /// This does nothing here, whereas the support library updates the toolbar's drawer
        /// indicator to match whether the drawer is open.
        /// </summary>
        public void SyncState() { }
    }
}
