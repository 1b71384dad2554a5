using System;

namespace DorreRio.Models.Requests.Trade
{
    /// <summary>
    /// Child line of a competitor report; it has no Guid of its own and is linked only through
    /// TradeCompetitorReportGuid.
    /// </summary>
    public class SaveTradeCompetitorProductReportRequest
    {
        public Guid TradeCompetitorReportGuid { get; set; }
        public string ProductName { get; set; }
        public int RxStatus { get; set; }
        public int Quantity { get; set; }
        public string ActivityRemarks { get; set; }
        public string Remarks { get; set; }
        public SaveImageRequest Image { get; set; }
    }
}
