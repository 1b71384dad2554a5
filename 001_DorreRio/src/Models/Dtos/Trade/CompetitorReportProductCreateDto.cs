/*
 * Describes one competitor product observed in a report: name, int RxStatus, quantity, remarks and
 * an optional image to create.
 */
using System;

namespace DorreRio.Models.Dtos.Trade
{
    public class CompetitorReportProductCreateDto
    {
        public Guid TradeCompetitorReportGuid { get; set; }

        public string CompetitorProductName { get; set; }

        public int RxStatus { get; set; }
        
        public int Quantity { get; set; }

        public string ActivityRemarks { get; set; }

        public string Remarks { get; set; }

        /// <summary>
        /// An ImageCreateDto made with its default initializer gets its own fresh Guid.
        /// </summary>
        public ImageCreateDto Image { get; set; }
    }
}
