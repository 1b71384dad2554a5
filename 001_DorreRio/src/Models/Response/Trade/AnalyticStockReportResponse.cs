/*
 * Describes one stock report for a customer product: stock, expired, near expiry and gimmick
 * counts, batch, shelf placement, image and location. The keys are mapped with System.Text.Json
 * attributes.
 */
using System;
using System.Text.Json.Serialization;

namespace DorreRio.Models.Response.Trade
{
    public class AnalyticStockReportResponse
    {
        public Guid Guid { get; set; }
        public string FieldForceEmailAddress { get; set; } = null!;
        public string CustomerName { get; set; } = null!;
        public string CustomerCode { get; set; } = null!;
        public string? ProductCode { get; set; }
        /// <summary>
        /// Counts are nullable, so a missing count reads as null rather than zero.
        /// </summary>
        public int? InStock { get; set; }
        /// <summary>
        /// Some renamed keys differ from the member names: expiredQuantity fills ExpiredItems,
        /// batchNo fills BatchNumber and feedBack fills Remarks.
        /// </summary>
        [JsonPropertyName("expiredQuantity")]
        public int? ExpiredItems { get; set; }
        public int? NearExpiry { get; set; }
        public int? Gimmicks { get; set; }
        [JsonPropertyName("rxStatus")]
        public int? RXStatus { get; set; }
        [JsonPropertyName("rxRemarks")]
        public string? RXRemarks { get; set; }
        [JsonPropertyName("batchNo")]
        public string? BatchNumber { get; set; }
        [JsonPropertyName("feedBack")]
        public string? Remarks { get; set; }
        public string? ShelvePlacement { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        /// <summary>
        /// A nested image object read from customerStockImageReport; it stays null when the payload
        /// omits it.
        /// </summary>
        [JsonPropertyName("customerStockImageReport")]
        public ImageResponse? Image { get; set; }
        public DateTime CreatedMobileDatetime { get; set; }
        /// <summary>
        /// calculatedCreatedMobileDatetime fills CalculatedCreatedAt, which is kept apart from
        /// CreatedMobileDatetime.
        /// </summary>
        [JsonPropertyName("calculatedCreatedMobileDatetime")]
        public DateTime CalculatedCreatedAt { get; set; }
    }
}
