/*
 * Lets the user enter, verify and store the web API base URL before login. On first launch only
 * the continue button shows. With a stored URL, the update button appears, is enabled only once
 * the field differs, and asks for confirmation before running the same verification path.
 * Verification needs a network connection, initializes the web API client, wipes local caches,
 * applications and settings for a changed address, and re-registers the version manager. The URL
 * is persisted only after all of that succeeds, and control then passes to the login activity.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AvocetMobile.Shell.Utilities;
using Caliburn.Micro;
using MobileClientObjectsShared.Utilities;
using MobileResources;
using Velroren.AvocetVM.Client.Mobile.Login;
using Velroren.AvocetVM.Client.Mobile.Network;
using Velroren.AvocetVM.Client.Mobile.Settings;
using Velroren.Avocet.Android.ClientObjects.UI;
using Velroren.Avocet.Android.ClientObjects.Versioning;
using Velroren.AvocetVM.Client.Resources;
using Velroren.AvocetVM.Client.Shell.ClientCache;
using Velroren.AvocetVM.Client.UI;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Web;
using Android.Support.V7.App;
using MobileClientObjectsShared.Versioning;
using Android.Runtime;

namespace AvocetMobile.Shell.Activities
{
    [Activity(Label = "Server Settings", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ServerConfigActivity : AppCompatActivity
    {
        #region Constant Declaration
        /// <summary>
        /// Used only as the input hint; the field text itself starts empty on first launch.
        /// </summary>
        private const string DefaultServerUrl = "https://localhost/api";
        /// <summary>
        /// Storage key for the verified URL; the splash screen reads the same key to choose between
        /// this screen and login.
        /// </summary>
        public const string ServerUrlKey = "ServerUrl";
        public const string SwaggerKey = "SwaggerModel";
        public const string AuthTypeKey = "WebAPIAuthType";

        #endregion

        #region Control Declaration
        Button submitUrlButton;
        Button cancelUrlButton;
        Button updateURLButton;
        TextView _serverConfigurationTextField;
        private INetworkConnectionService _networkConnectionService;
        private ISettingsService _settingsService;
        private ILoginService _loginService;
        private MessageBoxWrapperAndroid messageBox;
        private ProgressDialog _customProgressDialog;
        /// <summary>
        /// URL loaded from storage at creation; the submit path and the text watcher compare the
        /// field against it to decide whether anything needs verifying.
        /// </summary>
        private string _oldServerUrl;
        #endregion

        private bool UrlExists => _oldServerUrl.IsNullOrEmpty();

        #region Activity Life cycle 

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Culture is applied before the layout is inflated and the AppResources labels are
            // read, so those labels follow the device culture.
            CultureChangeBase cultureChangeManager = TinyIoC.TinyIoCContainer.Current.Resolve<CultureChangeBase>();
            cultureChangeManager.TrySetCulture(cultureChangeManager.GetDeviceCulture()?.Name);
            ThemeUtils.LoadTheme(this);
            SetContentView(Resource.Layout.server_config_view);
            submitUrlButton = FindViewById<Button>(Resource.Id.server_config_continue);
            submitUrlButton.Text = AppResources.CONTINUE;
            updateURLButton = FindViewById<Button>(Resource.Id.server_config_update);
            updateURLButton.Text = AppResources.UPDATE_URL;

            cancelUrlButton = FindViewById<Button>(Resource.Id.server_config_cancel);
            cancelUrlButton.Text = AppResources.CANCEL;
            cancelUrlButton.Click += CancelUrlButton_Click;

            TextView AVOCET_SERVER_URL = FindViewById<TextView>(Resource.Id.server_config_avocet_url);
            AVOCET_SERVER_URL.Text = AppResources.AVOCET_SERVER_URL;

            _serverConfigurationTextField = FindViewById<TextView>(Resource.Id.server_config_url);
            _serverConfigurationTextField.Hint = DefaultServerUrl;

            // Get/Store Server Configuration
            _oldServerUrl = GetOldServerUrl();

            // An empty stored value hides cancel and update and makes continue the submit button;
            // otherwise the stored URL is prefilled and the update flow is wired instead, so only
            // one of the two buttons ever submits.
            if (_oldServerUrl.IsNullOrEmpty())
            {
                EditViewForFirstAppLaunch();
                _serverConfigurationTextField.Text = string.Empty;
                submitUrlButton.Click += OnServerConfigClick;
            }
            else
            {
                _serverConfigurationTextField.Text = _oldServerUrl;
                LoadServerConfigurationTextField();
            }
            messageBox = new MessageBoxWrapperAndroid(this);
        }

        /// <summary>
        /// Confirmation comes first because a changed URL leads to the cache and settings reset in
        /// OnServerConfigClick; Cancel returns with nothing changed.
        /// </summary>
        private async void UpdateUrlButtonIfURLExists_Click(object sender, EventArgs e)
        {
            var userChoice = await messageBox.ShowAsync(AppResources.UPDATE_URL_WARNING,
                                              AppResources.WARNING,
                                              DialogButtonActionList.OKCancel);
            if (userChoice == DialogButtonAction.Cancel)
            {
                return;
            }

            OnServerConfigClick(sender, e);
        }
        /// <summary>
        /// Goes back to login without saving; only reachable when a URL is stored, since the button
        /// is hidden on first launch.
        /// </summary>
        private void CancelUrlButton_Click(object sender, EventArgs e)
        {
            HideKeyboard();

            // redirect to LoginActivity
            StartActivity(new Intent(this, typeof(LoginActivity)));
            Finish();
        }
        private void EditViewForFirstAppLaunch()
        {
            //made cancel url button invisible
            cancelUrlButton.Visibility = ViewStates.Gone;
            //made update url button invisible
            updateURLButton.Visibility = ViewStates.Gone;
            return;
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

        /// <summary>
        /// Does not call the base method, so this activity is not finished; the home screen comes
        /// forward and this screen stays in its task.
        /// </summary>
        public override void OnBackPressed()
        {
            // Intent.CategoryHome ensures that user goes to native Home Screen & Inactivate the app
            Intent intent = new Intent(Intent.ActionMain);
            intent.AddCategory(Intent.CategoryHome);
            intent.SetFlags(ActivityFlags.NewTask);
            StartActivity(intent);
        }
        #endregion

        /// <summary>
        /// An empty or missing value is what OnCreate treats as first launch.
        /// </summary>
        private static string GetOldServerUrl()
        {
            return StorageUtils.LoadString(ServerUrlKey);
        }


        /// <summary>
        /// Also reached from the update button after confirmation, so both buttons share this
        /// check, verify and save sequence.
        /// </summary>
        private async void OnServerConfigClick(object sender, EventArgs e)
        {
            HideKeyboard();
            var serverUrl = _serverConfigurationTextField.Text;
            // An empty field only prompts and returns, before the button is disabled.
            if (string.IsNullOrEmpty(serverUrl))
            {
                await messageBox.ShowAsync(AppResources.ENTER_URL_PROMPT,
                                      AppResources.ALERT,
                                      DialogButtonActionList.OK);
                return;
            }
            // Disabled so repeated taps cannot start a second verification while this method
            // awaits; each early return below turns it back on.
            submitUrlButton.Enabled = false;

            // Only proceed if new url entered is different
            if (_oldServerUrl != serverUrl)
            {
                // Reached only when the text differs from the stored URL by exact, case-sensitive
                // comparison; an identical URL skips straight to the login redirect.
                _networkConnectionService = TinyIoC.TinyIoCContainer.Current.Resolve<INetworkConnectionService>();
                if (!_networkConnectionService.IsNetworkConnected)
                {
                    await messageBox.ShowAsync(
                        string.Format(AppResources.MOBILE_WorkOfflineEnabledAlert, AppResources.VERIFY_URL_ALERT), AppResources.VERIFY_URL_ALERT, DialogButtonActionList.OK);
                    submitUrlButton.Enabled = true;
                    return;
                }

                ShowProgressDialog(AppResources.VERIFYING_URL, AppResources.PLEASE_WAIT, false);

                // Initialize WebApi Client to get Swagger Information
                bool flagUrlChanged = false;
                if (!_oldServerUrl.Equals(serverUrl, StringComparison.OrdinalIgnoreCase) || !_oldServerUrl.IsNullOrEmpty())
                {
                    WebApiClientService.ResetAuthInfoAndSwaggerModel();
                    flagUrlChanged = true;
                }

                try
                {
                    _settingsService = TinyIoC.TinyIoCContainer.Current.Resolve<ISettingsService>();
                    // A missing last application id or a changed URL passes false as the last
                    // argument; otherwise the stored EnforceSSLCheck value is passed.
                    if (_settingsService.LastApplicationId == null || flagUrlChanged)
                    {
                        await WebApiClientService.Initialize(serverUrl, null, null, String.Empty, String.Empty, false);
                    }
                    else
                    {
                        await WebApiClientService.Initialize(serverUrl, null, null, String.Empty, String.Empty, _settingsService.EnforceSSLCheck);
                    }

                    if (flagUrlChanged)
                    {
                        ShowProgressDialog(AppResources.DELETING_CACHES, AppResources.PLEASE_WAIT, false);

                        _loginService = TinyIoC.TinyIoCContainer.Current.Resolve<ILoginService>();

                        //Clean up Local Data (new api url may contain different data )
                        MobileCacheManager.DumpAllLocalCaches();
                        // The settings reset comes after Initialize has already read
                        // EnforceSSLCheck, so that call saw the old value.
                        _loginService.ResetApplications();
                        _settingsService.Reset();

                        // Re-register versionManager Version Info now that swagger is available
                        TinyIoC.TinyIoCContainer.Current.Unregister<IVersionManager>();
                        // Registered as an instance so later resolves return this object; awaiting
                        // SetWebAPIVersionTask makes the version lookup finish before the URL is
                        // saved and login starts.
                        var versionManager = new Velroren.Avocet.Android.ClientObjects.Versioning.VersionManager(Assets, "VersionInfo.xml");
                        TinyIoC.TinyIoCContainer.Current.Register<IVersionManager>(versionManager);
                        await versionManager.SetWebAPIVersionTask;
                    }

                }
                catch (Exception ex)
                {
                    // Any failure in initialization or cleanup lands here. The message carries the
                    // exception text, the URL is not saved, steps already done are not undone, and
                    // the button is re-enabled for another try.
                    var errorMessage = string.Format(AppResources.INVALID_SERVER_URL_ERROR_MESSAGE, Environment.NewLine,
                        Environment.NewLine, ex.Message);
                    await messageBox.ShowAsync(errorMessage, AppResources.SERVER_ERROR, DialogButtonActionList.OK);
                    HideProgressDialog();
                    submitUrlButton.Enabled = true;

                    return;
                }

                // Saved only after verification and cleanup succeed, so a failed attempt leaves
                // the previous value stored.
                StorageUtils.SaveString(ServerUrlKey, serverUrl);
                HideProgressDialog();
            }
            // redirect to LoginActivity
            StartActivity(new Intent(this, typeof(LoginActivity)));
            Finish();
        }
        /// <summary>
        /// Used only when a URL was already stored; continue is hidden and update starts disabled
        /// until the text changes.
        /// </summary>
        private void LoadServerConfigurationTextField()
        {
            //Make continue gone
            submitUrlButton.Visibility = ViewStates.Gone;
            updateURLButton.Visibility = ViewStates.Visible;
            //to disable update url button as url is unchanged
            updateURLButton.Enabled = false;
            updateURLButton.Click += UpdateUrlButtonIfURLExists_Click;


            _serverConfigurationTextField.TextChanged += (sender, e) =>
             {
                 if (
                    string.IsNullOrEmpty(_serverConfigurationTextField.Text)
                    || _oldServerUrl.Equals(_serverConfigurationTextField.Text, StringComparison.OrdinalIgnoreCase))
                 {
                     updateURLButton.Enabled = false;
                     return;
                 }
                 else
                 {
                     //enable update url button as url is changed from previous.
                     updateURLButton.Enabled = true;
                     return;
                 }

             };

        }
        /// <summary>
        /// Each call builds a new dialog and stores it in the field that HideProgressDialog
        /// dismisses.
        /// </summary>
        public void ShowProgressDialog(string message, string title, bool IsCancellable)
        {

            _customProgressDialog = new ProgressDialog(this);
            _customProgressDialog?.SetTitle(title);
            _customProgressDialog?.SetMessage(message);
            _customProgressDialog?.SetCancelable(IsCancellable);
            _customProgressDialog?.Show();
        }
        /// <summary>
        /// Does nothing when no dialog is stored, then clears the field.
        /// </summary>
        public void HideProgressDialog()
        {
            _customProgressDialog?.Dismiss();
            _customProgressDialog = null;
        }

        /// <summary>
        /// Touches that no child view consumes reach here and close the keyboard before normal
        /// handling.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            HideKeyboard();
            return base.OnTouchEvent(e);
        }

        private void HideKeyboard()
        {
            // Uses the URL field's window token, so the keyboard attached to that field's window
            // is the one hidden.
            var imm = (Android.Views.InputMethods.InputMethodManager)GetSystemService(InputMethodService);
            imm.HideSoftInputFromWindow(_serverConfigurationTextField.WindowToken, 0);
        }
    }
}
