/*
 * Maps a class option in doctor_class_tbl, linked to its DoctorManagementEntity by
 * DoctorManagementId; IsActive is stored as text, not bool.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DorreRio.Entities
{
    [Table("doctor_class_tbl")]
    public class DoctorClassEntity
    {
        [PrimaryKey, AutoIncrement]
        public int? DoctorClassId { get; set; }
        public string ClassId { get; set; }
        public string Class { get; set; }
        public string IsActive { get; set; }
        [ForeignKey(typeof(DoctorManagementEntity))]
        public int? DoctorManagementId { get; set; }
    }
}
