/*
 * Wraps one date, read from the expenseMonthYear key into ExpenseDate.
 */
using System;
using System.Text.Json.Serialization;

namespace DorreRio.Models.Response.Expense
{
    public class TravellingExpenseDateResponse
    {
        [JsonPropertyName("expenseMonthYear")]
        public DateTime ExpenseDate { get; set; }
    }
}
