/*
 * Maps one gimmick entry for System.Text.Json; EmailAddress has no wire name and starts as an
 * empty string instead of null.
 */
using System.Text.Json.Serialization;

namespace DorreRio.Models.Response
{
    public class GimmickResponse
    {
        [JsonPropertyName("gimmickCode")]
        public string Code { get; set; }

        [JsonPropertyName("gimmickName")]
        public string Name { get; set; }

        public string EmailAddress { get; set; } = string.Empty;

        [JsonPropertyName("isActive")]
        public bool IsActive { get; set; }
    }
}
