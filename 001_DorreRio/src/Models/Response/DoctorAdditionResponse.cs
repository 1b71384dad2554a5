/*
 * Models a nested JSON record. The top object carries personal, classification and contact fields,
 * an approval state and a list of schedules, and each schedule carries its own list of pictures.
 * Every child level repeats its parent's uuid, so a schedule or picture read alone can still be
 * tied back, though nothing here checks that those uuids match the enclosing object. Keys are
 * snake_case strings set by JsonProperty, so a property can be renamed freely but a key string
 * cannot.
 */
using DorreRio.Enums;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace DorreRio.Models.Response
{
    public class DoctorAdditionResponse
    {
        [JsonProperty(PropertyName = "doctor_addition_uuid")]
        public Guid DoctorAdditionUuid { get; set; }

        [JsonProperty(PropertyName = "email_address")]
        public string EmailAddress { get; set; }

        [JsonProperty(PropertyName = "level_code")]
        public string LevelCode { get; set; }

        [JsonProperty(PropertyName = "doctor_name")]
        public string DoctorName { get; set; }

        [JsonProperty(PropertyName = "father_name")]
        public string FatherName { get; set; }

        /// <summary>
        /// Gender, like ApprovalState below, is a non-nullable enum, so a missing key leaves the
        /// enum's value 0.
        /// </summary>
        [JsonProperty(PropertyName = "gender")]
        public Gender Gender { get; set; }

        [JsonProperty(PropertyName = "speciality_id")]
        public string SpecialityId { get; set; }

        [JsonProperty(PropertyName = "designation_id")]
        public string DesignationId { get; set; }

        [JsonProperty(PropertyName = "qualification_id")]
        public string QualificationId { get; set; }

        [JsonProperty(PropertyName = "class_id")]
        public string ClassId { get; set; }

        [JsonProperty(PropertyName = "style_id")]
        public string StyleId { get; set; }

        [JsonProperty(PropertyName = "weightage_id")]
        public string WeightageId { get; set; }

        [JsonProperty(PropertyName = "city_id")]
        public string CityId { get; set; }

        [JsonProperty(PropertyName = "practice_type_id")]
        public string PracticeTypeId { get; set; }

        [JsonProperty(PropertyName = "patient_per_day")]
        public int PatientPerDay { get; set; }

        /// <summary>
        /// The registration, identity and mobile numbers are strings, so leading zeros and
        /// separators are kept as sent.
        /// </summary>
        [JsonProperty(PropertyName = "pmdc_number")]
        public string PmdcNumber { get; set; }

        [JsonProperty(PropertyName = "cnic_number")]
        public string CnicNumber { get; set; }

        [JsonProperty(PropertyName = "mobile_no")]
        public string MobileNo { get; set; }

        [JsonProperty(PropertyName = "special_occasion")]
        public string SpecialOccasion { get; set; }

        /// <summary>
        /// Non-nullable, so a record with no special occasion still holds DateTime.MinValue here;
        /// compare against that value before showing it.
        /// </summary>
        [JsonProperty(PropertyName = "special_occasion_date")]
        public DateTime SpecialOccasionDate { get; set; }

        [JsonProperty(PropertyName = "approval_state")]
        public ApprovalState ApprovalState { get; set; }

        [JsonProperty(PropertyName = "is_active")]
        public bool IsActive { get; set; }

        [JsonProperty(PropertyName = "is_deleted")]
        public bool IsDeleted { get; set; }

        [JsonProperty(PropertyName = "created_at")]
        public DateTime CreatedAt { get; set; }

        [JsonProperty(PropertyName = "updated_at")]
        public DateTime UpdatedAt { get; set; }

        /// <summary>
        /// Left null when the JSON has no schedules key, so callers must handle null as well as an
        /// empty list before iterating.
        /// </summary>
        [JsonProperty(PropertyName = "schedules")]
        public List<DoctorAdditionScheduleResponse> Schedules { get; set; }
    }

    /// <summary>
    /// Innermost level of the nesting: one picture name plus the uuid of the schedule it belongs
    /// to.
    /// </summary>
    public class DoctorAdditionSchedulePictureResponse
    {
        [JsonProperty(PropertyName = "doctor_addition_schedule_picture_uuid")]
        public Guid DoctorAdditionSchedulePictureUuid { get; set; }

        [JsonProperty(PropertyName = "picture_name")]
        public string PictureName { get; set; }

        [JsonProperty(PropertyName = "doctor_addition_schedule_uuid")]
        public Guid DoctorAdditionScheduleUuid { get; set; }
    }

    public class DoctorAdditionScheduleResponse
    {
        [JsonProperty(PropertyName = "doctor_addition_schedule_uuid")]
        public Guid DoctorAdditionScheduleUuid { get; set; }

        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "call_type")]
        public CallType CallType { get; set; }

        /// <summary>
        /// A TimeSpan read from a string such as "10:30:00", which gives 10 hours 30 minutes with
        /// no date part.
        /// </summary>
        [JsonProperty(PropertyName = "best_time_to_visit")]
        public TimeSpan BestTimeToVisit { get; set; }

        [JsonProperty(PropertyName = "schedule_id")]
        public string ScheduleId { get; set; }

        [JsonProperty(PropertyName = "working_area")]
        public string WorkingArea { get; set; }

        /// <summary>
        /// The current and selected coordinate pairs are both kept as strings; neither is parsed or
        /// compared with the other in this class.
        /// </summary>
        [JsonProperty(PropertyName = "current_latitude")]
        public string CurrentLatitude { get; set; }

        [JsonProperty(PropertyName = "current_longitude")]
        public string CurrentLongitude { get; set; }

        [JsonProperty(PropertyName = "selected_latitude")]
        public string SelectedLatitude { get; set; }

        [JsonProperty(PropertyName = "selected_longitude")]
        public string SelectedLongitude { get; set; }

        [JsonProperty(PropertyName = "is_active")]
        public bool IsActive { get; set; }

        [JsonProperty(PropertyName = "created_at")]
        public DateTime CreatedAt { get; set; }

        [JsonProperty(PropertyName = "updated_at")]
        public DateTime UpdatedAt { get; set; }

        /// <summary>
        /// Back-reference to the parent record, filled from the JSON rather than from the object
        /// that holds this schedule.
        /// </summary>
        [JsonProperty(PropertyName = "doctor_addition_uuid")]
        public Guid DoctorAdditionUuid { get; set; }

        /// <summary>
        /// Like Schedules, this is null when the key is absent.
        /// </summary>
        [JsonProperty(PropertyName = "pictures")]
        public List<DoctorAdditionSchedulePictureResponse> Pictures { get; set; }
    }
}
