using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Locations;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Velroren.AvocetVM.Client.Resources;
using Velroren.AvocetVM.Client.UI;
using Velroren.Avocet.Android.ClientObjects.UI;

namespace Velroren.Avocet.Android.ClientObjects.Utilities
{
    /// <summary>
    /// Access to the device's GPS location for a screen: provider state, location permission and
    /// the last known position.
    /// </summary>
    public class LocationManagerHelper
    {
        private readonly Activity _activity;

        public LocationManagerHelper(Activity activity)
        {
            _activity = activity;
            LocationManager = (LocationManager)activity.GetSystemService(Context.LocationService);
        }

        public LocationManager LocationManager { get; }

        /// <summary>
        /// True when the GPS provider is switched on.
        /// </summary>
        public bool IsProviderEnabled => LocationManager.IsProviderEnabled(LocationManager.GpsProvider);

        public bool IsAppHaveAccessToLocationService()
        {
            return ContextCompat.CheckSelfPermission(_activity, Manifest.Permission.AccessFineLocation) == Permission.Granted;
        }

        public void RequestLocationPermission(int requestCode)
        {
            ActivityCompat.RequestPermissions(_activity, new[] { Manifest.Permission.AccessFineLocation }, requestCode);
        }

        /// <summary>
        /// Asks the user to switch the location service on and opens its settings when the user
        /// agrees.
        /// </summary>
        public async Task EnableGPS()
        {
            var result = await new MessageBoxWrapperAndroid(_activity).ShowAsync(
                ResMgr.GetString("MOBILE.EnableGPS", "Location services are off. Please turn them on to use your current location."),
                ResMgr.GetString("MOBILE.Location", "Location"), DialogButtonActionList.OKCancel, MessageBoxWrapperImage.Information);
            if (result == DialogButtonAction.OK)
            {
                _activity.StartActivity(new Intent(global::Android.Provider.Settings.ActionLocationSourceSettings));
            }
        }

        public Location GetLastLocation()
        {
            return LocationManager.GetLastKnownLocation(LocationManager.GpsProvider);
        }
    }
}
