/*
 * Handles mobile sign-in and the list of selectable applications. DoLogin authenticates against
 * the web API when the network service reports online, or against locally persisted credentials
 * when it does not. It then sets the culture, stores the app, user and culture in settings, and
 * registers new cache and background managers in the TinyIoC container. The application list is
 * loaded lazily from ApplicationIdCache into a field that the lookup methods and DoLogin share,
 * and it stays there until ResetApplications clears it.
 */
using MobileClientObjectsShared.Caching;
using MobileClientObjectsShared.Utilities;
using MobileResources;
using Velroren.AvocetVM.Client.Mobile.Caching;
using Velroren.AvocetVM.Client.Mobile.Caching.RoutesAndStops;
using Velroren.AvocetVM.Client.Mobile.Network;
using Velroren.AvocetVM.Client.Mobile.Offline;
using Velroren.AvocetVM.Client.Mobile.Settings;
using Velroren.AvocetVM.Client.Security;
using Velroren.AvocetVM.Client.Shell.ClientCache;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Web;
using SharedInterfacesShared.Utilities.Cache;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using TinyIoC;

namespace Velroren.AvocetVM.Client.Mobile.Login
{
    public class LoginService : ILoginService
    {
        private readonly IOfflineAuthenticationService _offlineAuthenticationService;
        private readonly INetworkConnectionService _networkConnectionService;
        private readonly ISettingsService _settingsService;
        private readonly CultureChangeBase _cultureChangeBase;
        /// <summary>
        /// Lazily filled copy of the application id/name pairs; null means the list is not yet
        /// loaded or was reset, and every reader reloads it on demand.
        /// </summary>
        private List<StringPair> _applicationList;

        /// <summary>
        /// Dependencies are taken from TinyIoCContainer.Current once, at construction, so later
        /// re-registrations do not affect this instance.
        /// </summary>
        public LoginService()
        {
            _offlineAuthenticationService = TinyIoCContainer.Current.Resolve<IOfflineAuthenticationService>();
            _networkConnectionService = TinyIoCContainer.Current.Resolve<INetworkConnectionService>();
            _settingsService = TinyIoCContainer.Current.Resolve<ISettingsService>();
            _cultureChangeBase = TinyIoCContainer.Current.Resolve<CultureChangeBase>();
        }

        /// <summary>
        /// Symmetric encryption with a key built from MiscUtils.versionArr; DecryptString uses the
        /// same key, so DecryptString(EncryptString(s)) returns s.
        /// </summary>
        public string EncryptString(string str)
        {
            return SymmetricCryptographer.EncryptString(str, MiscUtils.MakeCommaStringIntoByteArray(MiscUtils.versionArr));
        }

        public string DecryptString(string str)
        {
            return SymmetricCryptographer.DecryptString(str, MiscUtils.MakeCommaStringIntoByteArray(MiscUtils.versionArr));
        }

        public LoginData LoadLoginData()
        {
            return LoginData.Load();
        }

        public bool IsPasswordSaveAllowed(string appId)
        {
            return ApplicationIdCache.GetIsPasswordSaveAllowed(appId);
        }

        /// <summary>
        /// Copies the app's SSL-check flag into settings; DoLogin passes that setting to
        /// WebApiClientService.Login, so it applies to the next login.
        /// </summary>
        public void SetEnforceSSLCheck(string appId)
        {
            _settingsService.EnforceSSLCheck = ApplicationIdCache.GetEnforceSSLCheck(appId);
        }

        /// <summary>
        /// Names come from each pair's Value; a null pair yields a null name rather than being
        /// skipped.
        /// </summary>
        public List<string> GetApplicationNames()
        {
            if (_applicationList == null)
            {
                _applicationList = ApplicationIdCache.GetApplicationIds().ToList();
            }
            return _applicationList?.Select(x => x?.Value).ToList();
        }

        /// <summary>
        /// Looks up an id by display name using case-sensitive Equals; on duplicate names the first
        /// match wins, and an unknown name returns string.Empty, not null.
        /// </summary>
        public string GetApplicationId(string name)
        {
            if (_applicationList == null)
            {
                _applicationList = ApplicationIdCache.GetApplicationIds().ToList();
            }
            var selected = _applicationList?.FirstOrDefault(item => item.Value.Equals(name));
            return selected != null ? selected.Key : string.Empty;
        }

        /// <summary>
        /// Clears both this instance's list and ApplicationIdCache, so the next lookup fetches the
        /// ids again.
        /// </summary>
        public void ResetApplications()
        {
            _applicationList = null;
            ApplicationIdCache.ResetApplicationIds();
        }

