// Plain stand-in for the Android platform API (Android.Locations, Android.Net, Android.Text,
// Android.Text.Format, Android.Util, Android.Webkit, Android.Database), written from the app's
// calls; it renders nothing. Distances are real great-circle distances; network state and the
// device location are what the stand-in host sets; a web view records what it was given to show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidStandIn;

namespace Android.Locations
{
    public enum Availability
    {
        OutOfService = 0,
        TemporarilyUnavailable = 1,
        Available = 2,
    }

    public interface ILocationListener : IJavaObject
    {
        void OnLocationChanged(Location location);

        void OnProviderDisabled(string provider);

        void OnProviderEnabled(string provider);

        void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras);
    }

    public class Location : Java.Lang.Object
    {
        // Mean earth radius (IUGG), in metres.
        const double EarthRadius = 6371008.8;

        public Location(string provider) { Provider = provider; }

        internal string Provider { get; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        /// <summary>The great-circle distance in metres (haversine formula).</summary>
        public float DistanceTo(Location dest)
        {
            // The earth is treated as a sphere here, whereas Android computes the distance on the
            // WGS84 ellipsoid, so results can differ by a few tenths of a percent.
            double lat1 = Latitude * Math.PI / 180, lat2 = dest.Latitude * Math.PI / 180;
            double dLat = lat2 - lat1, dLon = (dest.Longitude - Longitude) * Math.PI / 180;
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return (float)(2 * EarthRadius * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a)));
        }
    }

    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        internal static readonly LocationManager Shared = new LocationManager();
        readonly List<ILocationListener> _listeners = new List<ILocationListener>();

        LocationManager() { }

        public bool IsProviderEnabled(string provider) => provider == GpsProvider && DeviceState.LocationEnabled;

        public Location GetLastKnownLocation(string provider) => provider == GpsProvider ? DeviceState.LastLocation : null;

        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
        {
            // minTime and minDistance are ignored: each Deliver reaches every listener, whereas
            // Android throttles updates by those limits.
            lock (_listeners) if (!_listeners.Contains(listener)) _listeners.Add(listener);
        }

        public void RemoveUpdates(ILocationListener listener)
        {
            lock (_listeners) _listeners.Remove(listener);
        }

        internal void Reset()
        {
            lock (_listeners) _listeners.Clear();
        }

        internal void Deliver(Location location)
        {
            List<ILocationListener> listeners;
            lock (_listeners) listeners = _listeners.ToList();
            foreach (var l in listeners) l.OnLocationChanged(location);
        }
    }
}

namespace Android.Net
{
    public enum ConnectivityType
    {
        Mobile = 0,
        Wifi = 1,
    }

    public class ConnectivityManager : Java.Lang.Object
    {
        internal ConnectivityManager() { }

        /// <summary>
        /// The network type is ignored, so Wifi and Mobile both report the one connected flag the
        /// host sets, whereas Android reports each network type on its own.
        /// </summary>
        public NetworkInfo GetNetworkInfo(ConnectivityType networkType) => new NetworkInfo(DeviceState.Connected);
    }

    public class NetworkInfo : Java.Lang.Object
    {
        readonly bool _connected;

        internal NetworkInfo(bool connected) { _connected = connected; }

        public State GetState() => _connected ? State.Connected : State.Disconnected;

        public enum State
        {
            Connected = 1,
            Disconnected = 3,
        }
    }

    public abstract class Uri : Java.Lang.Object
    {
        readonly string _text;

        internal Uri(string text) { _text = text; }

        public static Uri Parse(string uriString) => new StringUri(uriString);

        public override string ToString() => _text;

        sealed class StringUri : Uri
        {
            internal StringUri(string text) : base(text) { }
        }
    }
}

namespace Android.Text
{
    public interface IInputFilter : IJavaObject { }

    public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        readonly int _max;

        public InputFilterLengthFilter(int max) { _max = max; }

        internal string Apply(string text) => text.Length > _max ? text.Substring(0, _max) : text;
    }

    [Flags]
    public enum InputTypes
    {
        TextFlagImeMultiLine = 0x40000,
    }

    public class TextChangedEventArgs : EventArgs
    {
        internal TextChangedEventArgs(string text, int start, int beforeCount, int afterCount)
        {
            Text = text;
            Start = start;
            BeforeCount = beforeCount;
            AfterCount = afterCount;
        }

        internal string Text { get; }
        internal int Start { get; }
        internal int BeforeCount { get; }
        internal int AfterCount { get; }
    }
}

namespace Android.Text.Format
{
    [Flags]
    public enum FormatStyleFlags
    {
        ShowTime = 1,
    }

    public class DateFormat : Java.Lang.Object
    {
        DateFormat() { }

        public static Java.Text.DateFormat GetDateFormat(Context context) => new Java.Text.ShortDateFormat(AppConfig.DeviceCulture);

