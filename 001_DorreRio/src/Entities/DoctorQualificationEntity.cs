/*
 * Maps a qualification option in doctor_qualification_tbl, linked to its DoctorManagementEntity by
 * DoctorManagementId; IsActive is stored as text, not bool.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DorreRio.Entities
{
    [Table("doctor_qualification_tbl")]
    public class DoctorQualificationEntity
    {
        [PrimaryKey, AutoIncrement]
        public int? DoctorQualificationId { get; set; }
        public string QualificationId { get; set; }
        public string Qualification { get; set; }
        public string IsActive { get; set; }
        [ForeignKey(typeof(DoctorManagementEntity))]
        public int? DoctorManagementId { get; set; }
    }
}
