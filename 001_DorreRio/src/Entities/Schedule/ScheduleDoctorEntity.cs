/*
 * SQLite row in ScheduleDoctor tying a doctor code to a schedule entry, with level code, date,
 * schedule number, a morning/evening change marker and separate coordinates for each half of the
 * day.
 */
using DorreRio.Enums;
using System;
using SQLite;

namespace DorreRio.Entities.Schedule
{
    [Table("ScheduleDoctor")]
    public class ScheduleDoctorEntity
    {
        /// <summary>
        /// The key is a Guid with no auto-increment, so each row needs a new Guid set before
        /// insert.
        /// </summary>
        [PrimaryKey]
        public Guid ScheduleDoctorGuid { get; set; }

        /// <summary>
        /// Indexed so the rows that share one schedule log id can be found quickly.
        /// </summary>
        [Indexed]
        public int ScheduleLogId { get; set; }

        public ScheduleDetailType ScheduleDetailType { get; set; }

        public string FieldForceEmailAddress { get; set; }

        public string LevelCode { get; set; }

        public DateTime? ScheduleDate { get; set; }

        public int? ScheduleNo { get; set; }

        public string DoctorCode { get; set; }

        public string MorningEveningChange { get; set; }

        public double? MorningLatitude { get; set; }

        public double? MorningLongitude { get; set; }

        public double? EveningLatitude { get; set; }

        public double? EveningLongitude { get; set; }

        /// <summary>
        /// A delete flag kept on the row itself.
        /// </summary>
        public bool IsDeleted { get; set; }

        public DateTime? CreatedAt { get; set; }
        public Guid? CreatedByUserGuid { get; set; }
    }
}
