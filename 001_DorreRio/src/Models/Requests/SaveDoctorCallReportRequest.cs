/*
 * Flat record of one doctor call report: caller, doctor, product, the call's details and feedback,
 * location, and times. Only eight properties carry a Newtonsoft attribute. The rest use their C#
 * names as JSON keys, so renaming one of those changes the payload.
 */
using DorreRio.Enums;
using Newtonsoft.Json;
using System;

namespace DorreRio.Models.Requests
{
    public class SaveDoctorCallReportRequest
    {
        [JsonProperty("DoctorId")]
        public string DoctorCode { get; set; }

        [JsonProperty("DoctorCallReportGuid")]
        public Guid DoctorCallReportGuid { get; set; }

        public string DoctorName { get; set; }

        /// <summary>
        /// The doctor click, product click and creation times each come as a pair: the value as
        /// given and a Calculated counterpart. All six are non-nullable.
        /// </summary>
        [JsonProperty("DoctorDateTime")]
        public DateTime DoctorClickTime { get; set; }

        public DateTime CalculatedDoctorClickTime { get; set; }

        [JsonProperty("ProductId")]
        public string ProductCode { get; set; }

        [JsonProperty("PrdDateTime")]
        public DateTime ProductClickTime { get; set; }

        public DateTime CalculatedProductClickTime { get; set; }

        public string SamplesDroped { get; set; }

        public string BusinessSize { get; set; }

        public string Rank { get; set; }

        public string Feedback { get; set; }

        public string RemarksId { get; set; }

        public string AcademicId { get; set; }

        /// <summary>
        /// Quantities are strings, like most fields here, so nothing in this class checks that they
        /// are numbers.
        /// </summary>
        public string AcademicQty { get; set; }

        public string SeniorAccompaniedId { get; set; }

        public string GimmickId { get; set; }

        public string GimmickQty { get; set; }

        public string Camp { get; set; }

        public string ISPDeployment { get; set; }

        public string Display { get; set; }

        [JsonProperty("Email")]
        public string EmailAddress { get; set; }

        [JsonProperty("LevelId")]
        public string LevelCode { get; set; }

        public string Latitude { get; set; }

        public string Longitude { get; set; }

        [JsonProperty("is_mock_location")]
        public bool IsMockLocation { get; set; }

        public string Address { get; set; }

        public DateTime NewPlanedDate { get; set; }

        public string ScheduleNo { get; set; }

        public DateTime CreatedAt { get; set; }

        public DateTime CalculatedCreatedAt { get; set; }

        public bool IgnoreSync { get; set; }

        public string MeetingWith { get; set; }

        public string VisitorFeedback { get; set; }

        public string ImageName { get; set; }

        /// <summary>
        /// A string here, whereas the chemist exception request types its ImageType as an enum.
        /// </summary>
        public string ImageType { get; set; }

        /// <summary>
        /// Both distances are nullable, so either may be absent from a report.
        /// </summary>
        public double? MorningReportDistance { get; set; }

        public double? EveningReportDistance { get; set; }

        public Guid? ContactPointGuid { get; set; }

        public DoctorReportType ReportType { get; set; }
    }
}
