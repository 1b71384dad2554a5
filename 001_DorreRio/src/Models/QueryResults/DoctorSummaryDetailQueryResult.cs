/*
 * One detail row of a doctor summary: the product, the accompanying person, samples given as text
 * in SamplesDroped, and the CreatedAt and DoctorReportType of the report.
 */
using DorreRio.Enums;
using System;

namespace DorreRio.Models.QueryResults
{
    public class DoctorSummaryDetailQueryResult
    {
        public string ProductCode { get; set; }
        public string ProductName { get; set; }
        public string Accompanied { get; set; }
        public string SamplesDroped { get; set; }
        public DateTime CreatedAt { get; set; }
        public DoctorReportType ReportType { get; set; }
    }
}
