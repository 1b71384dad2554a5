/*
 * Describes a new competitor report: a Guid, the user and customer, a product code, the captured
 * location, the competitor products observed, and mobile and calculated creation times.
 */
using System;
using System.Collections.Generic;

namespace DorreRio.Models.Dtos.Trade
{
    public class CompetitorReportCreateDto
    {
        public Guid Guid { get; set; }

        public string UserEmail { get; set; }

        public string CustomerCode { get; set; }
        
        public string CustomerName { get; set; }

        public string ProductCode { get; set; }

        public LocationCreateDto Location { get; set; }

        /// <summary>
        /// The product entries carry their own TradeCompetitorReportGuid. Nothing here sets it from
        /// this report's Guid.
        /// </summary>
        public IEnumerable<CompetitorReportProductCreateDto> CompetitorProduct { get; set; }

        public DateTime CreatedMobileDatetime { get; set; }

        public DateTime CalculatedCreatedMobileDatetime { get; set; }
    }
}
