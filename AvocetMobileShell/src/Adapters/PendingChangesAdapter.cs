/*
 * Lists the offline transactions still waiting to be saved, matching each one to an item on the
 * current route so the row can show that item's name and image. SetDataSource loads the pending
 * list from the offline saving service and builds an item-id lookup from the route's stops.
 * Binding reads that lookup, so SetDataSource must run before any row is bound;
 * UpdateTransactionData reloads only the list. No rows appear until a list has been assigned, and
 * a null or empty list shows a single placeholder row. A click reaches the shared listener only
 * when the row's holder was bound as clickable, which happens only for on-route entries that carry
 * an error message.
 */
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Velroren.Avocet.Android.ClientObjects.Helpers;
using Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops;
using Velroren.AvocetVM.Client.Mobile.Offline;
using Velroren.AvocetVM.Client.Resources;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using ViewGroup = Android.Views.ViewGroup;

namespace AvocetMobile.Shell.Adapters
{
    public class PendingChangesAdapter : RecyclerView.Adapter
    {
        private readonly Android.App.Activity _context;
        private readonly IOfflineSavingService _offlineSavingService;

        /// <summary>
        /// Backing list for OfflineTransactions; assigning through the property instead also marks
        /// the list as loaded, which ItemCount depends on.
        /// </summary>
        public List<OfflineTransactionEntry> _offlineTransactions;
        private Route _currentRoute;
        /// <summary>
        /// Route items keyed by ItemId, rebuilt on each SetDataSource call.
        /// </summary>
        private Dictionary<string, ItemSelection> _stopItemDictionary;
        /// <summary>
        /// Static, so one listener is shared by every instance of this adapter, and the last call
        /// to setOnItemClickListener wins.
        /// </summary>
        private static IPendingChangesClickListener _singleClickListener;
        /// <summary>
        /// Separates "never loaded" (zero rows) from "loaded but empty" (one placeholder row); once
        /// set it stays true, even if null is assigned later.
        /// </summary>
        private bool _offlineTransactionsSet;

        public List<OfflineTransactionEntry> OfflineTransactions
        {
            get
            {
                return _offlineTransactions;
            }
            set
            {
                _offlineTransactions = value;
                _offlineTransactionsSet = true;
            }
        }

        public PendingChangesAdapter(Android.App.Activity context)
            : base()
        {
            _context = context;
            _offlineSavingService = TinyIoC.TinyIoCContainer.Current.Resolve<IOfflineSavingService>();
        }

        /// <summary>
        /// Example: before any load the count is 0; after loading an empty list it is 1 (the
        /// placeholder); after loading three transactions it is 3.
        /// </summary>
        public override int ItemCount
        {
            get
            {
                if (!_offlineTransactionsSet)
                    return 0;
                else if (!HasData)
                    return 1;
                else
                    return _offlineTransactions.Count;
            }
        }

        public void SetDataSource(Route currentRoute)
        {
            // Assigned through the property so ItemCount moves from zero to the loaded count; this
            // method does not call NotifyDataSetChanged itself.
            this.OfflineTransactions = _offlineSavingService.PendingTransactions();

            _currentRoute = currentRoute;
            var comparer = new LambdaComparer<ItemSelection>((x, y) => x.ItemId == y.ItemId);
            // Distinct compares items only by ItemId and keeps the first one in stop order, so
            // that stop's ItemSelection supplies the name and image; ToDictionary throws if an id
            // still repeats.
            _stopItemDictionary = _currentRoute.Stops.SelectMany(s => s.StopItems).Distinct(comparer).ToDictionary(i => i.ItemId);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var vh = holder as PendingChangesViewHolder;
            // With no data ItemCount is 1, so position is 0 and the placeholder is bound instead
            // of indexing the list.
            if (!HasData)
            {
                SetNoPendingChangesViewHolder(vh);
            }
            else
            {
                SetHasDataViewHolder(vh, OfflineTransactions[position]);
            }
        }

        /// <summary>
        /// Resets every view that a data row sets, because a recycled holder may still show another
        /// transaction's subtitle, image or error icon.
        /// </summary>
        private void SetNoPendingChangesViewHolder(PendingChangesViewHolder pendingChangesViewHolder)
        {
            pendingChangesViewHolder.Title.Text = ResMgr.GetString("MOBILE.NoPendingChanges", "No pending changes");
            pendingChangesViewHolder.SubTitle.Text = string.Empty;
            pendingChangesViewHolder.SubTitle.Visibility = ViewStates.Gone;
            pendingChangesViewHolder.Image.SetImageResource(Android.Resource.Color.Transparent);
            pendingChangesViewHolder.ErrorImage.Visibility = ViewStates.Invisible;
            pendingChangesViewHolder.IsClickable = false;
        }

