/*
 * Supplies the two search tabs, Stop and Equipment, each backed by a SearchFragment for that
 * search type, with localized titles. The constructor builds the fragment list once. GetItem and
 * GetPageTitleFormatted index into the fragments and titles and fall back to position 0 when the
 * index is past the end. GetTabView inflates the custom tab layout and sets one title.
 */
using System.Collections.Generic;
using Activity = Android.App.Activity;
using Android.Support.V4.App;
using Fragment = Android.Support.V4.App.Fragment;
using FragmentManager = Android.Support.V4.App.FragmentManager;
using Android.Views;
using Android.Widget;
using Resources = Velroren.AvocetVM.Client.Resources;
using AvocetMobile.Shell.Fragments;
using Velroren.Avocet.Android.ClientObjects.UI;
using MobileClientObjectsShared.DataModels.Search;

namespace AvocetMobile.Shell.Adapters
{
    public class SearchViewPagerAdapter : FragmentPagerAdapter
    {
        /// <summary>
        /// Fixed at 2, matching the two fragments and two titles built here.
        /// </summary>
        private const int PAGE_COUNT = 2;

        /// <summary>
        /// Title order must match fragment order: index 0 is Stop and index 1 is Equipment.
        /// </summary>
        private string[] _tabTitles = new string[] { Resources.ResMgr.GetString("MOBILE.Stop", "Stop"), Resources.ResMgr.GetString("MOBILE.Equipment", "Equipment") };

        private List<Fragment> _fragments;

        public List<Fragment> Fragments { get; set; }

        private readonly Activity _context;

        public override int Count
        {
            get
            {
                return PAGE_COUNT;
            }
        }

        public SearchViewPagerAdapter(Activity Context, FragmentManager fm) : base(fm)
        {
            _context = Context;
            SetFragments();
        }

        public override Fragment GetItem(int position)
        {
            // Example: position 5 is past the end, so the Stop fragment at index 0 is returned.
            if(Fragments.Count > position)
            {
                return Fragments[position];
            }
            position = 0;
            return Fragments[position];
        }

        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            if(_tabTitles.Length > position)
            {
                // The whole title array is converted on every call, and then one entry is picked.
                return Android.Runtime.CharSequence.ArrayFromStringArray(_tabTitles)[position];
            }
            position = 0;
            return Android.Runtime.CharSequence.ArrayFromStringArray(_tabTitles)[position];
        }

        public View GetTabView(int position)
        {
            // Inflated with no parent, so the layout is not attached to any view group.
            View tab = LayoutInflater.From(_context).Inflate(Resource.Layout.custom_tab, null);
            TextView tv = tab.FindViewById<TextView>(Resource.Id.tabTitle);
            // Has no bounds check, so the position must be 0 or 1.
            tv.Text = _tabTitles[position];

            // Returns the title TextView found inside the inflated layout, not the layout's root
            // view.
            return tv;
        }

        private void SetFragments()
        {
            Fragments = new List<Fragment>();

            // Adding order fixes tab order, matching the titles in _tabTitles.
            this.Fragments.Add(SearchFragment.NewInstance(SearchType.Stop));

            this.Fragments.Add(SearchFragment.NewInstance(SearchType.Equipment));           
        }
    }
}
