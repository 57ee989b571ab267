using System;
using System.Threading.Tasks;
using Android.Content;
using AndroidStandIn;
using AvocetMobile.Server;
using AvocetMobile.Shell.Activities;
using TinyIoC;
using Velroren.AvocetVM.Client.Mobile.Offline;
using Velroren.AvocetVM.Client.Mobile.Routes;
using Velroren.AvocetVM.Client.Mobile.Settings;
using Xunit;

namespace AvocetMobile.Tests.App
{
    /// <summary>
    /// The main screen behind the licence gate: the app started on its login screen, the state a
    /// licensed online login leaves set up by the test (AppHarness.AfterLicensedLogin, which does what
    /// LoginService.DoLogin and LoginCredentialsFragment do after the licence check), then MainActivity
    /// opened from the login screen with the extras LoginCredentialsFragment.NavigateToMain gives it.
    /// </summary>
    public sealed class LicensedSession : IDisposable
    {
        public AppHarness App { get; }

        public Host Host => App.Host;

        public ISettingsService Settings => TinyIoCContainer.Current.Resolve<ISettingsService>();

        /// <param name="server">Changes the server's data before the login (users, links, transactions, security; the other cached documents are read when the server starts).</param>
        /// <param name="open">False: stay on the login screen (the test changes settings or data first, then calls <see cref="OpenMain"/>).</param>
        /// <param name="serverProcess">The server replacement runs as its own process (AppHarness).</param>
        public LicensedSession(string user = "FIELD1", string password = "north-1", Action<DataStore> server = null, bool open = true, bool serverProcess = false)
        {
            App = new AppHarness(serverProcess: serverProcess);
            try
            {
                server?.Invoke(App.Server.Store);
                App.OpenLogin();
                // LoginCredentialsFragment.Login resets the navigation date before the login.
                Settings.LastDateEntered = Settings.DefaultNavigationDate;
                App.AfterLicensedLogin(user, password);
                if (open) OpenMain();
            }
            catch
            {
                App.Dispose();
                throw;
            }
        }

        /// <summary>
        /// LoginCredentialsFragment.NavigateToMain: the equipment list when the current stop's data is
        /// synched, else my stops; MainActivity downloads the stop data.
        /// </summary>
        public void OpenMain()
        {
            var stop = Task.Run(async () => RoutesHelper.GetCurrentStop(await RoutesHelper.GetCurrentRoute())).GetAwaiter().GetResult();
            Host.RunOnUi(() =>
            {
                var login = Host.CurrentActivity;
                var intent = new Intent(login, typeof(MainActivity));
                intent.PutExtra("downloadStopData", true);
                intent.PutExtra("showEquipmentList", stop != null && stop.IsDataSynched == true);
                login.StartActivity(intent);
            });
            Assert.True(Host.WaitForIdle());
            Assert.IsType<MainActivity>(Host.CurrentActivity);
        }

        public void Dispose() => App.Dispose();
    }
}
