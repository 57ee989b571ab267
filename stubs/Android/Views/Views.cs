// Plain stand-in for the Android platform API (Android.Views: inflaters, menus, windows, input
// events; Android.Views.Animations; Android.Views.InputMethods; Android.Animation), written from the
// app's calls; it renders nothing.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using AndroidStandIn;

namespace Android.Views
{
    public class ContextThemeWrapper : ContextWrapper
    {
        internal int Theme;

        internal ContextThemeWrapper() { }

        public void SetTheme(int resid) => Theme = resid;
    }

    public abstract class LayoutInflater : Java.Lang.Object
    {
        internal readonly Context Context;
        // Where <fragment> tags met while inflating are added (an activity's or a fragment's child manager).
        internal readonly FragmentEngine TagFragments;
        internal readonly FragmentEngine TagSupportFragments;

        internal LayoutInflater(Context context, FragmentEngine tagFragments, FragmentEngine tagSupportFragments)
        {
            Context = context;
            TagFragments = tagFragments;
            TagSupportFragments = tagSupportFragments;
        }

        public static LayoutInflater From(Context context)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            return context.GetLayoutInflaterInternal();
        }

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
            => LayoutBuilder.Inflate(this, resource, root, attachToRoot);
    }

    internal sealed class StandInLayoutInflater : LayoutInflater
    {
        internal StandInLayoutInflater(Context context, FragmentEngine tagFragments, FragmentEngine tagSupportFragments)
            : base(context, tagFragments, tagSupportFragments) { }
    }

    public class MenuInflater : Java.Lang.Object
    {
        readonly Context _context;

        internal MenuInflater(Context context) { _context = context; }

        /// <summary>
        /// Only the stub's own menu type is accepted. Any other IMenu fails the cast with
        /// InvalidCastException, while Android's MenuInflater fills any Menu.
        /// </summary>
        public void Inflate(int menuRes, IMenu menu) => MenuBuilder.Inflate(_context, menuRes, (StandInMenu)menu);
    }

    public interface IMenu : IJavaObject
    {
        IMenuItem FindItem(int id);
    }

    public interface IMenuItem : IJavaObject
    {
        int ItemId { get; }

        Drawable Icon { get; }

        View ActionView { get; }

        IMenuItem SetTitle(string title);

        IMenuItem SetVisible(bool visible);

        IMenuItem SetEnabled(bool enabled);

        IMenuItem SetCheckable(bool checkable);

        bool CollapseActionView();
    }

    public class KeyEvent : Java.Lang.Object
    {
        internal KeyEvent(Keycode keyCode) { KeyCode = keyCode; }

        public Keycode KeyCode { get; }
    }

    public enum Keycode
    {
        Enter = 66,
    }

    public sealed class MotionEvent : Java.Lang.Object
    {
        internal MotionEvent(MotionEventActions action, float rawX = 0, float rawY = 0)
        {
            Action = action;
            RawX = rawX;
            RawY = rawY;
        }

        public MotionEventActions Action { get; }

        public float RawX { get; }

        public float RawY { get; }
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
    }

    [Flags]
    public enum SoftInput
    {
        StateHidden = 2,
        StateAlwaysHidden = 3,
        StateAlwaysVisible = 5,
        AdjustResize = 0x10,
        AdjustPan = 0x20,
    }

    [Flags]
    public enum WindowManagerFlags
    {
        DrawsSystemBarBackgrounds = unchecked((int)0x80000000),
    }

    public abstract class Window : Java.Lang.Object
    {
        internal SoftInput SoftInputMode;
        internal WindowManagerFlags Flags;

        internal Window() { }

        public void SetSoftInputMode(SoftInput mode) => SoftInputMode = mode;

        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
    }

    internal sealed class StandInWindow : Window { }
}

namespace Android.Views.Animations
{
    public enum Dimension
    {
        Absolute = 0,
        RelativeToSelf = 1,
    }

    public enum RepeatMode
    {
        Restart = 1,
    }

    public class Animation : Java.Lang.Object
    {
        internal Animation() { }

        public long Duration { get; set; }

        public int RepeatCount { get; set; }

        public RepeatMode RepeatMode { get; set; }
    }

    public class RotateAnimation : Animation
    {
        /// <summary>
        /// The six arguments are dropped in this stub, so nothing rotates. Android's
        /// RotateAnimation keeps the angles and the pivot and turns the view through them while it
        /// runs.
        /// </summary>
        public RotateAnimation(float fromDegrees, float toDegrees, Dimension pivotXType, float pivotXValue, Dimension pivotYType, float pivotYValue) { }
    }

    public class AccelerateInterpolator : Java.Lang.Object, Android.Animation.ITimeInterpolator
    {
        public AccelerateInterpolator() { }
    }
}

namespace Android.Animation
{
    public interface ITimeInterpolator : IJavaObject { }
}

namespace Android.Views.InputMethods
{
    public enum ImeAction
    {
        Next = 5,
        Done = 6,
        Previous = 7,
    }

    public enum HideSoftInputFlags
    {
        None = 0,
    }

    public sealed class InputMethodManager : Java.Lang.Object
    {
        internal InputMethodManager() { }

        // No keyboard is ever shown; hiding it is always accepted.
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags) => windowToken != null;
    }
}
