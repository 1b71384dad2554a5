/*
 * Gimmick item row belonging to an app user, with a name, an active flag and creation time.
 */
using SQLite;
using System;

namespace DorreRio.Entities
{
    [Table("Gimmick")]
    public class GimmickEntity
    {
        [PrimaryKey]
        [AutoIncrement]
        public int? GimmickId { get; set; }

        /// <summary>
        /// Code and AppUserId together form the unique index GimmickUK. The same code may repeat
        /// across users, but not within one user.
        /// </summary>
        [Indexed(Name = "GimmickUK", Order = 1, Unique = true)]
        public string Code { get; set; }

        [Indexed(Name = "GimmickUK", Order = 2, Unique = true)]
        public int AppUserId { get; set; }
        public string Name { get; set; }
        public string CreatedAt { get; set; }
        public DateTime CreatedAtDateTime { get; set; }
        public bool IsActive { get; set; }
    }
}
