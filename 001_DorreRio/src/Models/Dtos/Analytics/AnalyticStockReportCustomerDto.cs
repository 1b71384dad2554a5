/*
 * One customer row of a stock report analytic, keyed by the report's Guid, with its creation time
 * and an optional location.
 */
using System;

namespace DorreRio.Models.Dtos.Analytics
{
    public class AnalyticStockReportCustomerDto
    {
        public Guid StockReportGuid { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerName { get; set; }
        public DateTime CreatedAt { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
    }
}
