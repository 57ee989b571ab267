// Plain stand-in for the Android platform API (Android.App.Activity, Application,
// ActivityAttribute), written from the app's calls; it renders nothing. The stand-in's activity
// manager runs the lifecycle on the UI thread as the device does.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidStandIn;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public bool MainLauncher { get; set; }

        public bool NoHistory { get; set; }

        public string Theme { get; set; }

        public ScreenOrientation ScreenOrientation { get; set; }

        public SoftInput WindowSoftInputMode { get; set; }
    }

    public class Application : ContextWrapper
    {
        static Application _context;

        /// <summary>
        /// The constructor is internal in this stub, so the app cannot subclass Application, unlike
        /// Android, where Application has a public constructor.
        /// </summary>
        internal Application() { }

        /// <summary>The application context (created by the stand-in host, or on first use).</summary>
        public static Context Context
        {
            get
            {
                if (_context == null) _context = new Application();
                return _context;
            }
        }
    }

    public class Activity : ContextThemeWrapper
    {
        internal readonly DecorView Decor;
        internal readonly FragmentEngine Fragments;
        internal ActivityLifecycle State;
        internal bool Finishing;
        internal bool BaseCalled;
        internal StandInMenu OptionsMenu;
        bool _menuScheduled;

        public Activity()
        {
            Decor = new DecorView(this, this);
            Fragments = new FragmentEngine(this, null, support: false);
            Window = new StandInWindow();
        }

        public Intent Intent { get; set; }

        public Window Window { get; }

        public LayoutInflater LayoutInflater => GetLayoutInflaterInternal();

        internal override LayoutInflater GetLayoutInflaterInternal()
            => new StandInLayoutInflater(this, Fragments, SupportFragmentEngine);

        internal virtual FragmentEngine SupportFragmentEngine => null;

        public FragmentManager FragmentManager => Fragments.FrameworkManager;

        public MenuInflater MenuInflater => new MenuInflater(this);

        public View CurrentFocus => Decor.Focused;

        public bool IsTaskRoot => ActivityManager.IsRoot(this);

        /// <summary>
        /// The saved state handed to OnCreate is always null here, whereas Android passes the
        /// bundle saved before an activity is recreated.
        /// </summary>
        internal void PerformCreate() => OnCreate(null);
        internal void PerformStart() => OnStart();
        internal void PerformRestart() => OnRestart();
        internal void PerformResume() => OnResume();
        internal void PerformPause() => OnPause();
        internal void PerformStop() => OnStop();
        internal void PerformDestroy() => OnDestroy();

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
            BaseCalled = true;
            DispatchFragments(FragmentEngine.Created);
        }

        protected virtual void OnStart()
        {
            BaseCalled = true;
            DispatchFragments(FragmentEngine.ActivityCreated);
            DispatchFragments(FragmentEngine.Started);
        }

        protected virtual void OnRestart() { BaseCalled = true; }

        protected virtual void OnResume() { BaseCalled = true; }

        protected virtual void OnPause()
        {
            BaseCalled = true;
            DispatchFragments(FragmentEngine.Started);
        }

        protected virtual void OnStop()
        {
            BaseCalled = true;
            DispatchFragments(FragmentEngine.ActivityCreated);
        }

        protected virtual void OnDestroy()
        {
            BaseCalled = true;
            DispatchFragments(FragmentEngine.None);
        }

        internal virtual void DispatchFragments(int state) => Fragments.DispatchHostState(state);

        public virtual void OnBackPressed()
        {
            if (Fragments.PopBackStackImmediate(null, false)) return;
            Finish();
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        /// <summary>
        /// Touches go straight to OnTouchEvent in this stub and never reach the views of the
        /// screen; Android's Activity first hands the event to its window's view tree and calls
        /// OnTouchEvent only when no view consumes it.
        /// </summary>
        public virtual bool DispatchTouchEvent(MotionEvent ev) => OnTouchEvent(ev);

        public virtual bool OnTouchEvent(MotionEvent e) => false;

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }

        /// <summary>Runs at once when called on the UI thread, else queues the action there.</summary>
        public void RunOnUiThread(Action action)
        {
            if (UiThread.IsCurrent) action();
            else UiThread.Post(action);
        }

        public T FindViewById<T>(int id) where T : View => Decor.FindViewById<T>(id);

        public void SetContentView(int layoutResID)
        {
            Decor.RemoveAllViews();
            LayoutInflater.Inflate(layoutResID, Decor, true);
        }

        public void Finish() => ActivityManager.Finish(this);

        /// <summary>Rebuilds the options menu on the next UI turn, as the device does after a change.</summary>
        internal void InvalidateOptionsMenuInternal()
        {
            if (_menuScheduled) return;
            _menuScheduled = true;
            UiThread.Post(() =>
            {
                _menuScheduled = false;
                if (State == ActivityLifecycle.Destroyed || State == ActivityLifecycle.Initialized) return;
                BuildOptionsMenu();
            });
        }

        internal void BuildOptionsMenu()
        {
            if (OptionsMenu == null) OptionsMenu = OptionsMenuHolder() ?? new StandInMenu(this);
            OptionsMenu.Clear();
            if (!OnCreateOptionsMenu(OptionsMenu)) { OptionsMenu.Clear(); return; }
            foreach (var f in Fragments.MenuFragments()) f.PrepareOptionsMenu(OptionsMenu);
            SupportFragmentEngine?.MenuFragments().ToList().ForEach(f => f.PrepareOptionsMenu(OptionsMenu));
        }

        internal virtual StandInMenu OptionsMenuHolder() => null;

        /// <summary>What the device does when the user picks an options menu item.</summary>
        internal bool SelectOptionsItem(IMenuItem item)
        {
            if (OnOptionsItemSelected(item)) return true;
            foreach (var f in Fragments.MenuFragments().ToList())
                if (f.OptionsItemSelected(item)) return true;
            var support = SupportFragmentEngine;
            if (support != null)
                foreach (var f in support.MenuFragments().ToList())
                    if (f.OptionsItemSelected(item)) return true;
            return false;
        }
    }
}
