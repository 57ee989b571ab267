/*
 * Binds unit-of-measure choices to two-column rows, each showing a unit label and the value
 * converted into that unit.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using Velroren.Avocet.Android.ClientObjects.UiModels;

namespace Velroren.Avocet.Android.ClientObjects.Adapters
{
	public class UomArrayAdapter : BaseAdapter<UomSelectorItem>
	{
		public UomArrayAdapter(Context context, int resource, List<UomSelectorItem> uomItems)
		{
			_context = context;
			_uomItems = uomItems;
		}

		public override int Count => _uomItems.Count;

		public override Java.Lang.Object GetItem (int position) => _uomItems[position];
		public override UomSelectorItem this[int position] => _uomItems[position];
		/// <summary>
		/// IDs come from the unit's hash code, so two items for the same unit share an ID.
		/// </summary>
		public override long GetItemId (int position) => _uomItems[position].Uom.GetHashCode();

		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			var view = convertView;
			if (view == null)
			{
				// New rows are inflated through the layout inflater system service; recycled rows
				// only have their text replaced.
				var inflater = (LayoutInflater)_context.GetSystemService("layout_inflater");
				view = inflater.Inflate(Resource.Layout.UomValueRow, parent, false);
			}

			var units = view.FindViewById<TextView>(Resource.Id.UomUnitsTextView);
			var value = view.FindViewById <TextView>(Resource.Id.UomValueTextView);

			units.Text = _uomItems[position].UomText;
			// A null converted value shows as empty text, since ToString on an empty nullable
			// decimal returns an empty string.
			value.Text = _uomItems[position].ConvertedValue.ToString();

			return view;
		}

		private readonly List<UomSelectorItem> _uomItems;
		private readonly Context _context;
	}
}
