/*
 * Maps one doctor class lookup entry, reading Is_active into IsActive as text, not a bool.
 */
using Newtonsoft.Json;

namespace DorreRio.Models.Response
{
    public class DoctorClassResponse
    {
        public string ClassId { get; set; }

        public string Class { get; set; }

        [JsonProperty(PropertyName = "Is_active")]
        public string IsActive { get; set; }
    }
}
