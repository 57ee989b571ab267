/*
 * Declares fragment navigation for an activity. Redirect overloads open a FragmentBase type,
 * optionally choosing back-stack use, a container id or a NavigationContext. NavigateBack goes
 * back one step or to a fragment named by string.
 */
using AvocetMobile.Shell.DataModels;
using AvocetMobile.Shell.Fragments;

namespace AvocetMobile.Shell.Activities
{
    public interface IActivityNavigator
    {
        void Redirect<TFragment>() where TFragment : FragmentBase;

        void Redirect<TFragment>(bool addToBackStack) where TFragment : FragmentBase;

        void Redirect<TFragment>(int containerId) where TFragment : FragmentBase;

        void Redirect<TFragment>(bool addToBackStack, int containerId) where TFragment : FragmentBase;

        void Redirect<TFragment>(NavigationContext navigationContext, bool reuseFragment = true) where TFragment : FragmentBase;

        void NavigateBack(bool disableActivityFinish = true);

        void NavigateBack(string fragmentName, bool closeFragmentToo = false);
    }
}
