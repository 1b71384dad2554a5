/*
 * Records one navigation through a doctor visit, a product and a file. It is stored in the SQLite
 * table NavigationData and serialized to JSON under the renamed keys in its attributes. Each time
 * has a raw form and a Calculated form, and both are stored and sent.
 */
using DorreRio.Helpers;
using Newtonsoft.Json;
using SQLite;
using System;
using System.Diagnostics.CodeAnalysis;
using DorreRio.Enums;

namespace DorreRio.Models
{
    [Table("NavigationData")]
    public class NavigationData
    {
        /// <summary>
        /// Local auto-increment key, nullable so an unsaved row has none; it is never sent in JSON.
        /// </summary>
        [JsonIgnore][PrimaryKey][AutoIncrement] public int? AppNavigationDetailId { get; set; }
        [JsonProperty("Email")] public string EmailAddress { get; set; }
        [JsonProperty("LevelId")] public string LevelCode { get; set; }
        [JsonProperty("DoctorId")] public string DoctorCode { get; set; }
        public string DoctorName { get; set; }
        [JsonProperty("DoctorDateTime")] public DateTime DoctorClickTime { get; set; }
        public DateTime CalculatedDoctorClickTime { get; set; }
        /// <summary>
        /// Stored locally but left out of JSON.
        /// </summary>
        [JsonIgnore] public MediaType MediaType { get; set; }
        [JsonProperty("PrdId")] public string ProductCode { get; set; }
        [JsonProperty("PrdDateTime")] public DateTime ProductClickTime { get; set; }
        public DateTime CalculatedProductClickTime { get; set; }
        [JsonProperty("OutPutFile")] public string OutputFile { get; set; }
        public string FileType { get; set; }
        public string FileName { get; set; }
        public DateTime FileDateTime { get; set; }
        public bool IsImageMandatory { get; set; }
        [JsonProperty("DoneDateTime")] public DateTime CompletedTime { get; set; }
        public DateTime CalculatedCompletedTime { get; set; }
        /// <summary>
        /// These four coordinates are neither stored in SQLite nor serialized, so they exist only
        /// in memory and are gone after a row is reloaded.
        /// </summary>
        [JsonIgnore][Ignore] public double? MorningLatitude { get; set; }
        [JsonIgnore][Ignore] public double? MorningLongitude { get; set; }
        [JsonIgnore][Ignore] public double? EveningLatitude { get; set; }
        [JsonIgnore][Ignore] public double? EveningLongitude { get; set; }
        /// <summary>
        /// A string here, while AnalyticDoctorCallReportDto holds ScheduleNo as uint?, so moving
        /// values between the two needs a conversion.
        /// </summary>
        public string ScheduleNo { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime CalculatedCreatedAt { get; set; }
        public DoctorReportType ReportType { get; set; }
    }
}
