// Stand-in for the Xamarin.Essentials package: the device position and its geocoding. The
// position comes from the environment variable DORRERIO_DEVICE_LOCATION="lat,lng" (invariant
// culture); when unset, a fixed city centre (Dhaka) stands in.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum GeolocationAccuracy
    {
        Lowest,
        Low,
        Medium,
        High,
        Best
    }

    public class FeatureNotEnabledException : InvalidOperationException
    {
        public FeatureNotEnabledException(string message) : base(message)
        {
        }
    }

    public class GeolocationRequest
    {
        // The stand-in device answers at once with its set position, so neither matters.
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
        }
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }

        public bool IsFromMockProvider { get; }

        public double? Accuracy { get; set; }

        public double? VerticalAccuracy { get; set; }

        public double? Altitude { get; set; }

        public double? Speed { get; set; }

        public double? Course { get; set; }
    }

    public class Placemark
    {
        public string Thoroughfare { get; internal set; }

        public string Locality { get; internal set; }

        public string CountryName { get; internal set; }
    }

    public static class Geolocation
    {
        private const double DefaultLatitude = 23.8103;
        private const double DefaultLongitude = 90.4125;

        public static Task<Location> GetLastKnownLocationAsync() => Task.FromResult(ReadDeviceLocation());

        public static Task<Location> GetLocationAsync(GeolocationRequest request) => Task.FromResult(ReadDeviceLocation());

        private static Location ReadDeviceLocation()
        {
            var parts = Environment.GetEnvironmentVariable("DORRERIO_DEVICE_LOCATION")?.Split(',');
            if (parts?.Length == 2
                && double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var latitude)
                && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var longitude))
            {
                return new Location(latitude, longitude);
            }
            return new Location(DefaultLatitude, DefaultLongitude);
        }
    }

    public static class Geocoding
    {
        // No geocoder here: the one placemark names the coordinates themselves as its street;
        // locality and country stay unknown (null).
        public static Task<IEnumerable<Placemark>> GetPlacemarksAsync(double latitude, double longitude)
        {
            var placemark = new Placemark
            {
                Thoroughfare = string.Format(CultureInfo.InvariantCulture, "{0:0.######}, {1:0.######}", latitude, longitude)
            };
            return Task.FromResult<IEnumerable<Placemark>>(new[] { placemark });
        }

        public static Task<IEnumerable<Placemark>> GetPlacemarksAsync(Location location) =>
            GetPlacemarksAsync(location.Latitude, location.Longitude);
    }
}
