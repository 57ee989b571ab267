/*
 * Lists search results in a RecyclerView and filters them by typed text. _itemResults keeps the
 * list given to the constructor, while SearchableItemList holds what is shown; its setter turns
 * null or empty input into a single "No results" entry. SearchFilter keeps items whose text
 * contains the typed text, ignoring case, and publishes them as the shown list; empty text
 * restores the full list through ResetSearch instead. Tapping a row passes its item to the static
 * navigation listener when the item's ValidItem returns true. JavaObject wraps a managed list so
 * it can be carried in FilterResults.Values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Android.Content;
using Android.Views;
using Android.App;
using Android.Support.V7.Widget;
using Android.Widget;

using Resources = Velroren.AvocetVM.Client.Resources;
using Velroren.Avocet.Android.ClientObjects.Helpers;
using Velroren.Avocet.Android.ClientObjects.Utilities.Search;

namespace AvocetMobile.Shell.Adapters
{
    public class SearchListAdapter : RecyclerView.Adapter, IFilterable
    {
        /// <summary>
        /// At least one once the list is set, because the setter never stores an empty list.
        /// </summary>
        public override int ItemCount => SearchableItemList.Count;

        private List<SearchableItem> _searchableItemList;

        public List<SearchableItem> SearchableItemList
        {
            get { return _searchableItemList; }
            set { _searchableItemList = SetNoRecordsAvailableIfNullOrEmpty(value); }
        }

        Filter filter;

        private List<SearchableItem> _itemResults;

        private Activity _context;

        /// <summary>
        /// Static, so it is shared by all adapters and the most recently set listener receives
        /// every tap.
        /// </summary>
        private static IOnSearchItemClickNavigationListner _searchItemClickListner;

        /// <summary>
        /// An empty list is changed in place by adding the placeholder entry, while a null list is
        /// replaced by a new one.
        /// </summary>
        private List<SearchableItem> SetNoRecordsAvailableIfNullOrEmpty(List<SearchableItem> list)
        {
            if (list == null)
            {
                list = new List<SearchableItem>();
                list.Add(new SearchableItem { Text = Resources.ResMgr.GetString("MOBILE.NoResults", "No results") });
            }
            else if (list.Count == 0)
            {
                list.Add(new SearchableItem { Text = Resources.ResMgr.GetString("MOBILE.NoResults", "No results") });
            }

            return list;
        }

        public SearchListAdapter(Activity context, List<SearchableItem> searchableItemList)
        {
            // _itemResults keeps the argument itself, so an empty list given here also gains the
            // "No results" entry, while a null one leaves _itemResults null.
            SearchableItemList = _itemResults = searchableItemList;
            filter = new SearchFilter(this);
            _context = context;

        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = holder as SearchViewHolder;

            if (viewHolder != null)
            {
                // Binding is posted to the UI thread and reads the shown list when it runs, not
                // when OnBindViewHolder is called.
                _context.RunOnUiThread(() => {

                    var searchableItem = SearchableItemList[position];

                    // Only equipment items show an image; other types hide it with Gone, so it
                    // takes up no space in the row.
                    if (searchableItem.Type == MobileClientObjectsShared.DataModels.Search.SearchType.Equipment)
                    {
                        @viewHolder.EquipmentImage.Visibility = ViewStates.Visible;
                        // An item with no image leaves the image view with a null drawable.
                        viewHolder.EquipmentImage.SetImageDrawable(searchableItem.Image?.Drawable);
                    }
                    else
                    {
                        viewHolder.EquipmentImage.Visibility = ViewStates.Gone;
                    }

                    viewHolder.Title.Text = searchableItem.Text;
                    // The holder keeps the bound item so OnClick can hand it to the listener.
                    viewHolder.Searchableitem = searchableItem;                    

                });
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new SearchViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.layout_search_label, parent, false));
        }

        public Filter Filter
        {
            get
            {
                return filter;
            }
        }

        /// <summary>
        /// Shows the full unfiltered list again; the swap and the redraw are posted to the UI thread
        /// because PerformFiltering calls this off that thread.
        /// </summary>
        public void ResetSearch()
        {
            try
            {
                // With no context, nothing is posted and the shown list stays unchanged.
                _context?.RunOnUiThread(() => {
                    SearchableItemList = _itemResults;
                    NotifyDataSetChanged();
                });
            }
            catch (Exception e)
            {
                //no-op
                return;
            }
        }

        /// <summary>
        /// Sets the static listener used by every SearchViewHolder's OnClick.
        /// </summary>
        public void SetOnSearchItemClickNavigationListner(IOnSearchItemClickNavigationListner listner)
        {
            _searchItemClickListner = listner;
        }

        private class SearchFilter : Filter
        {
            private readonly SearchListAdapter _adapter;

            public SearchFilter(SearchListAdapter adapter)
            {
                _adapter = adapter;
            }

            protected override FilterResults PerformFiltering(Java.Lang.ICharSequence constraint)
            {
                var returnObj = new FilterResults();
                try
                {
                    var results = new List<SearchableItem>();
                    if (!string.IsNullOrEmpty(constraint.ToString()))
                    {
                        var searchText = constraint.ToString();

                        // Example: with items "Main St", "Maine Ave" and "Oak", the text "mai"
                        // keeps the first two, matching under the current culture.
                        results = _adapter?._itemResults.Where(i => i.Text.Contains(searchText, CompareOptions.IgnoreCase, CultureInfo.CurrentCulture)).ToList();

                        // No matches still publishes one "No results" row, so the list never shows
                        // empty.
                        if(results.Count == 0)
                        {
                            results.Add(new SearchableItem { Text = Resources.ResMgr.GetString("MOBILE.NoResults", "No results") });
                        }

                        // The list is wrapped because Values must hold a Java object.
                        returnObj.Values = new JavaObject<List<SearchableItem>>(results);
                        returnObj.Count = results.Count;
                    } else
                    {
                        // Values stays null here, so PublishResults does nothing, and the full
                        // list is restored by the action ResetSearch posts.
                        _adapter?.ResetSearch();
                    }
                }
                catch (Exception e)
                {
                   //no-op
                }

                return returnObj;
            }

            protected override void PublishResults(Java.Lang.ICharSequence constraint, FilterResults results)
            {
                // Null Values comes from empty search text or a failed filter, and leaves the
                // shown list as it is.
                if (results.Values == null)
                {
                    return;
                }
                var searchableItems = results.Values as JavaObject<List<SearchableItem>>;

                // Assigning through the setter applies the same null or empty rule to the filtered
                // list.
                _adapter.SearchableItemList = searchableItems.Value;
                _adapter.NotifyDataSetChanged();
            }
        }

        private class SearchViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
        {
            public TextView Title{ get; private set; }
            public ImageView EquipmentImage { get; set; }

            /// <summary>
            /// Set in OnBindViewHolder; a tap reads it to decide whether to navigate.
            /// </summary>
            public SearchableItem Searchableitem;

            public SearchViewHolder(View itemView) : base(itemView)
            {
                Title = itemView.FindViewById<TextView>(Resource.Id.Title);
                EquipmentImage = itemView.FindViewById<ImageView>(Resource.Id.EquipmentImage);

                itemView.SetOnClickListener(this);
            }

            public void OnClick(View v)
            {
                // Only items for which ValidItem returns true reach the listener.
                if (Searchableitem.ValidItem())
                {
                    _searchItemClickListner.OnSearchItemClickNavigationListnerAsync(Searchableitem);
                }
            }
        }
    }

    /// <summary>
    /// Wraps any managed value in a Java object so it can travel through Java APIs such as
    /// FilterResults.
    /// </summary>
    public class JavaObject<T> : Java.Lang.Object
    {
        public JavaObject(T obj)
        {
            this.Value = obj;
        }

        public T Value { get; private set; }
    }

}
