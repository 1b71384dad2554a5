/*
 * Classifies images as doctor, location or other, numbered 1 through 3.
 */
namespace DorreRio.Enums
{
    public enum ImageType
    {
        Doctor = 1,
        Location = 2,
        Other = 3,
    }
}
