// Stand-in for Xamarin.Forms.Maps (the map control package): the region a map shows.
using System;

namespace Xamarin.Forms.Maps
{
    public sealed class MapSpan
    {
        private const double EarthRadiusKilometers = 6371.0;

        private MapSpan(Position center, double latitudeDegrees, double longitudeDegrees, Distance radius)
        {
            Center = center;
            LatitudeDegrees = latitudeDegrees;
            LongitudeDegrees = longitudeDegrees;
            Radius = radius;
        }

        public Position Center { get; }

        public double LatitudeDegrees { get; }

        public double LongitudeDegrees { get; }

        public Distance Radius { get; }

        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            // Arc angle of the radius on the earth's surface; a span covers twice the radius.
            // A degree of longitude shrinks with the cosine of the latitude.
            double latitudeDegrees = Math.Min(2 * radius.Kilometers / EarthRadiusKilometers * 180.0 / Math.PI, 180.0);
            double cosLatitude = Math.Cos(center.Latitude * Math.PI / 180.0);
            double longitudeDegrees = cosLatitude > 1e-9 ? Math.Min(latitudeDegrees / cosLatitude, 360.0) : 360.0;
            return new MapSpan(center, latitudeDegrees, longitudeDegrees, radius);
        }
    }
}
