/*
 * Lists records by title in a RecyclerView and opens a record's details when one is tapped. Each
 * view holder is given OnClick, which it calls with the tapped row's position. OnClick packs that
 * record's transaction key into a details bundle in update mode and asks the hosting MainActivity
 * to redirect to RecordDetailsFragment. Refresh refills the list that was passed to the
 * constructor, so the caller's list changes along with it.
 */
using System.Collections.Generic;
using Android.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using AvocetMobile.Shell.Activities;
using AvocetMobile.Shell.DataModels;
using AvocetMobile.Shell.Fragments;
using AvocetMobile.Shell.Utilities;
namespace AvocetMobile.Shell.Adapters
{
    public class RecordListAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Keeps the caller's list by reference; Refresh clears and refills this same object.
        /// </summary>
        IList<RecordModel> _records;

        private readonly Activity _context;

        public RecordListAdapter(IList<RecordModel> records, Activity context)
        {
            _records = records;

            _context = context;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // OnClick is passed to every holder, which calls it with the row position when the row
            // is tapped.
            return new RecordViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.text_only_list_item, parent, false), OnClick);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            (holder as RecordViewHolder).Title.Text = _records[position].Title;
        }

        public override int ItemCount
        {
            get
            {
                return _records.Count;
            }
        }

        /// <summary>
        /// The list is cleared, refilled in the given order, and only then redrawn, so the view
        /// never redraws a half-filled list.
        /// </summary>
        public void Refresh(List<RecordModel> records)
        {
            _records.Clear();

            records.ForEach(record => _records.Add(record));

            NotifyDataSetChanged();
        }

        private void OnClick(int position)
        {
            NavigationContext navigationContext = NavigationContext.Default();
            RecordDetailsFragmentBundle navigationData = new RecordDetailsFragmentBundle();

            navigationData.TransactionRowKey = _records[position].TransactionKey;
            // Opens the existing record for update, and the details screen is not allowed to
            // create a new record from here.
            navigationData.CanCreateNewRecord = false;
            navigationData.OperationMode = OperationMode.Update;

            // The bundle is stored under FragmentBase.EXTRA_DATA, the key the details fragment is
            // expected to read.
            navigationContext.Data.PutObject(FragmentBase.EXTRA_DATA, navigationData);

            (_context as MainActivity).Redirect<RecordDetailsFragment>(navigationContext, false);
        }

    }
}
