/*
 * One quiz answer for sync. UpdatedAt goes out as MobileUpdatedAt, and the other two keep their
 * names.
 */
using Newtonsoft.Json;
using System;

namespace DorreRio.Models.Requests
{
    public class QuizSyncUpRequest
    {
        public string QuizCode { get; set; }

        public string AttemptedOption { get; set; }

        [JsonProperty("MobileUpdatedAt")]
        public DateTime UpdatedAt { get; set; }
    }
}
