/*
 * Captures one request to add a doctor: the submitting user and level, personal and registration
 * details, lookup ids as strings, active and deleted flags, an approval state and a list of visit
 * schedules.
 */
using DorreRio.Enums;
using System;
using System.Collections.Generic;

namespace DorreRio.Models.Dtos
{
    public class DoctorAdditionDto
    {
        public int? DoctorAdditionId { get; set; }
        public Guid DoctorAdditionUuid { get; set; }
        public string EmailAddress { get; set; }
        public string LevelCode { get; set; }
        public string DoctorName { get; set; }
        public string FatherName { get; set; }
        public Gender? Gender { get; set; }
        public string SpecialityId { get; set; }
        public string DesignationId { get; set; }
        public string QualificationId { get; set; }
        public string ClassId { get; set; }
        public string StyleId { get; set; }
        public string WeightageId { get; set; }
        public string CityId { get; set; }
        public string PracticeTypeId { get; set; }
        /// <summary>
        /// Nullable, so a patient count that was never entered is null rather than zero.
        /// </summary>
        public int? PatientPerDay { get; set; }
        public string PmdcNumber { get; set; }
        public string CnicNumber { get; set; }
        public string MobileNo { get; set; }
        public string SpecialOccasion { get; set; }
        /// <summary>
        /// Non-nullable, so without a value it holds DateTime.MinValue even when SpecialOccasion is
        /// empty.
        /// </summary>
        public DateTime SpecialOccasionDate { get; set; }
        public bool IsActive { get; set; }
        public bool IsDeleted { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }
        /// <summary>
        /// Every new instance starts at ApprovalState.None until a state is assigned.
        /// </summary>
        public ApprovalState ApprovalState { get; set; } = ApprovalState.None;
        public bool IsReadOnly { get; set; }
        /// <summary>
        /// Starts as an empty list, so schedules can be added without a null check.
        /// </summary>
        public List<DoctorAdditionScheduleDto> Schedules { get; set; } = new List<DoctorAdditionScheduleDto>();
    }
}
