/*
 * Maps one doctor weightage row in doctor_weightage_tbl, and SQLite fills the nullable key on
 * insert.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DorreRio.Entities
{
    [Table("doctor_weightage_tbl")]
    public class DoctorWeightageEntity
    {
        [PrimaryKey, AutoIncrement]
        public int? DoctorWeightageId { get; set; }
        public string WeightageId { get; set; }
        public string Weightage { get; set; }
        /// <summary>
        /// IsActive is stored as a string, not a bool.
        /// </summary>
        public string IsActive { get; set; }

        /// <summary>
        /// Points to the DoctorManagementEntity row this weightage belongs to.
        /// </summary>
        [ForeignKey(typeof(DoctorManagementEntity))]
        public int? DoctorManagementId { get; set; }
    }
}
