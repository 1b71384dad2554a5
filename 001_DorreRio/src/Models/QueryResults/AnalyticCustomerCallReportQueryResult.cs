/*
 * Holds one row of a customer call report tied to a field force member by email, with remarks,
 * visit status and visitor feedback. It keeps both CreatedMobileDatetime and CreatedAt, and its
 * coordinates are nullable, so a row without them holds null rather than 0.
 */
using System;

namespace DorreRio.Models.QueryResults
{
    public class AnalyticCustomerCallReportQueryResult
    {
        public Guid Guid { get; set; }
        public string FieldForceEmailAddress { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerName { get; set; }
        public string Remarks { get; set; }
        public string SeniorAccompanied { get; set; }
        public string VisitStatus { get; set; }
        public string VisitorFeedback { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public DateTime CreatedMobileDatetime { get; set; }
        public DateTime CreatedAt { get; set; }
        public bool IsSync { get; set; }
    }
}
