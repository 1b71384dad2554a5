/*
 * Describes one customer call report by a field force user, with remarks and senior accompanied as
 * both text and codes, plus visit status, visitor feedback and location.
 */
using System;

namespace DorreRio.Models.Response.Trade
{
    public class AnalyticCustomerCallReportResponse
    {
        public Guid Guid { get; set; }
        public string FieldForceEmailAddress { get; set; } = null!;
        public string CustomerCode { get; set; } = null!;
        public string? CustomerName { get; set; }
        public string? Remarks { get; set; }
        public string? SeniorAccompanied { get; set; }
        public string? RemarksCode { get; set; }
        public string? SeniorAccompaniedCode { get; set; }
        public string? VisitStatus { get; set; }
        public string? VisitorFeedback { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        /// <summary>
        /// Keeps two timestamps, CreatedAt and CreatedMobileDatetime, each filled from its own key.
        /// </summary>
        public DateTime CreatedAt { get; set; }
        public DateTime CreatedMobileDatetime { get; set; }
    }
}
