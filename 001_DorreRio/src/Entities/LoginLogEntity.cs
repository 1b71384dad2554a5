/*
 * One login event: the user's email, optional coordinates, a mock-location flag and creation
 * times. Application details are attached one-to-one.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;

namespace DorreRio.Entities
{
    [Table("login_logs")]
    public class LoginLogEntity
    {
        [PrimaryKey]
        [AutoIncrement]
        public int? LoginLogId { get; set; }

        /// <summary>
        /// The uuid is stored as a unique string here.
        /// </summary>
        [Unique]
        public string LoginLogUuid { get; set; }
        public string EmailAddress { get; set; }

        public double? LoginLatitude { get; set; }
        public double? LoginLongitude { get; set; }
        public bool IsMockLocation { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime CalculatedCreatedAt { get; set; }

        /// <summary>
        /// With cascade All, the SQLiteNetExtensions WithChildren calls write, read and delete the
        /// application details along with the log.
        /// </summary>
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public ApplicationDetailEntity ApplicationDetails { get; set; }
    }
}
