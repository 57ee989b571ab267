/*
 * A serializable latitude/longitude pair. The constructor accepts any values; HasValidLocation
 * separately checks latitude within -85..85 and longitude within -180..180, bounds included, so
 * (86, 0) gives false and (85, 180) gives true.
 */
using System;

namespace Velroren.AvocetVM.Client.Mobile.DataModels.Usage
{
    [Serializable]
    public class Location
    {
        private static readonly double _MaxLatitude = 85;
        private static readonly double _MinLatitude = -85;

        private static readonly double _MaxLongitude = 180;
        private static readonly double _MinLongitude = -180;

        public double Latitude { get; set; }
        public double Longitude { get; set; }

        public Location(double latitude, double longitude)
        {
            this.Latitude = latitude;
            this.Longitude = longitude;
        }
        public static bool HasValidLocation(double latitude, double longitude)
        {
            return (longitude >= _MinLongitude && longitude <= _MaxLongitude) && (latitude >= _MinLatitude && latitude <= _MaxLatitude);
        }

    }
}
