/*
 * Maps one remark entry, reading remarks into Remark, with EmailAddress starting empty rather than
 * null.
 */
using System.Text.Json.Serialization;

namespace DorreRio.Models.Response
{
    public class RemarkResponse
    {
        public string RemarkCode { get; set; }

        [JsonPropertyName("remarks")]
        public string Remark { get; set; }

        public string EmailAddress { get; set; } = string.Empty;

        public bool IsActive { get; set; }
    }
}
