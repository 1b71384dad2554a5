/*
 * One key performance value: the sub-item Guid with a required self assessment and an optional
 * manager assessment.
 */
using System;
using System.Text.Json.Serialization;

namespace DorreRio.Models.Requests.KeyPerformance
{
    public class SaveKeyPerformanceValueRequest
    {
        [JsonPropertyName("kpiDetailGuid")]
        public Guid KeyPerformanceSubItemDetailGuid { get; set; }

        /// <summary>
        /// The JSON keys are spelled selfAsessment and managerAsessment, and clients must send them
        /// exactly that way to bind.
        /// </summary>
        [JsonPropertyName("selfAsessment")]
        public double SelfAssessment { get; set; }

        [JsonPropertyName("managerAsessment")]
        public double? ManagerAssessment { get; set; }
        public string Remarks { get; set; }
    }
}
