/*
 * SQLite row in ContactPoint describing a named place of a given ContactPointType for a user, with
 * an active flag and optional coordinates.
 */
using DorreRio.Enums;
using System;
using SQLite;

namespace DorreRio.Entities.Schedule
{
    [Table("ContactPoint")]
    public class ContactPointEntity
    {
        [PrimaryKey, AutoIncrement]
        public int? ContactPointId { get; set; }
        public int AppUserId { get; set; }
        [Unique]
        public Guid ContactPointGuid { get; set; }
        public string ContactPoint { get; set; }
        public ContactPointType Type { get; set; }
        public bool IsActive { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
    }
}
