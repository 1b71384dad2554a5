/*
 * Carries one chemist record under camelCase keys for Newtonsoft.Json. It holds the user's email
 * and level, the chemist, feedback, order fields, coordinates and two creation times.
 */
using System;
using DorreRio.Enums;
using DorreRio.Helpers;
using Newtonsoft.Json;

namespace DorreRio.Models.Response
{
    public class FMCGResponse
    {
        /// <summary>
        /// Non-nullable, so a record without uuid reads as Guid.Empty.
        /// </summary>
        [JsonProperty(PropertyName = "uuid")]
        public Guid Uuid { get; set; }

        [JsonProperty(PropertyName = "emailAddress")]
        public string EmailAddress { get; set; }

        [JsonProperty(PropertyName = "levelCode")]
        public string LevelCode { get; set; }

        [JsonProperty(PropertyName = "chemistCode")]
        public string ChemistCode { get; set; }

        [JsonProperty(PropertyName = "chemistName")]
        public string ChemistName { get; set; }

        [JsonProperty(PropertyName = "feedback")]
        public string Feedback { get; set; }

        [JsonProperty(PropertyName = "seniorAccompaniedId")]
        public string SeniorAccompaniedId { get; set; }

        [JsonProperty(PropertyName = "isPopMaterial")]
        public bool IsPopMaterial { get; set; }

        /// <summary>
        /// This and OrderRejectReason are nullable enums. Each is null when its key is missing or
        /// null, so a record can carry no order status and no reject reason.
        /// </summary>
        [JsonProperty(PropertyName = "orderStatus")]
        public OrderStatus? OrderStatus { get; set; }

        [JsonProperty(PropertyName = "orderRejectReason")]
        public OrderRejectReason? OrderRejectReason { get; set; }

        /// <summary>
        /// Both coordinates are held as text, so any numeric use needs parsing first.
        /// </summary>
        [JsonProperty(PropertyName = "latitude")]
        public string Latitude { get; set; }

        [JsonProperty(PropertyName = "longitude")]
        public string Longitude { get; set; }

        [JsonProperty(PropertyName = "createdAt")]
        public DateTime CreatedAt { get; set; }

        [JsonProperty(PropertyName = "calculatedCreatedAt")]
        public DateTime CalculatedCreatedAt { get; set; }
    }
}
