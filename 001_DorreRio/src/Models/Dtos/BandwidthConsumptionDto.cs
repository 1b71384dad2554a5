/*
 * Records download and upload amounts, kept as text, for one Api value on a device and user, with
 * a nullable id and two timestamps, CreatedAt and CalculatedCreatedAt.
 */
using System;

namespace DorreRio.Models.Dtos
{
    public class BandwidthConsumptionDto
    {
        public int? BandWidthConsumptionId { get; set; }
        public string DeviceId { get; set; }
        public string EmailAddress { get; set; }
        public string LevelCode { get; set; }
        public string Api { get; set; }
        public string Download { get; set; }
        public string Upload { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime CalculatedCreatedAt { get; set; }
    }
}
