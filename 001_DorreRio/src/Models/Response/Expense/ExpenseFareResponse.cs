/*
 * Holds just the four fare amounts also found in the expense detail, reading the external station
 * amount from the exStationAmount key.
 */
using System.Text.Json.Serialization;

namespace DorreRio.Models.Response.Expense
{
    public class ExpenseFareResponse
    {
        public double KilometerAmount { get; set; }
        public double DailyAllowanceAmount { get; set; }
        public double NightStayAmount { get; set; }
        [JsonPropertyName("exStationAmount")]
        public double ExternalStationAmount { get; set; }
    }
}
