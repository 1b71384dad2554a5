/*
 * Describes an icon as glyph text, color and font family, with constructors that override the
 * defaults in order: text only, text and color, or all three.
 */
using Xamarin.Forms;

namespace DorreRio.Models.Dtos
{
    public class ApprovalStatusIconDto
    {
        public string IconText { get; set; } = "\uf128";
        /// <summary>
        /// Read from the running application's resource dictionary for every new instance, even
        /// when a constructor then sets IconColor, because initializers run before constructor
        /// bodies; Application.Current must exist and hold an AccentColor entry that is a Color, or
        /// construction throws.
        /// </summary>
        public Color IconColor { get; set; } = (Color)Application.Current.Resources["AccentColor"];
        public string FontFamily { get; set; } = "FAL";

        public ApprovalStatusIconDto()
        {
        }

        public ApprovalStatusIconDto(string iconText)
        {
            IconText = iconText;
        }

        public ApprovalStatusIconDto(string iconText, Color iconColor)
        {
            IconText = iconText;
            IconColor = iconColor;
        }

        public ApprovalStatusIconDto(string iconText, Color iconColor, string fontFamily)
        {
            IconText = iconText;
            IconColor = iconColor;
            FontFamily = fontFamily;
        }
    }
}
