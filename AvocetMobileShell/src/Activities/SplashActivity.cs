/*
 * Launcher entry point that runs app bootstrap, then on every resume rewires a connectivity
 * listener and forwards to server setup or login, depending on whether a server URL is stored. The
 * listener is static, so it outlives this activity, and each resume removes the previous one
 * before adding a new one. On a connectivity change it publishes a message to any subscribers on a
 * worker task. When the network service reports online, it also starts a background save process.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V7.App;
using AvocetMobile.Shell.Utilities;
using Caliburn.Micro;
using Velroren.AvocetVM.Client.Mobile.BackgroundProcessManager;
using Velroren.AvocetVM.Client.Mobile.HandlerMessages;
using Velroren.AvocetVM.Client.Mobile.Network;
using Velroren.AvocetVM.Client.Mobile.Offline;
using Velroren.AvocetVM.Utilities;
using System;
using System.Threading.Tasks;

namespace AvocetMobile.Shell.Activities
{
    /// <summary>
    /// NoHistory keeps the splash out of the back stack once another activity starts.
    /// </summary>
    [Activity(Theme = "@style/AvocetDataEntry.Splash", MainLauncher = true, NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait)]
    public class SplashActivity : AppCompatActivity
    {
        /// <summary>
        /// Kept static so a later instance can detach the handler that an earlier one attached.
        /// </summary>
        private static Plugin.Connectivity.Abstractions.ConnectivityChangedEventHandler _connectivityChanged;
        /// <summary>
        /// Forwards permission results to Xamarin.Essentials so its pending permission requests
        /// complete.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // See BootStrap.cs
            BootStrap.Register(this, savedInstanceState);
            
            // When the task already has activities and the launcher starts the app again, this
            // extra splash closes so the existing screen returns; bootstrap above has already run
            // by then.
            if (!IsTaskRoot
                && Intent.HasCategory(Intent.CategoryLauncher)
                && Intent.Action != null 
                && Intent.Action.Equals(Intent.ActionMain))
            {
                Finish();
                return;
            }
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
            // Resolved on each resume and captured by the new handler, which keeps using these
            // instances.
            var eventAggregator = TinyIoC.TinyIoCContainer.Current.Resolve<IEventAggregator>();
            INetworkConnectionService networkConnectionService = TinyIoC.TinyIoCContainer.Current.Resolve<INetworkConnectionService>();
            // Only the handler of the latest start stays, with the services it registered.
            Plugin.Connectivity.CrossConnectivity.Current.ConnectivityChanged -= _connectivityChanged;
            _connectivityChanged = (sender, args) =>
            {
                // Publishing is skipped when nothing handles ConnectionChangedMessage; handlers
                // are run through Task.Run rather than on the calling thread.
                if (eventAggregator.HandlerExistsFor(typeof(ConnectionChangedMessage)))
                {
                    eventAggregator.Publish(new ConnectionChangedMessage(args.IsConnected), action => Task.Run(action));
                }

                if (networkConnectionService.IsOnline)
                {
                    // Started without awaiting, so every connectivity change seen while online
                    // starts another save run.
                    AvocetBackgroundProcess.Create(new SaveBackgroundProcess()).StartAsync();
                }
            };
            Plugin.Connectivity.CrossConnectivity.Current.ConnectivityChanged += _connectivityChanged;

            // Navigation runs on every resume, not only when the activity is created.
            InitSplashActivity();
        }

        private void InitSplashActivity()
        {
            Intent intent;

            // A stored non-empty URL goes to login; otherwise the URL setup screen opens first.
            if (EnsureServerConfigurationExists())
            {
                //redirect to Login activity
                intent = new Intent(this, typeof(LoginActivity));
            }
            else
            {
                //redirect to URL establishment activity
                intent = new Intent(this, typeof(ServerConfigActivity));
            }

            StartActivity(intent);
        }

        /// <summary>
        /// Storage errors are swallowed and treated as no URL, which sends the user to server
        /// setup.
        /// </summary>
        private static bool EnsureServerConfigurationExists()
        {
            try
            {
                string _serverConfigurationTextField = StorageUtils.LoadString(ServerConfigActivity.ServerUrlKey);
                return !string.IsNullOrEmpty(_serverConfigurationTextField);
            }
            catch (Exception)
            {
            }
            return false;
        }
    }
}
