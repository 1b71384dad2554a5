/*
 * Carries one institute-level customer call report for analytics, pairing the reporting user's
 * email and the customer identity with project, department person, purpose and feedback text.
 * Latitude and Longitude are nullable, so a report without a location fix can still be
 * represented. Only the device-side timestamp is kept, next to a bool sync flag.
 */
using DorreRio.Enums;
using System;

namespace DorreRio.Models.Dtos.Analytics
{
    public class AnalyticCustomerCallReportInstituteDto
    {
        public Guid Guid { get; set; }
        public string UserEmail { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerName { get; set; }
        public string SeniorAccompanied { get; set; }
        public string ProjectName { get; set; }
        public string DepartmentPerson { get; set; }
        public string Remarks { get; set; }
        public string WorkPurpose { get; set; }
        public string Feedback { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public DateTime CreatedMobileDatetime { get; set; }
        public bool IsSync { get; set; }
    }
}
