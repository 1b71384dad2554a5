/*
 * Carries one FMCGDto entry: who wrote it, the chemist it concerns, feedback, a POP-material flag,
 * an optional order status and reject reason, a position with a mock-location flag, and two
 * creation timestamps.
 */
using DorreRio.Enums;
using System;

namespace DorreRio.Models.Dtos
{
    public class FMCGDto
    {
        public Guid Uuid { get; set; }

        public string EmailAddress { get; set; }

        public string LevelCode { get; set; }

        public string ChemistCode { get; set; }

        public string ChemistName { get; set; }

        public string Feedback { get; set; }

        public string SeniorAccompaniedId { get; set; }

        public bool IsPopMaterial { get; set; }

        public OrderStatus? OrderStatus { get; set; }

        public OrderRejectReason? OrderRejectReason { get; set; }

        /// <summary>
        /// Latitude and Longitude are strings here, not doubles as in other DTOs, so any numeric
        /// use must parse them first.
        /// </summary>
        public string Latitude { get; set; }

        public string Longitude { get; set; }

        public bool IsMockLocation { get; set; }

        public DateTime CreatedAt { get; set; }

        public DateTime CalculatedCreatedAt { get; set; }
    }
}
