using System;
using Newtonsoft.Json;

namespace DorreRio.Json
{
    /// <summary>
    /// Request body for a data sync; attribute names set the JSON keys the server expects.
    /// </summary>
    public class SyncReq
    {
        [JsonProperty("Email")]
        public string EmailAddress { get; set; }

        [JsonProperty("LevelId")]
        public string LevelCode { get; set; }

        /// <summary>
        /// Serialised under the key "AnyUpd", not the property name.
        /// </summary>
        [JsonProperty("AnyUpd")] 
        public DateTime UpdatedAt { get; set; }

        /// <summary>
        /// These carry no attribute, so they go out under their own property names.
        /// </summary>
        public string Req { get; set; }
        public bool ReSynced { get; set; }
        public string BuildVersion { get; set; }
    }
}
