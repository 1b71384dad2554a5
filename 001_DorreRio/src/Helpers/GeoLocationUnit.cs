/*
 * Distance units for geolocation values: Meter 0, Kilometer 1, Mile 2.
 */
namespace DorreRio.Helpers
{
    public enum GeoLocationUnit
    {
        Meter,
        Kilometer,
        Mile
    }
}
