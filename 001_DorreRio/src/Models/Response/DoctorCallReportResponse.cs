/*
 * Holds one doctor call report row for Newtonsoft.Json. JsonProperty renames six members on the
 * wire, and every other property binds by its own name. The doctor entry and the product entry
 * each carry a raw click time and a separate calculated time, and the report's creation time has
 * the same pair.
 */
using System;
using DorreRio.Enums;
using Newtonsoft.Json;

namespace DorreRio.Models.Response
{
	public class DoctorCallReportResponse
    {
        [JsonProperty(PropertyName = "DoctorId")]
        public string DoctorCode { get; set; }

        /// <summary>
        /// Nullable, so a report whose JSON lacks this value keeps null rather than Guid.Empty.
        /// </summary>
        public Guid? DoctorCallReportGuid { get; set; }

        public string DoctorName { get; set; }

        /// <summary>
        /// Read from the wire key DoctorDateTime. Because it is a non-nullable DateTime, it stays
        /// DateTime.MinValue when that key is absent.
        /// </summary>
        [JsonProperty(PropertyName = "DoctorDateTime")]
        public DateTime DoctorClickTime { get; set; }

        public DateTime CalculatedDoctorClickTime { get; set; }

        [JsonProperty(PropertyName = "ProductId")]
        public string ProductCode { get; set; }

        [JsonProperty(PropertyName = "PrdDateTime")]
        public DateTime ProductClickTime { get; set; }

        public DateTime CalculatedProductClickTime { get; set; }

        public string SamplesDroped { get; set; }

        public string BusinessSize { get; set; }

        public string Rank { get; set; }

        public string Feedback { get; set; }

        public string RemarksId { get; set; }

        public string AcademicId { get; set; }

        public string AcademicQty { get; set; }

        public string SeniorAccompaniedId { get; set; }

        public string GimmickId { get; set; }

        public string GimmickQty { get; set; }

        public string Camp { get; set; }

        public string ISPDeployment { get; set; }

        public string Display { get; set; }

        [JsonProperty(PropertyName = "Email")]
        public string EmailAddress { get; set; }

        [JsonProperty(PropertyName = "LevelId")]
        public string LevelCode { get; set; }

        public string Latitude { get; set; }

        public string Longitude { get; set; }

        public string Address { get; set; }

        public DateTime NewPlanedDate { get; set; }

        public string ScheduleNo { get; set; }

        public DateTime CreatedAt { get; set; }

        public DateTime CalculatedCreatedAt { get; set; }

        /// <summary>
        /// A plain bool, so it is false unless the payload sets it.
        /// </summary>
        public bool IgnoreSync { get; set; }

        public string MeetingWith { get; set; }

        public string VisitorFeedback { get; set; }

        public string ImageName { get; set; }

        public string ImageType { get; set; }

        public DoctorReportType ReportType { get; set; }
    }
}
