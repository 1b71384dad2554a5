namespace DorreRio.Enums
{
    /// <summary>
    /// Morning is 1 and Evening is 2, so a zero default matches neither call type.
    /// </summary>
    public enum CallType
    {
        Morning = 1,
        Evening = 2
    }
}
