/*
 * Remark text row belonging to an app user, stored in the Remarks table.
 */
using SQLite;

namespace DorreRio.Entities
{
    [Table("Remarks")]
    public class RemarkEntity
    {
        [PrimaryKey]
        [AutoIncrement]
        public int? RemarkId { get; set; }
        /// <summary>
        /// AppUserId and RemarkCode together form RemarkUK, so one user cannot hold the same remark
        /// code twice.
        /// </summary>
        [Indexed(Name = "RemarkUK", Order = 1, Unique = true)]
        public int AppUserId { get; set; }
        [Indexed(Name = "RemarkUK", Order = 2, Unique = true)]
        public string RemarkCode { get; set; }
        public string Remark { get; set; }
        public bool IsActive { get; set; }
    }
}
