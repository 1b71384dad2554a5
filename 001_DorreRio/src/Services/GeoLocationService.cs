/*
 * Geographic helpers: distance between coordinates by the haversine formula, meter formatting,
 * parsing of string or nullable coordinates into map positions, reverse geocoding to an address,
 * and fetching the device position. A latitude or longitude of exactly zero is treated as missing
 * throughout: the conversions reject it and the distance calculation returns int.MaxValue for it.
 * Geocoding and location calls go through Xamarin.Essentials. Most failures become empty or null
 * results rather than exceptions, but GetPlacemarksAsync(Location) lets its errors propagate.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DorreRio.Helpers;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;
using Xamarin.Forms.Maps;
using Location = Xamarin.Essentials.Location;

namespace DorreRio.Services
{
    public class GeoLocationService
    {
        public GeoLocationService()
        {

        }

        /// <summary>
        /// Both coordinate overloads only build Position values and delegate to the Position-based
        /// calculation.
        /// </summary>
        public double GetDifferenceInPositions(double lat1, double long1, double lat2, double long2, GeoLocationUnit unit = GeoLocationUnit.Meter)
        {
            var position1 = new Position(lat1, long1);
            var position2 = new Position(lat2, long2);
            return GetDifferenceInPositions(position1, position2, unit);
        }

        public double GetDifferenceInPositions(double lat1, double long1, Position position2, GeoLocationUnit unit = GeoLocationUnit.Meter)
        {
            var position1 = new Position(lat1, long1);
            return GetDifferenceInPositions(position1, position2, unit);
        }

        public double GetDifferenceInPositions(Position position1, Position position2, GeoLocationUnit unit = GeoLocationUnit.Meter)
        {
            // int.MaxValue serves as the "no distance" result here, so a point exactly on the
            // equator or the prime meridian is also treated as missing.
            if (position1.Latitude == 0 || position1.Longitude == 0
               || position2.Latitude == 0 || position2.Longitude == 0) return int.MaxValue;

            // Degrees to radians: 90 becomes π/2.
            var sLatitude1 = position1.Latitude * (Math.PI / 180);
            var sLongitude1 = position1.Longitude * (Math.PI / 180);
            var sLatitude2 = position2.Latitude * (Math.PI / 180);
            // Unlike the other three values, this one already holds the longitude difference,
            // which is why the formula below uses it directly.
            var sLongitude2 = position2.Longitude * (Math.PI / 180) - sLongitude1;

            // Haversine term sin²(Δlat/2) + cos(lat1)·cos(lat2)·sin²(Δlon/2). Identical points
            // give 0, and so a distance of 0.
            var value1 = Math.Pow(Math.Sin((sLatitude2 - sLatitude1) / 2), 2.0) +
               Math.Cos(sLatitude1) * Math.Cos(sLatitude2) * Math.Pow(Math.Sin(sLongitude2 / 2), 2.0);

            // Central angle in radians. The atan2 form stays stable when value1 is close to 0 or
            // 1.
            var value2 = 2 * Math.Atan2(Math.Sqrt(value1), Math.Sqrt(1 - value1));

            double eRadius = 0;
            // The radius constant picks the output unit, so one angle yields meters, kilometers or
            // miles. An unlisted enum value returns int.MaxValue, the same as missing coordinates.
            switch (unit)
            {
                case GeoLocationUnit.Meter:
                    eRadius = 6376500;
                    break;
                case GeoLocationUnit.Kilometer:
                    eRadius = 6376.5;
                    break;
                case GeoLocationUnit.Mile:
                    eRadius = 3962.1734;
                    break;
                default:
                    return int.MaxValue;
            }
            var distance = eRadius * value2;

            return distance;
        }

        /// <summary>
        /// 1500 gives "1.5 km" and 999.5 gives "999.5 m". Values are not rounded, so 1234 shows as
        /// "1.234 km".
        /// </summary>
        public string FormatMeters(double value)
        {
            if (value >= 1000)
            {
                return $"{value / 1000} km";
            }
            return $"{value} m";
        }

        /// <summary>
        /// Both strings must parse with double.TryParse under the current culture and be non-zero,
        /// so ("12.5", "0") fails. On failure the out value is a default Position and the method
        /// returns false.
        /// </summary>
        public bool TryConvertGeoCoordinates(string latitude, string longitude, out Position position)
        {
            if (!string.IsNullOrEmpty(latitude) && !string.IsNullOrEmpty(longitude)
                && double.TryParse(latitude, out var lat) && double.TryParse(longitude, out var lon)
                 && lat != 0 && lon != 0)
            {
                position = new Position(lat, lon);
                return true;
            }

            position = new Position();
            return false;
        }

        public Position? ConvertGeoCoordinates(string latitude, string longitude)
        {
            if (!string.IsNullOrEmpty(latitude) && !string.IsNullOrEmpty(longitude)
              && double.TryParse(latitude, out var lat) && double.TryParse(longitude, out var lon)
               && lat != 0 && lon != 0)
            {
                return new Position(lat, lon);
            }

            return null;
        }

        /// <summary>
        /// Nullable variant: a null or zero in either value gives null.
        /// </summary>
        public Position? ConvertGeoCoordinates(double? latitude, double? longitude)
        {
            if (latitude != null && longitude != null && latitude != 0 && longitude != 0)
            {
                return new Position(latitude.Value, longitude.Value);
            }

            return null;
        }

        /// <summary>
        /// Joins the first placemark's thoroughfare, locality and country name with commas. A
        /// missing placemark gives an empty string, and so does a null location, which makes
        /// GetPlacemarksAsync throw, or any geocoding error.
        /// </summary>
        public async Task<string> GetAddressAsync(Location location)
        {
            try
            {
                var thePlacemark = (await GetPlacemarksAsync(location).ConfigureAwait(false)).FirstOrDefault();
                var strAddress = string.Empty;
                if (thePlacemark != null)
                    strAddress = thePlacemark.Thoroughfare + ", " + thePlacemark.Locality + ", " + thePlacemark.CountryName;

                return strAddress;
            }
            catch (Exception ex)
            {
                return string.Empty;
            }
        }


        /// <summary>
        /// Swallows every geocoding error and returns null, so callers must null-check the result
        /// before enumerating it.
        /// </summary>
        public async Task<System.Collections.Generic.IEnumerable<Placemark>> GetPlacemarksAsync(double latitude, double longitude)
        {
            try
            {
                return await Geocoding.GetPlacemarksAsync(latitude, longitude).ConfigureAwait(false);
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Unlike the coordinate overload, geocoding errors here propagate to the caller.
        /// </summary>
        public async Task<System.Collections.Generic.IEnumerable<Placemark>> GetPlacemarksAsync(Location position)
        {
            if (position == null) throw new ArgumentNullException(nameof(position));
            return await Geocoding.GetPlacemarksAsync(position).ConfigureAwait(false);
        }

        /// <summary>
        /// A last-known location is returned at once when one exists. Otherwise a high-accuracy fix
        /// is requested, with a 20-second timeout when none is given. Cancellation returns null
        /// silently; other errors are reported to App Center and also return null.
        /// </summary>
        public async Task<Location> GetPositionAsync(TimeSpan timeout = default)
        {
            try
            {
                var locaiton = await Geolocation.GetLastKnownLocationAsync();
                if (locaiton != null)
                    return locaiton;

                if (timeout == default(TimeSpan))
                {
                    timeout = TimeSpan.FromSeconds(20);
                }

                var request = new GeolocationRequest(GeolocationAccuracy.High, timeout);
                var location = await Geolocation.GetLocationAsync(request).ConfigureAwait(false);
                return location;
            }
            catch (System.Threading.Tasks.TaskCanceledException) { /* Geolocator cancelled */ }
            catch (Exception e) { Crashes.TrackError(e); }

            return null;
        }
    }
}
