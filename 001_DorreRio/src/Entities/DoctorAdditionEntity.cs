/*
 * Maps a doctor entry in doctor_addition_renamed_tbl and attaches its schedules as a one-to-many
 * list through SQLiteNetExtensions. The Schedules list is not a column, so plain sqlite-net
 * inserts and reads skip it. The extension's recursive WithChildren calls follow the cascade to
 * each schedule and, from there, to each schedule's pictures.
 */
using System;
using System.Collections.Generic;
using DorreRio.Enums;
using SQLite;
using SQLiteNetExtensions.Attributes;
namespace DorreRio.Entities
{
    [Table("doctor_addition_renamed_tbl")]
    public class DoctorAdditionEntity
    {
        /// <summary>
        /// Guid key with no auto-increment, so the caller assigns it before insert; schedules link
        /// back by storing this same value.
        /// </summary>
        [PrimaryKey]
        public Guid? DoctorAdditionUuid { get; set; }
        [NotNull]
        public string EmailAddress { get; set; }
        [NotNull]
        public string LevelCode { get; set; }
        public string DoctorName { get; set; }
        public string FatherName { get; set; }
        public Gender Gender { get; set; }
        public string SpecialityId { get; set; }
        public string DesignationId { get; set; }
        public string QualificationId { get; set; }
        public string ClassId { get; set; }
        public string StyleId { get; set; }
        public string WeightageId { get; set; }
        public string CityId { get; set; }
        public string PracticeTypeId { get; set; }
        public int PatientPerDay { get; set; }
        public string PmdcNumber { get; set; }
        public string CnicNumber { get; set; }
        public string MobileNo { get; set; }
        public string SpecialOccasion { get; set; }
        public DateTime SpecialOccasionDate { get; set; }
        public bool IsActive { get; set; }
        public bool IsDeleted { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }
        /// <summary>
        /// sqlite-net stores enums as integers. New objects start at ApprovalState.None, while rows
        /// read back take the stored value.
        /// </summary>
        public ApprovalState ApprovalState { get; set; } = ApprovalState.None;

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<DoctorAdditionScheduleEntity> Schedules { get; set; }
    }
}
