/*
 * One login event with optional coordinates and app details; both timestamps go out under keys
 * ending in MobileTime.
 */
using Newtonsoft.Json;
using System;

namespace DorreRio.Models.Requests
{
    public class LoginLogRequest
    {
        /// <summary>
        /// Typed as a string, not a Guid, so any text is accepted.
        /// </summary>
        [JsonProperty("loginLogUuid")]
        public string LoginLogUuid { get; set; }

        [JsonProperty("latitude")]
        public double? LoginLatitude { get; set; }

        [JsonProperty("longitude")]
        public double? LoginLongitude { get; set; }

        [JsonProperty("isMockLocation")]
        public bool IsMockLocation { get; set; }

        [JsonProperty("emailAddress")]
        public string EmailAddress { get; set; }

        [JsonProperty("createdAtMobileTime")]
        public DateTime CreatedAt { get; set; }

        [JsonProperty("calculatedCreatedAtMobileTime")]
        public DateTime CalculatedCreatedAt { get; set; }

        /// <summary>
        /// No initializer, unlike AuthenticationRequest, so it is null until assigned.
        /// </summary>
        [JsonProperty("applicationDetails")]
        public ApplicationDetailRequest ApplicationDetails { get; set; }
    }
}
