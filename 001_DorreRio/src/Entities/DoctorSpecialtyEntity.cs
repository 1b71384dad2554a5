/*
 * Maps a specialty option in doctor_specialty_tbl, linked to its DoctorManagementEntity by
 * DoctorManagementId; IsActive is stored as text, not bool.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DorreRio.Entities
{
    [Table("doctor_specialty_tbl")]
    public class DoctorSpecialtyEntity
    {
        [PrimaryKey, AutoIncrement]
        public int? DoctorSpecialtyId { get; set; }
        public string SpecialtyId { get; set; }
        public string Specialty { get; set; }
        public string IsActive { get; set; }
        [ForeignKey(typeof(DoctorManagementEntity))]
        public int? DoctorManagementId { get; set; }
    }
}
