/*
 * Maps a designation option in doctor_designation_tbl, linked to its DoctorManagementEntity by
 * DoctorManagementId; IsActive is held as text, not bool.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DorreRio.Entities
{
    [Table("doctor_designation_tbl")]
    public class DoctorDesignationEntity
    {
        [PrimaryKey, AutoIncrement]
        public int? DoctorDesignationId { get; set; }
        public string DesignationId { get; set; }
        public string Designation { get; set; }
        public string IsActive { get; set; }
        [ForeignKey(typeof(DoctorManagementEntity))]
        public int? DoctorManagementId { get; set; }
    }
}
