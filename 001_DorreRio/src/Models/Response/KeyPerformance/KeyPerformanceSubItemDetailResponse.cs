/*
 * Holds one sub-item score inside a key performance detail: its own guid, the scored sub-item,
 * value source, weightage and self and manager scores.
 */
using System;
using System.Text.Json.Serialization;
using DorreRio.Enums;

namespace DorreRio.Models.Response.KeyPerformance
{
    public class KeyPerformanceSubItemDetailResponse
    {
        [JsonPropertyName("kpiDetailGuid")]
        public Guid KeyPerformanceSubItemDetailGuid { get; set; }
        [JsonPropertyName("kpiSubTypeGuid")]
        public Guid KeyPerformanceSubItemGuid { get; set; }
        /// <summary>
        /// The source key fills an enum; System.Text.Json reads enums as numbers unless a string
        /// enum converter is configured.
        /// </summary>
        [JsonPropertyName("source")]
        public KeyPerformanceValueType KeyPerformanceValueType { get; set; }
        public double Weightage { get; set; }
        [JsonPropertyName("selfAsessment")]
        public double SelfAssessment { get; set; }
        /// <summary>
        /// Nullable, so a missing manager score stays null rather than zero.
        /// </summary>
        [JsonPropertyName("managerAsessment")]
        public double? ManagerAssessment { get; set; }
    }
}
