/*
 * Maps one schedule day entry with its day and week as text; IsActive comes from Is_active as a
 * string.
 */
using Newtonsoft.Json;

namespace DorreRio.Models.Response
{
    public class DoctorScheduleDaysResponse
    {
        public string DayId { get; set; }

        public string Day { get; set; }

        public string Week { get; set; }

        [JsonProperty(PropertyName = "Is_active")]
        public string IsActive { get; set; }
    }
}
