/*
 * One FMCG visit record for a chemist, holding feedback, order outcome, location and a
 * mock-location flag. It is keyed by an auto-incremented id and also has a unique Uuid.
 */
using DorreRio.Enums;
using SQLite;
using System;

namespace DorreRio.Entities
{
    [Table("fmcg_detail")]
    public class FMCGEntity
    {
        [PrimaryKey]
        [AutoIncrement]
        public int? FMCGId { get; set; }

        [Unique]
        public Guid Uuid { get; set; }
        public string EmailAddress { get; set; }
        public string LevelCode { get; set; }
        public string ChemistCode { get; set; }
        public string ChemistName { get; set; }
        public string Feedback { get; set; }
        public string SeniorAccompaniedId { get; set; }
        public bool IsPopMaterial { get; set; }
        /// <summary>
        /// Both enum fields are nullable, so a visit can be stored with no order outcome.
        /// </summary>
        public OrderStatus? OrderStatus { get; set; }
        public OrderRejectReason? OrderRejectReason { get; set; }
        /// <summary>
        /// The coordinates are kept as text here, not as doubles.
        /// </summary>
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public bool IsMockLocation { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime CalculatedCreatedAt { get; set; }
    }
}
