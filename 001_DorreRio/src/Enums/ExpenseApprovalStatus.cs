namespace DorreRio.Enums
{
    /// <summary>
    /// Draft is 1 and Rejected is 4; a zero default matches no status.
    /// </summary>
    public enum ExpenseApprovalStatus
    {
        Draft = 1,

        SentForApproval = 2,

        Approved = 3,

        Rejected = 4
    }
}
