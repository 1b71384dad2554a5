/*
 * Describes one key performance type, reading its guid, title and sub-items from kpiTypeGuid,
 * kpiTitle and kpiSubType; DisplayOrder matches by name.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace DorreRio.Models.Response.KeyPerformance;

public class KeyPerformanceResponse
{
    [JsonPropertyName("kpiTypeGuid")]
    public Guid KeyPerformanceGuid { get; set; }
    [JsonPropertyName("kpiTitle")]
    public string Title { get; set; } = null!;
    public int DisplayOrder { get; set; }
    /// <summary>
    /// Starts as an empty HashSet, so a type without kpiSubType has no sub-items instead of null.
    /// </summary>
    [JsonPropertyName("kpiSubType")]
    public IEnumerable<KeyPerformanceSubItemResponse> SubItems { get; set; } = new HashSet<KeyPerformanceSubItemResponse>();
}
