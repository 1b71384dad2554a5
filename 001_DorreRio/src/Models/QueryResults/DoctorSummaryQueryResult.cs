/*
 * Summary row for one doctor: the visit count, specialty, class, working area and last call time,
 * plus the TotalDays and TotalReportings counters.
 */
using System;

namespace DorreRio.Models.QueryResults
{
    public class DoctorSummaryQueryResult
    {
        public int VisitCount { get; set; }

        public string DoctorCode { get; set; }
        public string DoctorName { get; set; }
        public string Specialty { get; set; }
        public string Class { get; set; }
        public DateTime LastCalled { get; set; }
        public string WorkingArea { get; set; }

        public int TotalDays { get; set; }
        public int TotalReportings { get; set; }
    }
}
