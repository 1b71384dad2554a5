namespace DorreRio.Enums
{
    /// <summary>
    /// Numbering starts at 1 with None, so a zero default is not None.
    /// </summary>
    public enum ApprovalState
    {
        None = 1,
        Approved = 2,
        Rejected = 3
    }
}
