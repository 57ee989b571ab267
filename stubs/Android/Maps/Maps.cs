// Plain stand-in for the Google Maps Android API (Android.Gms.Maps, Android.Gms.Maps.Model), written
// from the app's calls; it renders nothing. The map records its markers, type and camera, and
// projects with Web Mercator on a nominal 1080x1920 screen.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidStandIn;

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback : IJavaObject
    {
        void OnMapReady(GoogleMap googleMap);
    }

    public class SupportMapFragment : Android.Support.V4.App.Fragment
    {
        GoogleMap _map = new GoogleMap();

        public SupportMapFragment() { }

        // Each new view of the fragment shows a new, empty map.
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _map = new GoogleMap();
            return new FrameLayout(inflater.Context);
        }

        /// <summary>The map is handed over on a later UI turn, as on the device.</summary>
        public void GetMapAsync(IOnMapReadyCallback callback)
        {
            MapRegistry.Add(_map);
            UiThread.Post(() => callback.OnMapReady(_map));
        }
    }

    public sealed class UiSettings : Java.Lang.Object
    {
        internal UiSettings() { }

        /// <summary>
        /// Starts false in this stub, unlike the Maps API, where the compass is enabled by default.
        /// </summary>
        public bool CompassEnabled { get; set; }

        public bool MyLocationButtonEnabled { get; set; } = true;

        public bool ZoomControlsEnabled { get; set; }
    }

    public sealed class CameraUpdate : Java.Lang.Object
    {
        internal readonly LatLng Target;
        internal readonly LatLngBounds Bounds;
        internal readonly int Padding;

        internal CameraUpdate(LatLng target, LatLngBounds bounds, int padding)
        {
            Target = target;
            Bounds = bounds;
            Padding = padding;
        }
    }

    public sealed class CameraUpdateFactory : Java.Lang.Object
    {
        CameraUpdateFactory() { }

        public static CameraUpdate NewLatLng(LatLng latLng) => new CameraUpdate(latLng, null, 0);

        public static CameraUpdate NewLatLngBounds(LatLngBounds bounds, int padding) => new CameraUpdate(null, bounds, padding);
    }

    public sealed class Projection : Java.Lang.Object
    {
        internal const int ScreenWidth = 1080, ScreenHeight = 1920;
        readonly GoogleMap _map;

        internal Projection(GoogleMap map) { _map = map; }

        public Point ToScreenLocation(LatLng location)
        {
            var (x, y) = World(location, _map.Zoom);
            var (cx, cy) = World(_map.Center, _map.Zoom);
            return new Point((int)Math.Round(x - cx + ScreenWidth / 2.0), (int)Math.Round(y - cy + ScreenHeight / 2.0));
        }

        public LatLng FromScreenLocation(Point point)
        {
            var (cx, cy) = World(_map.Center, _map.Zoom);
            double x = point.X - ScreenWidth / 2.0 + cx, y = point.Y - ScreenHeight / 2.0 + cy;
            double size = 256 * Math.Pow(2, _map.Zoom);
            double lon = x / size * 360 - 180;
            double lat = Math.Atan(Math.Sinh(Math.PI * (1 - 2 * y / size))) * 180 / Math.PI;
            return new LatLng(lat, lon);
        }

        internal static (double X, double Y) World(LatLng p, double zoom)
        {
            double size = 256 * Math.Pow(2, zoom);
            double lat = Math.Max(-85.05112878, Math.Min(85.05112878, p.Latitude)) * Math.PI / 180;
            return ((p.Longitude + 180) / 360 * size, (1 - Math.Log(Math.Tan(lat) + 1 / Math.Cos(lat)) / Math.PI) / 2 * size);
        }
    }

    public sealed class GoogleMap : Java.Lang.Object
    {
        public const int MapTypeNormal = 1;
        public const int MapTypeSatellite = 2;
        public const int MapTypeHybrid = 4;

        internal readonly List<Marker> Markers = new List<Marker>();
        internal LatLng Center = new LatLng(0, 0);
        internal double Zoom = 2;

        internal GoogleMap() { }

        public UiSettings UiSettings { get; } = new UiSettings();

        public int MapType { get; set; } = MapTypeNormal;

        public bool MyLocationEnabled { get; set; }

        /// <summary>
        /// The projection keeps the map and reads its current center and zoom on each call, so it
        /// follows later camera moves, unlike the Maps API, whose Projection is a snapshot that
        /// does not update when the camera moves.
        /// </summary>
        public Projection Projection => new Projection(this);

        public event EventHandler<InfoWindowClickEventArgs> InfoWindowClick;

        public event EventHandler<MyLocationButtonClickEventArgs> MyLocationButtonClick;

        public Marker AddMarker(MarkerOptions options)
        {
            var marker = new Marker(options.Position, options.Title, options.Icon);
            Markers.Add(marker);
            return marker;
        }

        public void Clear() => Markers.Clear();

        public void AnimateCamera(CameraUpdate update) => Move(update);

        /// <summary>
        /// Moves the camera at once; the duration is ignored and the callback is never called,
        /// whereas the Maps API animates and reports the finish or cancellation to the callback.
        /// </summary>
        public void AnimateCamera(CameraUpdate update, int durationMs, ICancelableCallback callback) => Move(update);

        void Move(CameraUpdate update)
        {
            if (update.Target != null)
            {
                Center = update.Target;
                return;
            }
            var b = update.Bounds;
            Center = new LatLng((b.Southwest.Latitude + b.Northeast.Latitude) / 2, (b.Southwest.Longitude + b.Northeast.Longitude) / 2);
            // The largest zoom (in quarter steps) at which the bounds fit inside the padded screen.
            double zoom = 21;
            while (zoom > 0)
            {
                var (x1, y1) = Projection.World(b.Southwest, zoom);
                var (x2, y2) = Projection.World(b.Northeast, zoom);
                if (Math.Abs(x2 - x1) <= Projection.ScreenWidth - 2 * update.Padding && Math.Abs(y2 - y1) <= Projection.ScreenHeight - 2 * update.Padding) break;
                zoom -= 0.25;
            }
            Zoom = Math.Max(0, zoom);
        }

        /// <summary>A tap on a marker's info window.</summary>
        internal void ClickInfoWindow(Marker marker) => InfoWindowClick?.Invoke(this, new InfoWindowClickEventArgs(marker));

        internal void ClickMyLocationButton() => MyLocationButtonClick?.Invoke(this, new MyLocationButtonClickEventArgs());

        public interface ICancelableCallback : IJavaObject { }

        public class InfoWindowClickEventArgs : EventArgs
        {
            internal InfoWindowClickEventArgs(Marker marker) { Marker = marker; }

            public Marker Marker { get; }
        }

        public class MyLocationButtonClickEventArgs : EventArgs
        {
            internal MyLocationButtonClickEventArgs() { }
        }
    }
}

