/*
 * These tests drive the app through its real screens from a fresh start against a local server,
 * using the host's clicks, typing and dialog buttons. They check results through the host's text
 * description of the screen, the stored server URL and services resolved from the TinyIoC
 * container. Each test builds its own AppHarness in a using block so it is disposed at the end.
 * Restart runs the start again over the data already stored, which is how tests check what
 * survives a relaunch. LogIn and Dismiss hold the input, click and wait order that most steps
 * repeat.
 */
using System;
using System.IO;
using System.Linq;
using AndroidStandIn;
using AvocetMobile.Server;
using AvocetMobile.Shell.Activities;
using MobileResources;
using TinyIoC;
using Velroren.AvocetVM.Client.Mobile.Network;
using Velroren.AvocetVM.Client.Mobile.Settings;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Web;
using Xunit;

namespace AvocetMobile.Tests.App
{
    /// <summary>
    /// Start, server settings and login, driven through the app's screens from
    /// SplashActivity against the server replacement.
    /// </summary>
    public class StartAndLoginJobTests
    {
        /// <summary>
        /// Fills both fields, presses login and waits, but checks nothing about the outcome;
        /// callers follow it with Dismiss or their own assertions on the screen that results.
        /// </summary>
        static void LogIn(AppHarness app, string user, string password)
        {
            app.Host.TypeText(Resource.Id.usernameEditText, user);
            app.Host.TypeText(Resource.Id.passwordEditText, password);
            // Click returns a bool that must be true here; the server settings test elsewhere
            // expects false from an update button that cannot be clicked.
            Assert.True(app.Host.Click(Resource.Id.loginButton));
            // Waiting for idle before returning means any dialog or activity change caused by the
            // login is already on screen when the caller inspects it.
            Assert.True(app.Host.WaitForIdle());
        }

        /// <summary>The dialog in front shows the message; its positive button closes it.</summary>
        static void Dismiss(AppHarness app, string message)
        {
            // The screen description shows a dialog's text after "message: ", and a substring
            // match lets other lines of the description vary.
            Assert.Contains("message: " + message, app.Host.DescribeScreen());
            app.Host.PressDialogButton(DialogButton.Positive);
            Assert.True(app.Host.WaitForIdle());
        }

        [Fact]
        public void TheStartOpensServerSettingsAndOnceAUrlIsStoredTheLogin()
        {
            // A fresh harness has no stored server URL, so the start stops at server settings.
            using (var app = new AppHarness())
            {
                Assert.IsType<ServerConfigActivity>(app.Host.CurrentActivity);
                app.OpenLogin();

                // After OpenLogin has stored a URL, a second start goes straight to the login
                // screen.
                app.Restart();

                Assert.IsType<LoginActivity>(app.Host.CurrentActivity);
                // The host collected no warnings at any point in the run.
                Assert.Empty(app.Host.Warnings);
            }
        }

