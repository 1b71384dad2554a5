/*
 * Stores a server date time and an ElapsedRealtime counter for each email address. EmailAddress is
 * unique, so there is one row per user.
 */
using SQLite;
using System;

namespace DorreRio.Entities
{
    [Table("server_time")]
    public class ServerTimeEntity
    {
        [PrimaryKey]
        [AutoIncrement]
        public int? ServerTimeId { get; set; }

        [Unique]
        public string EmailAddress { get; set; }
        public DateTime ServerDateTime { get; set; }
        public long ElapsedRealtime { get; set; }
    }
}
