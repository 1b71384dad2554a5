/*
 * Seven file kinds numbered from 0, where each Up variant follows its Audio, Video or Images base
 * kind.
 */
namespace DorreRio.Helpers
{
    public enum FileType
    {
        Audio,
        AudioUp,
        Video,
        VideoUp,
        Pdf,
        Images,
        ImagesUp
    }
}