        [Fact]
        public void AGoodUrlOpensTheLoginAndUpdateUrlStartsAfreshAfterTheConfirmation()
        {
            // Port 0 lets the operating system pick a free port, so this second server has its own
            // URL, served from the same ServerData folder.
            using (var app = new AppHarness())
            using (var other = ServerHost.Start(0, Path.Combine(AppContext.BaseDirectory, "ServerData")))
            {
                app.OpenLogin();
                Assert.Equal(app.Server.BaseUrl, StorageUtils.LoadString(ServerConfigActivity.ServerUrlKey));
                // What an earlier login left.
                TinyIoCContainer.Current.Resolve<ISettingsService>().LastLoggedInUser = "FIELD1";

                Assert.True(app.Host.Click(Resource.Id.changeServerURLButton));
                Assert.True(app.Host.WaitForIdle());
                Assert.IsType<ServerConfigActivity>(app.Host.CurrentActivity);
                // With the URL field left as it is, update cannot be clicked; cancel is the only
                // way back to the login.
                Assert.False(app.Host.Click(Resource.Id.server_config_update));
                Assert.True(app.Host.Click(Resource.Id.server_config_cancel));
                Assert.True(app.Host.WaitForIdle());
                Assert.IsType<LoginActivity>(app.Host.CurrentActivity);

                Assert.True(app.Host.Click(Resource.Id.changeServerURLButton));
                Assert.True(app.Host.WaitForIdle());
                app.Host.TypeText(Resource.Id.server_config_url, other.BaseUrl);
                Assert.True(app.Host.Click(Resource.Id.server_config_update));
                Assert.True(app.Host.WaitForIdle());
                // Update with a different URL first asks for confirmation with the update warning.
                Assert.Contains("message: " + AppResources.UPDATE_URL_WARNING, app.Host.DescribeScreen());
                // Declining keeps the settings screen open and leaves the stored URL unchanged.
                app.Host.PressDialogButton(DialogButton.Negative);
                Assert.True(app.Host.WaitForIdle());
                Assert.IsType<ServerConfigActivity>(app.Host.CurrentActivity);
                Assert.Equal(app.Server.BaseUrl, StorageUtils.LoadString(ServerConfigActivity.ServerUrlKey));

                Assert.True(app.Host.Click(Resource.Id.server_config_update));
                Assert.True(app.Host.WaitForIdle());
                // Confirming stores the other server's URL and goes back to a login whose username
                // is empty, even though a last user was recorded above.
                app.Host.PressDialogButton(DialogButton.Positive);
                Assert.True(app.Host.WaitForIdle());

                Assert.IsType<LoginActivity>(app.Host.CurrentActivity);
                Assert.Equal(other.BaseUrl, StorageUtils.LoadString(ServerConfigActivity.ServerUrlKey));
                Assert.Equal("", app.Host.FindView<Android.Widget.EditText>(Resource.Id.usernameEditText).Text);
                Assert.Empty(app.Host.Warnings);
            }
        }

        [Fact]
        public void AnEmptyAUrlWithoutNetworkAndAnUnreachableUrlAreRefused()
        {
            string unreachable;
            // The server is stopped as soon as its URL is read, so the URL names a server that no
            // longer runs.
            using (var gone = ServerHost.Start(0, Path.Combine(AppContext.BaseDirectory, "ServerData")))
            {
                unreachable = gone.BaseUrl;
            }
            using (var app = new AppHarness())
            {
                // Continue with an empty URL field only prompts for one.
                Assert.True(app.Host.Click(Resource.Id.server_config_continue));
                Assert.True(app.Host.WaitForIdle());
                Dismiss(app, AppResources.ENTER_URL_PROMPT);

                // With the host reporting no network, even the working URL is refused with the
                // work-offline alert that wraps the URL check text.
                app.Host.IsConnected = false;
                app.Host.TypeText(Resource.Id.server_config_url, app.Server.BaseUrl);
                Assert.True(app.Host.Click(Resource.Id.server_config_continue));
                Assert.True(app.Host.WaitForIdle());
                Dismiss(app, string.Format(AppResources.MOBILE_WorkOfflineEnabledAlert, AppResources.VERIFY_URL_ALERT));

                app.Host.IsConnected = true;
                app.Host.TypeText(Resource.Id.server_config_url, unreachable);
                Assert.True(app.Host.Click(Resource.Id.server_config_continue));
                Assert.True(app.Host.WaitForIdle());
                // The template is formatted with empty arguments and trimmed; the dialog must
                // contain that text after "message: ".
                Dismiss(app, string.Format(AppResources.INVALID_SERVER_URL_ERROR_MESSAGE, "", "", "").Trim());

                Assert.IsType<ServerConfigActivity>(app.Host.CurrentActivity);
                // None of the three refused attempts stored a URL.
                Assert.True(string.IsNullOrEmpty(StorageUtils.LoadString(ServerConfigActivity.ServerUrlKey)));
            }
        }

