/*
 * Binds a list of key and text entries to one-line rows, showing each entry's Text and deriving
 * each row ID from its Key.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Velroren.Avocet.Android.ClientObjects.Extentions;
using Velroren.AvocetVM.Utilities;

namespace Velroren.Avocet.Android.ClientObjects.Adapters
{
	// Simple TextView ArrayList Adapter
	//
	public class ListBoxEntryArrayAdapter : BaseAdapter<ListBoxEntry>
	{
		public ListBoxEntryArrayAdapter(Context context, int resource, List<ListBoxEntry> entries)
		{
			_context = context;
			_entries = entries;
			_listItemResource = resource;
		}

		public override int Count => _entries.Count;

		public override Java.Lang.Object GetItem (int position) => _entries[position].ToJavaObject();
		public override ListBoxEntry this[int position] => _entries[position];

		public override long GetItemId (int position)
		{
			// The ID is the key's hash code, so entries with equal keys share an ID, and a null
			// key gives 0.
			return (_entries[position].Key != null) ? _entries[position].Key.GetHashCode() : 0;
		}
		
		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			// A recycled row is reused; only a missing row is inflated, through the context's
			// activity, without attaching it to parent.
			var currentView = convertView ?? (_context as Activity).LayoutInflater.Inflate(Resource.Layout.SimpleListBoxEntry, parent, false);

			var currentTextView = currentView.FindViewById<TextView> (Resource.Id.SimpleListBoxEntryTextView);
			// If the layout lacks the expected text view, the row is returned without text.
			if (currentTextView != null)
				currentTextView.Text = _entries[position].Text;

			return currentView;
		}

		private readonly List<ListBoxEntry> _entries;
		private readonly Context _context;
		private readonly int _listItemResource;
	}
}
