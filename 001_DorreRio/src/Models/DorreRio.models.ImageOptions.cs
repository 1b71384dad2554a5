/*
 * Groups image capture settings: maximum side length, compression quality and aspect ratio.
 */
namespace DorreRio.Models;

public record struct ImageOptions
{
    public short MaxWidthHeight { get; set; }

    public byte CompressionQuality { get; set; }

    public float AspectRatio { get; set; }
}
