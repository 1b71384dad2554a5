/*
 * One bandwidth usage record for sync; properties without an attribute keep their C# names as JSON
 * keys, while Email, LevelId and ApiName are renamed.
 */
using Newtonsoft.Json;
using System;

namespace DorreRio.Models.Requests
{
    public class BandwidthConsumptionSyncUpRequest
    {
        public string DeviceId { get; set; }

        [JsonProperty("Email")]
        public string EmailAddress { get; set; }

        [JsonProperty("LevelId")]
        public string LevelCode { get; set; }

        [JsonProperty("ApiName")]
        public string Api { get; set; }

        public string Download { get; set; }

        public string Upload { get; set; }

        /// <summary>
        /// Non-nullable, so an unset timestamp still goes out as DateTime.MinValue.
        /// </summary>
        public DateTime CreatedAt { get; set; }

        public DateTime CalculatedCreatedAt { get; set; }
    }
}
