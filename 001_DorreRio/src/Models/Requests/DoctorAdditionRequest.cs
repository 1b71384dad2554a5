/*
 * Carries a doctor's details as a tree: the doctor fields, a list of schedules, and a list of
 * pictures under each schedule. Every key is snake_case and set by an attribute, so renaming a
 * property leaves the JSON unchanged. Each level has a uuid field that uses the same key name as
 * its parent's uuid. This lets a schedule or picture be matched to its parent by key as well as by
 * nesting.
 */
using DorreRio.Enums;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace DorreRio.Models.Requests
{
    public class DoctorAdditionRequest
    {
        [JsonProperty("doctor_addition_uuid")]
        public Guid DoctorAdditionUuid { get; set; }

        [JsonProperty("email_address")]
        public string EmailAddress { get; set; }

        [JsonProperty("level_code")]
        public string LevelCode { get; set; }

        [JsonProperty("doctor_name")]
        public string DoctorName { get; set; }

        [JsonProperty("father_name")]
        public string FatherName { get; set; }

        /// <summary>
        /// Gender and ApprovalState are non-nullable enums, so the enum's default value is sent
        /// even if neither is set.
        /// </summary>
        [JsonProperty("gender")]
        public Gender Gender { get; set; }

        [JsonProperty("speciality_id")]
        public string SpecialityId { get; set; }

        [JsonProperty("designation_id")]
        public string DesignationId { get; set; }

        [JsonProperty("qualification_id")]
        public string QualificationId { get; set; }

        [JsonProperty("class_id")]
        public string ClassId { get; set; }

        [JsonProperty("style_id")]
        public string StyleId { get; set; }

        [JsonProperty("weightage_id")]
        public string WeightageId { get; set; }

        [JsonProperty("city_id")]
        public string CityId { get; set; }

        [JsonProperty("practice_type_id")]
        public string PracticeTypeId { get; set; }

        /// <summary>
        /// Plain int. It is zero when unset and looks the same on the wire as an explicit zero.
        /// </summary>
        [JsonProperty("patient_per_day")]
        public int PatientPerDay { get; set; }

        [JsonProperty("pmdc_number")]
        public string PmdcNumber { get; set; }

        [JsonProperty("cnic_number")]
        public string CnicNumber { get; set; }

        [JsonProperty("mobile_no")]
        public string MobileNo { get; set; }

        [JsonProperty("special_occasion")]
        public string SpecialOccasion { get; set; }

        [JsonProperty("special_occasion_date")]
        public DateTime SpecialOccasionDate { get; set; }

        [JsonProperty("approval_state")]
        public ApprovalState ApprovalState { get; set; }

        [JsonProperty("is_active")]
        public bool IsActive { get; set; }

        [JsonProperty("is_deleted")]
        public bool IsDeleted { get; set; }

        [JsonProperty("created_at")]
        public DateTime CreatedAt { get; set; }

        [JsonProperty("updated_at")]
        public DateTime UpdatedAt { get; set; }

        /// <summary>
        /// No initializer, so it stays null unless the caller assigns a list; code that iterates it
        /// must handle null.
        /// </summary>
        [JsonProperty("schedules")]
        public List<DoctorAdditionScheduleRequest> Schedules { get; set; }
    }
}
