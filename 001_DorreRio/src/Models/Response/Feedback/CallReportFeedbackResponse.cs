/*
 * Describes one call report feedback type; the keys id, code and name fill FeedbackCode,
 * FeedbackShortCode and FeedbackName, while Guid and IsActive match by name.
 */
using System;
using System.Text.Json.Serialization;

namespace DorreRio.Models.Response.Feedback
{
    public class CallReportFeedbackResponse
    {
        public Guid Guid { get; set; }
        [JsonPropertyName("id")]
        public int FeedbackCode { get; set; }
        [JsonPropertyName("code")]
        public string? FeedbackShortCode { get; set; }
        [JsonPropertyName("name")]
        public string? FeedbackName { get; set; }
        public bool IsActive { get; set; }
    }
}
