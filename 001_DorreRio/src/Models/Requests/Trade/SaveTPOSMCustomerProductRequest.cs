/*
 * One product row under the report given by TPOSMReportGuid, with a unit type Guid, an int
 * quantity, feedback, an image name and two creation timestamps.
 */
using System;

namespace DorreRio.Models.Requests.Trade
{
    public class SaveTPOSMCustomerProductRequest
    {
        public Guid Guid { get; set; }
        public string ProductCode { get; set; }
        public Guid TPOSMReportGuid { get; set; }
        public Guid TypeOfUnitGuid { get; set; }
        public int Quantity { get; set; }
        public string Feedback { get; set; }
        public string ImageName { get; set; }
        public DateTime CreatedMobileDatetime { get; set; }
        public DateTime CalculatedCreatedMobileDatetime { get; set; }
    }
}
