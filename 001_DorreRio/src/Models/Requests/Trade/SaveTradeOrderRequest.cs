/*
 * Saves one trade order line: the customer, an optional sub-customer Guid, the product, order
 * quantity, bonus, optional discount and price, the location and two creation timestamps.
 */
using DorreRio.Models.Requests.Trade;
using System;

namespace DorreRio.Models.Requests.Trade
{
    public class SaveTradeOrderRequest
    {
        public Guid Guid { get; set; }
        public string UserEmail { get; set; }
        public string CustomerCode { get; set; }
        public Guid? SubCustomerGuid { get; set; }
        public string CustomerName { get; set; }
        public string ProductCode { get; set; }
        public int OrderQuantity { get; set; }
        public int Bonus { get; set; }
        /// <summary>
        /// DiscountValue and Price are nullable, while OrderQuantity and Bonus default to 0.
        /// </summary>
        public double? DiscountValue { get; set; }
        public double? Price { get; set; }
        public SaveLocationRequest Location { get; set; }
        public DateTime CreatedMobileDatetime { get; set; }
        public DateTime CalculatedCreatedMobileDatetime { get; set; }
    }
}
