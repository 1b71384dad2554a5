/*
 * Maps a user_tbl row holding a user's identity, credentials and account-state flags, each state
 * with its own message. The configuration and the naming scheme are not columns. They are OneToOne
 * children, found through their own UserId foreign keys.
 */
using System;

using SQLite;

using SQLiteNetExtensions.Attributes;

namespace DorreRio.Entities
{
    [Table("user_tbl")]
    public class AuthenticationEntity
    {

        [PrimaryKey, AutoIncrement]
        public int? UserId { get; set; } = null;

        /// <summary>
        /// Uniqueness here means that inserting a second user with the same Uuid fails.
        /// </summary>
        [Unique]
        public Guid Uuid { get; set; }
        public string LevelCode { get; set; }
        public string Username { get; set; }
        public string EmailAddress { get; set; }
        public string Password { get; set; }
        public bool IsActive { get; set; }
        public bool IsDeleted { get; set; }
        public bool IsBanned { get; set; }
        public string BanMessage { get; set; }
        public bool RequireDeviceRegistration { get; set; }
        public string DeviceRegistrationMessage { get; set; }
        public bool DenyAuthentication { get; set; }
        public string AuthenticationMessage { get; set; }
        public bool ShowMessageFirstTimeOnly { get; set; }
        public DateTime CalculatedCreatedAt { get; set; }

        /// <summary>
        /// Because of CascadeOperation.All, SQLiteNetExtensions reads, inserts and deletes this
        /// child together with the user when its WithChildren or recursive calls are used.
        /// </summary>
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public ApplicationConfigurationEntity ApplicationConfiguration { get; set; }

        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public ApplicationNamingSchemeEntity ApplicationNamingScheme { get; set; }
    }
}
