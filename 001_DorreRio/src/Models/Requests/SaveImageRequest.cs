using System;
using System.Text.Json.Serialization;

namespace DorreRio.Models.Requests
{
    public class SaveImageRequest
    {
        /// <summary>
        /// The parameterless constructor lets serializers and object initializers create the
        /// object.
        /// </summary>
        public SaveImageRequest()
        {
        }

        public SaveImageRequest(Guid imageGuid, string imageName)
        {
            ImageGuid = imageGuid;
            ImageName = imageName;
        }

        /// <summary>
        /// Sent as "guid" by both serializers: RestClient posts with Newtonsoft.
        /// </summary>
        [JsonPropertyName("guid")]
        [Newtonsoft.Json.JsonProperty("guid")]
        public Guid ImageGuid { get; set; }

        public string ImageName { get; set; }
    }
}
