/*
 * SQLite row in AnalyticCustomerCallReport holding one customer call report tied to a field-force
 * email address; the key, Guid, user and timestamps come from BaseEntity.
 */
using DorreRio.Entities.Base;
using System;
using SQLite;

namespace DorreRio.Entities.Analytics.Trade
{
    [Table("AnalyticCustomerCallReport")]
    public class AnalyticCustomerCallReportEntity : BaseEntity
    {
        public string FieldForceEmailAddress { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerName { get; set; }
        public string Remarks { get; set; }
        public string SeniorAccompanied { get; set; }
        public string VisitStatus { get; set; }
        public string VisitorFeedback { get; set; }
        /// <summary>
        /// The coordinates are nullable, so a report can be stored without a location fix.
        /// </summary>
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public DateTime CreatedMobileDatetime { get; set; }
    }
}
