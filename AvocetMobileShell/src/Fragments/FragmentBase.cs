using System;
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Utilities;
using Android.Views;
using Android.Widget;
using AvocetMobile.Shell.Activities;
using AvocetMobile.Shell.Utilities;
using Caliburn.Micro;
using Velroren.Avocet.Android.ClientObjects.Controls;
using Velroren.Avocet.Android.ClientObjects.Utilities;
using Velroren.AvocetVM.Client.Resources;
using Velroren.AvocetVM.Client.Mobile.Caching;
using Velroren.AvocetVM.Client.Mobile.Network;
using Velroren.AvocetVM.Client.Mobile.Offline;
using Velroren.AvocetVM.Client.Mobile.ScreenControllers;
using Velroren.AvocetVM.Client.Mobile.Settings;
using Velroren.AvocetVM.ItemCore;
using TinyIoC;
using Velroren.AvocetVM.Client.Mobile.ScreenUtils;
using Velroren.Avocet.Android.ClientObjects.UI;
using Velroren.AvocetVM.Client.UI;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace AvocetMobile.Shell.Fragments
{
    /// <summary>
    /// Base for all fragments
    /// </summary>
    public class FragmentBase : Android.Support.V4.App.Fragment, DatePickerDialog.IOnDateSetListener 
    {
        /// <summary>
        /// Key under which a serialized FragmentBundle travels in the fragment arguments and in
        /// navigation context data; readers and writers must use the same key.
        /// </summary>
        public const string EXTRA_DATA = "velroren:fragment_data";
        protected readonly ISettingsService _settingsService;
        protected readonly IOfflineSavingService _offlineSavingService;
        protected readonly INetworkConnectionService _networkConnectionService;
        protected readonly ITransactionDataManager _transactionDataManager;
        protected Toolbar _toolbar;
        protected Toolbar _networkStatusIndicatorToolbar;
        protected TextView _title1;
        protected TextView _title2;
        protected TextView _title3;
        protected ImageButton _fullRefreshButton;
        protected DateTime _navigationDate;
        protected DateTime _fromDate;
        protected DateTime _toDate;
        protected IFragmentCoordinator _fragmentCoordinator;
      
        public bool IsDatePickerEnabled { get; set; }

        /// <summary>
        /// Services are resolved from the global container at construction, so they must be
        /// registered before any fragment is instantiated. The fragment also subscribes itself to
        /// the event aggregator here.
        /// </summary>
        public FragmentBase()
        {
            _settingsService = TinyIoCContainer.Current.Resolve<ISettingsService>();
            _transactionDataManager = TinyIoCContainer.Current.Resolve<Velroren.AvocetVM.Client.Mobile.Caching.ITransactionDataManager>();
            _offlineSavingService = TinyIoCContainer.Current.Resolve<Velroren.AvocetVM.Client.Mobile.Offline.IOfflineSavingService>();
            _networkConnectionService = TinyIoCContainer.Current.Resolve<INetworkConnectionService>();

            // The allowed picker interval is fixed once, at construction, from the settings' as-of
            // date and last application id; LastApplicationId.Key throws if it has no value.
            SetFromDateAndToDate();

            TinyIoCContainer.Current.Resolve<IEventAggregator>().Subscribe(this);

            IsDatePickerEnabled = true;
        }

        /// <summary>
        /// Sets the From Date And the To Date
        /// </summary>
        protected virtual void SetFromDateAndToDate()
        {
            // Start date
            ScreenCoordinator.GetChangeInterval(_settingsService.AsOfDate, ChangeIntervals.Event, _settingsService.LastApplicationId.Key, out _fromDate, out _toDate);
        }

        /// <summary>
        /// Property to be overridden for all fragments to return their respective guid name to identify them in the IEventAggregator implementation
        /// </summary>
        public virtual string Name
        {
            get
            {
                // Defaults to the full type name, so two instances of the same fragment type share
                // one name unless a subclass overrides this.
                return this.GetType().FullName;
            }
        }
        
        private void InitializeNetworkStatusToolBar()
        {
            // The status toolbar belongs to the activity layout, not to this fragment's view, so
            // it is looked up on Activity and requires that layout to contain it.
            _networkStatusIndicatorToolbar = Activity.FindViewById<Toolbar>(Resource.Id.network_status_toolbar);

            _fullRefreshButton = _networkStatusIndicatorToolbar.FindViewById<ImageButton>(Resource.Id.refresh_toolbar_clickable_area);
            // The full refresh button starts hidden on every view creation; subclasses that want
            // it must show it after calling base.
            _fullRefreshButton.Visibility = ViewStates.Gone;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Null when the hosting activity does not implement IFragmentCoordinator; callers
            // dereference it without a check.
            _fragmentCoordinator = this.Activity as IFragmentCoordinator;
        }

        public override void OnResume()
        {
            base.OnResume();

            //this is used to hide keyboard
            Activity.Window.SetSoftInputMode(SoftInput.StateHidden);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            // Only the date part is kept, so the picker and titles always work on midnight of the
            // last entered date.
            _navigationDate = _settingsService.LastDateEntered.Date ;

            _toolbar = Activity.FindViewById<Toolbar>(Resource.Id.my_toolbar);
            _title1 = Activity.FindViewById<TextView>(Resource.Id.toolbar_title);
            _title2 = Activity.FindViewById<TextView>(Resource.Id.toolbar_subtitle);
            _title3 = Activity.FindViewById<TextView>(Resource.Id.toolbar_subtitle2);

            // Unhooking before hooking keeps exactly one handler when the view is recreated for
            // the same fragment instance.
            _toolbar.Click -= OnToolBarClick;
            _toolbar.Click += OnToolBarClick;

            // Shows the date in the subtitle until a subclass calls SetTitle with its own texts.
            _title2.Text = AndroidDateUtils.GetToolbarDate(_navigationDate, Context);

            InitializeNetworkStatusToolBar();
        }

        /// <summary>
        /// Method to be used by all fragments with titles. This gets called inside Screen base fragment to set the titles
        /// </summary>
        /// <param name="title"></param>
        /// <param name="subTitle"></param>
        /// <param name="thirdTitle"></param>
        protected virtual void SetTitle(string title, string subTitle = null, string thirdTitle = null)
        {
            _title1.Text = title;

            // A null subtitle leaves the previous text and visibility unchanged, while a null
            // third title hides and clears it.
            if (subTitle != null)
            {
                _title2.Visibility = ViewStates.Visible;
                _title2.Text = subTitle;
            }

            if (thirdTitle != null)
            {
                _title3.Visibility = ViewStates.Visible;
                _title3.Text = thirdTitle;
            }
            else
            {
                _title3.Visibility = ViewStates.Gone;
                _title3.Text = string.Empty;
            }
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            // Paired with the subscription in OnViewCreated so a destroyed view does not keep a
            // handler on the activity toolbar.
            _toolbar.Click -= OnToolBarClick;
        }


        public async virtual void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            if (IsDatePickerEnabled)
            {

                // If the view is hidden which is possible due to transaction end we should return without taking any action
                if (!view.IsShown)
                    return;

                // DatePicker months are zero based, so 0 becomes January; e.g. (2023, 4, 9) gives
                // 9 May.
                _navigationDate = new DateTime(year, monthOfYear + 1, dayOfMonth); // month should increment as DatePicker index set 0
                // Persisted so the next created fragment starts on this date.
                _settingsService.LastDateEntered = _navigationDate;

                string newFormattedDate = AndroidDateUtils.GetToolbarDate(_navigationDate, Context);
                // The date goes into the lowest visible title line: the third if shown, else the
                // second, else nowhere.
                if (_title3.Visibility != ViewStates.Gone)
                {
                    _title3.Text = newFormattedDate;
                }
                else if (_title2.Visibility != ViewStates.Gone)
                {
                    _title2.Text = newFormattedDate;
                }
            }
        }

        private void OnToolBarClick(object sender, EventArgs e)
        {
            if (IsDatePickerEnabled)
            {
                // The dialog reports back through this fragment's OnDateSet, so subclasses
                // overriding OnDateSet receive every pick.
                var pickernew = new DatePickerDialog(
                                Context,
                                this, // so we can implement our IOnDateSetListener
                                _navigationDate.Year,
                                _navigationDate.Month - 1, // month should decrement as DatePicker index set 0
                                _navigationDate.Day)
                ;

                //Sets the Min/Max to limit the calendar interval
                pickernew.DatePicker.CalendarViewShown = true;

                //From date we taking from beginning of day thus offset 0
                pickernew.DatePicker.MinDate = AndroidDateUtils.GetTotalMilliseconds(_fromDate, 0);

                // To date we taking from end of day thus offset -1
                pickernew.DatePicker.MaxDate = AndroidDateUtils.GetTotalMilliseconds(_toDate, -1);

                pickernew.Show();
            }
        }
    }

    /// <summary>
    /// Fragment base which allows to put data inside fragment so onCreate we can get the reference
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class FragmentBase<T> : FragmentBase where T : FragmentBundle
    {
        protected T data;
        protected CustomProgressDialog _customProgressDialog;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Keeps any existing data when no bundle is present, so a missing EXTRA_DATA key does
            // not null it out.
            data = Arguments?.ContainsKey(EXTRA_DATA) == true
                       ? Arguments.GetObject<T>(EXTRA_DATA)
                       : data;

            _customProgressDialog = this.Activity.GetProgressBar();
        }

        /// <summary>
        /// This is called once the view of the Fragment has been created
        /// </summary>
        /// <param name="view"></param>
        /// <param name="savedInstanceState"></param>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Arguments are read here only when the field is empty, so a later view recreation keeps the
            // data already stored in the field instead of reloading the original bundle.
            if (data == null && Arguments?.ContainsKey(EXTRA_DATA) == true)
            {
                data = Arguments.GetObject<T>(EXTRA_DATA);

                // the arguments are kept so a fragment recreated by the FragmentManager can rebuild its data
            }

            // Hides the keyboard each time the view is created, on top of the soft input mode set
            // in OnResume.
            this.Activity.HideSoftKeyboard();
        }
        
        public override void OnDestroy()
        {
            _customProgressDialog = null;
            base.OnDestroy();
        }
    }

    public class FragmentBundle
    {
    }
}
