/*
 * Device coordinates and a caption for one field force user, stored in the FFLocation table.
 */
using SQLite;

namespace DorreRio.Entities
{
    [Table("FFLocation")]
    public class FieldForceLocationEntity
    {
        [PrimaryKey]
        [AutoIncrement]
        public int? FieldForceLocationId { get; set; }

        /// <summary>
        /// UserName is unique, so the table holds at most one location row per user name.
        /// </summary>
        [Unique]
        public string UserName { get; set; }
        public string UserEmail { get; set; }
        public string LevelCode { get; set; }
        public string Caption { get; set; }
        public double DeviceLatitude { get; set; }
        public double DeviceLongitude { get; set; }
    }
}
