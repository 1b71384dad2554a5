/*
 * Carries the server's date and time, read by Newtonsoft.Json from the server_date_time key.
 */
using System;
using Newtonsoft.Json;

namespace DorreRio.Models.Response
{
    public class ServerTimeResponse
    {
        [JsonProperty("server_date_time")]
        public DateTime ServerDateTime { get; set; }
    }
}
