// Plain stand-in for the Android platform: the fragment manager behind both the framework and the
// support FragmentManager. It runs transactions on the UI thread (Add/Replace/back stack), moves
// fragments through their lifecycle with their host (activity or parent fragment) and puts their
// views into the container views. Renders nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;

namespace AndroidStandIn
{
    /// <summary>What the engine needs from a fragment of either kind.</summary>
    internal interface IFragmentNode
    {
        FragmentRecord Record { get; }
        void PerformCreate();
        View PerformCreateView(LayoutInflater inflater, ViewGroup container);
        void PerformViewCreated(View view);
        void PerformActivityCreated();
        void PerformStart();
        void PerformResume();
        void PerformPause();
        void PerformStop();
        void PerformDestroyView();
        void PerformDestroy();
        bool WantsOptionsMenu { get; }
        void PrepareOptionsMenu(IMenu menu);
        bool OptionsItemSelected(IMenuItem item);
    }

    internal sealed class FragmentRecord
    {
        internal FragmentEngine Engine;
        internal Activity Activity;
        internal int State;
        internal int ContainerId;
        internal int FragmentId;
        internal string Tag;
        internal bool FromLayout;
        internal bool ViewCreated;
        internal View View;
        internal FragmentEngine Children;
    }

    internal sealed class FragmentEngine
    {
        internal const int None = 0, Created = 1, ActivityCreated = 2, Started = 3, Resumed = 4;

        readonly Activity _activity;
        readonly IFragmentNode _parent;
        internal readonly bool Support;
        readonly List<IFragmentNode> _added = new List<IFragmentNode>();
        readonly List<IFragmentNode> _active = new List<IFragmentNode>();
        readonly List<BackStackRecord> _backStack = new List<BackStackRecord>();
        readonly Queue<Action> _pending = new Queue<Action>();
        bool _scheduled;
        int _hostState;
        Android.App.FragmentManager _frameworkManager;
        Android.Support.V4.App.FragmentManager _supportManager;

        internal FragmentEngine(Activity activity, IFragmentNode parent, bool support)
        {
            _activity = activity;
            _parent = parent;
            Support = support;
        }

        internal Activity Activity => _activity;

        internal Android.App.FragmentManager FrameworkManager
            => _frameworkManager ?? (_frameworkManager = new Android.App.StandInFragmentManager(this));

        internal Android.Support.V4.App.FragmentManager SupportManager
            => _supportManager ?? (_supportManager = new Android.Support.V4.App.StandInFragmentManager(this));

        internal int BackStackCount => _backStack.Count;

        internal BackStackRecord BackStackAt(int index) => _backStack[index];

        internal IEnumerable<IFragmentNode> Added => _added;

        /// <summary>Fragments whose options menu items count: added, with a menu, and their children.</summary>
        internal IEnumerable<IFragmentNode> MenuFragments()
        {
            foreach (var f in _added.ToList())
            {
                if (f.WantsOptionsMenu && f.Record.State >= ActivityCreated) yield return f;
                if (f.Record.Children != null)
                    foreach (var c in f.Record.Children.MenuFragments()) yield return c;
            }
        }

        internal IFragmentNode FindByTag(string tag)
        {
            if (tag == null) return null;
            return _added.LastOrDefault(f => f.Record.Tag == tag) ?? _active.LastOrDefault(f => f.Record.Tag == tag);
        }

        internal IFragmentNode FindById(int id)
        {
            return _added.LastOrDefault(f => f.Record.FragmentId == id || f.Record.ContainerId == id)
                ?? _active.LastOrDefault(f => f.Record.FragmentId == id || f.Record.ContainerId == id);
        }

        // ---- transactions ----

        internal void Enqueue(Transaction t)
        {
            _pending.Enqueue(() => Execute(t));
            Schedule();
        }

        internal void EnqueuePop()
        {
            _pending.Enqueue(() => Pop(null, false));
            Schedule();
        }

        void Schedule()
        {
            if (_scheduled) return;
            _scheduled = true;
            UiThread.Post(ExecutePending);
        }

        internal void ExecutePending()
        {
            _scheduled = false;
            while (_pending.Count > 0) _pending.Dequeue()();
        }

        /// <summary>
        /// A transaction marked for the back stack is accepted here, whereas Android's commitNow
        /// throws IllegalStateException for one.
        /// </summary>
        internal void ExecuteNow(Transaction t)
        {
            ExecutePending();
            Execute(t);
        }

        internal bool PopBackStackImmediate(string name, bool inclusive)
        {
            ExecutePending();
            return Pop(name, inclusive);
        }

