/*
 * Visit type row belonging to an app user, with a name, an active flag and a CanSelectDistance
 * flag.
 */
using SQLite;

namespace DorreRio.Entities
{
    [Table("VisitType")]
    public class VisitTypeEntity
    {
        [PrimaryKey]
        [AutoIncrement]
        public int? VisitTypeId { get; set; }
        /// <summary>
        /// AppUserId and VisitCode together form VisitTypeUK, so a visit code appears once per
        /// user.
        /// </summary>
        [Indexed(Name = "VisitTypeUK", Order = 1, Unique = true)]
        public int AppUserId { get; set; }
        [Indexed(Name = "VisitTypeUK", Order = 2, Unique = true)]
        public string VisitCode { get; set; }
        public string VisitType { get; set; }
        public bool IsActive { get; set; }
        public bool CanSelectDistance { get; set; }
    }
}
