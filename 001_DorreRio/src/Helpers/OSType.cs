/*
 * Target operating systems: Android is 0, and iOS follows as 1.
 */
namespace DorreRio.Helpers
{
    public enum OSType
    {
        Android = 0,
        iOS
    }
}
