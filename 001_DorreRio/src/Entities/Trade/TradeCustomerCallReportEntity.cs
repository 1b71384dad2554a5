/*
 * SQLite row in TradeCustomerCallReport for one trade customer visit. It holds visit status,
 * senior accompanied and remark codes, feedback, position with a mock-location flag and address,
 * an optional image, and both raw and calculated mobile timestamps.
 */
using System;
using SQLite;

namespace DorreRio.Entities.Trade
{
    [Table("TradeCustomerCallReport")]
    public class TradeCustomerCallReportEntity
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }

        [Unique]
        public Guid CustomerCallReportCreateGuid { get; set; }

        public string UserEmail { get; set; }

        public string CustomerCode { get; set; }

        public string CustomerName { get; set; }

        public string VisitStatus { get; set; }

        public string SeniorAccompaniedCode { get; set; }

        public string RemarkCode { get; set; }

        public string VisitorFeedback { get; set; }

        public double? Latitude { get; set; }

        public double? Longitude { get; set; }

        /// <summary>
        /// Nullable, so a report stored without a location check leaves it unset.
        /// </summary>
        public bool? IsMockLocation { get; set; }

        public string Address { get; set; }

        public DateTime CreatedMobileDatetime { get; set; }
        public DateTime CalculatedCreatedMobileDatetime { get; set; }

        public Guid? ImageGuid { get; set; }
        public string ImageName { get; set; }
    }
}
