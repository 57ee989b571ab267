// Plain stand-in for the device-side plugins Xamarin.Essentials, Acr.UserDialogs and
// Plugin.Connectivity, written from the app's calls; it renders nothing. Alerts become dialogs of
// the stand-in (a caller presses their button); connectivity is what the stand-in host sets;
// secure storage is a preferences file in the app's data folder (not encrypted).
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using AndroidStandIn;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        /// <summary>
        /// This does nothing here, whereas Xamarin.Essentials records the activity for its later
        /// calls.
        /// </summary>
        public static void Init(Activity activity, Bundle bundle) { }

        /// <summary>
        /// This does nothing here, whereas Xamarin.Essentials completes its pending permission
        /// requests from these results.
        /// </summary>
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
    }

    public static class SecureStorage
    {
        static Android.Content.ISharedPreferences Store => SharedPreferencesFile.Get(AppConfig.PackageName + ".xamarinessentials");

        public static Task<string> GetAsync(string key) => Task.FromResult(Store.GetString(key, null));

        public static Task SetAsync(string key, string value)
        {
            Store.Edit().PutString(key, value).Commit();
            return Task.CompletedTask;
        }
    }
}

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        Task AlertAsync(string message, string title = null, string okText = null);
    }

    public static class UserDialogs
    {
        static readonly IUserDialogs Dialogs = new StandInUserDialogs();

        public static void Init(Activity activity) { }

        public static IUserDialogs Instance => Dialogs;

        sealed class StandInUserDialogs : IUserDialogs
        {
            // An alert on the top activity; the task ends when the user presses its button.
            public Task AlertAsync(string message, string title = null, string okText = null)
            {
                var done = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                UiThread.Post(() =>
                {
                    var activity = ActivityManager.Top;
                    if (activity == null)
                    {
                        done.TrySetException(new InvalidOperationException("No activity to show the alert on."));
                        return;
                    }
                    new AlertDialog.Builder(activity)
                        .SetTitle(title)
                        .SetMessage(message)
                        .SetCancelable(false)
                        .SetPositiveButton(okText ?? "OK", (s, e) => done.TrySetResult(true))
                        .Show();
                });
                return done.Task;
            }
        }
    }
}

namespace Plugin.Connectivity.Abstractions
{
    public delegate void ConnectivityChangedEventHandler(object sender, ConnectivityChangedEventArgs e);

    public class ConnectivityChangedEventArgs : EventArgs
    {
        internal ConnectivityChangedEventArgs(bool isConnected) { IsConnected = isConnected; }

        public bool IsConnected { get; }
    }

    public interface IConnectivity
    {
        bool IsConnected { get; }

        event ConnectivityChangedEventHandler ConnectivityChanged;
    }
}

namespace Plugin.Connectivity
{
    using Plugin.Connectivity.Abstractions;

    public static class CrossConnectivity
    {
        static readonly StandInConnectivity Instance = new StandInConnectivity();

        public static IConnectivity Current => Instance;

        internal static void Raise(bool connected) => Instance.Raise(connected);

        internal static void Reset() => Instance.Reset();

        sealed class StandInConnectivity : IConnectivity
        {
            /// <summary>
            /// IsConnected reads the host's flag live, but ConnectivityChanged fires only through
            /// Raise. Changing the flag by itself raises no event, whereas the plugin raises one
            /// when the system reports a change.
            /// </summary>
            public bool IsConnected => DeviceState.Connected;

            public event ConnectivityChangedEventHandler ConnectivityChanged;

            internal void Raise(bool connected) => ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs(connected));

            internal void Reset() => ConnectivityChanged = null;
        }
    }
}
