/*
 * Maps a notification payload's short keys onto readable properties through Newtonsoft attributes.
 * ShownAt has no attribute, so it uses its own name and stays null until something sets it.
 */
using System;
using Newtonsoft.Json;

namespace DorreRio.Models.Response
{
    public class AppNotificationResponse
    {
        [JsonProperty("Popupid")]
        public string PopupCode { get; set; }

        [JsonProperty("Email")]
        public string EmailAddress { get; set; }

        [JsonProperty("PTitle")]
        public string Title { get; set; }

        [JsonProperty("PMsg")]
        public string Content { get; set; }

        [JsonProperty("PDDate")]
        public DateTime NotificationTime { get; set; }

        public DateTime? ShownAt { get; set; }
    }
}
