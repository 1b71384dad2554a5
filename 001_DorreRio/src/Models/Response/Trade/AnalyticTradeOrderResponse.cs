/*
 * Describes one trade order line from a field force user for a customer and product: optional
 * sub-customer, quantity, bonus, discount, price and location.
 */
using System;
using System.Text.Json.Serialization;

namespace DorreRio.Models.Response.Trade
{
    public class AnalyticTradeOrderResponse
    {
        public Guid Guid { get; set; }
        [JsonPropertyName("fieldForceEmailAddress")]
        public string FieldForceEmailAddress { get; set; } = null!;
        public string CustomerCode { get; set; } = null!;
        public string CustomerName { get; set; } = null!;
        public Guid? SubCustomerGuid { get; set; }
        public string ProductCode { get; set; } = null!;
        /// <summary>
        /// Numeric fields are nullable, so an order line without a bonus or discount reads as null,
        /// not zero.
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
