/*
 * Maps one specialty lookup entry; Is_active feeds IsActive, which stays text rather than a bool.
 */
using Newtonsoft.Json;

namespace DorreRio.Models.Response
{
    public class DoctorSpecialtyResponse
    {
        public string SpecialtyId { get; set; }

        public string Specialty { get; set; }

        [JsonProperty(PropertyName = "Is_active")]
        public string IsActive { get; set; }
    }
}
