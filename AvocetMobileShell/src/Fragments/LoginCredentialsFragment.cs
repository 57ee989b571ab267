/*
 * Drives the sign-in screen. It fills a database spinner and the username, save-password and
 * work-offline controls from cached application ids and stored settings. The login button checks
 * the input and, when online, checks server and app version compatibility before calling Login.
 * Login authenticates, stores the save-password choice, loads caches and, when online, uploads the
 * offline queue and primes route, reference-item and stop data under a progress dialog, then opens
 * MainActivity. The selected application id in _appId is shared state: PopulateScreen and the
 * spinner handler set it, and the SSL check, password-save rule, password recovery and login all
 * read it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using MobileClientObjectsShared.Caching;
using MobileClientObjectsShared.Utilities;
using MobileClientObjectsShared.Versioning;
using MobileResources;
using AvocetMobile.Shell.Activities;
using Velroren.Avocet.Android.ClientObjects.Utilities;
using Velroren.AvocetVM.Client.Mobile.Caching;
using Velroren.AvocetVM.Client.Mobile.Login;
using Velroren.AvocetVM.Client.Mobile.Network;
using Velroren.AvocetVM.Client.Mobile.Offline;
using Velroren.AvocetVM.Client.Mobile.Routes;
using Velroren.AvocetVM.Client.Mobile.Settings;
using Velroren.AvocetVM.Client.Shell.ClientCache;
using Velroren.AvocetVM.Utilities;
using TinyIoC;
using Velroren.Avocet.Android.ClientObjects.UI;
using System.Net;
using Velroren.AvocetVM.Web;
using Velroren.AvocetVM.Client.UI;
using Velroren.AvocetVM.Client.Resources;
using Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops;

namespace AvocetMobile.Shell.Fragments
{
    public class LoginCredentialsFragment : Android.App.Fragment
    {
        /// <summary>
        /// These four services are resolved once, in the constructor; the version manager,
        /// transaction data manager and reference-item cache manager used during login are resolved
        /// at the point of use instead.
        /// </summary>
        private readonly ILoginService _loginService;
        private readonly ISettingsService _settingsService;
        private readonly IOfflineAuthenticationService _offlineAuthenticationService;
        private readonly INetworkConnectionService _networkConnectionService;

        private Button _loginButton;
        private Spinner _databaseSpinner; 
        private CheckBox _savePasswordcheckBox;
        /// <summary>
        /// Replaced when Login moves from the authentication phase to the loading phase.
        /// UploadChangesAsync and UpdateCacheLoadProgress write to whichever instance is current,
        /// and Login's finally block dismisses it.
        /// </summary>
        private ProgressDialog progressDialog;
        private Switch _workOfflineSwitch;
        private Button _changeServerURLButton;

        private EditText usernameEditText;
        private EditText passwordEditText;
        /// <summary>
        /// Key of the selected databaseList entry. It stays unset until PopulateScreen or the
        /// spinner picks an entry, and it also stays unset when the list is empty.
        /// </summary>
        private string _appId;

        public bool UseViewPagerOption;

        /// <summary>
        /// Pairs read from ApplicationIdCache, where Key is the application id and Value is the
        /// shown name; spinner positions index straight into this list.
        /// </summary>
        private List<StringPair> databaseList;
        /// <summary>
        /// Host activity taken from the container in OnCreateView. UploadChangesAsync,
        /// UpdateCacheLoadProgress and the server URL button rely on it, so they need OnCreateView
        /// to have run first.
        /// </summary>
        private Activity _context;

        public LoginCredentialsFragment()
        {
            // Resolution happens at construction, so the TinyIoC container must already hold these
            // registrations before the fragment is created.
            _loginService = (ILoginService)TinyIoC.TinyIoCContainer.Current.Resolve(typeof(ILoginService));
            _settingsService = (ISettingsService)TinyIoC.TinyIoCContainer.Current.Resolve(typeof(ISettingsService));
            _offlineAuthenticationService = (IOfflineAuthenticationService)TinyIoC.TinyIoCContainer.Current.Resolve(typeof(IOfflineAuthenticationService));
            _networkConnectionService = (INetworkConnectionService)TinyIoC.TinyIoCContainer.Current.Resolve(typeof(INetworkConnectionService));
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // attachToRoot is false because the returned view is attached to the container by the
            // fragment machinery, not by the inflater.
            View view = inflater.Inflate(Resource.Layout.login_fragment_layout, container, false);

            view.FindViewById<TextView>(Resource.Id.userNameTextView).Text = AppResources.USERNAME;
            view.FindViewById<TextView>(Resource.Id.passwordTextView).Text = AppResources.PASSWORD;
            view.FindViewById<TextView>(Resource.Id.databaseTextView).Text = AppResources.DATABASE;
            usernameEditText = view.FindViewById<EditText>(Resource.Id.usernameEditText);
            passwordEditText = view.FindViewById<EditText>(Resource.Id.passwordEditText);
            _loginButton = view.FindViewById<Button>(Resource.Id.loginButton);
            _loginButton.Text = AppResources.LOGIN;
            _workOfflineSwitch = view.FindViewById<Switch>(Resource.Id.workOfflineSwitch);
            _workOfflineSwitch.Text = AppResources.WORK_OFFLINE;

            _databaseSpinner = view.FindViewById<Spinner>(Resource.Id.dbSpinner);
            _databaseSpinner.ItemSelected += _databaseSpinner_ItemSelected;
            _savePasswordcheckBox = view.FindViewById<CheckBox>(Resource.Id.savePasswordCheckBox);
            _savePasswordcheckBox.Text = AppResources.SAVE_PASSWORD;
            _changeServerURLButton = view.FindViewById<Button>(Resource.Id.changeServerURLButton);
            _changeServerURLButton.Text = AppResources.CHANGE_URL;

            // Runs before the click handlers are attached, so the fields hold their restored
            // values before any login can start.
            PopulateScreen();
            _loginButton.Click += LoginButton_OnClick;
            _changeServerURLButton.Click += _changeServerURLButton_Click;

            // The stored value is applied before CheckedChange is subscribed, so restoring it
            // neither writes it back to settings nor hides the keyboard.
            _workOfflineSwitch.Checked = _settingsService.WorkOffline;

            ChangeSwitchColor(_workOfflineSwitch.Checked);
            _workOfflineSwitch.CheckedChange += _workOfflineSwitch_CheckedChange;

            // container must be non-null here; its Context is kept for later UI-thread callbacks.
            _context = container.Context as Activity;

            return view;
        }

        /// <summary>
        /// Saves the new offline choice straight to settings and recolors the switch to match it.
        /// </summary>
        private void _workOfflineSwitch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            ViewExtenstions.HideSoftKeyboard(Activity);

            var current = sender as Switch;
            // The setting is persisted on every toggle, not only when a login succeeds.
            _settingsService.WorkOffline = current.Checked;
            ChangeSwitchColor(current.Checked);
        }

        /// <summary>
        /// When on, the track gets an additive tint and the thumb a light gray replacing its color;
        /// when off, track and thumb both get the same gray through SrcIn.
        /// </summary>
        private void ChangeSwitchColor(bool isChecked)
        {
            if (isChecked)
            {
                _workOfflineSwitch.TrackDrawable.SetColorFilter(Color.Rgb(224, 223, 0), PorterDuff.Mode.Add);
                _workOfflineSwitch.ThumbDrawable.SetColorFilter(Color.Rgb(217, 217, 214), PorterDuff.Mode.SrcIn);
            }
            else
            {
                _workOfflineSwitch.TrackDrawable.SetColorFilter(Color.Rgb(177, 179, 179), PorterDuff.Mode.SrcIn);
                _workOfflineSwitch.ThumbDrawable.SetColorFilter(Color.Rgb(177, 179, 179), PorterDuff.Mode.SrcIn);
            }
        }

        /// <summary>
        /// The server configuration screen opens only when a network connection exists; offline, a
        /// warning dialog is shown instead.
        /// </summary>
        private async void _changeServerURLButton_Click(object sender, EventArgs e)
        {
            var messageBox = new MessageBoxWrapperAndroid(Activity);

            if (_networkConnectionService.IsOnline)
            {
                StartActivity(new Intent(_context, typeof(ServerConfigActivity)));
            }
            else
            {
                await messageBox.ShowAsync(string.Format(AppResources.MOBILE_WorkOfflineEnabledAlert, AppResources.SERVER_URL_CHANGE_ALERT), AppResources.SERVER_URL_CHANGE_ALERT, DialogButtonActionList.OK, MessageBoxWrapperImage.Warning); 
            }
        }

        /// <summary>
        /// Loads the database list into the spinner, selects the last used application, applies its
        /// password-save rule and fills the saved username and password. It returns true in every
        /// case, because any exception is caught inside.
        /// </summary>
        public bool PopulateScreen()
        {
            try
            {
                // The return value is discarded; the list itself is read from ApplicationIdCache
                // on the next line.
                _loginService.GetApplicationNames();

                databaseList = ApplicationIdCache.GetApplicationIds().ToList();
                var databaseNames = databaseList.Select(x => x.Value).ToList();

                var adapter = new ArrayAdapter<string>(Activity , Android.Resource.Layout.SimpleSpinnerItem, databaseNames);
                adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);

                // When this is called on the UI thread, as it is from OnCreateView, RunOnUiThread
                // runs the action at once, so _appId is set before the password-save check below
                // reads it.
                Activity.RunOnUiThread(() =>
                {
                    string appName = string.Empty;
                    if (_settingsService.LastApplicationId != null)
                    {
                        appName = _settingsService.LastApplicationId.Value;
                    }
                    // Example: if LastApplicationId.Value is "B" and the values are ["A","B"], the
                    // index is 1. If there is no match, or the setting is null and appName stays
                    // empty, the index is -1 and is clamped to 0.
                    int index = databaseList.FindIndex(item => item.Value == appName);
                    if (index < 0)
                        index = 0;
                    _databaseSpinner.Adapter = adapter;
                    _databaseSpinner.SetSelection(index);
                    // Guards the empty list, where index 0 would be out of range; _appId then
                    // keeps its previous value.
                    if (databaseList.Count > 0)
                    {
                        _appId = databaseList[index].Key;
                    }

                });

                // The password-save rule is looked up per application id, so it follows the entry
                // just selected.
                bool isPasswordSaveAllowed = ApplicationIdCache.GetIsPasswordSaveAllowed(_appId);

                _SetEnforceSSLCheck();

                // The lambda is async so the saved password can be awaited without blocking the UI
                // thread.
                Activity.RunOnUiThread(async () =>
                {
                    usernameEditText.Text = string.Empty;

                    if (!string.IsNullOrEmpty(_settingsService.LastLoggedInUser))
                    {
                        usernameEditText.Text = _settingsService.LastLoggedInUser;
                    }

                    if (isPasswordSaveAllowed)
                    {
                        _savePasswordcheckBox.Enabled = true;
                        _savePasswordcheckBox.Checked = _settingsService.SavePassword;
                    }
                    else
                    {
                        _savePasswordcheckBox.Checked = false;
                        _savePasswordcheckBox.Enabled = false;
                        // The setting is cleared as well as the checkbox, so a stored "save
                        // password" choice does not carry over to an application that forbids it.
                        _settingsService.SavePassword = false;
                    }
                    // The password is recovered only when saving is on, an application is selected
                    // and a username was filled in; the lookup uses LastLoggedInUser, the same
                    // value just placed in the username field.
                    if (_settingsService.SavePassword && (!string.IsNullOrEmpty(_appId)) && (!string.IsNullOrEmpty(usernameEditText.Text)))
                    {
                        passwordEditText.Text = await _offlineAuthenticationService.RecoverSavedPasswordAsync(_appId, _settingsService.LastLoggedInUser);
                    }
                });
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
            }
            
            return true;
        }

        /// <summary>
        /// Runs on every spinner selection. It switches _appId, re-applies the SSL rule and the
        /// password-save rule for the new entry, and recolors the shown item text.
        /// </summary>
        void _databaseSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // e.Position indexes databaseList directly, since the adapter was built from the list
            // in the same order.
            _appId = databaseList[e.Position].Key;
            _SetEnforceSSLCheck();
            ((TextView)((ViewGroup)e.Parent).GetChildAt(0)).SetTextColor(Color.Rgb(217, 217, 214));

            bool isSaveAllowed = ApplicationIdCache.GetIsPasswordSaveAllowed(_appId);
            if (isSaveAllowed)
            {
                _savePasswordcheckBox.Enabled = true;
                _savePasswordcheckBox.Checked = _settingsService.SavePassword;
            }
            else
            {
                _savePasswordcheckBox.Enabled = false;
                _savePasswordcheckBox.Checked = false;
                _settingsService.SavePassword = false;
            }
        }

        /// <summary>
        /// Passes the current _appId to the login service; this runs on each selection change and
        /// during PopulateScreen.
        /// </summary>
        private void _SetEnforceSSLCheck()
        {
            _loginService.SetEnforceSSLCheck(_appId);
        }

        /// <summary>
        /// Validates the input and gates the login on version compatibility when online. The button
        /// is disabled at the start and re-enabled on each early exit; on the paths that reach
        /// Login, Login's finally block re-enables it.
        /// </summary>
        private async void LoginButton_OnClick(object sender, EventArgs args)
        {
            _loginButton.Enabled = false;
            // The username is normalised, so " jdoe " becomes "JDOE"; the password is only
            // trimmed, keeping its case.
            string username = usernameEditText.Text.Trim().ToUpper();
            string password = passwordEditText.Text.Trim();

            if (username.IsNullOrEmpty() || password.IsNullOrEmpty())
            {
                await new MessageBoxWrapperAndroid(Activity).ShowAsync(AppResources.NEED_USERNAME_PASSWORD);
                _loginButton.Enabled = true;
                return;
            }
            ViewExtenstions.HideSoftKeyboard(Activity);
            // Offline, the version check is skipped and the login goes straight to Login.
            if (_networkConnectionService.IsOnline)
            {
                var versionManager = (IVersionManager)TinyIoC.TinyIoCContainer.Current.Resolve(typeof(IVersionManager));
                // A WebAPIVersion of 0 stops the login with a version manager error dialog.
                if (versionManager.WebAPIVersion == 0)
                {
                    await new MessageBoxWrapperAndroid(Activity)
                                                    .ShowAsync(AppResources.VERSION_MGR_WEBAPI_NOT_SET_ERROR,
                                                                AppResources.VERSION_MGR_ERROR);
                    _loginButton.Enabled = true;
                    return;
                }

                // Compatible logs in directly. NeedAPIUpdate shows a notice and then still logs
                // in. NeedAppUpdate lets the user update or continue.
                var compatibilityResult = versionManager.CheckCompatibility();

                if (compatibilityResult == Compatibility.Compatible)
                {
                    Login(username, password);
                }
                else if (compatibilityResult == Compatibility.NeedAPIUpdate)
                {
                    await new MessageBoxWrapperAndroid(Activity)
                        .ShowAsync(AppResources.UPGRADE_WEB_SERVICE_ALERT, AppResources.UPGRADE_WEB_SERVICE);

                    Login(username, password);
                }
                else if (compatibilityResult == Compatibility.NeedAppUpdate)
                {
                    var result = await new MessageBoxWrapperAndroid(Activity)
                        .ShowAsync(AppResources.NEW_VERSION_AVAILABLE_ALERT, AppResources.NEW_VERSION_AVAILABLE, DialogButtonActionList.UpdateOrLater, AppResources.UPDATE_NOW, AppResources.LATER);

                    // UpdateNow opens the store without logging in; NowAction continues the login.
                    if (result == DialogButtonAction.UpdateNow)
                    {
                        RedirectToPlayStore();
                        _loginButton.Enabled = true;
                    }

                    else if (result == DialogButtonAction.NowAction)
                        Login(username, password);
                }
            }

            else
                Login(username, password);
        }

        /// <summary>
        /// Authenticates with the selected application id. On an empty result it stores the
        /// save-password choice, shows a horizontal progress dialog while caches load and, when
        /// online, uploads queued offline changes and primes route, reference-item and stop data.
        /// It then opens MainActivity. Any non-empty result, and any exception, ends in an error
        /// dialog instead.
        /// </summary>
        private async void Login(string userName, string password)
        {
            Stop currentStop = null;
            Route currentRoute = null;
            progressDialog = new ProgressDialog(Activity);
            progressDialog.SetTitle(AppResources.LOGGING_IN);
            progressDialog.SetMessage(AppResources.PLEASE_WAIT);
            progressDialog.SetCancelable(false);
            progressDialog.SetCanceledOnTouchOutside(false);
            progressDialog.Show();

            try
            {
                // The navigation date is reset to its default before each login attempt.
                _settingsService.LastDateEntered = _settingsService.DefaultNavigationDate;
                // An empty or whitespace result means success; any other text is the error message
                // shown to the user.
                string loginResult = await _loginService.DoLogin(_appId, userName, password, null);

                if (string.IsNullOrWhiteSpace(loginResult))
                {
                    if (_savePasswordcheckBox.Checked)
                    {
                        _settingsService.SavePassword = true;
                    }
                    else
                    {
                        _settingsService.SavePassword = false;
                    }

                    // The indeterminate login dialog is swapped for a horizontal one whose number
                    // format line carries the current phase text.
                    progressDialog.Dismiss();
                    progressDialog = new ProgressDialog(Activity);
                    progressDialog.SetTitle(AppResources.LOADING_WITH_DOTS);
                    progressDialog.SetCancelable(false);
                    progressDialog.SetCanceledOnTouchOutside(false);
                    progressDialog.SetProgressStyle(ProgressDialogStyle.Horizontal);
                    progressDialog.SetProgressNumberFormat(AppResources.INITIALIZING);
                    progressDialog.Show();

                    // Each progress tuple is forwarded to UpdateCacheLoadProgress, which marshals
                    // it onto the UI thread.
                    await MobileCacheManager.LoadCachesAfterLogin(
                              (t) => this.UpdateCacheLoadProgress(t, AppResources.CACHES));
                    // Server work happens only when online: queued offline changes are uploaded
                    // first, so the cache invalidation and reloads that follow see the uploaded
                    // data.
                    if (_networkConnectionService.IsOnline)
                    {
                        await UploadChangesAsync();
                        var _transactionDataManager = (ITransactionDataManager)TinyIoCContainer.Current.Resolve(typeof(ITransactionDataManager));
                        _transactionDataManager.InvalidateAllCaches();

                        progressDialog.SetProgressNumberFormat(AppResources.LOADING_ROUTES_AND_STOPS);
                        // Each later step depends on the route and stop data loaded here.
                        await RoutesHelper.LoadRoutesAndStops(true, true);
                        progressDialog.SetProgressNumberFormat(AppResources.LOADING_REF_ITEMS);
                        await TinyIoCContainer.Current.Resolve<IReferenceItemCacheManager>()
                                .PrimeReferenceItemCacheForRoute(_settingsService.LastSelectedRouteId, false);

                        progressDialog.SetProgressNumberFormat(AppResources.LOADING_STOP_DATA);
                        currentRoute = await RoutesHelper.GetCurrentRoute();
                        currentStop = RoutesHelper.GetCurrentStop(currentRoute);
                        if (currentStop != null)
                        {
                            await RoutesHelper.PrimeTransactionDataCacheForCurrentStop(currentStop);
                        }
                        progressDialog.Dismiss();
                    }

                    // Runs online and offline. The route is re-read only when a route id is
                    // stored, and the stop is re-read only when a stop id is stored too; otherwise
                    // currentStop keeps any value found in the online block.
                    if (!string.IsNullOrEmpty(_settingsService.LastSelectedRouteId))
                    {
                        currentRoute = await RoutesHelper.GetCurrentRoute();
                        if (currentRoute != null)
                        {
                            if (!string.IsNullOrEmpty(_settingsService.LastSelectedStopId))
                            {
                                currentStop = RoutesHelper.GetCurrentStop(currentRoute);
                            }
                        }
                    }

                    // The equipment list is opened only when a current stop exists and its
                    // IsDataSynched flag is true.
                    if (currentStop == null || currentStop.IsDataSynched.Value == false)
                    {
                        NavigateToMain(false);
                    }
                    else
                    {
                        // all the stop data has been loaded.
                        NavigateToMain(true);
                    }
                }
                else
                {
                    ShowErrorMessageAlertDialog(AppResources.ERROR, loginResult);
                }
            }
            catch (AggregateException exception)
            {
                // The flags are overwritten on each pass, so only the last inner exception decides
                // them; when both could apply, the connection message takes priority in the choice
                // below.
                bool isNoConnectionToServer = false;
                bool isSingleOrMultistopDataDownloadError = false;
    
                foreach (var ex in exception.InnerExceptions)
                {
                    isNoConnectionToServer = ex is WebException;
                    isSingleOrMultistopDataDownloadError = ex is HttpResultException;
                }

                ShowErrorMessageAlertDialog(string.Empty,
                    isNoConnectionToServer ? AppResources.FAILED_CONNECTION_TO_SERVER : 
                    isSingleOrMultistopDataDownloadError ? AppResources.ALL_STOP_DATA_DOWNLOAD_ERROR : AppResources.ERROR_DURING_LOGIN );

            }
            catch (Exception ex)
            {
                // The inner message is shown only when it equals the no-route-or-stop message;
                // otherwise the outer exception's message is shown.
                ShowErrorMessageAlertDialog(string.Empty,
                    ex.InnerException?.Message == AppResources.NO_ROUTE_STOP_EXCEPTION_MESSAGE  ? ex.InnerException.Message
                    : ex.Message);
            }
            finally
            {
                // Dismisses whichever dialog is current, covering success, error and exception
                // paths alike, and re-enables the login button.
                if (progressDialog != null)
                {
                    progressDialog.Dismiss();
                }
                _loginButton.Enabled = true;
            }
        }

        /// <summary>
        /// Opens the store page for this package by its market URI; if no activity handles it,
        /// StartActivity throws and the same details page is opened through the web URL instead.
        /// </summary>
        private void RedirectToPlayStore()
        {
            Intent intent = new Intent(Intent.ActionView);
            intent.SetData(Android.Net.Uri.Parse("market://details?id=" + Activity.PackageName));
            try
            {
                StartActivity(intent);
            }
            catch (Exception)
            {
                // No google play app. Use web browser
                intent.SetData(Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=" + Activity.PackageName));
                StartActivity(intent);
            }
        }

        /// <summary>
        /// The dialog task is not awaited, so the caller continues at once.
        /// </summary>
        private void ShowErrorMessageAlertDialog(string title, string message)
        {
            new MessageBoxWrapperAndroid(Activity).ShowAsync(message, title);
        }

        /// <summary>
        /// Starts MainActivity asking it to download stop data, and passes whether to open the
        /// equipment list.
        /// </summary>
        private void NavigateToMain(bool showEquipmentList)
        {
            Intent intent = new Intent(Activity, typeof(MainActivity));
            intent.PutExtra("downloadStopData", true);
            intent.PutExtra("showEquipmentList", showEquipmentList);
            StartActivity(intent);
        }

        /// <summary>
        /// Brackets the offline queue upload with progress 0 of 1 and 1 of 1 on the current dialog.
        /// </summary>
        private async System.Threading.Tasks.Task UploadChangesAsync()
        {
            _context.RunOnUiThread(() =>
            {
                progressDialog.SetProgressNumberFormat(ResMgr.GetString("MOBILE.ProcessingOfflineQueue", "Processing offline queue"));
                progressDialog.Progress = 0;
                progressDialog.Max = 1;
            });

            var saveService = (IOfflineSavingService)TinyIoCContainer.Current.Resolve(typeof(IOfflineSavingService));

            // ProcessQueue runs on a thread-pool thread so the UI thread stays free while the
            // queue is processed.
            await System.Threading.Tasks.Task.Run(() => saveService.ProcessQueue());

            _context.RunOnUiThread(() =>
            {
                progressDialog.SetProgressNumberFormat(ResMgr.GetString("MOBILE.ProcessingOfflineQueue", "Processing offline queue"));
                progressDialog.Progress = 1;
                progressDialog.Max = 1;
            });
        }

        /// <summary>
        /// Item1 is the current count and Item2 the total, so (3, 10) with text "Caches" shows "3
        /// /10 Caches" at 3 of 10.
        /// </summary>
        private void UpdateCacheLoadProgress(Tuple<int, int> progress, string text)
        {
            _context.RunOnUiThread(() =>
            {
                progressDialog.SetProgressNumberFormat("%1d /%2d " + text);
                progressDialog.Progress = progress.Item1;
                progressDialog.Max = progress.Item2;
            });
        }
    }
}
