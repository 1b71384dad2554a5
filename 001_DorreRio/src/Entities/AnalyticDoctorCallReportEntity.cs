/*
 * Maps one AnalyticDoctorCallReport row for sqlite-net. Each report has an auto-increment integer
 * key, which stays null until the row is inserted, and a GUID that must be unique across the
 * table. The sample count and the coordinates are nullable, so those values can be absent.
 */
using System;

using DorreRio.Enums;

using SQLite;

namespace DorreRio.Entities
{
    [Table("AnalyticDoctorCallReport")]
    public class AnalyticDoctorCallReportEntity
    {
        [PrimaryKey, AutoIncrement]
        public int? AnalyticDoctorCallReportId { get; set; } = null;

        /// <summary>
        /// A second row with the same GUID violates the unique index, so each report needs its own
        /// value before it is inserted.
        /// </summary>
        [Unique]
        public Guid AnalyticDoctorCallReportGuid { get; set; }

        public string UserEmailAddress { get; set; }
        public string DoctorCode { get; set; }
        public string DoctorName { get; set; }
        public string ProductCode { get; set; }
        public int? SamplesDroped { get; set; }
        public string Feedback { get; set; }
        public string RemarksId { get; set; }
        public string SeniorAccompaniedId { get; set; }
        public double? DeviceLatitude { get; set; }
        public double? DeviceLongitude { get; set; }
        public double? MorningReportDistance { get; set; }
        public double? EveningReportDistance { get; set; }
        public DateTime CreatedAt { get; set; }
        public DoctorReportType ReportType { get; set; }
    }
}
