/*
 * Maps one schedule of a doctor entry in doctor_addition_schedule_tbl, the middle level between
 * DoctorAdditionEntity and its pictures.
 */
using System;
using System.Collections.Generic;
using DorreRio.Converters;
using DorreRio.Enums;
using SQLite;
using SQLiteNetExtensions.Attributes;
namespace DorreRio.Entities
{
    [Table("doctor_addition_schedule_tbl")]
    public class DoctorAdditionScheduleEntity
    {
        [PrimaryKey]
        public Guid? DoctorAdditionScheduleUuid { get; set; }
        public string Title { get; set; }
        public CallType CallType { get; set; }
        public TimeSpan BestTimeToVisit { get; set; }
        public string ScheduleId { get; set; }
        public string WorkingArea { get; set; }
        public string CurrentLatitude { get; set; }
        public string CurrentLongitude { get; set; }
        public string SelectedLatitude { get; set; }
        public string SelectedLongitude { get; set; }
        public bool IsActive { get; set; }

        public DateTime CreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }

        /// <summary>
        /// Holds the parent's DoctorAdditionUuid, which SQLiteNetExtensions uses to gather a
        /// parent's schedules; a null or unmatched value leaves this row out of every parent's
        /// list.
        /// </summary>
        [ForeignKey(typeof(DoctorAdditionEntity))]
        public Guid? DoctorAdditionUuid { get; set; }
        /// <summary>
        /// Cascade All carries reads, inserts and deletes on to the pictures when the extension's
        /// recursive calls are used.
        /// </summary>
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<DoctorAdditionSchedulePictureEntity> Pictures { get; set; }
    }
}
