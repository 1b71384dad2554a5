/*
 * Maps one city lookup entry, reading Is_active into IsActive as text rather than a bool.
 */
using Newtonsoft.Json;

namespace DorreRio.Models.Response
{
    public class DoctorCityResponse
    {
        public string CityId { get; set; }

        public string City { get; set; }

        [JsonProperty(PropertyName = "Is_active")]
        public string IsActive { get; set; }
    }
}
