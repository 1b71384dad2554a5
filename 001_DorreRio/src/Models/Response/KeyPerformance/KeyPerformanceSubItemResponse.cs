/*
 * Describes one key performance sub-item, reading its guid, title and optional description from
 * kpiSubTypeGuid, subTypeTitle and kpiDescription.
 */
using System;
using System.Text.Json.Serialization;

namespace DorreRio.Models.Response.KeyPerformance
{
    public class KeyPerformanceSubItemResponse
    {
        [JsonPropertyName("kpiSubTypeGuid")]
        public Guid KeyPerformanceSubItemGuid { get; set; }
        [JsonPropertyName("subTypeTitle")]
        public string Title { get; set; } = null!;
        /// <summary>
        /// Has no attribute, so it matches the payload by its own name.
        /// </summary>
        public int DisplayOrder { get; set; }
        [JsonPropertyName("kpiDescription")]
        public string? Description { get; set; }
    }
}
