/*
 * Runs a startup check before sign-in. The activity sets the culture and theme, then shows a
 * blocking progress dialog while it configures the data layer as a mobile client and waits for the
 * web API version and the application ids to load. On success, a one-page ViewPager hosts a
 * LoginCredentialsFragment. On failure, the error is shown and the user is sent to
 * ServerConfigActivity.
 */
namespace AvocetMobile.Shell.Activities
{
  using Android.App;
  using Android.Content;
  using Android.Content.PM;
  using Android.OS;
  using Android.Support.V4.View;
  using Android.Support.V7.App;
  using Android.Views;
  using AvocetMobile.Shell.Fragments;
  using MobileClientObjectsShared.Utilities;
  using MobileClientObjectsShared.Versioning;
  using Velroren.Avocet.Android.ClientObjects.Adapters;
  using Velroren.Avocet.Android.ClientObjects.UI;
  using Velroren.AvocetVM.Client.Shell.ClientCache;
  using Velroren.AvocetVM.Data;
  using Velroren.AvocetVM;
  using System;
  using System.Threading.Tasks;
  using TinyIoC;
  using ClientObjectsShared.Utilities;
  using MobileResources;

  [Activity(Label = "Login", MainLauncher = false, WindowSoftInputMode = SoftInput.StateHidden, ScreenOrientation = ScreenOrientation.Portrait)]
  public class LoginActivity : AppCompatActivity, ILoginActivityListener
  {
    /// <summary>
    /// Stays null until initialization succeeds, so the listener methods below must handle its
    /// absence.
    /// </summary>
    private Android.App.Fragment _fragment;

    protected override async void OnCreate(Bundle bundle)
    {
      base.OnCreate(bundle);

      var cultureChangeBase = TinyIoCContainer.Current.Resolve<CultureChangeBase>();
      // If no device culture is found, a null name is passed on.
      cultureChangeBase.TrySetCulture(cultureChangeBase.GetDeviceCulture()?.Name);

      Utilities.ThemeUtils.LoadTheme(this);

      if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
      {
        Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
      }

      Window.SetSoftInputMode(SoftInput.StateHidden);

      // Set our view from the "main" layout resource
      SetContentView(Resource.Layout.login_main);

      // Because OnCreate is async void, it hands control back to Android at this await. OnStart
      // and OnResume can run before the pager exists.
      if (!await InitLoginActivity())
      {
        var intent = new Intent(this, typeof(ServerConfigActivity));
        this.StartActivity(intent);
        // Finishing keeps the login screen out of the back stack once server configuration opens.
        this.Finish();
      }
      else
      {
        var viewPager = FindViewById<ViewPager>(Resource.Id.viewPager);
        _fragment = new LoginCredentialsFragment();
        viewPager.Adapter = new GenericFragmentPageAdapter(FragmentManager,
          new Android.App.Fragment[] { _fragment },
          new string[] { "Login" });
      }
    }

    protected override async void OnStart()
    {
      base.OnStart();
    }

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

    private async Task<bool> InitLoginActivity()
    {
      ProgressDialog progressDialog = new ProgressDialog(this);
      progressDialog.SetTitle(MobileUtils.InternetConnectionAvailable(this) ?
        AppResources.LOADING_CONFIG_ONLINE :
        AppResources.LOADING_CONFIG_OFFLINE);
      progressDialog.SetMessage(AppResources.PLEASE_WAIT);
      // The dialog cannot be cancelled, so it stays up while the awaited steps run.
      progressDialog.SetCancelable(false);
      progressDialog.Show();

      try
      {
        DataConfig.ClientType = ClientTypeEnum.Mobile;
        FactoryContext.Tier = TierEnum.Client;

        //Force Database Caching for getting config and admin data
        DataConfig.DynamicCachingEnabled = true;

        //Force WebApi to be refreshed
        await TinyIoCContainer.Current.Resolve<IVersionManager>().SetWebAPIVersionTask;
        // Loads with server priority, so the startup check depends on reaching the server.
        await MobileCacheManager.LoadApplicationIds(MobileCachePriority.Server);

        return true;
      }
      catch (Exception exception)
      {
        // Every exception from the steps above ends here. The finally block dismisses the progress
        // dialog only after this awaited message box completes.
        await new MessageBoxWrapperAndroid(this).ShowAsync(exception.Message, AppResources.SERVER_ERROR);
        return false;
      }
      finally
      {
        progressDialog.Dismiss();
      }
    }

    /// <summary>
    /// This method will be called on the screen back button click to prompt the user of pending data.
    /// </summary>
    public override void OnBackPressed()
    {
      // Opens the home screen as a new task instead of calling base. The login activity stays
      // alive in the background rather than going back to an earlier activity.
      Intent start = new Intent(Intent.ActionMain);
      start.AddCategory(Intent.CategoryHome);
      start.SetFlags(ActivityFlags.NewTask);
      StartActivity(start);
    }

    public bool PopulateScreen()
    {
      var frag = _fragment as LoginCredentialsFragment;
      if (frag == null)
      {
        // Returns false when the fragment was never created, either because initialization failed
        // or because it is still running.
        return false;
      }

      return frag.PopulateScreen();
    }

    public void SetUseViewPagerOption(bool value)
    {
      var frag = _fragment as LoginCredentialsFragment;
      if (frag == null)
      {
        return;
      }
      // Sets nothing when the fragment does not exist yet.
      frag.UseViewPagerOption = value;
    }
  }
}
