/*
 * Describes one visit type for an app user: its code, name, active flag, and whether a distance
 * can be selected for it.
 */
namespace DorreRio.Models.Response
{
    public class VisitTypeResponse
    {
        public int AppUserId { get; set; }
        public string EmailAddress { get; set; } = string.Empty;
        public string? VisitCode { get; set; }
        public string? VisitType { get; set; }
        public bool IsActive { get; set; }
        public bool CanSelectDistance { get; set; }
    }
}
