/*
 * Describes one doctor call report for analytics: who filed it, about which doctor, what was said,
 * where the device was and whether it is synced. It also carries display fields for a map and a
 * distance category. The only computed member is Distance, which picks one of two stored distances
 * by report type.
 */
using DorreRio.Enums;
using System;
using Xamarin.Forms;

namespace DorreRio.Models
{
    public class AnalyticDoctorCallReportDto
    {
        public Guid AnalyticDoctorCallReportGuid { get; set; }
        public string UserEmailAddress { get; set; }
        public string DoctorCode { get; set; }
        public string DoctorName { get; set; }
        public string Feedback { get; set; }
        public string Remark { get; set; }
        public string SeniorAccompanied { get; set; }
        public string SeniorAccompaniedId { get; set; }
        public double? DeviceLatitude { get; set; }
        public double? DeviceLongitude { get; set; }
        public uint? ScheduleNo { get; set; }
        public bool IsSynced { get; set; }
        public DateTime CreatedAt { get; set; }
        public DoctorReportType ReportType { get; set; }
        public bool IsFeedbackEnabled { get; set; }
        public bool IsLocvalid { get; set; }
        /// <summary>
        /// Starts with a fixed hex colour, so a report drawn on a map has a colour even if nothing
        /// assigns one.
        /// </summary>
        public Color MapColor { get; set; } = Color.FromHex("#f44336");
        public double? MorningReportDistance { get; set; }
        public double? EveningReportDistance { get; set; }
        /// <summary>
        /// Evening reports read EveningReportDistance and every other type reads
        /// MorningReportDistance; a null result becomes 0. For example, an Evening report with
        /// EveningReportDistance null and MorningReportDistance 12 yields 0, not 12.
        /// </summary>
        public double Distance => (ReportType == DoctorReportType.Evening ? EveningReportDistance : MorningReportDistance) ?? 0;
        public string DistanceCategoryDisplayName { get; set; }
        public string DistanceCategoryDisplayIcon { get; set; }
        public string DistanceCategoryDisplayColour { get; set; }
    }
}
