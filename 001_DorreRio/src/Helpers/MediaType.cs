/*
 * Media combinations, numbered from None at 0 up to AudioVideo at 5.
 */
namespace DorreRio.Helpers
{
    public enum MediaType
    {
        None,
        ImagesOnly,
        AudioOnly,
        VideoOnly,
        ImagesAudio,
        AudioVideo
    }
}
