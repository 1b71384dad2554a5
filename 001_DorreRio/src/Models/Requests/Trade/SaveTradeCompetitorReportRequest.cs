/*
 * Saves a competitor report for a customer and one product code, with the location, two creation
 * timestamps and a list of competitor product lines.
 */
using DorreRio.Models.Requests.Trade;
using System;
using System.Collections.Generic;

namespace DorreRio.Models.Requests.Trade
{
    public class SaveTradeCompetitorReportRequest
    {
        public Guid Guid { get; set; }
        public string UserEmail { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerName { get; set; }
        public string ProductCode { get; set; }
        public DateTime CreatedMobileDatetime { get; set; }
        public DateTime CalculatedCreatedMobileDatetime { get; set; }
        public SaveLocationRequest Location { get; set; }
        /// <summary>
        /// This list has no initializer, so it is null when the payload omits it.
        /// </summary>
        public IEnumerable<SaveTradeCompetitorProductReportRequest> CompetitorProducts { get; set; }
    }
}
