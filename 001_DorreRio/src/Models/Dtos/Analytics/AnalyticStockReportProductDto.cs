/*
 * Per-product line of a customer stock report: in-stock, expired and near-expiry counts, batch,
 * gimmicks, shelf placement, feedback, and Rx status with remarks. IsSync is an int here, while
 * the call report DTOs use a bool.
 */
namespace DorreRio.Models.Dtos.Analytics
{
    public class AnalyticStockReportProductDto
    {
        public string CustomerCode { get; set; }
        public string CustomerName { get; set; }
        public string ProductCode { get; set; }
        public string ProductName { get; set; }
        public int InStock { get; set; }
        public int ExpiredQuantity { get; set; }
        public int NearExpiry { get; set; }
        public string BatchNo { get; set; }
        public int Gimmicks { get; set; }
        public string FeedBack { get; set; }
        public string ShelvePlacement { get; set; }
        public int RxStatus { get; set; }
        public string RxRemarks { get; set; }
        public int IsSync { get; set; }
    }
}
