/*
 * Visit purpose row keyed by an auto-incremented id, with a unique VisitPurposeGuid and an active
 * flag.
 */
using SQLite;

namespace DorreRio.Entities
{
    [Table("visit_purpose")]

    public class VisitPurposeEntity
    {
        [AutoIncrement]
        [PrimaryKey]
        public int? VisitPurposeId { get; set; }

        [Unique]
        public System.Guid VisitPurposeGuid { get; set; }
        public string Purpose { get; set; }
        public bool IsActive { get; set; }
    }
}
