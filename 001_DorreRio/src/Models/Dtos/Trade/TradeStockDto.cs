/*
 * Pairs a product Guid with its name.
 */
using System;

namespace DorreRio.Models.Dtos.Trade
{
    public class TradeStockDto
    {
        public Guid ProductGuid { get; set; }
        public string ProductName { get; set; }
    }
}
