/*
 * Binds a list of ScreenModel equipment entries to RecyclerView rows that show a title, subtitle,
 * equipment image and refresh button. OnCreateViewHolder inflates each row and hands its
 * EquipmentViewHolder the adapter's OnClick and OnRefresh callbacks. OnBindViewHolder fills a row,
 * first completing the model's Title and SubTitle through ScreenCoordinator when either is empty.
 * Tapping a row passes the selected screen to the hosting activity and redirects to
 * RecordListFragment. Tapping refresh forwards the screen to the listener given to
 * SetRefreshClickListener, which has to be set before any refresh tap.
 */
namespace AvocetMobile.Shell.Adapters
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Velroren.AvocetVM.Client.Mobile.ScreenControllers;
    using Velroren.AvocetVM.Client.Mobile.ScreenUtils;
    using Velroren.AvocetVM.Client.Utilities;
    using Android.App;
    using Android.Graphics;
    using Android.Support.V7.Widget;
    using Android.Views;
    using Android.Widget;
    using AvocetMobile.Shell.Activities;
    using AvocetMobile.Shell.DataModels;
    using AvocetMobile.Shell.Fragments;
    using AvocetMobile.Shell.Utilities;  
    using Velroren.Avocet.Android.ClientObjects.Helpers;
    using Velroren.Avocet.Android.ClientObjects.Utilities;

    

    public class EquipmentListAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Index of the row drawn with the light grey highlight; the default -1 matches no
        /// position, so no row is highlighted.
        /// </summary>
        public int FocusPosition { get; set; } = -1;
      
        private readonly DateTime _navigationDate;
        private readonly Activity _context;

        private IScreenController _controller;

        private readonly List<ScreenModel> _screenModels;
        /// <summary>
        /// Static, so one listener is shared by every adapter instance and the last
        /// SetRefreshClickListener call wins.
        /// </summary>
        private static IRefreshClickListner _equipmentRefreshClickListener;

        public EquipmentListAdapter(List<ScreenModel> screenModels, DateTime navigationDate, Activity activity)
        {
            this._navigationDate = navigationDate;
            this._context = activity;
            _screenModels = screenModels;
        }

        public override int ItemCount
        {
            get { return this._screenModels.Count; }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, int position)
        {
            var viewHolderMain = viewHolder as EquipmentViewHolder;

            if (viewHolderMain != null)
            {
                // Find screen object based on ScreenId
                var currentScreenId = this.GetScreenIdByPosition(position);

                // The id is rebuilt from the ScreenParams at this position and then looked up, so
                // the model used is the first one in the list whose ScreenId equals it.
                var currentScreenModel = this._screenModels.Find(s => s.ScreenId == currentScreenId);

                // Title and SubTitle will be empty during stop item selection, So set Title and SubTitle manually 
                if (string.IsNullOrEmpty(currentScreenModel.Title) || string.IsNullOrEmpty(currentScreenModel.SubTitle))
                {
                    // Fills Title and SubTitle on the model itself, so later binds of this row
                    // skip this step.
                    currentScreenModel = _UpdateScreenModel(currentScreenId, currentScreenModel);
                }

                // Rows are recycled, so the background is reset here and the highlight below is
                // applied again only when this position is FocusPosition.
                viewHolderMain.ItemView?.SetBackgroundColor(Color.Transparent);

                viewHolderMain.Title.Text = currentScreenModel.Title;
                viewHolderMain.SubTitle.Text = currentScreenModel.SubTitle;
               

                // Accessibility tags join title and subtitle: for Title "Pump" and SubTitle
                // "Daily" the label becomes "#lbl_Pump_Daily" and the refresh button
                // "#Pump_Daily_refresh".
                viewHolderMain.Title.ContentDescription = "#lbl_"+ currentScreenModel.Title+"_"+ currentScreenModel.SubTitle;
                viewHolderMain.Refresh.ContentDescription = "#" + currentScreenModel.Title + "_" + currentScreenModel.SubTitle+"_refresh";
                 

                // The image is chosen from the item selection together with the primary
                // transaction type and the change interval type.
                var image = currentScreenModel.ScreenParams.ItemSelection.GetEquipmentImage(this._context, currentScreenModel.ScreenParams.PrimaryTransactionType,
                    currentScreenModel.ScreenParams.ChangeIntervalType);
                viewHolderMain.Image.SetImageDrawable(image.Drawable);
                viewHolderMain.Image.ContentDescription = "#img_equipment_" + currentScreenModel.Title + "_" + currentScreenModel.SubTitle;
                if (this.FocusPosition == position)
                {
                    viewHolderMain.ItemView?.SetBackgroundColor(ThemeColorsAndroid.GetSingleton().VelrorenLightGreyColor);
                }
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // attachToRoot is false because RecyclerView attaches the row itself.
            return new EquipmentViewHolder(LayoutInflater.From(parent.Context).Inflate(AvocetMobile.Resource.Layout.equipment_list_item, parent, false), OnClick, OnRefresh);
        }

        /// <summary>
        /// Resolves the controller for the screen id, then sets Title to the item selection name
        /// and SubTitle from the navigation params' ConfigXml and the controller's ScreenTitle,
        /// using an empty string when that is null. It changes the passed model in place, stores
        /// the controller both on the model and in _controller, and returns the same object.
        /// </summary>
        private ScreenModel _UpdateScreenModel(string screenId, ScreenModel screen)
        {
            var protoScreenNavData = ScreenCoordinator.BuildScreenNavigationParams(screen.ScreenParams, null, this._navigationDate);
            String sporadicSeqNum = (screen.ScreenParams.IsSporadic) ? "" : null;
            var sporadicKey = new Velroren.AvocetVM.Client.Mobile.TransactionHelpers.TransactionKey(this._navigationDate, sporadicSeqNum);
            this._controller = ScreenCoordinator.GetController(screenId, screen.ScreenParams.MobileScreenDef);
            screen.Title = screen.ScreenParams.ItemSelection.Name;
            screen.Controller = this._controller;
            screen.SubTitle = InputFormUtils.GetTitle(protoScreenNavData.ConfigXml, this._controller.ScreenTitle ?? "");
            
            return screen;
        }
        private string GetScreenIdByPosition(int position)
        {
            // Uses BuildScreenId on the params at this position; a position outside the list
            // throws from the list indexer.
            return ScreenCoordinator.BuildScreenId(this._screenModels[position].ScreenParams);
        }

        private void OnRefresh(int position, View itemView)
        {
            // Turns off clicks on the image and the row before the listener is notified, so the
            // row cannot be opened while the refresh is handled.
            itemView.FindViewById<ImageView>(AvocetMobile.Resource.Id.equipment_list_image).Clickable = false;
            itemView.Clickable = false;
            var selectedScreenId = this.GetScreenIdByPosition(position);
            var selectedScreen = this._screenModels.Find(id => id.ScreenId == selectedScreenId);



            // Passes true and the row view along with the selected screen to the static listener.
            _equipmentRefreshClickListener.onItemRefreshClickListner(selectedScreen,true , itemView);
        }

        private void OnClick(int position, View view)
        {
            var context = NavigationContext.Default();
            var recordListFragmentBundle = new RecordListFragmentBundle();
            var selectedScreenId = this.GetScreenIdByPosition(position);
            var selectedScreen = this._screenModels.Find(id => id.ScreenId == selectedScreenId);
            // Only the selected screen's params go into the bundle for RecordListFragment.
            recordListFragmentBundle.SelectedScreenParam = selectedScreen.ScreenParams;

            (this._context as IFragmentCoordinator)?.OnSelectedEquipmentChanged(selectedScreen);

            // The bundle is stored under this key before the redirect so the target fragment
            // receives it with the navigation context; the redirect runs only when the activity is
            // a MainActivity.
            context.Data.PutObject("velroren:fragment_data", recordListFragmentBundle);
            (this._context as MainActivity)?.Redirect<RecordListFragment>(context);
        }


        public void SetRefreshClickListener(IRefreshClickListner clickListener)
        {
            _equipmentRefreshClickListener = clickListener;
        }

        public  int GetPositionByStopItemId(string stopItemId)
        {
          // Returns the index of the first model whose item selection id matches; when none
          // matches it returns 0, the first row, rather than a not-found value.
          var selStop  = this._screenModels.FirstOrDefault(item=>item.ScreenParams.ItemSelection.ItemId== stopItemId);

            if(selStop!=null)
            {
                return this._screenModels.IndexOf(selStop);
            }
            return 0;
        }

    }


    /// <summary>
    /// Holds one row's views and forwards taps to the adapter's callbacks.
    /// </summary>
    public class EquipmentViewHolder : RecyclerView.ViewHolder
    {
        public TextView Title { get; }
        public TextView SubTitle { get; }
        public ImageView Image { get; }
        public ImageButton Refresh { get; }

        public EquipmentViewHolder(View itemView, Action<int, View> listener, Action<int, View> refreshlistener) : base(itemView)
        {
            this.Title = itemView.FindViewById<TextView>(AvocetMobile.Resource.Id.equipment_list_title);
            this.SubTitle = itemView.FindViewById<TextView>(AvocetMobile.Resource.Id.equipment_list_sub_title);
            this.Image = itemView.FindViewById<ImageView>(AvocetMobile.Resource.Id.equipment_list_image);
            this.Refresh = itemView.FindViewById<ImageButton>(AvocetMobile.Resource.Id.equipment_list_refresh);
            // LayoutPosition is read when the tap happens, not when the holder is built, so a
            // recycled holder reports the row it currently shows.
            itemView.Click += (sender, e) => listener(this.LayoutPosition, itemView);

            // The refresh button passes the whole row view, which OnRefresh uses to disable the
            // row and its image.
            this.Refresh.Click += (sender, e) => refreshlistener(this.LayoutPosition, itemView);

            
            }
    }
}
