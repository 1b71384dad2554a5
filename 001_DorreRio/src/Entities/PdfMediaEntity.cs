/*
 * PDF document entry for a product in the PdfList table.
 */
using SQLite;
using System;

namespace DorreRio.Entities
{
    [Table("PdfList")]
    public class PdfMediaEntity
    {
        [PrimaryKey]
        [AutoIncrement]
        public int? PdfMediaId { get; set; }

        /// <summary>
        /// ProductCode and FileName use different index names. Each is therefore unique on its own
        /// rather than as a pair, and the Order values do not combine them.
        /// </summary>
        [Indexed(Name = "ProductCode", Order = 1, Unique = true)]
        public string ProductCode { get; set; }
        public string Name { get; set; }
        [Indexed(Name = "FileName", Order = 2, Unique = true)]
        public string FileName { get; set; }
        public string ImageSource { get; set; }
        public bool IsActive { get; set; }
        public DateTime UpdatedAt { get; set; }
    }
}
