/*
 * Maps a practice-type option in doctor_practice_type_tbl, linked to its DoctorManagementEntity by
 * DoctorManagementId; IsActive is text, not bool.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DorreRio.Entities
{
    [Table("doctor_practice_type_tbl")]
    public class DoctorPracticeTypeEntity
    {
        [PrimaryKey, AutoIncrement]
        public int? DoctorPracticeTypeId { get; set; }
        public string PracticeTypeId { get; set; }
        public string PracticeType { get; set; }
        public string IsActive { get; set; }
        [ForeignKey(typeof(DoctorManagementEntity))]
        public int? DoctorManagementId { get; set; }
    }
}
