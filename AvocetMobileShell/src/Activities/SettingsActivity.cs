/*
 * Shows a single-choice list for the default navigation date (today or yesterday), preselects the
 * stored value and writes each tap straight to the settings service. The service is resolved in
 * the constructor, so it is available before OnCreate builds the list. Position and mode are tied:
 * index 0 is Today and index 1 is Yesterday, and both SetNavigationMode and the click handler
 * depend on that order.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using AvocetMobile.Shell.Utilities;
using MobileClientObjectsShared.Utilities;
using Velroren.AvocetVM.Client.Mobile.Settings;
using Velroren.AvocetVM.Client.Resources;
using Velroren.AvocetVM.Utilities;
using System;
using System.Collections.Generic;

namespace AvocetMobile.Shell.Activities
{
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class SettingsActivity : AppCompatActivity
    {
        #region controls declaration
        private Android.Support.V7.Widget.Toolbar _toolbar;

        private TextView _title1;
        private TextView _title2;
        private TextView _title3;

        private ListView _settingsDefaultDateList;

        List<NavigationMode> _navigationDateList;

        private ArrayAdapter _listViewAdapter;

        /// <summary>
        /// Resolved from the container at construction rather than in OnCreate.
        /// </summary>
        private readonly ISettingsService _settingsService;
        #endregion
        public SettingsActivity()
        {
            _settingsService = TinyIoC.TinyIoCContainer.Current.Resolve<ISettingsService>();
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ThemeUtils.LoadTheme(this);

            SetContentView(Resource.Layout.settings_view);

            _toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolBar);

            _title1 = FindViewById<TextView>(Resource.Id.title1);
            _title2 = FindViewById<TextView>(Resource.Id.title2);
            _title3 = FindViewById<TextView>(Resource.Id.title3);

            SetSupportActionBar(_toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            _title1.Text = ResMgr.GetString("MOBILE.Settings", "Settings");
            // Only the first toolbar title is used here; the other two are removed from layout.
            _title2.Visibility = ViewStates.Gone;
            _title3.Visibility = ViewStates.Gone;

            TextView navigationDate = FindViewById<TextView>(Resource.Id.textDefaultNavigationDate);
            navigationDate.Text = ResMgr.GetString("MOBILE.Settings.DefaultNavigationDate", "DEFAULT NAVIGATION DATE");

            // Order matters: positions in this list must match the indexes used in
            // SetNavigationMode.
            _navigationDateList = new List<NavigationMode>()
            {
                new NavigationMode(NavigationDateMode.Today,
                ResMgr.GetString("MOBILE.NavigationDateMode.Today", "Today")),
                new NavigationMode(NavigationDateMode.Yesterday,
                ResMgr.GetString("MOBILE.NavigationDateMode.Yesterday", "Yesterday"))
            };

            _settingsDefaultDateList = FindViewById<ListView>(Resource.Id.settingsDefaultDateList);

            // ArrayAdapter displays each item's ToString, which NavigationMode overrides to return
            // the label.
            _listViewAdapter = new ArrayAdapter(this, Android.Resource.Layout.SimpleListItemChecked, _navigationDateList);
            _settingsDefaultDateList.Adapter = _listViewAdapter;
            _settingsDefaultDateList.ItemClick += _settingsDefaultDateList_ItemClick;
            // Single choice with the checked item layout shows one check mark that moves with each
            // tap.
            _settingsDefaultDateList.ChoiceMode = ChoiceMode.Single;

            // Marks the stored mode as checked when the screen opens.
            SetNavigationMode(_settingsService.DefaultNavigationDateMode);
        }

        /// <summary>
        /// Any mode other than Yesterday, including unrecognized values, checks position 0 (Today).
        /// </summary>
        private void SetNavigationMode(NavigationDateMode mode)
        {
            switch (mode)
            {
                case NavigationDateMode.Today:
                    _settingsDefaultDateList.SetItemChecked(0, true);
                    break;
                case NavigationDateMode.Yesterday:
                    _settingsDefaultDateList.SetItemChecked(1, true);
                    break;
                default:
                    _settingsDefaultDateList.SetItemChecked(0, true);
                    break;
            }
        }

        /// <summary>
        /// Saves at once on tap, with no confirm step; for example, tapping position 1 reads
        /// Yesterday and stores it. An unknown mode falls back to Today.
        /// </summary>
        private void _settingsDefaultDateList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            switch (_navigationDateList[e.Position].Item1)
            {
                case NavigationDateMode.Yesterday:
                    _settingsService.DefaultNavigationDateMode = NavigationDateMode.Yesterday;
                    break;
                case NavigationDateMode.Today:
                    _settingsService.DefaultNavigationDateMode = NavigationDateMode.Today;
                    break;
                default:
                    _settingsService.DefaultNavigationDateMode = NavigationDateMode.Today;
                    break;
            }
        }
        /// <summary>
        /// The toolbar up arrow finishes the activity and then runs back handling; the base method
        /// still receives the item afterwards.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                Finish();
                OnBackPressed();
            }
            return base.OnOptionsItemSelected(item);
        }
    }
    /// <summary>
    /// Pairs a mode with its display label; ToString returns the label so the list shows text
    /// instead of the tuple form.
    /// </summary>
    public class NavigationMode : Tuple<NavigationDateMode, string>
    {
        public NavigationMode(NavigationDateMode item1, string item2) : base(item1, item2) { }

        public override string ToString()
        {
            return Item2;
        }
    }
}
