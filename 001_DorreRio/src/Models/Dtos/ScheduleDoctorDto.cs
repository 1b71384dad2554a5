/*
 * Holds one scheduled doctor entry: ids, detail type, the field-force email and level code, date
 * and number, the doctor code, a morning/evening change string, and separate morning and evening
 * positions. It also carries a deletion flag, creation time and creator Guid.
 */
using DorreRio.Enums;
using System;

namespace DorreRio.Models.Dtos
{
    public class ScheduleDoctorDto
    {
        public int ScheduleDoctorId { get; set; }

        public Guid ScheduleDoctorGuid { get; set; }

        public ScheduleDetailType ScheduleDetailType { get; set; }

        public string FieldForceEmailAddress { get; set; }

        public string LevelCode { get; set; }

        /// <summary>
        /// ScheduleDate and ScheduleNo are nullable, so an entry can exist before it is placed in a
        /// schedule.
        /// </summary>
        public DateTime? ScheduleDate { get; set; }

        public int? ScheduleNo { get; set; }

        public string DoctorCode { get; set; }

        public string MorningEveningChange { get; set; }

        /// <summary>
        /// The morning and evening coordinates are separate nullable pairs, so either one may be
        /// missing while the other is set.
        /// </summary>
        public double? MorningLatitude { get; set; }

        public double? MorningLongitude { get; set; }

        public double? EveningLatitude { get; set; }

        public double? EveningLongitude { get; set; }

        public bool IsDeleted { get; set; }

        public DateTime? CreatedAt { get; set; }

        public Guid? CreatedByUserGuid { get; set; }
    }
}
