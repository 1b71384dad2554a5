/*
 * Three key performance value types numbered from 1: Prism 1, CCRS 2, Manual 3.
 */
namespace DorreRio.Enums
{
    public enum KeyPerformanceValueType
    {
        Prism = 1,
        CCRS,
        Manual
    }
}
