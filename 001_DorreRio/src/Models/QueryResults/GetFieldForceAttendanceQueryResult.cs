/*
 * Attendance row linking a field force member's code, email, name and level code to a doctor code.
 * It also carries the report's CreatedAt and DoctorReportType and nullable morning and evening
 * distances.
 */
using System;
using DorreRio.Enums;

namespace DorreRio.Models.QueryResults
{
    public class GetFieldForceAttendanceQueryResult
    {
        public string FieldForceCode { get; set; }
        public string FieldForceEmail { get; set; }
        public string FieldForceName { get; set; }
        public string FieldForceLevelCode { get; set; }
        public string DoctorCode { get; set; }
        public double? MorningReportDistance { get; set; }
        public double? EveningReportDistance { get; set; }
        public DateTime CreatedAt { get; set; }
        public DoctorReportType ReportType { get; set; }
    }
}
