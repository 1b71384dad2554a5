/*
 * Describes one institute call report by a field force user for a customer: the accompanying
 * senior, optional department person and project guids, notes, image name and location.
 */
using System;

namespace DorreRio.Models.Response.Trade
{
    public class AnalyticCustomerCallReportInstituteResponse
    {
        public Guid Guid { get; set; }
        public string FieldForceEmailAddress { get; set; } = null!;
        public string CustomerCode { get; set; } = null!;
        public string? CustomerName { get; set; }
        public string SeniorAccompaniedCode { get; set; } = null!;
        public Guid? DepartmentWithPersonGuid { get; set; }
        public Guid? ProjectGuid { get; set; }
        public string? RemarksCode { get; set; }
        public string? WorkPurpose { get; set; }
        public string? Feedback { get; set; }
        public string? ImageName { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        /// <summary>
        /// CreatedMobileDatetime and CalculatedCreatedMobileDatetime are separate values; each is
        /// read as given, and neither is derived here.
        /// </summary>
        public DateTime CreatedMobileDatetime { get; set; }
        public DateTime CalculatedCreatedMobileDatetime { get; set; }
    }
}
