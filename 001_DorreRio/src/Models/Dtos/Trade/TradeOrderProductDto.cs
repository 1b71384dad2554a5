/*
 * A product that can be ordered: Guid, code and name.
 */
using System;

namespace DorreRio.Models.Dtos.Trade
{
   public class TradeOrderProductDto
    {
        public Guid Guid { get; set; }
        public string ProductCode { get; set; }
        public string Name { get; set; }
    }
}