        [Fact]
        public void TheDatabaseListComesFromTheServerAndOfflineFromTheStoredList()
        {
            using (var app = new AppHarness())
            {
                app.OpenLogin();
                // On first login the database spinner holds the single database the server lists.
                Assert.Contains("Spinner dbSpinner: \"Demo field\" (1 items)", app.Host.DescribeScreen());
                // Working offline is switched on before the relaunch, so the second start must
                // fill the spinner from the stored list instead.
                Assert.True(app.Host.Click(Resource.Id.workOfflineSwitch));

                app.Restart();

                Assert.Contains("Spinner dbSpinner: \"Demo field\" (1 items)", app.Host.DescribeScreen());
            }
        }

        [Fact]
        public void AServerGoneAtTheStartLeadsBackToServerSettings()
        {
            using (var app = new AppHarness())
            {
                app.OpenLogin();
                // Stopping the harness server before the relaunch makes the start fail to reach
                // it.
                app.Server.Dispose();

                app.Restart();

                // The start shows the server error alert, and its positive button leads back to
                // server settings.
                Assert.Contains("Dialog: AlertDialog \"" + AppResources.SERVER_ERROR + "\"", app.Host.DescribeScreen());
                app.Host.PressDialogButton(DialogButton.Positive);
                Assert.True(app.Host.WaitForIdle());
                Assert.IsType<ServerConfigActivity>(app.Host.CurrentActivity);
            }
        }

        [Fact]
        public void OnlineLoginRefusesAWrongPasswordAndEndsAtTheLicenceGate()
        {
            using (var app = new AppHarness())
            {
                app.OpenLogin();
                // An empty password is refused before any login is tried.
                LogIn(app, "FIELD1", "");
                Dismiss(app, AppResources.NEED_USERNAME_PASSWORD);

                LogIn(app, "FIELD1", "wrong");
                Dismiss(app, AppResources.INVALID_USERNAME_PASSWORD);

                // The right password for FIELD1 gets past the credential check but stops at the
                // licence check, so the main screen never opens.
                LogIn(app, "FIELD1", "north-1");
                Dismiss(app, AppResources.USER_NOT_LICENSED);

                Assert.IsType<LoginActivity>(app.Host.CurrentActivity);
                Assert.DoesNotContain(app.Host.Activities, a => a is MainActivity);
            }
        }

        [Fact]
        public void OfflineOnlyTheLastUserLogsInAndTheMainScreenOpensFromTheLocalCaches()
        {
            using (var app = new AppHarness())
            {
                app.OpenLogin();
                // The offline logins below depend on what OpenLogin and AfterLicensedLogin leave
                // in storage across Restart.
                app.AfterLicensedLogin();
                app.Restart();

                // A user other than the last one has no offline credentials.
                app.LogInOffline("FIELD2", "south-2");
                Dismiss(app, AppResources.OFFLINE_CREDENTIALS_NOT_FOUND);
                // The last user with a wrong password gets the unable-to-login message wrapping
                // the invalid credentials text.
                app.LogInOffline("FIELD1", "wrong");
                Dismiss(app, string.Format(AppResources.UNABLE_TO_LOGIN, "Invalid username/password"));
                Assert.IsType<LoginActivity>(app.Host.CurrentActivity);

                // The call without arguments logs in offline and reaches the main screen.
                app.LogInOffline();

                Assert.IsType<MainActivity>(app.Host.CurrentActivity);
                var screen = app.Host.DescribeScreen();
                // The status indicator reads Offline, and the equipment list still shows its well,
                // so the main screen was filled from stored data.
                Assert.Contains("Button network_status_indicator: \"Offline\"", screen);
                Assert.Contains("TextView equipment_list_title: \"Well 101\"", screen);
                Assert.Empty(app.Host.Warnings);
            }
        }

