/*
 * Maps one row of the Academics table for sqlite-net, with an auto-increment key.
 */
using System;

using SQLite;

namespace DorreRio.Entities
{
    [Table("Academics")]
    public class AcademicEntity
    {
        [PrimaryKey, AutoIncrement]
        public int? AcademicId { get; set; } = null;

        /// <summary>
        /// Order 1 and Order 2 build a single unique index over (AppUserId, Code), so one user can
        /// hold a code only once. For example, (5, A1) and (6, A1) can both exist, but a second (5,
        /// A1) is rejected.
        /// </summary>
        [Indexed(Name = "AcademicUK", Order = 1, Unique = true)]
        public int AppUserId { get; set; }

        [Indexed(Name = "AcademicUK", Order = 2, Unique = true)]
        public string Code { get; set; }

        public string Name { get; set; }

        public bool IsActive { get; set; }

        public string CreatedAt { get; set; }

        public DateTime CreatedAtDateTime { get; set; }
    }
}
