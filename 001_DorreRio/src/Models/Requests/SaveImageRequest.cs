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
        /// This is a System.Text.Json attribute. Newtonsoft ignores it and would write the key as
        /// ImageGuid.
        /// </summary>
        [JsonPropertyName("guid")]
        public Guid ImageGuid { get; set; }

        public string ImageName { get; set; }
    }
}
