/*
 * Holds one key performance assessment read from kpiGuid, approvalLevelCode and kpiDetail;
 * IsApproved stays null while unset.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace DorreRio.Models.Response.KeyPerformance
{
    public class KeyPerformanceDetailResponse
    {
        [JsonPropertyName("kpiGuid")]
        public Guid KeyPerformanceDetailGuid { get; set; }
        [JsonPropertyName("approvalLevelCode")]
        public string? ApprovedByLevelCode { get; set; }
        public bool? IsApproved { get; set; }
        /// <summary>
        /// Defaults to an empty HashSet, so a payload without kpiDetail gives an empty collection,
        /// not null.
        /// </summary>
        [JsonPropertyName("kpiDetail")]
        public IEnumerable<KeyPerformanceSubItemDetailResponse> SubItems { get; set; } = new HashSet<KeyPerformanceSubItemDetailResponse>();
    }
}
