/*
 * A product entry for stock reports: Guid, code and name.
 */
using System;

namespace DorreRio.Models.Dtos.Trade
{
    public class StockReportProductDto
    {
        public Guid Guid { get; set; }
        public string ProductCode { get; set; }
        public string Name { get; set; }
    }
}
