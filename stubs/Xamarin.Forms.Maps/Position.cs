// Stand-in for Xamarin.Forms.Maps (the map control package): a geographic position.
using System;

namespace Xamarin.Forms.Maps
{
    public readonly struct Position : IEquatable<Position>
    {
        public Position(double latitude, double longitude)
        {
            // Latitude is clamped to the poles, longitude wrapped into [-180, 180].
            Latitude = Math.Min(Math.Max(latitude, -90.0), 90.0);
            // An out-of-range longitude wraps here (190 gives -170), whereas Xamarin.Forms.Maps
            // clamps it to -180 or 180.
            Longitude = longitude >= -180.0 && longitude <= 180.0
                ? longitude
                : ((longitude + 180.0) % 360.0 + 360.0) % 360.0 - 180.0;
        }

        public double Latitude { get; }

        public double Longitude { get; }

        public bool Equals(Position other) => Latitude.Equals(other.Latitude) && Longitude.Equals(other.Longitude);

        public override bool Equals(object obj) => obj is Position other && Equals(other);

        public override int GetHashCode() => HashCode.Combine(Latitude, Longitude);

        public static bool operator ==(Position left, Position right) => left.Equals(right);

        public static bool operator !=(Position left, Position right) => !left.Equals(right);
    }
}
