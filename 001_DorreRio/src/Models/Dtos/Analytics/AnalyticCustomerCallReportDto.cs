/*
 * Flat carrier for one customer call report row in analytics: customer identity, visit outcome,
 * free-text notes, server and device timestamps, an attached image and a bool sync flag.
 * VisitStatus is nullable, so a report may carry no status.
 */
using DorreRio.Enums;
using System;

namespace DorreRio.Models.Dtos.Analytics
{
    public class AnalyticCustomerCallReportDto
    {
        public Guid Guid { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerName { get; set; }
        public TradeVisitStatuses? VisitStatus { get; set; }
        public string SeniorAccompanied { get; set; }
        public string Remark { get; set; }
        public string VisitorFeedback { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime CreatedMobileDatetime { get; set; }
        public ImageDto Image { get; set; }
        public bool IsSync { get; set; }
    }
}
