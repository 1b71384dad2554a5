/*
 * Maps one AppNotification row for sqlite-net. The primary key has no AutoIncrement, and PopupCode
 * is held unique.
 */
using System;
using SQLite;

namespace DorreRio.Entities
{
    [Table("AppNotification")]
    public class AppNotificationEntity
    {
        [PrimaryKey]
        public int? AppNotificationId { get; set; } = null;

        /// <summary>
        /// SQLite lets several NULL codes share a unique index, but two equal non-null codes
        /// conflict.
        /// </summary>
        [Unique]
        public string PopupCode { get; set; }

        public string EmailAddress { get; set; }

        public string Title { get; set; }

        public string Content { get; set; }

        public DateTime NotificationTime { get; set; }

        public DateTime? ShownAt { get; set; }

        public DateTime UpdatedAt { get; set; }
    }
}
