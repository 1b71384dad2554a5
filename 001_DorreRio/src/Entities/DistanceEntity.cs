/*
 * Maps the Distance table: per user, a coded route with from and to text, whole kilometres and an
 * active flag.
 */
using System;
using SQLite;
namespace DorreRio.Entities
{
    [Table("Distance")]
    public class DistanceEntity
    {
        /// <summary>
        /// Together with DistanceCode, forms the unique index DistanceUK, allowing one row per user
        /// and code.
        /// </summary>
        [Indexed(Name = "DistanceUK", Order = 1, Unique = true)]
        public int AppUserId { get; set; }

        [PrimaryKey, AutoIncrement]
        public int? DistanceId { get; set; }

        [Unique]
        public Guid DistanceGuid { get; set; }

        [Indexed(Name = "DistanceUK", Order = 2, Unique = true)]
        public string DistanceCode { get; set; }

        public string DistanceFrom { get; set; }

        public string DistanceTo { get; set; }

        public int Kilometers { get; set; }

        public bool IsActive { get; set; }
    }

}
