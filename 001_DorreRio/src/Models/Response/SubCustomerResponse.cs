/*
 * Describes one sub-customer under a customer code: its code, name, address, class, coordinates,
 * active flag, last call date and last feedback.
 */
using System;

namespace DorreRio.Models.Response
{
    public class SubCustomerResponse
    {
        public Guid Guid { get; set; }
        public string? CustomerCode { get; set; }
        public string? Code { get; set; }
        public string? Name { get; set; }
        public string? Address { get; set; }
        /// <summary>
        /// Nullable, so a missing last call date reads as null, not as a default date.
        /// </summary>
        public DateTime? LastCalled { get; set; }
        public string? LastFeedback { get; set; }
        public string? SubCustomerClass { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public bool IsActive { get; set; }
    }
}
