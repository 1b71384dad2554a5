/*
 * Logs BandwidthStats rows. Each row ties an Api value to download and upload figures, both kept
 * as text, and records the device and user they came from.
 */
using System;

using SQLite;

namespace DorreRio.Entities
{
    [Table("BandwidthStats")]
    public class BandwidthConsumptionEntity
    {
        [PrimaryKey, AutoIncrement]
        public int? BandWidthConsumptionId { get; set; } = null;

        public string DeviceId { get; set; }

        public string EmailAddress { get; set; }

        public string LevelCode { get; set; }

        public string Api { get; set; }

        /// <summary>
        /// This is a text column, so any arithmetic on it needs parsing first.
        /// </summary>
        public string Download { get; set; }

        public string Upload { get; set; }

        public DateTime CreatedAt { get; set; }
        
        public DateTime CalculatedCreatedAt { get; set; }
    }
}
