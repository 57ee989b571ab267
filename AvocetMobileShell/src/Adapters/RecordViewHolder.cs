/*
 * Holds a record row's title view and forwards taps to a listener, passing the row's layout
 * position.
 */
using System;
                                           
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

namespace AvocetMobile.Shell.Adapters
{
    public class RecordViewHolder : RecyclerView.ViewHolder
    {
        public TextView Title { get; private set; }

        public RecordViewHolder(View itemView, Action<int> listener) : base(itemView)
        {
            Title = itemView.FindViewById<TextView>(Resource.Id.Title);
            // LayoutPosition is read when the tap happens, so the listener gets the row's current
            // position rather than its position at creation.
            itemView.Click += (sender, e) => listener(LayoutPosition);
        }
    }
}
