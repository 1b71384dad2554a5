/*
 * Holds the app's colors as string values, mostly hex codes plus one named color, which views and
 * styles read through static properties that return the same literal each time.
 */
namespace DorreRio.Helpers.Values

{
    public static class Colors
    {
        public static string PrimaryHex => "#19bc9c";

        public static string HeaderColor => "#e4007c";

        public static string HeaderFColor => "#15b1f7";

        public static string AccentHex => "#f7471d";

        public static string TabColor => "#05a6f0";

        public static string InternetFromColor => "#a300fd";

        public static string InternetToColor => "#ea0094";

        public static string DarkColor => "  #596275";
        public static string LightWhiteBackgroundColor => "White";
    }
}
