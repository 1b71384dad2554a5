/*
 * Holds a captured location as latitude and longitude, with an optional mock-location flag and an
 * address string.
 */
using Xamarin.Forms.Maps;

namespace DorreRio.Models.Dtos
{
    public class LocationCreateDto
    {
        /// <summary>
        /// The two doubles are the only storage. Reading builds a new Position from them, and
        /// setting one copies both coordinates back, so the two views cannot drift apart.
        /// </summary>
        public Position Position
        {
            get => new Position(Latitude, Longitude);
            set
            {
                Latitude = value.Latitude;
                Longitude = value.Longitude;
            }
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public bool? IsMockLocation { get; set; }

        public string Address { get; set; }
    }
}
