/*
 * Saves a stock report for one product at a customer. It holds the in-stock, expired and
 * near-expiry quantities with the near-expiry date, gimmicks, Rx status and remarks, batch number,
 * feedback, shelf placement, location, an image and two creation timestamps.
 */
using DorreRio.Models.Requests.Trade;
using System;

namespace DorreRio.Models.Requests.Trade
{
    public class SaveStockReportRequest
    {
        public Guid Guid { get; set; }
        public string ProductCode { get; set; }
        /// <summary>
        /// The counts and the near-expiry date are nullable, so an unanswered item stays null
        /// rather than 0.
        /// </summary>
        public int? InStock { get; set; }
        public int? ExpiredQuantity { get; set; }
        public int? NearExpiry { get; set; }
        public DateTime? NearExpiryDate { get; set; }
        public int? Gimmicks { get; set; }
        public int? RxStatus { get; set; }
        public string RxRemarks { get; set; }
        public string BatchNo { get; set; }
        public string FeedBack { get; set; }
        public string ShelvePlacement { get; set; }
        public SaveLocationRequest Location { get; set; }
        public SaveImageRequest Image { get; set; }
        public DateTime CreatedMobileDatetime { get; set; }
        public DateTime CalculatedCreatedMobileDatetime { get; set; }
        public string UserEmail { get; set; }
        public string CustomerName { get; set; }
        public string CustomerCode { get; set; }
    }
}
