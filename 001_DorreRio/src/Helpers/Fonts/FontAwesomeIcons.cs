namespace DorreRio.Helpers.Fonts
{
    /// <summary>
    /// Font Awesome 5 glyphs used by the pages; they render only with an FA font family
    /// ("FAS", "FAR", "FAL").
    /// </summary>
    public static class FontAwesomeIcons
    {
        public const string AmericanSignLanguageInterpreting = "\uf2a3";
        public const string Boxes = "\uf468";
        public const string Camera = "\uf030";
        public const string Filter = "\uf0b0";
        public const string Plus = "\uf067";
        public const string Times = "\uf00d";
    }
}
