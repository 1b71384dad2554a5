/*
 * A sub-customer under a customer code, with address, last call date and feedback, class and
 * optional coordinates. LastCalled is null when no date is stored.
 */
using System;

namespace DorreRio.Models.Dtos.Trade
{
    public class SubCustomerDto
    {
        public Guid Guid { get; set; }
        public string CustomerCode { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public DateTime? LastCalled { get; set; }
        public string LastFeedback { get; set; }
        public string SubCustomerClass { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
    }
}
