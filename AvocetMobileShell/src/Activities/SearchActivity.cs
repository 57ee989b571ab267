namespace AvocetMobile.Shell.Activities
{
  using Android.App;
  using Android.Content.PM;
  using Android.OS;
  using Android.Support.Design.Widget;
  using Android.Support.V4.View;
  using Android.Support.V7.App;
  using Android.Support.V7.Widget;
  using Android.Views;
  using Android.Widget;
  using AvocetMobile.Shell.Adapters;
  using AvocetMobile.Shell.Fragments;
  using MobileClientObjectsShared.DataModels.Search;
  using Velroren.Avocet.Android.ClientObjects.Utilities;
  using Velroren.Avocet.Android.ClientObjects.Utilities.Search;
  using Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops;
  using System.Linq;
  using SearchView = Android.Support.V7.Widget.SearchView;
  using Toolbar = Android.Support.V7.Widget.Toolbar;

  /// <summary>
  /// Activity for Search 
  /// </summary>
  [Activity(MainLauncher = false, ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
  public class SearchActivity : AppCompatActivity, SearchView.IOnQueryTextListener, TabLayout.IOnTabSelectedListener
  {
    private ViewPager _viewPager;
    private TabLayout _tabLayout;
    private SearchViewPagerAdapter _adapter;
    private SearchView _searchView;
    private TextView _title1;
    private TextView _title2;
    private TextView _title3;

    /// <summary>
    /// Executes on Page loading
    /// </summary>
    protected override void OnCreate(Bundle savedInstanceState)
    {
      base.OnCreate(savedInstanceState);
      // The soft keyboard stays hidden when the screen opens, until the user taps the search
      // field.
      Window.SetSoftInputMode(SoftInput.StateHidden);

      // Set the content view
      SetContentView(Resource.Layout.search_main);

      InitializeControls();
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
        // Routing Up through OnBackPressed makes it hide the keyboard too.
        OnBackPressed();
      }
      return base.OnOptionsItemSelected(item);
    }

    public override void OnBackPressed()
    {
      ViewExtenstions.HideSoftKeyboard(this);
      base.OnBackPressed();
    }

    /// <summary>
    /// Executes on text change in search view
    /// </summary>
    /// <param name="newText"></param>
    /// <returns></returns>
    public bool OnQueryTextChange(string newText)
    {
      // Search text goes to the fragment of the currently selected tab. The adapter must return a
      // SearchFragment here.
      var searchFragment = _adapter.GetItem(_tabLayout.SelectedTabPosition) as SearchFragment;
      searchFragment.Update(newText);
      return true;
    }

    /// <summary>
    /// Executes on text submit in search view
    /// </summary>
    /// <param name="query"></param>
    /// <returns></returns>
    public bool OnQueryTextSubmit(string query)
    {
      // Returning false leaves submit handling to the SearchView's default behaviour; filtering
      // happens as the text changes.
      return false;
    }

    /// <summary>
    /// Executes on tab reselected
    /// </summary>
    /// <param name="tab"></param>
    public void OnTabReselected(TabLayout.Tab tab)
    {
    }

    /// <summary>
    /// Executes on tab change
    /// </summary>
    /// <param name="tab"></param>
    public void OnTabSelected(TabLayout.Tab tab)
    {
      // Switching tabs clears the query, and the explicit update also clears the new tab's
      // results.
      _searchView.SetQuery(string.Empty, true);
      OnQueryTextChange(string.Empty); //Clear data when tab is switched
      // Only a tab whose text equals "Stop" gets the stop hint; every other tab gets the equipment
      // hint. This comparison must match the tab title text.
      _searchView.QueryHint = SearchHelper.GetSearchTextPlaceHolder(tab.Text.Equals("Stop") ? SearchType.Stop : SearchType.Equipment);
    }

    /// <summary>
    /// Executes on tab unselected
    /// </summary>
    /// <param name="tab"></param>
    public void OnTabUnselected(TabLayout.Tab tab)
    {
    }

    /// <summary>
    /// Initializes the controls/tabs.
    /// </summary>
    private void InitializeControls()
    {
      var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);

      _title1 = FindViewById<TextView>(Resource.Id.title_1);
      _title2 = FindViewById<TextView>(Resource.Id.title_2);
      _title3 = FindViewById<TextView>(Resource.Id.title_3);
      _title3.Visibility = ViewStates.Gone;
      _title2.Visibility = ViewStates.Gone;
      SetSupportActionBar(toolbar);
      SupportActionBar.SetDisplayHomeAsUpEnabled(true);
      _title1.Text = this.Resources.GetString(Resource.String.SearchTitle);
      _searchView = FindViewById<SearchView>(Resource.Id.searchView);
      _searchView.QueryHint = this.Resources.GetString(Resource.String.SearchTitle);
      _searchView.SetOnQueryTextListener(this);
      // This overwrites the hint set just above, so the starting hint matches tab 0, the stop
      // search.
      _searchView.QueryHint = SearchHelper.GetSearchTextPlaceHolder(SearchType.Stop);

      InitializeTabLayout();
    }

    /// <summary>
    /// Initializes the tab layout.
    /// </summary>
    private void InitializeTabLayout()
    {
      _viewPager = FindViewById<ViewPager>(Resource.Id.searchPager);
      _tabLayout = FindViewById<TabLayout>(Resource.Id.SearchTabs);
      _adapter = new SearchViewPagerAdapter(this, SupportFragmentManager);

      _viewPager.Adapter = _adapter;
      _tabLayout.SetupWithViewPager(_viewPager);
      // The indicator height is given in pixels, not dp.
      _tabLayout.SetSelectedTabIndicatorHeight(10);

      for (var i = 0; i < _tabLayout.TabCount; i++)
      {
        // Tab 0 is stop search and every later tab is equipment search, matching the hint logic in
        // OnTabSelected.
        var searchType = i == 0 ? SearchType.Stop : SearchType.Equipment;
        _tabLayout.GetTabAt(i).SetCustomView(_adapter.GetTabView(i)).SetText(SearchHelper.GetTabTitle(searchType));
      }
      _tabLayout.SetOnTabSelectedListener(this);
    }
  }
}
