/*
 * Holds one row of an institute customer call report result: the customer, the accompanying
 * senior, the linked department person and project, remarks, work purpose, feedback, device
 * coordinates and a sync flag.
 */
using System;

namespace DorreRio.Models.QueryResults
{
    public class AnalyticCustomerCallReportInstituteQueryResult
    {
        public Guid Guid { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerName { get; set; }
        public string SeniorAccompanied { get; set; }
        public string SeniorAccompaniedCode { get; set; }
        /// <summary>
        /// Nullable, so a call with no department person or project keeps null here rather than
        /// Guid.Empty.
        /// </summary>
        public Guid? DepartmentWithPersonGuid { get; set; }
        public string DepartmentPerson { get; set; }
        public Guid? ProjectGuid { get; set; }
        public string ProjectName { get; set; }
        public string RemarksCode { get; set; }
        public string Remarks { get; set; }
        public string WorkPurpose { get; set; }
        public string Feedback { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public DateTime CreatedMobileDatetime { get; set; }
        public bool IsSync { get; set; }
    }
}
