/*
 * Supplies a fixed set of fragments and their tab titles to a pager, pairing each page with the
 * fragment and title at the same array index.
 */
using System.Linq;
using Android.App;
using Android.Support.V13.App;
using Java.Lang;

namespace Velroren.Avocet.Android.ClientObjects.Adapters
{
	public class GenericFragmentPageAdapter : FragmentPagerAdapter
	{
		// use this generic version for distinct tabs
		//
		public GenericFragmentPageAdapter(FragmentManager fm, Fragment[] fragments, string[] titles) : base(fm)
		{
			this.fragments = fragments;
			this.titles = titles;
		}

		public override int Count
		{
			get
			{
				return fragments.Count();
			}
		}

		public override Fragment GetItem(int position)
		{
			// A position at or past the array's end gives null instead of throwing.
			if (fragments != null && position < fragments.Count())
				return fragments[position];
			return null;
		}

		public override ICharSequence GetPageTitleFormatted(int position)
		{
			// When titles is null or shorter than the position needs, the tab shows the literal
			// no_title.
			if (titles != null && position < titles.Count())
				return new Java.Lang.String(titles[position]);
			return new Java.Lang.String("no_title");
		}

		private readonly Fragment[] fragments;
		private readonly string[] titles;
	}
}
