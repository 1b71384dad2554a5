/*
 * Trade customer call report: customer, optional visit status, accompaniment, remarks, feedback,
 * location, timestamps and image. There are no attributes, so JSON keys match the property names.
 */
using DorreRio.Enums;
using System;

namespace DorreRio.Models.Requests.Trade
{
    public class SaveCustomerCallReportRequest
    {
        public Guid Guid { get; set; }

        public string UserEmail { get; set; }

        public string CustomerCode { get; set; }

        public string CustomerName { get; set; }

        /// <summary>
        /// Nullable enum, so a report may be sent with no visit status.
        /// </summary>
        public TradeVisitStatuses? VisitStatus { get; set; }

        public string SeniorAccompaniedCode { get; set; }

        public string RemarksCode { get; set; }

        public string VisitorFeedback { get; set; }

        public SaveLocationRequest Location { get; set; }

        public DateTime CreatedMobileDatetime { get; set; }

        public DateTime CalculatedCreatedMobileDatetime { get; set; }

        public SaveImageRequest Image { get; set; }
    }
}
