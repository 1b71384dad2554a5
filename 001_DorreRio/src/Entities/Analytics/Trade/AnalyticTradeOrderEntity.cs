/*
 * SQLite row in AnalyticTradeOrder for one ordered product at a customer, with optional
 * sub-customer, quantity, bonus, discount, price and position; the key and audit columns come from
 * BaseEntity.
 */
using DorreRio.Entities.Base;
using System;
using SQLite;

namespace DorreRio.Entities.Analytics.Trade
{
    [Table("AnalyticTradeOrder")]
    public class AnalyticTradeOrderEntity : BaseEntity
    {
        public string FieldForceEmailAddress { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerName { get; set; }
        public Guid? SubCustomerGuid { get; set; }
        public string ProductCode { get; set; }
        /// <summary>
        /// Quantity and money fields are nullable, so a missing value is stored as NULL instead of
        /// zero.
        /// </summary>
        public int? OrderQuantity { get; set; }
        public int? Bonus { get; set; }
        public double? DiscountValue { get; set; }
        public double? Price { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public DateTime CreatedMobileDatetime { get; set; }
    }
}
