/*
 * Stores one device location reading in the SQLite table GeoLocation and serializes it under its
 * own JSON names. The auto-increment key is left out of JSON. CreatedAt carries a unique index, so
 * a second row with the same CreatedAt is rejected on insert. Position fields are strings.
 */
using Newtonsoft.Json;
using SQLite;
using System;

namespace DorreRio.Models
{
    [Table("GeoLocation")]
    public class GeoLocation
    {
        [JsonIgnore][PrimaryKey][AutoIncrement] public int? UserLocationId { get; set; }
        [JsonProperty("Email")] public string EmailAddress { get; set; }
        public string UserName { get; set; }
        [JsonProperty("LevelId")] public string LevelCode { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string Address { get; set; }
        public string Speed { get; set; }
        public string Heading { get; set; }
        public string Altitude { get; set; }
        public string Accuracy { get; set; }
        public string AltitudeAccuracy { get; set; }
        [Unique][JsonProperty("MblDateTime")] public DateTime CreatedAt { get; set; }
        [JsonProperty("CalculatedMobileDateTime")] public DateTime CalculatedCreatedAt { get; set; }
    }
}
