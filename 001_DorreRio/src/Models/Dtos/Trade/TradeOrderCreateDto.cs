/*
 * One order line to create. Quantity and Bonus are plain ints here but int? in
 * TradeOrderSelectedProductDto, so a null there needs a value before it is copied.
 */
using System;

namespace DorreRio.Models.Dtos.Trade
{
    public class TradeOrderCreateDto
    {
        public Guid TradeOrderGuid { get; set; }
        public string ProductCode { get; set; }
        public string ProductName { get; set; }
        public int Quantity { get; set; }
        public double? DiscountValue { get; set; }
        public double? Price { get; set; }
        public int Bonus { get; set; }
    }
}
