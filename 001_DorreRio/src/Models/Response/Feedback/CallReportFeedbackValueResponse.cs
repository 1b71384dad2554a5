/*
 * Maps one feedback value: the guid key fills FeedbackValueGuid, feedbackId fills FeedbackCode,
 * and the other two members match by their own names.
 */
using System;
using System.Text.Json.Serialization;

namespace DorreRio.Models.Response.Feedback
{
    public class CallReportFeedbackValueResponse
    {
        [JsonPropertyName("guid")]
        public Guid FeedbackValueGuid { get; set; }
        [JsonPropertyName("feedbackId")]
        public int FeedbackCode { get; set; }
        public int FeedbackValue { get; set; }
        public string? feedbackValueName { get; set; }
    }
}
