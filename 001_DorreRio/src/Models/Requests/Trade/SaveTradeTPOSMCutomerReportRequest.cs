/*
 * Saves a customer report with the user email, customer, location and two creation timestamps, and
 * nests its product rows in Product.
 */
using DorreRio.Models.Requests.Trade;
using System;
using System.Collections.Generic;

namespace DorreRio.Models.Requests.Trade
{
    public class SaveTradeTPOSMCutomerReportRequest
    {
        public Guid Guid { get; set; }
        public string UserEmail { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerName { get; set; }
        public SaveLocationRequest Location { get; set; }
        public DateTime CreatedMobileDatetime { get; set; }
        public DateTime CalculatedCreatedMobileDatetime { get; set; }
        /// <summary>
        /// Product is not initialized, so it is null when the payload omits it.
        /// </summary>
        public IEnumerable<SaveTradeTPOSMCustomerProductRequest> Product { get; set; }
    }
}
