/*
 * Schedule approval stages numbered 1 to 4, running from Draft through Approved.
 */
namespace DorreRio.Enums
{
    public enum ScheduleApprovalState
    {
        Draft = 1,
        Pending = 2,
        Rejected = 3,
        Approved = 4
    }
}
