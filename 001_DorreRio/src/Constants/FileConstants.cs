/*
 * One const naming the path segment ImagesUp for images to upload.
 */
namespace DorreRio.Constants
{
    public static class FileConstants
    {
        public const string ImagesForUploadPath = "ImagesUp";
    }
}
