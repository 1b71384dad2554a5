/*
 * Holds a file's name, MIME type and raw bytes; in JSON the name travels as Title.
 */
using Newtonsoft.Json;

namespace DorreRio.Models
{
    public class FileMetaData
    {
        [JsonProperty("Title")]
        public string FileName { get; set; }
        public string MimeType { get; set; }
        public byte[] BytesData { get; set; }
    }
}
