/*
 * Maps one feedback list option, renaming the payload keys id, name and guid onto ListId, ListName
 * and Guid.
 */
using System;
using System.Text.Json.Serialization;

namespace DorreRio.Models.Response.Feedback
{
    public class CallReportFeedbackListValueResponse
    {
        [JsonPropertyName("id")]
        public int ListId { get; set; }
        [JsonPropertyName("name")]
        public string? ListName { get; set; }
        [JsonPropertyName("guid")]
        public Guid Guid { get; set; }
    }
}
