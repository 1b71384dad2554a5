/*
 * Holds one product line in a doctor summary: the product, who accompanied, samples left as text,
 * creation time and report type.
 */
using DorreRio.Enums;
using System;

namespace DorreRio.Models
{
    public class DoctorSummaryDetailsDto
    {
        public string ProductCode { get; set; }
        public string ProductName { get; set; }
        public string Accompanied { get; set; }
        public string SamplesDroped { get; set; }
        public DateTime CreatedAt { get; set; }
        public DoctorReportType ReportType { get; set; }
    }
}
