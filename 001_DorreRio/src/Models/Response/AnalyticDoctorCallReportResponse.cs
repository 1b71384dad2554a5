/*
 * Carries one doctor call report as received in JSON, with the user, doctor and product involved,
 * its feedback and related ids, the device position, the creation time, morning and evening
 * distances and the report type. The nullable members stay null when a value is absent.
 */
using System;
using System.Text.Json.Serialization;
using DorreRio.Enums;

namespace DorreRio.Models.Response
{
    public class AnalyticDoctorCallReportResponse
    {
        /// <summary>
        /// System.Text.Json reads and writes this property under the key doctorCallReportGuid, not
        /// under the C# property name.
        /// </summary>
        [JsonPropertyName("doctorCallReportGuid")]
        public Guid AnalyticDoctorCallReportGuid { get; set; }

        public string UserEmailAddress { get; set; }

        public string DoctorCode { get; set; }

        public string DoctorName { get; set; }

        public string ProductCode { get; set; }

        /// <summary>
        /// The sample count is nullable, so a missing count stays null and is not turned into zero.
        /// </summary>
        public int? SamplesDroped { get; set; }

        public string Feedback { get; set; }

        public string RemarksId { get; set; }

        public string SeniorAccompaniedId { get; set; }

        public double? DeviceLatitude { get; set; }

        public double? DeviceLongitude { get; set; }

        public DateTime CreatedAt { get; set; }

        public double? MorningReportDistance { get; set; }

        public double? EveningReportDistance { get; set; }

        public DoctorReportType ReportType { get; set; }
    }
}
