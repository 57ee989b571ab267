/*
 * Backs a list view with two fixed help entries, FAQ and About, whose titles are looked up by
 * resource key with English text as the fallback. The constructor builds the list once, and Count,
 * the indexer and GetItem all read that same list. GetView inflates a row and fills in its image
 * and title from the entry at the given position.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using Resources = Velroren.AvocetVM.Client.Resources;
using AvocetMobile.Shell.DataModels;

namespace AvocetMobile.Shell.Adapters
{
    public class HelpListViewAdapter : BaseAdapter<ListItemModel>
    {
        private Activity _context;
        private List<ListItemModel> _listItems;

        public HelpListViewAdapter(Activity context)
        {
            _context = context;

            _listItems = new List<ListItemModel>
                {
                    new ListItemModel {Title = Resources.ResMgr.GetString("MOBILE.FAQ", "FAQ & Support"), Image = "faq.png"},
                    new ListItemModel {Title = Resources.ResMgr.GetString("MOBILE.About", "About Avocet Mobile"), Image = "about.png"}
                };

        }

        public override int Count => _listItems.Count;

        public override long GetItemId(int position)
        {
            // The item id is simply the row position, so ids are 0 and 1 for the two entries.
            return position;
        }

        public ListItemModel GetItem(int position)
        {
            return _listItems[position];
        }

        public override ListItemModel this[int position] => _listItems[position];

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView;

            // A non-null convertView is handed back as it is, without setting its image or title
            // again.
            if (view != null)
            {
                return view;
            }

            view = _context.LayoutInflater.Inflate(Resource.Layout.help_list_items, parent, false);


            // The drawable is picked by comparing the image file name: "faq.png" gets the faq
            // drawable, and any other name gets the about drawable.
            view.FindViewById<ImageView>(Resource.Id.AbstractListImageView).
                SetImageResource(_listItems[position].Image.Equals("faq.png") ? Resource.Drawable.faq : Resource.Drawable.about);

            view.FindViewById<TextView>(Resource.Id.threeLines).Text = _listItems[position].Title;
            return view;
        }
    }
}