        private void SetHasDataViewHolder(PendingChangesViewHolder pendingChangesViewHolder, OfflineTransactionEntry offlineTransaction)
        {
            // Transactions whose item is not on the current route show only their title and
            // cannot be clicked.
            if (true == _stopItemDictionary.Keys?.Contains(offlineTransaction.ItemId))
            {
                pendingChangesViewHolder.Title.Text = offlineTransaction?.TransactionContext.ScreenTitle;
                pendingChangesViewHolder.SubTitle.Visibility = ViewStates.Visible;

                // The Contains check above ensures this key is present.
                var itemSelection = _stopItemDictionary[offlineTransaction.ItemId];

                pendingChangesViewHolder.SubTitle.Text = itemSelection?.Name;

                var image = itemSelection?.GetEquipmentImage(_context);
                pendingChangesViewHolder.Image.SetImageDrawable(image.Drawable);

                // Only a non-empty ErrorMessage on the transaction context makes the row
                // clickable.
                bool isClickable = string.IsNullOrEmpty(offlineTransaction.TransactionContext.ErrorMessage) ? false : true;

                // The error icon is shown only for an entry with an error.
                if (isClickable)
                {
                    pendingChangesViewHolder.ErrorImage.Visibility = ViewStates.Visible;
                }
                else
                {
                    pendingChangesViewHolder.ErrorImage.Visibility = ViewStates.Invisible;
                }

                pendingChangesViewHolder.IsClickable = isClickable;
            }
            else
            {
                pendingChangesViewHolder.Title.Text = offlineTransaction?.TransactionContext.ScreenTitle;
                pendingChangesViewHolder.SubTitle.Text = string.Empty;
                pendingChangesViewHolder.SubTitle.Visibility = ViewStates.Gone;
                pendingChangesViewHolder.Image.SetImageResource(Android.Resource.Color.Transparent);
                pendingChangesViewHolder.ErrorImage.Visibility = ViewStates.Invisible;
                pendingChangesViewHolder.IsClickable = false;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // attachToRoot is false because the RecyclerView attaches item views itself.
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.pendingchanges_item, parent, false);

            // OnClick is handed to the holder, so every row click comes back through the
            // clickability check below.
            return new PendingChangesViewHolder(itemView, OnClick);
        }

        /// <summary>
        /// Adapter onclick action
        /// </summary>
        /// <param name="view"></param>
        /// <param name="position"></param>
        /// <param name="isClickable"></param>
        private void OnClick(int position, View view, bool isClickable)
        {
            // Placeholder rows, off-route rows and rows without an error arrive with false and are
            // ignored.
            if (isClickable == false)
                return;

            // position is the holder's LayoutPosition and indexes the list as it stands at click
            // time.
            _singleClickListener.onClick(view, _offlineTransactions[position]);
        }

        /// <summary>
        /// To set onclick action
        /// </summary>
        /// <param name="clickListener">listener notified when an item with an error is clicked</param>
        public void setOnItemClickListener(IPendingChangesClickListener clickListener)
        {
            _singleClickListener = clickListener;
        }

        public class PendingChangesViewHolder : RecyclerView.ViewHolder
        {
            public TextView Title { get; }
            public TextView SubTitle { get; }
            public ImageView Image { get; }
            public ImageView ErrorImage { get; }
            public bool IsClickable { get; set; }

            public PendingChangesViewHolder(View itemView, Action<int, View, bool> listener) : base(itemView)
            {
                Title = itemView.FindViewById<TextView>(Resource.Id.tvTitle);
                SubTitle = itemView.FindViewById<TextView>(Resource.Id.tvSubTitle);
                Image = itemView.FindViewById<ImageView>(Resource.Id.ivListItem);
                ErrorImage = itemView.FindViewById<ImageView>(Resource.Id.ivError);

                // IsClickable is read when the click happens, so it reflects the latest bind of
                // this recycled holder rather than its state at creation.
                itemView.Click += (sender, e) => listener(base.LayoutPosition, itemView, IsClickable);
            }
        }

        public void UpdateTransactionData()
        {
            // The route lookup from SetDataSource is kept, so a new transaction whose item is not
            // on that route is shown as a title-only row.
            this.OfflineTransactions = _offlineSavingService.PendingTransactions();
            this.NotifyDataSetChanged();
        }

        public bool HasData
        {
            get
            {
                // Null and empty are both treated as having no data.
                return this._offlineTransactions != null && this._offlineTransactions.Count > 0;
            }
        }
    }
}
