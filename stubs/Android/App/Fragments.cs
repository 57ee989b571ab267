// Plain stand-in for the Android platform API (framework Android.App.Fragment, DialogFragment and
// FragmentManager), written from the app's calls; it renders nothing. The stand-in's fragment
// engine drives them.
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidStandIn;

namespace Android.App
{
    [Flags]
    public enum PopBackStackFlags
    {
        Inclusive = 1,
    }

    public class Fragment : Java.Lang.Object, IFragmentNode
    {
        internal readonly FragmentRecord Rec = new FragmentRecord();

        public Fragment() { }

        public Activity Activity => Rec.Activity;

        public void StartActivity(Intent intent)
        {
            if (Rec.Activity == null) throw new InvalidOperationException("Fragment " + GetType().Name + " not attached to Activity");
            Rec.Activity.StartActivity(intent);
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        FragmentRecord IFragmentNode.Record => Rec;
        /// <summary>
        /// Of a framework fragment's lifecycle, only view creation reaches the app's code in this
        /// stub; Android also calls OnCreate, OnStart, OnResume, OnPause, OnStop, OnDestroyView and
        /// OnDestroy.
        /// </summary>
        void IFragmentNode.PerformCreate() { }
        View IFragmentNode.PerformCreateView(LayoutInflater inflater, ViewGroup container) => OnCreateView(inflater, container, null);
        void IFragmentNode.PerformViewCreated(View view) { }
        void IFragmentNode.PerformActivityCreated() { }
        void IFragmentNode.PerformStart() { }
        void IFragmentNode.PerformResume() { }
        void IFragmentNode.PerformPause() { }
        void IFragmentNode.PerformStop() { }
        void IFragmentNode.PerformDestroyView() { }
        void IFragmentNode.PerformDestroy() { }
        /// <summary>
        /// Framework fragments never add to or handle the options menu in this stub.
        /// </summary>
        bool IFragmentNode.WantsOptionsMenu => false;
        void IFragmentNode.PrepareOptionsMenu(IMenu menu) { }
        bool IFragmentNode.OptionsItemSelected(IMenuItem item) => false;
    }

    public class DialogFragment : Fragment
    {
        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);
    }

    public abstract class FragmentManager : Java.Lang.Object
    {
        internal readonly FragmentEngine Engine;

        internal FragmentManager(FragmentEngine engine) { Engine = engine; }

        public int BackStackEntryCount => Engine.BackStackCount;

        public IBackStackEntry GetBackStackEntryAt(int index) => new BackStackEntry(Engine.BackStackAt(index));

        public bool PopBackStackImmediate(string name, PopBackStackFlags flags)
            => Engine.PopBackStackImmediate(name, (flags & PopBackStackFlags.Inclusive) != 0);

        public interface IBackStackEntry : IJavaObject
        {
            string Name { get; }
        }

        sealed class BackStackEntry : Java.Lang.Object, IBackStackEntry
        {
            readonly FragmentEngine.BackStackRecord _record;

            internal BackStackEntry(FragmentEngine.BackStackRecord record) { _record = record; }

            public string Name => _record.Name;
        }
    }

    internal sealed class StandInFragmentManager : FragmentManager
    {
        internal StandInFragmentManager(FragmentEngine engine) : base(engine) { }
    }
}
