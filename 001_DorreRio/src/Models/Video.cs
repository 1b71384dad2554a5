/*
 * Stores a video entry in the SQLite table VideoList. Newtonsoft attributes map short JSON keys
 * onto ProductCode, Name, ImageSource, IsActive and UpdatedAt.
 */
using System;
using SQLite;
using System.Text.Json.Serialization;

namespace DorreRio.Models
{
    [Table("VideoList")]
    public class Video
    {
        /// <summary>
        /// The key is auto-incremented on insert.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int? VideoMediaId { get; set; }

        [Newtonsoft.Json.JsonProperty("Prdid")]
        [Indexed(Name = "ProductCode", Order = 1, Unique = true)]
        public string ProductCode { get; set; }

        [Newtonsoft.Json.JsonProperty("Prd")]
        public string Name { get; set; }

        [Indexed(Name = "FileName", Order = 2, Unique = true)]
        public string FileName { get; set; }

        [Newtonsoft.Json.JsonProperty("PhotoPath")]
        public string ImageSource { get; set; }

        [Newtonsoft.Json.JsonProperty("Active")]
        public bool IsActive { get; set; }

        [Newtonsoft.Json.JsonProperty("AnyUpd")]
        public DateTime UpdatedAt { get; set; }
    }
}
