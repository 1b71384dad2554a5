/*
 * Customer header for a report, holding the user email, customer code and name, two creation
 * timestamps and location details held as separate fields.
 */
using DorreRio.Models.Requests.KeyPerformance;
using DorreRio.Models.Requests.Trade;
using System;

namespace DorreRio.Models.Requests.Trade
{
    public class SaveTPOSMCustomerRequest
    {
        public Guid Guid { get; set; }
        public string UserEmailAddress { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerName { get; set; }
        public DateTime CreatedMobileDatetime { get; set; }
        public DateTime CalculatedCreatedMobileDatetime { get; set; }
        /// <summary>
        /// The coordinates, mock flag and address sit directly on this type rather than in a
        /// SaveLocationRequest. IsMockLocation is nullable, so it may be absent.
        /// </summary>
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public bool? IsMockLocation { get; set; }
        public string Address { get; set; }
    }
}
