/*
 * Records one application_details row of build, package and device details. Each row is tied
 * through LoginLogId to a LoginLogEntity row.
 */
using SQLite;

using SQLiteNetExtensions.Attributes;

namespace DorreRio.Entities
{
    [Table("application_details")]
    public class ApplicationDetailEntity
    {
        [PrimaryKey, AutoIncrement]
        public int? ApplicationDetailId { get; set; } = null;

        /// <summary>
        /// This is a non-nullable int, so an unset link is stored as 0 rather than NULL. Assign the
        /// login log's key before the row is inserted.
        /// </summary>
        [ForeignKey(typeof(LoginLogEntity))]
        public int LoginLogId { get; set; }
        public string Build { get; set; }
        public string Version { get; set; }
        public string PackageName { get; set; }
        public string DeviceId { get; set; }
        public string DeviceModel { get; set; }
        public string Manufacturer { get; set; }
        public string DeviceName { get; set; }
        public string Platform { get; set; }
        public string OSVersion { get; set; }
        public string Idiom { get; set; }
        public string DeviceType { get; set; }
    }
}
