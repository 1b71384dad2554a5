/*
 * Image settings that default to a 1920 maximum side and quality 40.
 */
namespace DorreRio.Models
{
    public class ImageOptions
    {
        public int MaxWidthHeight { get; set; } = 1920;
        public int CompressionQuality { get; set; } = 40;
    }
}