        /// <summary>
        /// This is read from the culture's short time pattern: an AM/PM designator ("t") means
        /// 12-hour, so "h:mm tt" gives false and "HH:mm" gives true. Android reads the user's
        /// 24-hour setting first and falls back to the locale only when it is unset.
        /// </summary>
        public static bool Is24HourFormat(Context context) => !AppConfig.DeviceCulture.DateTimeFormat.ShortTimePattern.Contains("t");
    }

    public class DateUtils : Java.Lang.Object
    {
        DateUtils() { }

        public static string FormatDateTime(Context context, long millis, FormatStyleFlags flags)
        {
            var time = DateTimeOffset.FromUnixTimeMilliseconds(millis).ToLocalTime().DateTime;
            return (flags & FormatStyleFlags.ShowTime) != 0
                ? time.ToString(AppConfig.DeviceCulture.DateTimeFormat.ShortTimePattern, AppConfig.DeviceCulture)
                : time.ToString("d", AppConfig.DeviceCulture);
        }
    }
}

namespace Android.Text.Method
{
    /// <summary>Placeholder: the app imports this namespace but uses nothing from it.</summary>
    public static class MethodNamespace { }
}

namespace Android.Text.Style
{
    /// <summary>Placeholder: the app imports this namespace but uses nothing from it.</summary>
    public static class StyleNamespace { }
}

namespace Android.Util
{
    public interface IAttributeSet : IJavaObject { }

    public class Patterns
    {
        Patterns() { }

        /// <summary>An http(s) or www web address: a host name or IP, an optional port and an optional path.</summary>
        public static Java.Util.Regex.Pattern WebUrl { get; } = new Java.Util.Regex.Pattern(
            @"((https?)://|www\.)?(([a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z]{2,63}|localhost|\d{1,3}(\.\d{1,3}){3})(:\d{1,5})?(/[^\s]*)?");
    }
}

namespace Android.Webkit
{
    public abstract class WebSettings : Java.Lang.Object
    {
        internal WebSettings() { }

        public bool JavaScriptEnabled { get; set; }
    }

    internal sealed class StandInWebSettings : WebSettings { }

    public class WebViewClient : Java.Lang.Object
    {
        public WebViewClient() { }
    }

    public class WebView : FrameLayout
    {
        internal string Html;
        internal string BaseUrl;
        internal string MimeType;
        WebViewClient _client;

        public WebView(Context context) : base(context) { }

        public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public WebSettings Settings { get; } = new StandInWebSettings();

        /// <summary>
        /// The client is only stored and never called, whereas Android calls its callbacks as pages
        /// load.
        /// </summary>
        public void SetWebViewClient(WebViewClient client) => _client = client;

        public void LoadData(string data, string mimeType, string encoding)
        {
            // The encoding is ignored and the data is kept as given, whereas Android decodes it
            // when the encoding is "base64".
            Html = data;
            MimeType = mimeType;
            BaseUrl = null;
        }

        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            Html = data;
            MimeType = mimeType;
            BaseUrl = baseUrl;
        }
    }
}

namespace Android.Database
{
    public interface ICursor : IJavaObject
    {
        int Count { get; }

        bool MoveToPosition(int position);

        int GetColumnIndex(string columnName);

        string GetString(int columnIndex);
    }

    public abstract class AbstractCursor : Java.Lang.Object, ICursor
    {
        int _position = -1;

        internal AbstractCursor() { }

        public abstract int Count { get; }

        internal int Position => _position;

        public bool MoveToPosition(int position)
        {
            if (position < 0 || position >= Count)
            {
                _position = position < 0 ? -1 : Count;
                return false;
            }
            _position = position;
            return true;
        }

        public abstract int GetColumnIndex(string columnName);

        public abstract string GetString(int columnIndex);
    }

    public class MatrixCursor : AbstractCursor
    {
        readonly string[] _columns;
        readonly List<object[]> _rows = new List<object[]>();

        public MatrixCursor(string[] columnNames) { _columns = columnNames ?? new string[0]; }

        public void AddRow(Java.Lang.Object[] columnValues)
        {
            if (columnValues == null || columnValues.Length != _columns.Length)
                throw new ArgumentException("columnNames.length = " + _columns.Length + ", columnValues.length = " + (columnValues?.Length ?? 0));
            _rows.Add(columnValues.Cast<object>().ToArray());
        }

        public override int Count => _rows.Count;

        public override int GetColumnIndex(string columnName) => Array.IndexOf(_columns, columnName);

        public override string GetString(int columnIndex)
        {
            if (Position < 0 || Position >= _rows.Count) throw new IndexOutOfRangeException("Cursor position " + Position);
            return _rows[Position][columnIndex]?.ToString();
        }
    }
}
