/*
 * Shared SQLite columns for the analytic entities: an auto-increment key, a unique Guid, the
 * owning user id, and created and updated times.
 */
using System;
using SQLite;

namespace DorreRio.Entities.Base
{
    public class BaseEntity
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }

        [Unique]
        public Guid Guid { get; set; }

        public int AppUserId { get; set; }
        public DateTime CreatedAt { get; set; }

        public DateTime UpdatedAt { get; set; }
    }
}
