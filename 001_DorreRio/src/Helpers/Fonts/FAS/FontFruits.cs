/*
 * Holds named one-character strings, each written as an escaped Unicode code point, for other code
 * to use as glyph text.
 */
namespace DorreRio.Helpers.Fonts.FAS
{
    public class FontFruits
    {
        public static string Apple = "\uF5A1";
        public static string Lemon = "\uF094";
        public static string Pepper = "\uF816";
        public static string Pepperhot = "\uF817";
        public static string Cherries = "\uF2a0";
        public static string Pear = "\uF5a2";
        public static string Watermelon = "\uF859";
    }
}
