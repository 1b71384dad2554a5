/*
 * Saves one travelling expense for a date. It holds the visit type and distance codes, kilometres
 * with their amount, the daily allowance, night stay and external station amounts, and a list of
 * miscellaneous items.
 */
using DorreRio.Models.Requests.KeyPerformance;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace DorreRio.Models.Requests.Expense
{
    public class SaveExpenseRequest
    {
        public string UserEmailAddress { get; set; }
        public string UserLevelCode { get; set; }

        public string Remarks { get; set; }

        public Guid TravellingExpenseGuid { get; set; }
        public DateTime ExpenseDate { get; set; }

        public string VisitTypeCode { get; set; }
        public string DistanceCode { get; set; }

        public double Kilometer { get; set; }
        public double KilometerAmount { get; set; }
        public double DailyAllowanceAmount { get; set; }
        public double NightStayAmount { get; set; }

        /// <summary>
        /// Nullable, so the request can leave the approval state unset.
        /// </summary>
        public bool? IsApproved { get; set; }

        /// <summary>
        /// System.Text.Json maps exStationAmount and miscellaneousRequest to these two properties.
        /// Other key names leave them at 0 and null.
        /// </summary>
        [JsonPropertyName("exStationAmount")]
        public double ExternalStationAmount { get; set; }

        [JsonPropertyName("miscellaneousRequest")]
        public IEnumerable<SaveMiscellaneousItemsRequest> MiscellaneousItems { get; set; }
    }
}
