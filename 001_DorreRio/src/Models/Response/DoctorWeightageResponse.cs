/*
 * Maps one weightage lookup entry; the wire keys Weightid, Weighting and Is_active feed
 * WeightageId, Weightage and the string IsActive.
 */
using Newtonsoft.Json;

namespace DorreRio.Models.Response
{
    public class DoctorWeightageResponse
    {
        [JsonProperty(PropertyName = "Weightid")]
        public string WeightageId { get; set; }

        [JsonProperty(PropertyName = "Weighting")]
        public string Weightage { get; set; }

        [JsonProperty(PropertyName = "Is_active")]
        public string IsActive { get; set; }
    }
}
