/*
 * Holds one doctor on a schedule: doctor code, detail type, user email, level code, a change
 * marker, and morning and evening coordinates. Its keys are mapped with System.Text.Json
 * attributes.
 */
using System;
using DorreRio.Enums;
using System.Text.Json.Serialization;

namespace DorreRio.Models.Response
{
    public class ScheduleDoctorDataResponse
    {
        [JsonPropertyName("scheduleDoctorGuid")]
        public Guid ScheduleDoctorGuid { get; set; }
        /// <summary>
        /// The scheduleDoctorCode key fills ScheduleLogId.
        /// </summary>
        [JsonPropertyName("scheduleDoctorCode")]
        public int ScheduleLogId { get; set; }
        public ScheduleDetailType ScheduleDetailType { get; set; }
        [JsonPropertyName("userEmail")]
        public string FieldForceEmailAddress { get; set; } = null!;
        public string? LevelCode { get; set; }
        /// <summary>
        /// Date and number arrive as strings here, not as DateTime and int, so no conversion
        /// happens while reading.
        /// </summary>
        public string ScheduleDate { get; set; } = null!;
        public string ScheduleNo { get; set; } = null!;
        public string DoctorCode { get; set; } = null!;
        public string MorningEveningChange  { get; set; } = null!;
        public double? MorningLatitude { get; set; }
        public double? MorningLongitude { get; set; }
        public double? EveningLatitude { get; set; }
        public double? EveningLongitude { get; set; }
        public Guid? CreatedByUserGuid { get; set; }
    }
}