        void Execute(Transaction t)
        {
            var touched = new List<IFragmentNode>();
            foreach (var op in t.Ops)
            {
                if (op.Kind == OpKind.Replace)
                {
                    op.Removed = _added.Where(f => f.Record.ContainerId == op.ContainerId && f != op.Fragment).ToList();
                    foreach (var r in op.Removed) _added.Remove(r);
                    touched.AddRange(op.Removed);
                }
                if (op.Kind == OpKind.Remove)
                {
                    _added.Remove(op.Fragment);
                    touched.Add(op.Fragment);
                    continue;
                }
                AddFragment(op.Fragment, op.ContainerId, op.Tag);
                touched.Add(op.Fragment);
            }
            if (t.AddToBackStack) _backStack.Add(new BackStackRecord(t));
            Settle(touched);
        }

        void AddFragment(IFragmentNode f, int containerId, string tag)
        {
            var rec = f.Record;
            if (rec.Engine != null && rec.Engine != this)
                throw new InvalidOperationException("Fragment already added to another FragmentManager: " + f);
            rec.Engine = this;
            rec.ContainerId = containerId;
            if (tag != null) rec.Tag = tag;
            if (!_active.Contains(f)) _active.Add(f);
            // A fragment already added to this engine is kept once without error; Android throws
            // IllegalStateException for a fragment that is already added.
            if (!_added.Contains(f)) _added.Add(f);
        }

        bool Pop(string name, bool inclusive)
        {
            if (_backStack.Count == 0) return false;
            int index = _backStack.Count - 1;
            if (name != null)
            {
                index = _backStack.FindLastIndex(r => r.Name == name);
                if (index < 0) return false;
                if (!inclusive) index++;
                if (index >= _backStack.Count) return false;
            }
            var touched = new List<IFragmentNode>();
            for (int i = _backStack.Count - 1; i >= index; i--)
            {
                var record = _backStack[i];
                _backStack.RemoveAt(i);
                foreach (var op in Enumerable.Reverse(record.Ops))
                {
                    switch (op.Kind)
                    {
                        case OpKind.Add:
                        case OpKind.Replace:
                            _added.Remove(op.Fragment);
                            touched.Add(op.Fragment);
                            if (op.Removed != null)
                                foreach (var r in op.Removed)
                                {
                                    AddFragment(r, r.Record.ContainerId, null);
                                    touched.Add(r);
                                }
                            break;
                        case OpKind.Remove:
                            AddFragment(op.Fragment, op.ContainerId, op.Tag);
                            touched.Add(op.Fragment);
                            break;
                    }
                }
            }
            Settle(touched);
            return true;
        }

        bool InBackStack(IFragmentNode f)
            => _backStack.Any(r => r.Ops.Any(o => o.Fragment == f || (o.Removed != null && o.Removed.Contains(f))));

        /// <summary>Moves changed fragments to where they now belong: removed ones down first, then added ones up.</summary>
        void Settle(List<IFragmentNode> touched)
        {
            bool menuChanged = false;
            foreach (var f in touched.Distinct().Where(f => !_added.Contains(f)).ToList())
            {
                menuChanged |= f.WantsOptionsMenu;
                if (InBackStack(f)) MoveTo(f, Math.Min(_hostState, Created));
                else
                {
                    MoveTo(f, None);
                    _active.Remove(f);
                }
            }
            foreach (var f in touched.Distinct().Where(f => _added.Contains(f)).ToList())
            {
                menuChanged |= f.WantsOptionsMenu;
                MoveTo(f, _hostState);
            }
            if (menuChanged) _activity.InvalidateOptionsMenuInternal();
        }

        // ---- layout <fragment> tags ----

        internal View AddFromLayout(IFragmentNode f, int id, string tag, ViewGroup parent)
        {
            var rec = f.Record;
            rec.FromLayout = true;
            rec.FragmentId = id;
            rec.Tag = tag;
            AddFragment(f, 0, tag);
            if (rec.State < Created) Up(f, Created);
            var view = f.PerformCreateView(InflaterFor(f), parent);
            // Android throws IllegalStateException here; this stub throws
            // InvalidOperationException.
            if (view == null) throw new InvalidOperationException("Fragment " + f.GetType().FullName + " did not create a view.");
            if (view.ViewId == View.NoId) view.ViewId = id;
            rec.View = view;
            rec.ViewCreated = true;
            f.PerformViewCreated(view);
            return view;
        }

        // ---- host state ----

        internal void DispatchHostState(int state)
        {
            ExecutePendingIfHostReady(state);
            _hostState = state;
            foreach (var f in _active.ToList())
                MoveTo(f, _added.Contains(f) ? state : Math.Min(state, Created));
            if (state == None)
            {
                _active.Clear();
                _added.Clear();
                _backStack.Clear();
            }
        }

        void ExecutePendingIfHostReady(int state)
        {
            if (state >= Created && _pending.Count > 0) ExecutePending();
        }

