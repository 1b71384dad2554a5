/*
 * Same shape as SaveTPOSMCustomerProductRequest, except that Quantity is a double here, so
 * fractional quantities are accepted.
 */
using System;

namespace DorreRio.Models.Requests.Trade
{
    public class SaveTradeTPOSMCustomerProductRequest
    {
        public Guid Guid { get; set; }
        public string ProductCode { get; set; }
        public Guid TPOSMReportGuid { get; set; }
        public Guid TypeOfUnitGuid { get; set; }
        public double Quantity { get; set; }
        public string Feedback { get; set; }
        public string ImageName { get; set; }
        public DateTime CreatedMobileDatetime { get; set; }
        public DateTime CalculatedCreatedMobileDatetime { get; set; }
    }
}
