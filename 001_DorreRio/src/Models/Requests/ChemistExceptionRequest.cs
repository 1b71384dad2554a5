/*
 * One chemist exception record sent as flat Newtonsoft.Json fields: reporter, customer, feedback,
 * location and an optional image. Each key comes from its own attribute. The keys are camelCase
 * except is_mock_location, which is snake_case, so a single serializer naming policy would not
 * produce this shape.
 */
using DorreRio.Enums;
using Newtonsoft.Json;
using System;

namespace DorreRio.Models.Requests
{
    public class ChemistExceptionRequest
    {
        [JsonProperty("uuid")]
        public Guid Uuid { get; set; }

        [JsonProperty("emailAddress")]
        public string EmailAddress { get; set; }

        [JsonProperty("levelCode")]
        public string LevelCode { get; set; }

        [JsonProperty("customerName")]
        public string CustomerName { get; set; }

        [JsonProperty("customerCode")]
        public string CustomerCode { get; set; }

        [JsonProperty("address")]
        public string Address { get; set; }

        [JsonProperty("feedback")]
        public string Feedback { get; set; }

        [JsonProperty("exceptionCode")]
        public string ExceptionCode { get; set; }

        [JsonProperty("exceptionName")]
        public string ExceptionName { get; set; }

        [JsonProperty("meetingWith")]
        public string MeetingWith { get; set; }

        [JsonProperty("visitorFeedback")]
        public string VisitorFeedback { get; set; }

        [JsonProperty("seniorAccompaniedId")]
        public string SeniorAccompaniedId { get; set; }

        /// <summary>
        /// Coordinates travel as strings, not numbers, so nothing here checks their format.
        /// </summary>
        [JsonProperty("latitude")]
        public string Latitude { get; set; }

        [JsonProperty("longitude")]
        public string Longitude { get; set; }

        [JsonProperty("is_mock_location")]
        public bool IsMockLocation { get; set; }

        [JsonProperty("imageName")]
        public string ImageName { get; set; }

        /// <summary>
        /// Nullable enum. With no converter on the property, Newtonsoft writes its numeric value
        /// unless the serializer settings add a string converter.
        /// </summary>
        [JsonProperty("imageType")]
        public ImageType? ImageType { get; set; }

        /// <summary>
        /// Both timestamps are non-nullable DateTime values, so each one is sent even if the caller
        /// never set it.
        /// </summary>
        [JsonProperty("createdAt")]
        public DateTime CreatedAt { get; set; }

        [JsonProperty("calculatedCreatedAt")]
        public DateTime CalculatedCreatedAt { get; set; }
    }
}
