/*
 * Supplies an icon text and font family pair with fixed defaults that callers may override.
 */
namespace DorreRio.Models.Dtos
{
    public class StarValueDto
    {
        public string IconText { get; set; } = "\uF005";

        public string FontFamily { get; set; } = "FAR";
    }
}
