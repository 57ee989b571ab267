// Plain stand-in for the Android platform: the installed app's identity and folders, and the
// device state (network, location) a caller can switch. Set by the stand-in host.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace AndroidStandIn
{
    internal static class AppConfig
    {
        internal static Assembly AppAssembly;
        internal static string PackageName = "app.standin";
        internal static string Label = "App";
        internal static int VersionCode = 1;
        internal static string VersionName = "1.0";
        internal static string AssetsDirectory;
        internal static string DataDirectory = Path.Combine(Path.GetTempPath(), "android-standin-data");
        internal static CultureInfo DeviceCulture = new CultureInfo("en-US");
    }

    internal static class DeviceState
    {
        static volatile bool _connected = true;
        internal static volatile bool LocationEnabled = true;
        internal static Android.Locations.Location LastLocation;

        internal static bool Connected => _connected;

        /// <summary>What the stand-in user answers to a permission request.</summary>
        internal static volatile bool GrantPermissions = true;

        /// <summary>Permissions the app asked the user for (a fresh install has none).</summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<string, bool> Asked = new System.Collections.Concurrent.ConcurrentDictionary<string, bool>();

        internal static RequestedSet RequestedPermissions { get; } = new RequestedSet();

        internal static Android.Content.PM.Permission Check(string permission)
            => Asked.TryGetValue(permission, out bool granted) && granted ? Android.Content.PM.Permission.Granted : Android.Content.PM.Permission.Denied;

        internal sealed class RequestedSet
        {
            internal void Add(string permission) => Asked[permission] = GrantPermissions;

            internal bool Contains(string permission) => Asked.ContainsKey(permission);
        }

        internal static void Reset()
        {
            _connected = true;
            LocationEnabled = true;
            LastLocation = null;
            GrantPermissions = true;
            Asked.Clear();
            Android.Locations.LocationManager.Shared.Reset();
            Plugin.Connectivity.CrossConnectivity.Reset();
        }

        /// <summary>Switches the network; the connectivity plugin reports the change on the UI thread.</summary>
        internal static void SetConnected(bool connected)
        {
            if (_connected == connected) return;
            _connected = connected;
            UiThread.Post(() => Plugin.Connectivity.CrossConnectivity.Raise(connected));
        }

        /// <summary>A new GPS fix: remembered, and given to the registered location listeners on the UI thread.</summary>
        internal static void SetLocation(double latitude, double longitude)
        {
            var location = new Android.Locations.Location(Android.Locations.LocationManager.GpsProvider) { Latitude = latitude, Longitude = longitude };
            LastLocation = location;
            UiThread.Post(() => Android.Locations.LocationManager.Shared.Deliver(location));
        }
    }
}
