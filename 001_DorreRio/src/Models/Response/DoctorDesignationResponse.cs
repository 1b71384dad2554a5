/*
 * Maps one designation lookup entry; IsActive comes from the Is_active key and stays a string.
 */
using Newtonsoft.Json;

namespace DorreRio.Models.Response
{
    public class DoctorDesignationResponse
    {
        public string DesignationId { get; set; }

        public string Designation { get; set; }

        [JsonProperty(PropertyName = "Is_active")]
        public string IsActive { get; set; }
    }
}
