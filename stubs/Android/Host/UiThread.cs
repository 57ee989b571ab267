// Plain stand-in for the Android platform: the device's main (UI) thread and its message queue,
// with a SynchronizationContext so that awaits on the UI thread come back to it. Renders nothing.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace AndroidStandIn
{
    internal static class UiThread
    {
        static readonly object Gate = new object();
        static readonly Queue<Action> Queue = new Queue<Action>();
        static readonly List<Exception> Crashes = new List<Exception>();
        static Thread _thread;
        static bool _busy;
        static long _executed;

        internal static SynchronizationContext Context { get; private set; }

        internal static bool IsCurrent => Thread.CurrentThread == _thread;

        internal static void EnsureStarted()
        {
            lock (Gate)
            {
                if (_thread != null) return;
                Context = new UiSynchronizationContext();
                _thread = new Thread(Loop) { IsBackground = true, Name = "main (UI thread stand-in)" };
                _thread.Start();
            }
        }

        static void Loop()
        {
            while (true)
            {
                Action work;
                lock (Gate)
                {
                    while (Queue.Count == 0) Monitor.Wait(Gate);
                    work = Queue.Dequeue();
                    _busy = true;
                }
                SynchronizationContext.SetSynchronizationContext(Context);
                try
                {
                    work();
                }
                catch (Exception ex)
                {
                    // On a device an exception escaping to the main looper ends the app; here it is
                    // kept for the host, which rethrows it from WaitForIdle.
                    lock (Gate) Crashes.Add(ex);
                    Console.Error.WriteLine("Uncaught exception on the UI thread: " + ex);
                }
                finally
                {
                    lock (Gate)
                    {
                        _busy = false;
                        _executed++;
                        Monitor.PulseAll(Gate);
                    }
                }
            }
        }

        internal static void Post(Action action)
        {
            EnsureStarted();
            lock (Gate)
            {
                Queue.Enqueue(action);
                Monitor.PulseAll(Gate);
            }
        }

        /// <summary>Runs the action on the UI thread and waits for it; its exception reaches the caller.</summary>
        internal static void Send(Action action)
        {
            if (IsCurrent) { action(); return; }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try { action(); }
                    catch (Exception ex) { error = ex; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
        }

        internal static T Send<T>(Func<T> func)
        {
            T result = default;
            Send(() => { result = func(); });
            return result;
        }

        /// <summary>
        /// The ended app's async methods no longer count for idleness (their continuations still
        /// run): the UI thread gets a fresh context, which the next app's async methods capture.
        /// </summary>
        internal static void ForgetOperations()
        {
            lock (Gate) Context = new UiSynchronizationContext();
        }

        internal static List<Exception> TakeCrashes()
        {
            lock (Gate)
            {
                var list = new List<Exception>(Crashes);
                Crashes.Clear();
                return list;
            }
        }

        /// <summary>
        /// Waits until the UI queue is empty and no async void method started on the UI thread is
        /// still running (or the ones still running wait for the user, <paramref name="waitsForUser"/>),
        /// and this has held for a short quiet period.
        /// </summary>
        internal static bool WaitForIdle(TimeSpan timeout, Func<bool> waitsForUser)
        {
            EnsureStarted();
            var clock = Stopwatch.StartNew();
            long seen = -1;
            var quiet = Stopwatch.StartNew();
            while (true)
            {
                bool idle;
                long executed;
                lock (Gate)
                {
                    idle = Queue.Count == 0 && !_busy;
                    executed = _executed;
                }
                if (idle && Volatile.Read(ref ((UiSynchronizationContext)Context).Operations) > 0 && !waitsForUser()) idle = false;
                if (!idle || executed != seen)
                {
                    seen = executed;
                    quiet.Restart();
                }
                else if (quiet.ElapsedMilliseconds >= 100)
                {
                    return true;
                }
                if (clock.Elapsed > timeout) return false;
                Thread.Sleep(5);
            }
        }

        sealed class UiSynchronizationContext : SynchronizationContext
        {
            internal int Operations;

            public override void Post(SendOrPostCallback d, object state) => UiThread.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state) => UiThread.Send(() => d(state));

            public override void OperationStarted() => Interlocked.Increment(ref Operations);

            public override void OperationCompleted() => Interlocked.Decrement(ref Operations);

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
