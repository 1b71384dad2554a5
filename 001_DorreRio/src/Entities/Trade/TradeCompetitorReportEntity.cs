/*
 * Trade competitor report header for a customer and product. It records the user email, optional
 * coordinates, a nullable mock-location flag, an address and mobile creation times.
 */
using SQLite;
using System;

namespace DorreRio.Entities.Trade
{
    [Table("TradeCompetitorReport")]
    public class TradeCompetitorReportEntity
    {
        [PrimaryKey]
        [AutoIncrement]
        public int? Id { get; set; }

        /// <summary>
        /// The Guid is unique across the table, and product lines refer to a report by this value.
        /// </summary>
        [Unique]
        public Guid Guid { get; set; }
        public string UserEmail { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerName { get; set; }
        public string ProductCode { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        /// <summary>
        /// IsMockLocation is a nullable bool, so a report can leave it unset.
        /// </summary>
        public bool? IsMockLocation { get; set; }
        public string Address { get; set; }
        public DateTime CreatedMobileDatetime { get; set; }
        public DateTime CalculatedCreatedMobileDatetime { get; set; }


    }
}
