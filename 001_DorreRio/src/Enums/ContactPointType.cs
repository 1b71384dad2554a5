namespace DorreRio.Enums
{
    /// <summary>
    /// Both is 3, which equals Morning and Evening combined bitwise, though the enum has no Flags
    /// attribute.
    /// </summary>
    public enum ContactPointType
    {
        Morning = 1,
        Evening = 2,
        Both = 3
    }
}
