namespace DorreRio.Enums
{
    /// <summary>
    /// Disabled is 1, not 0, so an uninitialized ConfigState matches no member.
    /// </summary>
    public enum ConfigState
    {
        Disabled = 1,
        Enabled = 2,
        Required = 3
    }
}
