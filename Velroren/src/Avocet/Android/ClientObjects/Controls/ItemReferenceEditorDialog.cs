/*
 * A dialog for picking one ItemSelection from groups keyed by type name. A spinner lists the
 * dictionary keys, and the list view shows the chosen group through an ItemReferenceAdapter that
 * the search box filters. Every way out raises OnItemSelection and then dismisses: an item click
 * passes the tapped item, Clear passes null, and Cancel or the back key passes a new empty
 * ItemSelection, so a handler can tell clearing from cancelling. OnCreate requires at least one
 * key in the dictionary.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Velroren.Avocet.Android.ClientObjects.Adapters;
using Velroren.AvocetVM.UI;
using static Android.Widget.AdapterView;

namespace Velroren.Avocet.Android.ClientObjects.Controls
{
    /// <summary>
    /// selectedItem is a real item on a pick, null when the user cleared, and an empty
    /// ItemSelection when the user backed out.
    /// </summary>
    public delegate void ItemRefDelegate(object sender, ItemSelection selectedItem);

    public class ItemReferenceEditorDialog : Dialog, IOnItemClickListener
    {
        public event ItemRefDelegate OnItemSelection;

        private readonly string _labelValue;
        /// <summary>
        /// Maps each type name shown in the spinner to the items listed for it.
        /// </summary>
        private readonly Dictionary<string, List<ItemSelection>> _itemList;
        private readonly Context _context;
        private ListView _listView;
        private EditText _pickerText;
        private ImageView _searchImg;
        private ItemReferenceAdapter _adapter;
        private string selectedType;

        public ItemReferenceEditorDialog(Context context, Dictionary<string, List<ItemSelection>> itemList, string label = null)
          : base(context)
        {
            _context = context;
            _itemList = itemList;
            _labelValue = label;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.ItemReferenceEditorDialog);


            _listView = FindViewById<ListView>(Resource.Id.ItemReferenceDialogListView);
            _listView.ContentDescription = "#lst_" + _labelValue;

            _pickerText = FindViewById<EditText>(Resource.Id.ItemReference_edit_text);
            _pickerText.ContentDescription = "#txt2" + _labelValue;

            _searchImg = FindViewById<ImageView>(Resource.Id.ItemReference_searchImg);
            _searchImg.ContentDescription = "#img_search_" + _labelValue;

            _searchImg.SetImageResource(global::Android.Resource.Drawable.IcSearchCategoryDefault);

            // The first key is shown initially; an empty dictionary throws here. Both this and the
            // spinner use Keys.ToList(), so list positions line up with spinner positions.
            selectedType = _itemList.Keys.ToList()[0];

            _adapter = new ItemReferenceAdapter(_context, _itemList[selectedType]);

            _listView.Adapter = _adapter;
            _listView.OnItemClickListener = this;

            // Called after the adapter is set because the sizing measures the adapter's first row.
            ResizeListView();

            var spinner = FindViewById<Spinner>(Resource.Id.ItemReferenceDialogSpinner);
            spinner.ContentDescription = "#spn_" + _labelValue;

            var adapter = new ArrayAdapter(_context, global::Android.Resource.Layout.SimpleSpinnerItem, _itemList.Keys.ToList());
            adapter.SetDropDownViewResource(global::Android.Resource.Layout.SimpleSpinnerDropDownItem);
            spinner.Adapter = adapter;

            spinner.ItemSelected += spinner_ItemSelected;
            
            var backButton = FindViewById<Button>(Resource.Id.ItemReferenceDialogCancelButton);
            backButton.ContentDescription = "#btnback_" + _labelValue;
            backButton.Click += BackButtonOnClick;

            var clearButton = FindViewById<Button>(Resource.Id.ItemReferenceDialogClearButton);
            clearButton.ContentDescription = "#btnclr_" + _labelValue;
            clearButton.Click += ClearButtonOnClick;

            SetupSearchEditText();
        }

        private void SetupSearchEditText()
        {
            // The search icon doubles as a clear button once text has been typed.
            _searchImg.Click += (a, c) =>
            {
                if (_pickerText.Text.Length > 0)
                {
                    _pickerText.Text = "";
                    _adapter.Filter.InvokeFilter(_pickerText.Text);
                }
            };

            _pickerText.TextChanged += (sender, args) =>
            {
                // Every keystroke refilters, and the icon switches between search and clear
                // depending on whether the text is empty.
                _adapter.Filter.InvokeFilter(_pickerText.Text);

                if (_pickerText.Text.Length > 0)
                    _searchImg.SetImageResource(global::Android.Resource.Drawable.IcMenuCloseClearCancel);
                else
                    _searchImg.SetImageResource(global::Android.Resource.Drawable.IcSearchCategoryDefault);
            };
        }
        void spinner_ItemSelected(object sender, ItemSelectedEventArgs e)
        {
            // Clearing the search text first means the new group starts unfiltered and the icon
            // resets.
            _pickerText.Text = "";

            // e.Position indexes the same Keys.ToList() order that the spinner adapter was built
            // from.
            selectedType = _itemList.Keys.ToList()[e.Position];

            _adapter = new ItemReferenceAdapter(_context, _itemList[selectedType]);

            _listView.Adapter = _adapter;

            ResizeListView();
        }

        private void ResizeListView()
        {
            // Lists of more than five items are capped at five rows. For example, eight items with
            // a measured row height of 120 px give a height of 600 px. Measure(0, 0) asks for the
            // row's natural size. With five or fewer items the existing layout parameters are left
            // untouched.
            if (_adapter.Count > 5)
            {
                var listItem = _adapter.GetView(0, null, _listView);
                listItem.Measure(0, 0);

                var lp = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 5 * listItem.MeasuredHeight);
                _listView.LayoutParameters = lp;
            }
        }

        private void ClearButtonOnClick(object sender, System.EventArgs eventArgs)
        {
            try
            {
                // null means the current reference is cleared; finally dismisses the dialog even
                // if a handler throws.
                OnItemSelection(this, null);
            }
            finally
            {
                Dismiss();
            }
        }

        private void BackButtonOnClick(object sender, System.EventArgs eventArgs)
        {
            try
            {
                // An empty ItemSelection, unlike null, signals that nothing was chosen and the
                // value should stay as it was.
                OnItemSelection(this, new ItemSelection());
            }
            finally
            {
                Dismiss();
            }
        }

        public override void OnBackPressed()
        {
            // The hardware back key behaves exactly like the Cancel button.
            BackButtonOnClick(null, null);
        }

        public void OnItemClick(AdapterView parent, View view, int position, long id)
        {
            try
            {
                // The position refers to the filtered rows on screen, so the item is read from
                // filteredItemsList rather than from the full group.
                OnItemSelection(this, _adapter.filteredItemsList[position]);
            }
            finally
            {
                Dismiss();
            }
        }
    }
}