        /// <summary>
        /// Looks up the display name for an id by exact key match, returning string.Empty when
        /// nothing matches.
        /// </summary>
        public string GetApplicationName(string key)
        {
            if (_applicationList == null)
            {
                _applicationList = ApplicationIdCache.GetApplicationIds()?.ToList();
            }

            var selected = _applicationList.FirstOrDefault(item => item.Key.Equals(key));
            return selected != null ? selected.Value : string.Empty;
        }

        /// <summary>
        /// Attempt to login
        /// </summary>
        /// <param name="appId">application user is logging into</param>
        /// <param name="username">domain\username</param>
        /// <param name="password">password</param>
        /// <param name="overlay">busy indicator </param>
        /// <returns>null if sucessful, error message otherwise</returns>
        public async Task<string> DoLogin(string appId, string username, string password, IOverlay overlay = null)
        {
            // Reset first so that the offline path, which never computes the flag, leaves it
            // false.
            _settingsService.IsCultureChanged = false;
            username = username.Replace('/', '\\');
            // Fallback culture, replaced by the server's choice when online or by the last stored
            // culture when offline.
            string cultureName = ThreadUtils.CurrentCulture?.Name;
            try
            {
                // Returned unchanged unless the session setup below succeeds and sets it to null.
                string serverMessage = MobileResources.AppResources.OFFLINE_CREDENTIALS_NOT_FOUND;
                string persistErrorMessage = null;
                if (_networkConnectionService.IsOnline)
                {
                    try
                    {
                        // A 401 here means bad credentials; other HTTP failures fall through to
                        // the outer catch clauses.
                        await WebApiClientService.Login(appId, username, password, _settingsService.EnforceSSLCheck);
                    }
                    catch (HttpResultException httpException) when ((int)httpException.StatusCode == 401)
                    {
                        return MobileResources.AppResources.INVALID_USERNAME_PASSWORD;
                    }

                    //Verify user licensing.
                    try
                    {
                        // A 401 from this call, which comes after a successful login, is reported
                        // as the user not being licensed.
                        await WebApiClientService.CallMethodAs<bool>(WebApiClientService.AvocetMobileUriPrefix + "/Authentication/VerifyLicensing");
                    }
                    catch (HttpResultException httpException) when ((int)httpException.StatusCode == 401)
                    {
                        return MobileResources.AppResources.USER_NOT_LICENSED;
                    }

                    //Retrieve the selected application Id and Culture.
                    //User can logon with an appId that has not been concatenated with the location.
                    //The appId needs to be updated with the selected location entered at logon.
                    var authInfo = await WebApiClientService.CallMethodAs<AuthenticationState>(WebApiClientService.AvocetUriPrefix + "/Authentication/AuthenticationState");
                    // The server's values replace what the user typed, so later comparisons and
                    // settings use the server's app id and principal name.
                    appId = authInfo.AppId;
                    username = authInfo.PrincipalName;
                    cultureName = authInfo.SelectedCulture;

                    // The comparison ignores case: a stored en-US against a server value of en-us
                    // is not a change, but against fr-FR it is. With no stored culture it is never
                    // a change.
                    _settingsService.IsCultureChanged = !string.IsNullOrEmpty(_settingsService.LastSelectedCulture) &&  _settingsService.LastSelectedCulture.ToLowerInvariant() != cultureName.ToLowerInvariant();

                    // A different app, user or culture clears the remembered route and stop; a
                    // missing LastApplicationId counts as a different app.
                    if (_settingsService.LastApplicationId?.Key.ToLowerInvariant() != appId.ToLowerInvariant() || _settingsService.LastLoggedInUser.ToLowerInvariant() != username.ToLowerInvariant() || _settingsService.IsCultureChanged)
                    {
                        _settingsService.LastSelectedRouteId = string.Empty; //An app different from the last one was selected so initialize the last selected route.
                        _settingsService.LastSelectedStopId = string.Empty; //An app different from the last one was selected so initialize the last selected stop.
                        // Caches are only dumped when an app or culture was stored before, so a
                        // first-ever login skips the dump. If dumping fails, the login stops
                        // before credentials are persisted.
                        if(_settingsService.LastApplicationId != null || _settingsService.LastSelectedCulture != null)
                        {
                            if (!MobileCacheManager.DumpAllLocalCaches())
                            {
                                return MobileResources.AppResources.UNABLE_TO_REMOVE_CACHE;
                            }
                            DataConfig.AppId = appId;
                            StorageUtils.SaveString("ServerUrl", WebApiClientService.ServerUrl);
                        }
                    }

                    //Save user for offline use if successful.
                    persistErrorMessage = await _offlineAuthenticationService.PersistOfflineUserAsync(appId, username, password, authInfo);
                }
                else
                {
                    //Only prohibit login without connection if (we are not authorized to use the LastApplicationId) or (if we have a different application and user name than the last successful connected Login).
                    if (_settingsService.LastApplicationId?.Key.ToLowerInvariant() != appId.ToLowerInvariant() || _settingsService.LastLoggedInUser.ToLowerInvariant() != username.ToLowerInvariant())
                    {
                        // Reached when the app id or user differs, ignoring case, from the last
                        // stored values.
                        return serverMessage; //This is OFFLINE_CREDENTIALS_NOT_FOUND;
                    }

                    // Hands the credentials to WebApiClientService before the local check runs.
                    WebApiClientService.SetLoginInfo(appId, username, password);
                    persistErrorMessage = await _offlineAuthenticationService.AuthenticateOfflineUserAsync(appId, username, password);
                    // Offline there is no server culture, so the last stored culture is reused.
                    cultureName = _settingsService.LastSelectedCulture;
                }

                //Close all open connections
                SqliteConnectionManager.CloseConnections();

                // Session setup runs only when the offline service returned non-blank text, and
                // that text is passed to each manager constructed below. Blank text leaves
                // serverMessage as OFFLINE_CREDENTIALS_NOT_FOUND.
                if (!string.IsNullOrWhiteSpace(persistErrorMessage))
                {
                    // IsOnline is read again here, choosing CultureNotAvailable when online and
                    // OfflineCultureChange when not.
                    await _cultureChangeBase.TrySetCulture(cultureName, _networkConnectionService.IsOnline ? CultureChangeMode.CultureNotAvailable : CultureChangeMode.OfflineCultureChange, appId, overlay);
                    DataConfig.AppId = appId;
                    _settingsService.LastSelectedCulture = cultureName;
                    _settingsService.LastLoggedInUser = username;
                    if (_applicationList == null)
                    {
                        _applicationList = ApplicationIdCache.GetApplicationIds()?.ToList();
                    }
                    // Uses an exact, case-sensitive key match. With no matching pair,
                    // LastApplicationId becomes null, which the next login then treats as a
                    // different app.
                    _settingsService.LastApplicationId = _applicationList?.FirstOrDefault(p => p.Key == appId);
                    // Only an unset mode is replaced; an existing choice is kept.
                    if (_settingsService.DefaultNavigationDateMode == NavigationDateMode.None)
                    {
                        _settingsService.DefaultNavigationDateMode = NavigationDateMode.Today;
                    }
                    // New instances are registered under their service types; the two background
                    // managers are told apart by the process type name used as the registration
                    // name.
                    TinyIoCContainer.Current.Register<ITransactionDataManager>(new TransactionDataManager(persistErrorMessage));
                    TinyIoCContainer.Current.Register<IOfflineSavingService>(new OfflineSavingService(persistErrorMessage));
                    TinyIoCContainer.Current.Register(new RoutesAndStopCache(persistErrorMessage));
                    TinyIoCContainer.Current.Register(new ScreensDataManager(persistErrorMessage));
                    TinyIoCContainer.Current.Register<IReferenceItemCacheManager>(new ReferenceItemCacheManager(persistErrorMessage));
                    TinyIoCContainer.Current.Register<BackgroundProcessManager.IBackgroundManager>(new BackgroundProcessManager.AvocetBackgroundManager(), BackgroundProcessManager.BackgroundProcessTypes.ValidationProcess.ToString());
                    TinyIoCContainer.Current.Register<BackgroundProcessManager.IBackgroundManager>(new BackgroundProcessManager.AvocetBackgroundManager(), BackgroundProcessManager.BackgroundProcessTypes.StopDataProcess.ToString());
                    serverMessage = null;
                }

                return serverMessage;
            }
            catch (HttpResultException httpException) when ((int)httpException.StatusCode == 403) //At this point simply display what is in the Message property.
            {
                // A 403 anywhere in the flow returns the server's message text directly.
                return httpException.ExceptionMessage;
            }
            catch (System.Net.WebException) //WebException when the server cannot be reached.
            {
                return MobileResources.AppResources.FAILED_CONNECTION_TO_SERVER;
            }
            catch (System.Threading.Tasks.TaskCanceledException)
            {
                return MobileResources.AppResources.UNABLE_TO_LOGIN_CONNECTION_TIME_OUT;
            }
            catch (Exception exp)
            {
                // Any other failure, including HTTP errors other than the filtered 401 and 403, is
                // returned as UNABLE_TO_LOGIN formatted with the exception message.
                return string.Format(MobileResources.AppResources.UNABLE_TO_LOGIN, exp.Message);
            }
        }
    }
}
