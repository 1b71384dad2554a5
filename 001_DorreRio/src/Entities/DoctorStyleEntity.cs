/*
 * Maps one doctor style row in doctor_style_tbl, and SQLite fills the nullable key on insert.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DorreRio.Entities
{
    [Table("doctor_style_tbl")]
    public class DoctorStyleEntity
    {
        [PrimaryKey, AutoIncrement]
        public int? DoctorStyleId { get; set; }
        public string StyleId { get; set; }
        public string Style { get; set; }
        /// <summary>
        /// IsActive is stored as a string, not a bool.
        /// </summary>
        public string IsActive { get; set; }

        /// <summary>
        /// Points to the DoctorManagementEntity row this style belongs to.
        /// </summary>
        [ForeignKey(typeof(DoctorManagementEntity))]
        public int? DoctorManagementId { get; set; }
    }
}
