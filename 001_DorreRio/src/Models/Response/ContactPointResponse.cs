/*
 * Maps a contact point's JSON onto properties. Only the id ("GuId") and the flag ("Active") are
 * renamed; the other keys are the property names themselves.
 */
using DorreRio.Enums;
using Newtonsoft.Json;
using System;

namespace DorreRio.Models.Response
{
    public class ContactPointResponse
    {
        [JsonProperty(PropertyName = "GuId")]
        public Guid ContactPointGuid { get; set; }
        public string ContactPoint { get; set; }
        /// <summary>
        /// Nullable, so a point without coordinates reads as null rather than 0.
        /// </summary>
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public ContactPointType Type { get; set; }

        [JsonProperty(PropertyName = "Active")]
        public bool IsActive { get; set; }
    }
}
