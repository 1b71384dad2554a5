/*
 * Contract that reports whether location is enabled and opens the location settings, each
 * returning a bool.
 */
namespace DorreRio.Dependencies
{
    public interface IGPS
    {
        bool IsEnabled();
        bool OpenLocationSetting();
    }
}
