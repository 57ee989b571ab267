/*
 * Builds the About and Help menu. After the theme is applied, the activity sets a single toolbar
 * title, shows the app label with its version code, and binds a list to HelpListViewAdapter.
 * Tapping a row compares the row's title with localized strings and opens either the FAQ web view
 * or the About screen. The up arrow closes the activity.
 */
namespace AvocetMobile.Shell.Activities
{
  using System;
  using Android.App;
  using Android.Content;
  using Android.Content.PM;
  using Android.OS;
  using Android.Views;
  using Android.Widget;
  using AvocetMobile.Shell.Adapters;
  using AvocetMobile.Shell.DataModels;
  using AvocetMobile.Shell.Utilities;
  using Velroren.AvocetVM.Client.Resources;
  using Android.Support.V7.App;
  using Android.Support.V7.Widget;
  using Toolbar = Android.Support.V7.Widget.Toolbar;

  /// <summary>
  /// Activity class used for Help screen.
  /// </summary>
  [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
  public class HelpActivity : AppCompatActivity
  {
    private Toolbar _toolbar;
    private TextView _title1;
    private TextView _title2;
    private TextView _title3;
    private TextView _txtVersionDetails;
    private ListView _helpMenuList;
    /// <summary>
    /// Kept as a field because the click handler looks up the tapped row through it.
    /// </summary>
    private HelpListViewAdapter _helpListViewAdapter;

    /// <summary>
    /// Executes on Page loading
    /// </summary>
    protected override void OnCreate(Bundle savedInstanceState)
    {
      base.OnCreate(savedInstanceState);

      // Runs before SetContentView, so any theme it applies is in effect when the layout is
      // inflated.
      ThemeUtils.LoadTheme(this);

      SetContentView(Resource.Layout.help_main);

      _toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
      _title1 = FindViewById<TextView>(Resource.Id.title_1);
      _title2 = FindViewById<TextView>(Resource.Id.title_2);
      _title3 = FindViewById<TextView>(Resource.Id.title_3);

      SetSupportActionBar(_toolbar);
      SupportActionBar.SetDisplayHomeAsUpEnabled(true);
      _title1.Text = ResMgr.GetString("MOBILE.AboutAndHelp", "About & Help");
      _title2.Visibility = ViewStates.Gone;
      _title3.Visibility = ViewStates.Gone;

      _txtVersionDetails = FindViewById<TextView>(Resource.Id.txtVersionDetails);
      // The version text is computed once here and does not change while the screen is open.
      _txtVersionDetails.Text = GetVersionDetails();

      _helpMenuList = FindViewById<ListView>(Resource.Id.helpMenuList);
      _helpListViewAdapter = new HelpListViewAdapter(this);
      _helpMenuList.Adapter = _helpListViewAdapter;
      _helpMenuList.ItemClick += _helpMenuList_ItemClick;
    }

    private void _helpMenuList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
    {
      var item = _helpListViewAdapter.GetItem(e.Position);
      // Rows are matched by their displayed text, so these keys and defaults must give the same
      // strings the adapter uses as titles. A row that matches neither string does nothing.
      if (item.Title.Equals(ResMgr.GetString("MOBILE.FAQ", "FAQ & Support")))
      {
        var intent = new Intent(this, typeof(FaqWebViewActivity));
        this.StartActivity(intent);
      }
      else if (item.Title.Equals(ResMgr.GetString("MOBILE.About", "About Avocet Mobile")))
      {
        var intent1 = new Intent(this, typeof(AboutActivity));
        this.StartActivity(intent1);
      }
    }

    private string GetVersionDetails()
    {
      // Joins the application label and the numeric version code; for example, the label Field
      // with code 42 gives "Field (42)". Flag 0 asks for no extra package details.
      return $"{Application.Context.ApplicationContext.PackageManager.GetApplicationLabel(Application.Context.ApplicationContext.ApplicationInfo)} ({Application.Context.ApplicationContext.PackageManager.GetPackageInfo(Application.Context.ApplicationContext.PackageName, 0).VersionCode})";
    }

    /// <summary>
    /// Executes on item selected from menu
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public override bool OnOptionsItemSelected(IMenuItem item)
    {
      if (item.ItemId == Android.Resource.Id.Home)
      {
        this.Finish();
        OnBackPressed();
      }
      return base.OnOptionsItemSelected(item);
    }

    /// <summary>
    /// These lifecycle overrides only forward to the base class.
    /// </summary>
    protected override void OnDestroy()
    {
      base.OnDestroy();
    }

    protected override void OnPause()
    {
      base.OnPause();
    }

    protected override void OnResume()
    {
      base.OnResume();
    }
  }
}
