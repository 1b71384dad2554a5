/*
 * One chemist visit report with feedback, order outcome and location. Keys are camelCase from
 * attributes, except is_mock_location, which is snake_case.
 */
using DorreRio.Enums;
using Newtonsoft.Json;
using System;

namespace DorreRio.Models.Requests
{
    public class FMCGRequest
    {
        [JsonProperty("uuid")]
        public Guid Uuid { get; set; }

        [JsonProperty("emailAddress")]
        public string EmailAddress { get; set; }

        [JsonProperty("levelCode")]
        public string LevelCode { get; set; }

        [JsonProperty("chemistCode")]
        public string ChemistCode { get; set; }

        [JsonProperty("chemistName")]
        public string ChemistName { get; set; }

        [JsonProperty("feedback")]
        public string Feedback { get; set; }

        [JsonProperty("seniorAccompaniedId")]
        public string SeniorAccompaniedId { get; set; }

        /// <summary>
        /// Plain bool, so false is sent whenever it is not set.
        /// </summary>
        [JsonProperty("isPopMaterial")]
        public bool IsPopMaterial { get; set; }

        /// <summary>
        /// Both order fields are nullable enums, so a report can carry no order outcome. Newtonsoft
        /// writes null for them unless the settings drop nulls.
        /// </summary>
        [JsonProperty("orderStatus")]
        public OrderStatus? OrderStatus { get; set; }

        [JsonProperty("orderRejectReason")]
        public OrderRejectReason? OrderRejectReason { get; set; }

        /// <summary>
        /// Coordinates are strings here, as in the chemist exception request.
        /// </summary>
        [JsonProperty("latitude")]
        public string Latitude { get; set; }

        [JsonProperty("longitude")]
        public string Longitude { get; set; }

        [JsonProperty("is_mock_location")]
        public bool IsMockLocation { get; set; }

        [JsonProperty("createdAt")]
        public DateTime CreatedAt { get; set; }

        [JsonProperty("calculatedCreatedAt")]
        public DateTime CalculatedCreatedAt { get; set; }
    }
}
