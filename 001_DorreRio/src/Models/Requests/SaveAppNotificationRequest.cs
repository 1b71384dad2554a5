/*
 * One shown popup: PopupCode is sent as Popupid, and ShownAt may be null.
 */
using Newtonsoft.Json;
using System;

namespace DorreRio.Models.Requests
{
    public class SaveAppNotificationRequest
    {
        [JsonProperty("Popupid")]
        public string PopupCode { get; set; }

        public DateTime? ShownAt { get; set; }
    }
}
