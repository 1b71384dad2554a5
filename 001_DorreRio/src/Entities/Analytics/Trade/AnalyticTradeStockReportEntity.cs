/*
 * Maps to the SQLite table AnalyticStockReport and holds one product's stock check at a customer.
 * It records stock on hand, expired and near-expiry counts, batch, gimmicks, shelf placement, Rx
 * status and remarks, and an optional position. The key and audit columns come from BaseEntity.
 */
using DorreRio.Entities.Base;
using System;
using SQLite;

namespace DorreRio.Entities.Analytics.Trade
{
    [Table("AnalyticStockReport")]
    public class AnalyticTradeStockReportEntity : BaseEntity
    {
        public string FieldForceEmailAddress { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerName { get; set; }
        public string ProductCode { get; set; }
        /// <summary>
        /// Every count is nullable, so NULL means not recorded, as distinct from zero.
        /// </summary>
        public int? InStock { get; set; }
        public int? ExpiredQuantity { get; set; }
        public int? NearExpiry { get; set; }
        public string BatchNo { get; set; }
        public int? Gimmicks { get; set; }
        public string FeedBack { get; set; }
        public string ShelvePlacement { get; set; }
        public int? RxStatus { get; set; }
        public string RxRemarks { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public DateTime CreatedMobileDatetime { get; set; }
    }
}
