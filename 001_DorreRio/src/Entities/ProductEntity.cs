/*
 * Product catalog row holding team, group, image and PDF path. SQLite assigns Id, while Guid has
 * its own unique index.
 */
using SQLite;
using System;

namespace DorreRio.Entities
{
    [Table("products")]
    public class ProductEntity
    {
        [PrimaryKey]
        [AutoIncrement]
        public int? Id { get; set; }

        [Unique]
        public Guid Guid { get; set; }

        /// <summary>
        /// AppUserId and ProductCode together form ProductUK, so a product code may appear only
        /// once per app user.
        /// </summary>
        [Indexed(Name = "ProductUK", Order = 1, Unique = true)]
        public int AppUserId { get; set; }

        [Indexed(Name = "ProductUK", Order = 2, Unique = true)]
        [NotNull]
        public string ProductCode { get; set; }

        /// <summary>
        /// With NotNull, inserting a row whose Name or ProductCode is null raises a constraint
        /// error.
        /// </summary>
        [NotNull]
        public string Name { get; set; }
        public string TeamName { get; set; }
        public string Grp { get; set; }
        public string GroupId { get; set; }
        public bool IsListedProduct { get; set; }
        public string ImageSource { get; set; }
        public string PdfPath { get; set; }
        public bool IsActive { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }
    }
}
