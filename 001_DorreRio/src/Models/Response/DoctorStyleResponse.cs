/*
 * Maps one style lookup entry, with Is_active read into the string IsActive.
 */
using Newtonsoft.Json;

namespace DorreRio.Models.Response
{
    public class DoctorStyleResponse
    {
        public string StyleId { get; set; }

        public string Style { get; set; }

        [JsonProperty(PropertyName = "Is_active")]
        public string IsActive { get; set; }
    }
}
