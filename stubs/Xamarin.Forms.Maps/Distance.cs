// Stand-in for Xamarin.Forms.Maps (the map control package): a distance on the map.
using System;

namespace Xamarin.Forms.Maps
{
    public readonly struct Distance : IEquatable<Distance>
    {
        private const double MetersPerKilometer = 1000.0;

        /// <summary>
        /// The constructor is private in this stub, while Xamarin.Forms.Maps makes Distance(double
        /// meters) public.
        /// </summary>
        private Distance(double meters)
        {
            Meters = meters;
        }

        public double Meters { get; }

        public double Kilometers => Meters / MetersPerKilometer;

        public static Distance FromKilometers(double kilometers) => new Distance(kilometers * MetersPerKilometer);

        public bool Equals(Distance other) => Meters.Equals(other.Meters);

        public override bool Equals(object obj) => obj is Distance other && Equals(other);

        public override int GetHashCode() => Meters.GetHashCode();

        public static bool operator ==(Distance left, Distance right) => left.Equals(right);

        public static bool operator !=(Distance left, Distance right) => !left.Equals(right);
    }
}
