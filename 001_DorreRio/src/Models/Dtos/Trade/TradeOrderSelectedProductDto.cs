/*
 * A product picked for an order, with every field nullable so quantity, bonus, discount and price
 * can stay blank.
 */
using System;

namespace DorreRio.Models.Dtos.Trade
{
   public class TradeOrderSelectedProductDto
    {
        public Guid? TradeOrderGuid { get; set; }
        public string ProductCode { get; set; }
        public string ProductName { get; set; }
        public int? Quantity { get; set; }
        public int? Bonus { get; set; }
        public double? DiscountValue { get; set; }
        public double? Price { get; set; }
    }
}
