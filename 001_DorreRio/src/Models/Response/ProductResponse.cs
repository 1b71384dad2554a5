/*
 * Maps one product for System.Text.Json. The group name and code go to Grp and GroupId, alongside
 * a listing flag and a PDF path.
 */
using System;
using System.Text.Json.Serialization;
using Newtonsoft.Json.Linq;

namespace DorreRio.Models.Response
{
    public class ProductResponse
    {
        [JsonPropertyName("guid")]
        public Guid Guid { get; set; }

        [JsonPropertyName("productCode")]
        public string ProductCode { get; set; }

        [JsonPropertyName("productName")]
        public string Name { get; set; }

        /// <summary>
        /// Has no wire name, so it binds only through the serializer's own name matching against
        /// TeamName.
        /// </summary>
        public string TeamName { get; set; }

        [JsonPropertyName("groupName")]
        public string Grp { get; set; }

        [JsonPropertyName("groupCode")]
        public string GroupId { get; set; }

        [JsonPropertyName("isListedProduct")]
        public bool IsListedProduct { get; set; }

        [JsonPropertyName("pdfPath")]
        public string PdfPath { get; set; }

        [JsonPropertyName("isActive")]
        public bool IsActive { get; set; }

        /// <summary>
        /// The createdAt key lands in UpdatedAt, not in a property named for creation.
        /// </summary>
        [JsonPropertyName("createdAt")]
        public DateTime UpdatedAt { get; set; }
    }
}
