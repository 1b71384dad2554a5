/*
 * Query for trade orders by user, level code and an optional LastUpdatedAt. Its key names come
 * from System.Text.Json attributes, which Newtonsoft.Json ignores.
 */
using System;
using System.Text.Json.Serialization;

namespace DorreRio.Models.Requests.Trade
{
    public class GetTradeOrderRequest
    {
        [JsonPropertyName("UserEmail")]
        public string FieldForceEmailAddress { get; set; }

        [JsonPropertyName("LevelCode")]
        public string LevelCode { get; set; }

        [JsonPropertyName("LastUpdatedAt")]
        public DateTime? LastUpdatedAt { get; set; }
    }
}
