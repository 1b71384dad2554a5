/*
 * Maps one qualification lookup entry, with IsActive read from Is_active and held as a string.
 */
using Newtonsoft.Json;

namespace DorreRio.Models.Response
{
    public class DoctorQualificationResponse
    {
        public string QualificationId { get; set; }

        public string Qualification { get; set; }

        [JsonProperty(PropertyName = "Is_active")]
        public string IsActive { get; set; }
    }
}
