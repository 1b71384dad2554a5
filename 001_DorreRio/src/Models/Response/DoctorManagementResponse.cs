/*
 * Gathers the lookup lists a doctor form draws on, each under a lowercase or snake_case key for
 * Newtonsoft.Json, together with an email address. None of the collections has an initializer. Any
 * list whose key is missing from the payload stays null, so callers must check before enumerating.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DorreRio.Models.Response
{
    public class DoctorManagementResponse
    {
        [JsonProperty(PropertyName = "email_address")]
        public string EmailAddress { get; set; }

        [JsonProperty(PropertyName = "specialty")]
        public IEnumerable<DoctorSpecialtyResponse> DoctorSpecialty { get; set; }

        [JsonProperty(PropertyName = "qualification")]
        public IEnumerable<DoctorQualificationResponse> DoctorQualification { get; set; }

        [JsonProperty(PropertyName = "designation")]
        public IEnumerable<DoctorDesignationResponse> DoctorDesignation { get; set; }

        [JsonProperty(PropertyName = "style")]
        public IEnumerable<DoctorStyleResponse> DoctorStyle { get; set; }

        [JsonProperty(PropertyName = "class")]
        public IEnumerable<DoctorClassResponse> DoctorClass { get; set; }

        [JsonProperty(PropertyName = "weightage")]
        public IEnumerable<DoctorWeightageResponse> DoctorWeightage { get; set; }

        [JsonProperty(PropertyName = "scheduleDays")]
        public IEnumerable<DoctorScheduleDaysResponse> DoctorScheduleDays { get; set; }

        [JsonProperty(PropertyName = "city")]
        public IEnumerable<DoctorCityResponse> DoctorCity { get; set; }

        /// <summary>
        /// Its items read a lowercase is_active key as a bool, while the items of the other lists
        /// keep Is_active as text.
        /// </summary>
        [JsonProperty(PropertyName = "practice_type")]
        public IEnumerable<DoctorPracticeTypeResponse> DoctorPracticeType { get; set; }
    }
}
