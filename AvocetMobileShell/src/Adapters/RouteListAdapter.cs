/*
 * Shows routes as rows with a radio button; the selected row is drawn blue with white text, and
 * the others light grey with black text. The route list, the selection indexes and the click
 * listener are static, so every instance and the nested view holder share them, and creating a new
 * adapter overwrites them. Tapping a row or its radio button makes that row the selection; the
 * listener is called only if it differs from the index given to the constructor. Rows are redrawn
 * only when selectedItem is called, and SetLastSelectedItemIndex puts the selection back to the
 * constructor's index.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops;

namespace AvocetMobile.Shell.Adapters
{
    public class RouteListAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// The holder registers itself as the click listener for both the row and its radio button,
        /// so either tap reaches OnClick.
        /// </summary>
        public class RouteViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
        {
            public TextView RouteName { get; private set; }

            public RadioButton RouteRadioButton { get; private set; }


            public RouteViewHolder(View itemView) : base(itemView)
            {
                RouteName = itemView.FindViewById<TextView>(Resource.Id.RouteName);
                RouteRadioButton = itemView.FindViewById<RadioButton>(Resource.Id.RouteRadioButton);

                RouteRadioButton.SetOnClickListener(this);
                itemView.SetOnClickListener(this);


            }

            public void OnClick(View v)
            {

                // The selection is updated on every tap, even when the listener is not called
                // afterwards.
                RouteListAdapter.SelectedItemIndex = AdapterPosition;
                // Example: created with 2, a tap on row 2 sets the selection to 2 without calling
                // the listener, while a tap on row 4 calls it with 4.
                if(RouteListAdapter._lastSelectedItemIndex != RouteListAdapter.SelectedItemIndex)
                {
                // setOnItemClickListener must have been called before any tap that changes the
                // selection.
                _singleClickListener.onItemClickListenerAsync(AdapterPosition, v);
                }
            }
        }

        private Activity _context;

        private static List<Route> _routes;

        private static ISingleClickListener _singleClickListener;

        /// <summary>
        /// -1 means nothing is selected; any value outside the row range leaves every row drawn as
        /// unselected.
        /// </summary>
        private static int _selectedItemIndex = -1;

        /// <summary>
        /// Set only in the constructor, so it keeps the starting route while the selection moves.
        /// </summary>
        private static int _lastSelectedItemIndex = -1;

        private ColorStateList _radioButtonColorStateList;

        public RouteListAdapter(Activity context, List<Route> routes, int CurrentRoutePosition)
        {
            _context = context;
            _routes = routes;
            SelectedItemIndex = CurrentRoutePosition;
            _lastSelectedItemIndex = CurrentRoutePosition;

            InitializeRadioButtonColorStateList();

        }

        public override int ItemCount => _routes.Count;

        public static int SelectedItemIndex
        {
            get => _selectedItemIndex;
            set
            {
                _selectedItemIndex = value;
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = holder as RouteViewHolder;

            viewHolder.RouteName.Text = _routes[position].Name;

            // Every row gets the same color list, so the tint follows the button's checked state.
            viewHolder.RouteRadioButton.ButtonTintList = _radioButtonColorStateList;

            // Gives each radio button a description built from its route name, for example
            // "#radiobutton_" followed by the name.
            viewHolder.RouteRadioButton.ContentDescription = "#radiobutton_" + viewHolder.RouteName.Text;

            // Both branches set the check state, text color and background, so a recycled row
            // never keeps the look of its previous route.
            if (position == SelectedItemIndex)
            {
                viewHolder.RouteRadioButton.Checked = true;
                viewHolder.RouteName.SetTextColor(_context.Resources.GetColor(Resource.Color.white));
                holder.ItemView.SetBackgroundColor(_context.Resources.GetColor(Resource.Color.Blue));


            }
            else
            {
                viewHolder.RouteRadioButton.Checked = false;
                viewHolder.RouteName.SetTextColor(_context.Resources.GetColor(Resource.Color.black));
                holder.ItemView.SetBackgroundColor(_context.Resources.GetColor(Resource.Color.LightGrey));

            }
        }

        private void InitializeRadioButtonColorStateList()
        {
            // A negative attribute means the state is absent, so unchecked buttons are darker grey
            // and checked ones tea green.
            int[][] states = new int[][]
            {
                new int[] { -Android.Resource.Attribute.StateChecked }, // unchecked
                new int[] {  Android.Resource.Attribute.StateChecked }  // checked
            };

            int[] colors = new int[]
            {
                _context.Resources.GetColor(Resource.Color.darkerGrey),
                _context.Resources.GetColor(Resource.Color.TeaGreen)
            };

            _radioButtonColorStateList = new ColorStateList(states, colors);
        }

        public void selectedItem()
        {
            // Redraws every row so the current SelectedItemIndex is shown.
            NotifyDataSetChanged();
        }

        public void SetLastSelectedItemIndex()
        {
            SelectedItemIndex = _lastSelectedItemIndex;
        }

        public void setOnItemClickListener(ISingleClickListener clickListener)
        {
            _singleClickListener = clickListener;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Inflates with the adapter's activity rather than the parent's context.
            return new RouteViewHolder(LayoutInflater.From(_context).Inflate(Resource.Layout.route_change_item, parent, false));
        }


    }
}
