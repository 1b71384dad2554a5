/*
 * Names eight directions toward which a gradient's colors are stacked.
 */
namespace DorreRio.Abstracts
{
    public enum GradientColorStackMode
    {
        ToRight,
        ToLeft,
        ToTop,
        ToBottom,
        ToTopLeft,
        ToTopRight,
        ToBottomLeft,
        ToBottomRight,
    }
}