        [Fact]
        public void TheStartProgramAsANewProcessLogsInOfflineFromTheStoredData()
        {
            using (var app = new AppHarness())
            {
                app.OpenLogin();
                app.AfterLicensedLogin();
                // Stopping the host leaves the data directory for the separate process started
                // next.
                app.Host.Stop();

                string screen;
                // The built start program gets the data directory and a script of clicks and typed
                // text, runs it, and prints the resulting screen description.
                using (var process = AppHarness.StartBuiltProgram("AvocetMobile.Start.dll", Environment.CurrentDirectory, "--data", app.DataDirectory,
                    "--click", "workOfflineSwitch", "--type", "usernameEditText", "FIELD1", "--type", "passwordEditText", "north-1", "--click", "loginButton"))
                {
                    // Reading all output before WaitForExit keeps the child from blocking on a
                    // full output pipe.
                    screen = process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                }

                Assert.Contains("Activity: AvocetMobile.Shell.Activities.MainActivity", screen);
                Assert.Contains("TextView toolbar_title: \"North pad 1\"", screen);
                Assert.Contains("TextView equipment_list_title: \"Well 101\"", screen);
            }
        }

        [Fact]
        public void WorkOfflineDecidesWhetherTheAppIsOnline()
        {
            using (var app = new AppHarness())
            {
                app.OpenLogin();
                // The same service instance is read after each flip of the switch.
                var network = TinyIoCContainer.Current.Resolve<INetworkConnectionService>();
                Assert.True(app.Host.Click(Resource.Id.workOfflineSwitch));
                Assert.True(app.Host.WaitForIdle());
                // Turning on working offline makes the service report offline.
                Assert.False(network.IsOnline);
                Assert.True(app.Host.Click(Resource.Id.changeServerURLButton));
                Assert.True(app.Host.WaitForIdle());
                // While offline, changing the server URL is refused with an alert, and the login
                // stays in front.
                Dismiss(app, string.Format(AppResources.MOBILE_WorkOfflineEnabledAlert, AppResources.SERVER_URL_CHANGE_ALERT));
                Assert.IsType<LoginActivity>(app.Host.CurrentActivity);

                Assert.True(app.Host.Click(Resource.Id.workOfflineSwitch));
                Assert.True(app.Host.WaitForIdle());

                // Turning the switch off again brings the service back online, and the URL change
                // then opens server settings.
                Assert.True(network.IsOnline);
                Assert.True(app.Host.Click(Resource.Id.changeServerURLButton));
                Assert.True(app.Host.WaitForIdle());
                Assert.IsType<ServerConfigActivity>(app.Host.CurrentActivity);
            }
        }

        [Fact]
        public void TheDrawersWorkOfflineSwitchTakesTheMainScreenOnline()
        {
            using (var app = new AppHarness())
            {
                app.OpenLogin();
                app.AfterLicensedLogin();
                app.Restart();
                app.LogInOffline();
                // Back from the stop's equipment list to the stops, where the drawer opens.
                Assert.True(app.Host.PressToolbarNavigation());
                Assert.True(app.Host.WaitForIdle());
                Assert.True(app.Host.OpenDrawer());
                // The view lookup runs on the UI thread, and the switch is found as the action
                // view of the drawer's work-offline menu item.
                var workOffline = app.Host.RunOnUi(() => (Android.Widget.Switch)app.Host.FindView<Android.Support.Design.Widget.NavigationView>(Resource.Id.nav_view)
                    .Menu.FindItem(Resource.Id.nav_work_offline).ActionView);
                // The switch starts checked because the login was offline.
                Assert.True(workOffline.Checked);

                // The switch sits in the drawer item's action view: the user flips it.
                app.Host.RunOnUi(() => workOffline.Checked = false);
                Assert.True(app.Host.WaitForIdle());

                // Unchecking the switch puts the service online, and the main screen's indicator
                // changes to Online.
                Assert.True(TinyIoCContainer.Current.Resolve<INetworkConnectionService>().IsOnline);
                Assert.Contains("Button network_status_indicator: \"Online\"", app.Host.DescribeScreen());
                Assert.Empty(app.Host.Warnings);
            }
        }

