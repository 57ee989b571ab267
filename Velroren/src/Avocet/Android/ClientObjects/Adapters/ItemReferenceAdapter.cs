/*
 * Shows item names in a list and narrows them by typed text. The adapter reads only from
 * filteredItemsList, which starts as the full list. The nested filter computes a matching subset,
 * holds it in _pendingList, and swaps it in when results are published, then tells the list view
 * to redraw.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Velroren.Avocet.Android.ClientObjects.Extentions;
using Velroren.AvocetVM.UI;

namespace Velroren.Avocet.Android.ClientObjects.Adapters
{
	public class ItemReferenceAdapter : BaseAdapter<ItemSelection>, IFilterable
	{
		private readonly List<ItemSelection> itemList;
		public List<ItemSelection> filteredItemsList;
		private readonly Context context;

		public ItemReferenceAdapter(Context context, List<ItemSelection> itemList) : base()
		{
			this.context = context;
			this.itemList = itemList;
			// Both fields point at the same list at first, so an unfiltered adapter shows every
			// item in its original order.
			filteredItemsList = itemList;
			// Create filter object
			Filter = new ItemFilter(this);
		}
		
		// Listview Adapter Methods
		public override long GetItemId(int position)
		{
			return position;
		}
		
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			var view = convertView;
			if (view == null)
				view = LayoutInflater.From(context).Inflate(Resource.Layout.ItemReferenceListRow, null);
			var itemNameListRow = view.FindViewById<TextView>(Resource.Id.item_reference_row_name);

			// A position beyond the filtered list leaves the recycled row's previous text in
			// place.
			if (position < filteredItemsList.Count)
			{
				itemNameListRow.Text = filteredItemsList[position].Name;
				view.SetBackgroundColor(Color.White);
			}

			return view;
		}
		public override int Count => filteredItemsList.Count;
		public override ItemSelection this[int position] => filteredItemsList[position];
		
		// Implement IFilterable Interface
		public Filter Filter { get; private set; }
		
		private class ItemFilter : Filter
		{
			private readonly ItemReferenceAdapter _adapter;
			private volatile List<ItemSelection> _pendingList;

			public ItemFilter(ItemReferenceAdapter adapter)
			{
				_adapter = adapter;
			}

			protected override FilterResults PerformFiltering(ICharSequence constraint)
			{
				var returnObj = new FilterResults();
				// A null or empty constraint restores the full list rather than matching against
				// an empty string.
				if (constraint == null || constraint.Length() == 0)
				{
					returnObj.Values = _adapter.itemList.ToJavaObject();
					returnObj.Count = _adapter.itemList.Count;
					_pendingList = _adapter.itemList;
					return returnObj;
				}
				// Matching is a case-insensitive substring test: " bol " becomes BOL and keeps
				// items named Bolt or Tbolt.
				var constraintsString = constraint.ToString().ToUpper().Trim();
				var results = new List<ItemSelection>();
				results.AddRange(_adapter.itemList.Where(item => item.Name.ToUpper().Contains(constraintsString)));

				// The list is handed to PublishResults, which replaces it on the UI thread before
				// telling the view to refresh.
				_pendingList = results;
				
				returnObj.Values = results.ToJavaObject();
				returnObj.Count = results.Count;

				return returnObj;
			}
			protected override void PublishResults (ICharSequence constraint, FilterResults results)
			{
				// Android calls PublishResults on the UI thread after PerformFiltering, so the
				// list that GetView and Count read changes only here.
				if (_pendingList != null)
					_adapter.filteredItemsList = _pendingList;
				_adapter.NotifyDataSetChanged ();
			}
		}
	}
}
