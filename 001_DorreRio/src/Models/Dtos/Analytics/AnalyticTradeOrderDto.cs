/*
 * One product line of a trade order in analytics, keyed by the order's Guid, with an optional
 * sub-customer Guid and name. Quantity, stock, bonus and discount are nullable ints, so unfilled
 * values stay null rather than zero. IsSync is an int, not a bool.
 */
using System;

namespace DorreRio.Models.Dtos.Analytics
{
    public class AnalyticTradeOrderDto
    {
        public Guid TradeOrderGuid { get; set; }
        public string CustomerName { get; set; }
        public Guid? SubCustomerGuid  { get; set; }
        public string SubCustomer { get; set; }
        public string ProductCode { get; set; }
        public string ProductName { get; set; }
        public int? OrderQuantity { get; set; }
        public int? Stock { get; set; }
        public int? Bonus { get; set; }
        public int? DiscountValue { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public DateTime CreatedAt { get; set; }
        public int IsSync { get; set; }
    }
}
