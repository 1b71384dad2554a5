/*
 * Maps one practice type entry from snake_case keys. Unlike the sibling lookups, is_active binds
 * to a bool, so an absent key reads as false.
 */
using Newtonsoft.Json;

namespace DorreRio.Models.Response
{
    public class DoctorPracticeTypeResponse
    {
        [JsonProperty(PropertyName = "practice_type_id")]
        public string PracticeTypeId { get; set; }

        [JsonProperty(PropertyName = "practice_type")]
        public string PracticeType { get; set; }

        [JsonProperty(PropertyName = "is_active")]
        public bool IsActive { get; set; }
    }
}
