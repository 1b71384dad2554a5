// Stand-in for the Plugin.Media package (Xam.Plugin.Media): the entry point to the phone's camera.
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new PlaceholderCamera();
    }
}
