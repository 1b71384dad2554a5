/*
 * Maps a schedule day option with day and week text in doctor_shedule_days_tbl, linked to its
 * DoctorManagementEntity by DoctorManagementId.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DorreRio.Entities
{
    [Table("doctor_shedule_days_tbl")]
    public class DoctorScheduleDaysEntity
    {
        [PrimaryKey, AutoIncrement]
        public int? DoctorScheduleId { get; set; }
        public string DayId { get; set; }
        public string Day { get; set; }
        public string Week { get; set; }
        public string IsActive { get; set; }
        [ForeignKey(typeof(DoctorManagementEntity))]
        public int? DoctorManagementId { get; set; }
    }
}
