/*
 * Pairs an image's Guid, read from the guid key by System.Text.Json, with its file name.
 */
using System;
using DorreRio.Helpers;
using System.Text.Json.Serialization;

namespace DorreRio.Models.Response
{
    public class ImageResponse
    {
        [JsonPropertyName("guid")]
        public Guid ImageGuid { get; set; }

        public string ImageName { get; set; }
    }
}
