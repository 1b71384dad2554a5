/*
 * Coordinates as doubles plus an address. IsMockLocation is nullable, so it may be left null.
 */
namespace DorreRio.Models.Requests
{
    public class SaveLocationRequest
    {
        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public bool? IsMockLocation { get; set; }

        public string Address { get; set; }
    }
}