        [Fact]
        public void TheLastUserNameIsFilledInAndASavedPasswordComesBack()
        {
            using (var app = new AppHarness())
            {
                app.OpenLogin();
                app.AfterLicensedLogin();
                app.Restart();
                // The relaunch fills in the last user's name.
                Assert.Equal("FIELD1", app.Host.FindView<Android.Widget.EditText>(Resource.Id.usernameEditText).Text);
                // Ticking save password before logging in makes the next relaunch fill in the
                // password as well.
                Assert.True(app.Host.Click(Resource.Id.savePasswordCheckBox));
                app.LogInOffline();
                Assert.IsType<MainActivity>(app.Host.CurrentActivity);

                app.Restart();

                Assert.Contains("EditText usernameEditText: \"FIELD1\"", app.Host.DescribeScreen());
                Assert.Contains("EditText passwordEditText: \"north-1\"", app.Host.DescribeScreen());
            }
        }

        [Fact]
        public void ANewerServerOffersTheUpdateAndLaterLogsIn()
        {
            // The server reports API version 2, above what the app's version file supports.
            using (var app = new AppHarness(serverApiVersion: "2"))
            {
                app.OpenLogin();
                // VersionInfo.xml supports API 1: the app calls the lower of the two versions.
                Assert.Equal("/avocet/mobile/v1", WebApiClientService.AvocetMobileUriPrefix);

                // The first login offers the new version, and accepting it records an outside
                // intent to the store page; Last picks the most recent one.
                LogIn(app, "FIELD1", "north-1");
                Assert.Contains("message: " + AppResources.NEW_VERSION_AVAILABLE_ALERT, app.Host.DescribeScreen());
                app.Host.PressDialogButton(DialogButton.Positive);
                Assert.True(app.Host.WaitForIdle());
                Assert.Equal("market://details?id=com.velroren.avocetmobile", app.Host.OutsideIntents.Last().Data.ToString());

                LogIn(app, "FIELD1", "north-1");
                // Declining the update on the second login lets the login go on to the licence
                // check.
                app.Host.PressDialogButton(DialogButton.Negative);
                Assert.True(app.Host.WaitForIdle());
                Dismiss(app, AppResources.USER_NOT_LICENSED);
            }
        }

        [Fact]
        public void AnOlderServerIsWarnedAboutAndLoginGoesOn()
        {
            // The features of VersionInfo.xml need API 1, so an older server has none of them.
            using (var app = new AppHarness(serverApiVersion: "0.9", serverFeatures: new string[0]))
            {
                app.OpenLogin();
                // With a server below the app's API version, the lower version 0.9 is used for the
                // prefix.
                Assert.Equal("/avocet/mobile/v0.9", WebApiClientService.AvocetMobileUriPrefix);

                LogIn(app, "FIELD1", "north-1");
                // The upgrade warning comes first, and once it is dismissed the login still
                // reaches the licence check.
                Dismiss(app, AppResources.UPGRADE_WEB_SERVICE_ALERT);

                Dismiss(app, AppResources.USER_NOT_LICENSED);
                Assert.IsType<LoginActivity>(app.Host.CurrentActivity);
            }
        }

        [Fact]
        public void AnAppVersionWrittenWithATrailingZeroStillFindsItsApiVersion()
        {
            using (var app = new AppHarness(serverApiVersion: "2"))
            {
                app.OpenLogin();
                var file = Path.Combine(app.DataDirectory, "VersionInfo2.xml");
                // The version file gives the app version as "2.0" with supported API 2, matching
                // the server's API version.
                File.WriteAllText(file, "<versionInfo><appInfo appVersion=\"2.0\" supportedAPIVersion=\"2\" /></versionInfo>");
                var versionManager = new MobileClientObjectsShared.Versioning.VersionManager(file);

                // SetWebAPIVersion is asynchronous; Wait blocks until the prefix has been set.
                versionManager.SetWebAPIVersion().Wait();

                // The trailing zero still finds the entry, giving a compatible result and a v2
                // prefix.
                Assert.Equal(MobileClientObjectsShared.Versioning.Compatibility.Compatible, versionManager.CheckCompatibility());
                Assert.Equal("/avocet/mobile/v2", WebApiClientService.AvocetMobileUriPrefix);
            }
        }
    }
}
