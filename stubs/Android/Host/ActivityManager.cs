// Plain stand-in for the Android platform: the activity manager of one app task. It starts, pauses,
// stops, restarts and destroys activities on the UI thread in the device's order. Renders nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;

namespace AndroidStandIn
{
    internal enum ActivityLifecycle
    {
        Initialized,
        Created,
        Started,
        Resumed,
        Paused,
        Stopped,
        Destroyed,
    }

    internal static class ActivityManager
    {
        static readonly object Gate = new object();
        static readonly List<Activity> Stack = new List<Activity>();
        static readonly List<Intent> Outside = new List<Intent>();

        /// <summary>True after an intent sent the task to the home screen (until an activity starts again).</summary>
        internal static bool InBackground;

        internal static Activity Top
        {
            get { lock (Gate) return Stack.LastOrDefault(); }
        }

        internal static List<Activity> Activities
        {
            get { lock (Gate) return Stack.ToList(); }
        }

        internal static List<Intent> OutsideIntents
        {
            get { lock (Gate) return Outside.ToList(); }
        }

        internal static bool IsRoot(Activity a)
        {
            lock (Gate) return Stack.Count > 0 && Stack[0] == a;
        }

        internal static void StartActivity(Context from, Intent intent)
        {
            if (intent == null) throw new ArgumentNullException(nameof(intent));
            // Intents without a component are never resolved here: Android matches them against
            // intent filters, this app's own included, and throws ActivityNotFoundException when
            // none match.
            if (intent.Component == null)
            {
                // Not an activity of this app (home screen, browser, store): recorded, and the
                // home screen sends the task to the background.
                lock (Gate) Outside.Add(intent);
                if (intent.HasCategory(Intent.CategoryHome))
                    UiThread.Post(() =>
                    {
                        var top = Top;
                        InBackground = true;
                        if (top == null) return;
                        if (top.State == ActivityLifecycle.Resumed) Pause(top);
                        if (top.State == ActivityLifecycle.Paused) Stop(top);
                    });
                return;
            }
            // Android throws ActivityNotFoundException when the class is not declared in the
            // manifest; this stub only checks that the type is an Activity and throws
            // InvalidOperationException.
            if (!typeof(Activity).IsAssignableFrom(intent.Component))
                throw new InvalidOperationException("Unable to find explicit activity class " + intent.Component.FullName);
            // Intent flags and launch modes are not read: each start pushes a new instance, where
            // Android may reuse or clear existing ones.
            UiThread.Post(() => Launch(intent));
        }

        static void Launch(Intent intent)
        {
            var previous = Top;
            if (previous != null && previous.State == ActivityLifecycle.Resumed) Pause(previous);

            var activity = (Activity)Activator.CreateInstance(intent.Component);
            activity.Intent = intent;
            lock (Gate) Stack.Add(activity);
            InBackground = false;
            activity.Decor.IsAttached = true;

            Call(activity, "OnCreate", activity.PerformCreate);
            activity.State = ActivityLifecycle.Created;
            if (activity.Finishing)
            {
                Remove(activity);
                Destroy(activity);
                ResumeTop();
            }
            else
            {
                Start(activity);
                Resume(activity);
            }

            if (previous != null && previous != activity && previous.State == ActivityLifecycle.Paused && Stack.Contains(previous))
            {
                Stop(previous);
                if (NoHistory(previous) || previous.Finishing)
                {
                    Remove(previous);
                    Destroy(previous);
                }
            }
        }

        internal static void Finish(Activity activity)
        {
            if (activity.Finishing) return;
            activity.Finishing = true;
            UiThread.Post(() =>
            {
                bool wasTop = Top == activity;
                if (!Remove(activity)) return;
                if (activity.State == ActivityLifecycle.Resumed) Pause(activity);
                if (wasTop) ResumeTop();
                if (activity.State == ActivityLifecycle.Paused || activity.State == ActivityLifecycle.Started) Stop(activity);
                Destroy(activity);
            });
        }

        static void ResumeTop()
        {
            var next = Top;
            if (next == null || InBackground) return;
            if (next.State == ActivityLifecycle.Stopped)
            {
                Call(next, "OnRestart", next.PerformRestart);
                Start(next);
            }
            if (next.State == ActivityLifecycle.Started || next.State == ActivityLifecycle.Paused) Resume(next);
        }

        static void Start(Activity a)
        {
            Call(a, "OnStart", a.PerformStart);
            a.State = ActivityLifecycle.Started;
        }

        static void Resume(Activity a)
        {
            Call(a, "OnResume", a.PerformResume);
            a.State = ActivityLifecycle.Resumed;
            a.DispatchFragments(FragmentEngine.Resumed);
            a.InvalidateOptionsMenuInternal();
        }

        static void Pause(Activity a)
        {
            Call(a, "OnPause", a.PerformPause);
            a.State = ActivityLifecycle.Paused;
        }

        static void Stop(Activity a)
        {
            // No OnSaveInstanceState call comes before OnStop here, unlike Android, which saves
            // the state of an activity that is not finishing.
            Call(a, "OnStop", a.PerformStop);
            a.State = ActivityLifecycle.Stopped;
        }

        static void Destroy(Activity a)
        {
            Call(a, "OnDestroy", a.PerformDestroy);
            a.State = ActivityLifecycle.Destroyed;
            a.Decor.IsAttached = false;
            DialogRegistry.ForgetOwner(a);
        }

        /// <summary>Ends the task: every activity is paused, stopped and destroyed, top first (on the UI thread).</summary>
        internal static void Reset()
        {
            foreach (var a in Activities.AsEnumerable().Reverse())
            {
                Remove(a);
                if (a.State == ActivityLifecycle.Resumed) Pause(a);
                if (a.State == ActivityLifecycle.Paused || a.State == ActivityLifecycle.Started) Stop(a);
                if (a.State != ActivityLifecycle.Destroyed && a.State != ActivityLifecycle.Initialized) Destroy(a);
            }
            lock (Gate)
            {
                Stack.Clear();
                Outside.Clear();
            }
            InBackground = false;
        }

        static bool Remove(Activity a)
        {
            lock (Gate) return Stack.Remove(a);
        }

        static bool NoHistory(Activity a)
            => a.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true;

        // The device refuses an activity whose lifecycle override does not call the base method.
        static void Call(Activity a, string name, Action call)
        {
            a.BaseCalled = false;
            call();
            // Android throws SuperNotCalledException in this case; this stub throws
            // InvalidOperationException.
            if (!a.BaseCalled)
                throw new InvalidOperationException("Activity " + a.GetType().FullName + " did not call through to base." + name + "()");
        }
    }
}
