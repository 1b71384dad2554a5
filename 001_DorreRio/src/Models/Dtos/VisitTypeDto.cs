/*
 * Describes a visit type with a code, a type name, an AppUserId and a flag for whether distance
 * can be selected.
 */
namespace DorreRio.Models.Dtos
{
    public class VisitTypeDto
    {
        public string VisitCode { get; set; }

        public string VisitType { get; set; }

        public int AppUserId { get; set; }

        public bool CanSelectDistance { get; set; }
    }
}
