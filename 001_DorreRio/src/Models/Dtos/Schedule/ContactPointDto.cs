/*
 * A contact point with its type, an active flag and latitude and longitude as nullable doubles,
 * either of which may be null.
 */
using DorreRio.Enums;
using System;

namespace DorreRio.Models.Dtos.Schedule
{
    public class ContactPointDto
    {
        public Guid ContactPointGuid { get; set; }
        public string ContactPoint { get; set; }
        public ContactPointType Type { get; set; }
        public bool IsActive { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
    }
}
