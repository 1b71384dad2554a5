/*
 * Saves a key performance record: the user block, the record Guid (JSON kpiGuid), an optional
 * approval, remarks and the detail values (JSON kpiDetail).
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace DorreRio.Models.Requests.KeyPerformance
{
    public class SaveKeyPerformanceRequest
    {
        public SaveKeyPerformanceUserRequest User { get; set; }

        [JsonPropertyName("kpiGuid")]
        public Guid KeyPerformanceDetailGuid { get; set; }
        /// <summary>
        /// A null value leaves the approval undecided.
        /// </summary>
        public bool? IsApproved { get; set; }
        public string Remarks { get; set; }

        [JsonPropertyName("kpiDetail")]
        public IEnumerable<SaveKeyPerformanceValueRequest> Details { get; set; }
    }
}
