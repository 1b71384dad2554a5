/*
 * Local user account row holding level code, username, email, password, status flags, a device
 * registration flag and message, and a calculated creation time.
 */
using SQLite;
using System;

namespace DorreRio.Entities
{
    [Table("user_tbl")]
    public class UserEntity
    {
        [PrimaryKey]
        [AutoIncrement]
        public int? UserId { get; set; }

        /// <summary>
        /// Uuid is unique, while the integer UserId is assigned by SQLite on insert.
        /// </summary>
        [Unique]
        public Guid Uuid { get; set; }
        public string LevelCode { get; set; }
        public string Username { get; set; }
        public string EmailAddress { get; set; }
        public string Password { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// IsActive, IsDeleted and IsBanned are separate flags, so any combination of them can be
        /// stored.
        /// </summary>
        public bool IsDeleted { get; set; }
        public bool IsBanned { get; set; }
        public bool RequireDeviceRegistration { get; set; }
        public string DeviceRegistrationMessage { get; set; }
        public DateTime CalculatedCreatedAt { get; set; }
    }
}
