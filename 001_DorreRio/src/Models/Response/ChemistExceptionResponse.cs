/*
 * Binds one record to JSON through Newtonsoft.Json, with each property tied to a camelCase key by
 * its JsonProperty attribute. Renaming a property leaves the wire format unchanged, but editing a
 * key string breaks the binding for whatever sends or reads that key. The record holds an id,
 * customer and visit text, coordinates, an optional image reference and two timestamps, and it has
 * no logic of its own.
 */
using DorreRio.Enums;
using Newtonsoft.Json;
using System;

namespace DorreRio.Models.Response
{
    public class ChemistExceptionResponse
    {
        [JsonProperty(PropertyName = "uuid")]
        public Guid Uuid { get; set; }

        [JsonProperty(PropertyName = "emailAddress")]
        public string EmailAddress { get; set; }

        [JsonProperty(PropertyName = "levelCode")]
        public string LevelCode { get; set; }

        [JsonProperty(PropertyName = "customerName")]
        public string CustomerName { get; set; }

        [JsonProperty(PropertyName = "customerCode")]
        public string CustomerCode { get; set; }

        [JsonProperty(PropertyName = "address")]
        public string Address { get; set; }

        [JsonProperty(PropertyName = "feedback")]
        public string Feedback { get; set; }

        [JsonProperty(PropertyName = "exceptionCode")]
        public string ExceptionCode { get; set; }

        [JsonProperty(PropertyName = "exceptionName")]
        public string ExceptionName { get; set; }

        [JsonProperty(PropertyName = "meetingWith")]
        public string MeetingWith { get; set; }

        [JsonProperty(PropertyName = "visitorFeedback")]
        public string VisitorFeedback { get; set; }

        [JsonProperty(PropertyName = "seniorAccompaniedId")]
        public string SeniorAccompaniedId { get; set; }

        /// <summary>
        /// Latitude and longitude are strings, so they pass through exactly as sent. Distance or
        /// map code must parse them first, and double.Parse throws on an empty or malformed value.
        /// </summary>
        [JsonProperty(PropertyName = "latitude")]
        public string Latitude { get; set; }

        [JsonProperty(PropertyName = "longitude")]
        public string Longitude { get; set; }

        [JsonProperty(PropertyName = "imageName")]
        public string ImageName { get; set; }

        /// <summary>
        /// Nullable, so a missing or null imageType stays null rather than becoming the enum's
        /// value 0.
        /// </summary>
        [JsonProperty(PropertyName = "imageType")]
        public ImageType? ImageType { get; set; }

        /// <summary>
        /// CreatedAt and CalculatedCreatedAt are non-nullable, so an absent key leaves
        /// DateTime.MinValue; test against that value, not null.
        /// </summary>
        [JsonProperty(PropertyName = "createdAt")]
        public DateTime CreatedAt { get; set; }

        [JsonProperty(PropertyName = "calculatedCreatedAt")]
        public DateTime CalculatedCreatedAt { get; set; }
    }
}
