/*
 * One feedback value. System.Text.Json binds guid to FeedbackValueGuid and feedbackId to the int
 * FeedbackCode, while FeedbackValue keeps its own name.
 */
using System;
using System.Text.Json.Serialization;

namespace DorreRio.Models.Requests.Feedback
{
    public class SaveFeedbackValueRequest
    {
        [JsonPropertyName("guid")]
        public Guid FeedbackValueGuid { get; set; }

        [JsonPropertyName("feedbackId")]
        public int FeedbackCode { get; set; }
        public int FeedbackValue { get; set; }
    }
}