namespace Android.Gms.Maps.Model
{
    public sealed class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }

        public override string ToString() => "lat/lng: (" + Latitude.ToString("R", System.Globalization.CultureInfo.InvariantCulture) + "," + Longitude.ToString("R", System.Globalization.CultureInfo.InvariantCulture) + ")";
    }

    public sealed class LatLngBounds : Java.Lang.Object
    {
        internal readonly LatLng Southwest;
        internal readonly LatLng Northeast;

        internal LatLngBounds(LatLng southwest, LatLng northeast)
        {
            Southwest = southwest;
            Northeast = northeast;
        }

        public override string ToString() => "LatLngBounds{southwest=" + Southwest + ", northeast=" + Northeast + "}";

        public sealed class Builder : Java.Lang.Object
        {
            readonly List<LatLng> _points = new List<LatLng>();

            public Builder() { }

            public Builder Include(LatLng point)
            {
                _points.Add(point);
                return this;
            }

            public LatLngBounds Build()
            {
                if (_points.Count == 0) throw new InvalidOperationException("no included points");
                // Longitudes are taken as a plain minimum and maximum, so points on both sides of
                // the 180th meridian give bounds spanning most of the globe, unlike the Maps API
                // builder, which can extend bounds across that meridian.
                return new LatLngBounds(new LatLng(_points.Min(p => p.Latitude), _points.Min(p => p.Longitude)),
                    new LatLng(_points.Max(p => p.Latitude), _points.Max(p => p.Longitude)));
            }
        }
    }

    public sealed class BitmapDescriptor : Java.Lang.Object
    {
        internal readonly Bitmap Bitmap;

        internal BitmapDescriptor(Bitmap bitmap) { Bitmap = bitmap; }
    }

    public sealed class BitmapDescriptorFactory : Java.Lang.Object
    {
        BitmapDescriptorFactory() { }

        public static BitmapDescriptor FromBitmap(Bitmap image) => new BitmapDescriptor(image);
    }

    public sealed class MarkerOptions : Java.Lang.Object
    {
        internal LatLng Position;
        internal string Title;
        internal BitmapDescriptor Icon;

        public MarkerOptions() { }

        public MarkerOptions SetIcon(BitmapDescriptor icon) { Icon = icon; return this; }

        public MarkerOptions SetPosition(LatLng latlng) { Position = latlng; return this; }

        public MarkerOptions SetTitle(string title) { Title = title; return this; }
    }

    public sealed class Marker : Java.Lang.Object
    {
        internal readonly BitmapDescriptor Icon;
        internal bool InfoWindowShown;

        internal Marker(LatLng position, string title, BitmapDescriptor icon)
        {
            Position = position;
            Title = title;
            Icon = icon;
        }

        public Java.Lang.Object Tag { get; set; }

        public LatLng Position { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// Only sets this marker's flag and leaves other markers' flags as they are, whereas the
        /// Maps API shows one info window at a time.
        /// </summary>
        public void ShowInfoWindow() => InfoWindowShown = true;
    }
}

namespace AndroidStandIn
{
    using Android.Gms.Maps;

    /// <summary>The maps handed to the app, newest last.</summary>
    internal static class MapRegistry
    {
        static readonly List<GoogleMap> Maps = new List<GoogleMap>();

        internal static void Add(GoogleMap map)
        {
            lock (Maps) if (!Maps.Contains(map)) Maps.Add(map);
        }

        internal static void Clear()
        {
            lock (Maps) Maps.Clear();
        }

        internal static GoogleMap Latest
        {
            get { lock (Maps) return Maps.LastOrDefault(); }
        }
    }
}
