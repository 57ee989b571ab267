// Plain stand-in for the Android platform API (runtime permissions: Android.Manifest,
// ContextCompat.CheckSelfPermission, ActivityCompat.RequestPermissions; Android.Provider.Settings),
// written from the app's calls; it renders nothing. The stand-in user answers a permission request
// as the host is set (granted by default).
using Android.App;
using Android.Content;
using Android.Content.PM;
using AndroidStandIn;

namespace Android
{
    public sealed class Manifest
    {
        Manifest() { }

        public sealed class Permission
        {
            Permission() { }

            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
        }
    }
}

namespace Android.Provider
{
    public sealed class Settings
    {
        Settings() { }

        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
    }
}

namespace Android.Support.V4.App
{
    public class ActivityCompat : Java.Lang.Object
    {
        ActivityCompat() { }

        /// <summary>The user answers on a later UI turn; the activity hears the answer in OnRequestPermissionsResult.</summary>
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            UiThread.Post(() =>
            {
                foreach (var p in permissions) DeviceState.RequestedPermissions.Add(p);
                var results = new Permission[permissions.Length];
                for (int i = 0; i < results.Length; i++) results[i] = DeviceState.Check(permissions[i]);
                activity.OnRequestPermissionsResult(requestCode, permissions, results);
            });
        }
    }
}

namespace Android.Support.V4.Content
{
    public partial class ContextCompat
    {
        public static Permission CheckSelfPermission(Context context, string permission)
            => DeviceState.RequestedPermissions.Contains(permission) ? DeviceState.Check(permission) : Permission.Denied;
    }
}
