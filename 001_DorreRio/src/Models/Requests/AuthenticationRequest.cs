/*
 * Login payload holding credentials and app details, with each property written under the
 * camelCase key that its attribute names.
 */
using Newtonsoft.Json;
using System;

namespace DorreRio.Models.Requests
{
    public class AuthenticationRequest
    {
        [JsonProperty("authUid")]
        public Guid AuthUuid { get; set; }

        [JsonProperty("emailAddress")]
        public string EmailAddress { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }

        /// <summary>
        /// Starts as an empty instance, so callers can fill its fields without a null check; a JSON
        /// null would still replace it.
        /// </summary>
        [JsonProperty("applicationDetails")]
        public ApplicationDetailRequest ApplicationDetails { get; set; } = new ApplicationDetailRequest();
    }
}