        void MoveTo(IFragmentNode f, int target)
        {
            var rec = f.Record;
            if (rec.State < target) Up(f, target);
            else if (rec.State > target) Down(f, target);
        }

        void Up(IFragmentNode f, int target)
        {
            var rec = f.Record;
            while (rec.State < target)
            {
                switch (rec.State)
                {
                    // No onAttach is called before PerformCreate, and no onDetach after
                    // PerformDestroy in Down, though Android calls both around these steps.
                    case None:
                        rec.Activity = _activity;
                        rec.State = Created;
                        f.PerformCreate();
                        break;
                    case Created:
                        if (!rec.ViewCreated)
                        {
                            ViewGroup container = null;
                            if (rec.ContainerId != 0)
                            {
                                container = FindContainer(rec.ContainerId);
                                // Android throws IllegalArgumentException for a missing container;
                                // this stub throws InvalidOperationException with the same kind of
                                // message.
                                if (container == null)
                                    throw new InvalidOperationException("No view found for id 0x" + rec.ContainerId.ToString("x") + " ("
                                        + ResourceTable.IdName(rec.ContainerId) + ") for fragment " + f.GetType().Name);
                            }
                            var view = f.PerformCreateView(InflaterFor(f), container);
                            rec.View = view;
                            rec.ViewCreated = true;
                            if (view != null)
                            {
                                if (container != null)
                                {
                                    if (view.Parent is ViewGroup old) old.RemoveView(view);
                                    container.AddView(view);
                                }
                                f.PerformViewCreated(view);
                            }
                        }
                        rec.State = ActivityCreated;
                        f.PerformActivityCreated();
                        break;
                    case ActivityCreated:
                        rec.State = Started;
                        f.PerformStart();
                        break;
                    case Started:
                        rec.State = Resumed;
                        f.PerformResume();
                        break;
                }
                rec.Children?.DispatchHostState(rec.State);
                if (rec.State > target) break;
            }
        }

        void Down(IFragmentNode f, int target)
        {
            var rec = f.Record;
            while (rec.State > target)
            {
                switch (rec.State)
                {
                    case Resumed:
                        rec.Children?.DispatchHostState(Started);
                        rec.State = Started;
                        f.PerformPause();
                        break;
                    case Started:
                        rec.Children?.DispatchHostState(ActivityCreated);
                        rec.State = ActivityCreated;
                        f.PerformStop();
                        break;
                    case ActivityCreated:
                        rec.Children?.DispatchHostState(Created);
                        rec.State = Created;
                        if (rec.View != null || rec.ViewCreated) f.PerformDestroyView();
                        if (rec.View?.Parent is ViewGroup parent && !rec.FromLayout) parent.RemoveView(rec.View);
                        rec.View = null;
                        rec.ViewCreated = false;
                        break;
                    case Created:
                        rec.Children?.DispatchHostState(None);
                        rec.State = None;
                        f.PerformDestroy();
                        rec.Activity = null;
                        rec.Engine = null;
                        rec.Children = null;
                        break;
                }
            }
        }

        ViewGroup FindContainer(int id)
        {
            View root = _parent != null ? _parent.Record.View : _activity.Decor;
            return root?.FindViewById<View>(id) as ViewGroup;
        }

        LayoutInflater InflaterFor(IFragmentNode f)
        {
            var rec = f.Record;
            if (rec.Children == null) rec.Children = new FragmentEngine(_activity, f, Support);
            return Support
                ? new StandInLayoutInflater(_activity, _activity.Fragments, rec.Children)
                : new StandInLayoutInflater(_activity, rec.Children, _activity.SupportFragmentEngine);
        }

        internal FragmentEngine ChildEngine(IFragmentNode f)
        {
            var rec = f.Record;
            if (rec.Children == null) rec.Children = new FragmentEngine(_activity, f, Support);
            return rec.Children;
        }

        /// <summary>
        /// Only add, replace and remove exist; Android transactions also hide, show, detach and
        /// attach fragments.
        /// </summary>
        internal enum OpKind { Add, Replace, Remove }

        internal sealed class Op
        {
            internal OpKind Kind;
            internal IFragmentNode Fragment;
            internal int ContainerId;
            internal string Tag;
            internal List<IFragmentNode> Removed;
        }

        internal sealed class Transaction
        {
            internal readonly List<Op> Ops = new List<Op>();
            internal bool AddToBackStack;
            internal string Name;
            internal bool Committed;
        }

        internal sealed class BackStackRecord
        {
            internal readonly string Name;
            internal readonly List<Op> Ops;

            internal BackStackRecord(Transaction t)
            {
                Name = t.Name;
                Ops = t.Ops;
            }
        }
    }
}
