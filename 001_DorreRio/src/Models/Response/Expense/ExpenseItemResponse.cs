/*
 * Describes one travelling expense entry for a date: its distance, visit type, fare amounts,
 * remarks, approval data and miscellaneous items.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace DorreRio.Models.Response.Expense
{
    public class ExpenseItemResponse
    {
        public Guid TravellingExpenseGuid { get; set; }
        public DateTime ExpenseDate { get; set; }
        public string DistanceCode { get; set; } = null!;
        /// <summary>
        /// Nullable and read from distanceKm, so a missing distance stays null instead of looking
        /// like zero kilometres.
        /// </summary>
        [JsonPropertyName("distanceKm")]
        public double? DistanceInKilometer { get; set; }
        public string VisitTypeCode { get; set; } = null!;
        [JsonPropertyName("remarks")]
        public string? Remarks { get; set; }
        public string? ApprovalRemarks { get; set; }
        public double KilometerAmount { get; set; }
        public double DailyAllowanceAmount { get; set; }
        public double NightStayAmount { get; set; }
        public double MiscellaneousAmount { get; set; }
        public string? NextApprovalLevelCode { get; set; }
        [JsonPropertyName("exStationAmount")]
        public double ExternalStationAmount { get; set; }
        /// <summary>
        /// Set to null! rather than to an empty collection, so if the payload lacks this key it
        /// stays null and a foreach over it throws.
        /// </summary>
        public IEnumerable<MiscellaneousItemResponse> MiscellaneousExpense { get; set; } = null!;
    }
}
