/*
 * Maps to the TradeStockReport table and holds one product's stock check at a customer. It records
 * stock on hand, expired and near-expiry counts with the near-expiry date, gimmicks, Rx status and
 * remarks, batch, shelf placement and remarks. It also stores position, image details and
 * timestamps.
 */
using System;
using SQLite;

namespace DorreRio.Entities.Trade
{
    [Table("TradeStockReport")]
    public class TradeCustomerProductStockEntity
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }

        /// <summary>
        /// Unique Guid, so inserting a row whose Guid already exists fails with a constraint error.
        /// </summary>
        [Unique]
        public Guid StockReportGuid { get; set; }

        public string UserEmailAddress { get; set; }

        public string CustomerName { get; set; }

        public string CustomerCode { get; set; }

        public string ProductName { get; set; }

        public string ProductCode { get; set; }

        public int? InStock { get; set; }

        public int? ExpiredItems { get; set; }

        public int? NearExpiry { get; set; }

        public DateTime? NearExpiryDate { get; set; }

        public int? Gimmicks { get; set; }

        public int? RXStatus { get; set; }

        public string RXRemarks { get; set; }

        public string BatchNumber { get; set; }

        public string Remarks { get; set; }

        public string ShelvePlacement { get; set; }

        /// <summary>
        /// Unlike most trade entities here, the coordinates are non-nullable, so a row without a
        /// fix stores 0 for both.
        /// </summary>
        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public bool? IsMockLocation { get; set; }

        public string Address { get; set; }
        /// <summary>
        /// ImageGuid is not nullable, so every row carries some Guid value even without an image;
        /// ImagePath is stored beside the image name.
        /// </summary>
        public Guid ImageGuid { get; set; }
        public string ImageName { get; set; }

        public string ImagePath { get; set; }
        public DateTime CreatedMobileDatetime { get; set; }
        public DateTime CalculatedCreatedMobileDatetime { get; set; }
    }
}
