/*
 * SQLite row in AnalyticCustomerCallReportInstitute for an institute call report, with Id, Guid,
 * AppUserId and timestamps taken from BaseEntity. Codes, project and department Guids, work
 * purpose, feedback, an image name and an optional position describe the visit.
 */
using DorreRio.Entities.Base;
using System;
using SQLite;

namespace DorreRio.Entities.Analytics.Trade
{
    [Table("AnalyticCustomerCallReportInstitute")]
    public class AnalyticCustomerCallReportInstituteEntity : BaseEntity
    {
        public string FieldForceEmailAddress { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerName { get; set; }
        public string SeniorAccompaniedCode { get; set; }
        public string RemarksCode { get; set; }
        public Guid? DepartmentWithPersonGuid { get; set; }
        public Guid? ProjectGuid { get; set; }
        public string WorkPurpose { get; set; }
        public string Feedback { get; set; }
        public string ImageName { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        /// <summary>
        /// The raw mobile time and the calculated time are stored side by side, and this class does
        /// not derive one from the other.
        /// </summary>
        public DateTime CreatedMobileDatetime { get; set; }
        public DateTime CalculatedCreatedMobileDatetime { get; set; }
    }
}
