/*
 * Maps one product media entry for Newtonsoft.Json. It renames the short wire keys Prdid, Prd,
 * PhotoPath, Active and AnyUpd to readable properties, and only FileName binds by its own name.
 */
using System;
using Newtonsoft.Json;

namespace DorreRio.Models.Response
{
    public class PdfMediaResponse
    {
        [JsonProperty(PropertyName = "Prdid")]
        public string ProductCode { get; set; }

        [JsonProperty(PropertyName = "Prd")]
        public string Name { get; set; }

        public string FileName { get; set; }

        [JsonProperty(PropertyName = "PhotoPath")]
        public string ImageSource { get; set; }

        [JsonProperty(PropertyName = "Active")]
        public bool IsActive { get; set; }

        [JsonProperty(PropertyName = "AnyUpd")]
        public DateTime UpdatedAt { get; set; }
    }
}
