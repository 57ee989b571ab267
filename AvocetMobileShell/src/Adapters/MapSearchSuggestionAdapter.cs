/*
 * Shows search suggestions from a cursor as plain one-line rows. NewView inflates the platform's
 * simple one-line item layout, and BindView reads the "suggest_text_1" column of the current
 * cursor row into that row's text.
 */
using Android.Content;
using Android.Database;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;

namespace AvocetMobile.Shell.Adapters
{
    public class MapSearchSuggestionAdapter : CursorAdapter
    {
        /// <summary>
        /// Passes 0 as the flags, so no automatic requery or content observer is asked for.
        /// </summary>
        public MapSearchSuggestionAdapter(Context context, ICursor c) : base(context, c, 0)
        {

        }

        public override void BindView(View view, Context context, ICursor cursor)
        {
            // The cast holds because the root view of the layout inflated in NewView is a
            // TextView.
            var suggestionTextView = (TextView)view;
            int suggestionNamePosition = cursor.GetColumnIndex("suggest_text_1");
            string suggestionName = cursor.GetString(suggestionNamePosition);
            suggestionTextView.Text = suggestionName;
        }

        public override View NewView(Context context, ICursor cursor, ViewGroup parent)
        {
            return LayoutInflater.From(context).Inflate(Android.Resource.Layout.SimpleListItem1, parent, false);
        }
    }
}
