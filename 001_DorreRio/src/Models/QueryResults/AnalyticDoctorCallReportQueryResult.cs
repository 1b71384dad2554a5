/*
 * Holds one doctor call report row: the reporting user's email, the doctor, feedback, remark,
 * accompanying senior, device coordinates and sync state. ReportType, a DoctorReportType, marks
 * which kind of report the row is, and the morning and evening distances are nullable, so either
 * can be absent.
 */
using DorreRio.Enums;
using System;

namespace DorreRio.Models.QueryResults
{
    public class AnalyticDoctorCallReportQueryResult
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
        public bool IsSynced { get; set; }
        public DateTime CreatedAt { get; set; }
        public DoctorReportType ReportType { get; set; }
        public double? MorningReportDistance { get; set; }
        public double? EveningReportDistance { get; set; }
    }
}
