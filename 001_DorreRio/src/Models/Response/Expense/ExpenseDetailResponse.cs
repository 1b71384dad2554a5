/*
 * Holds the expense detail for one distance and visit type: the four fare amounts, notice and
 * remarks text, and two flags.
 */
using System.Text.Json.Serialization;

namespace DorreRio.Models.Response.Expense
{
    public class ExpenseDetailResponse
    {
        /// <summary>
        /// Initialized with null! so the compiler accepts a non-nullable string, but it stays null
        /// until a payload supplies the key.
        /// </summary>
        public string DistanceCode { get; set; } = null!;
        public string VisitTypeCode { get; set; } = null!;
        public double KilometerAmount { get; set; }
        public double DailyAllowanceAmount { get; set; }
        public double NightStayAmount { get; set; }
        /// <summary>
        /// Only this amount is renamed, so the payload key exStationAmount fills it; the other
        /// members match by their own names.
        /// </summary>
        [JsonPropertyName("exStationAmount")]
        public double ExternalStationAmount { get; set; }
        public string? IntimationText { get; set; }
        public string Remarks { get; set; } = null!;
        public bool AllowManual { get; set; }
        public bool CanEdit { get; set; }
    }
}
