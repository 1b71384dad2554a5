/*
 * Expense items request naming the field force member and the acting user by email and level code.
 */
using System;
using System.Text.Json.Serialization;

namespace DorreRio.Models.Requests.Expense
{
    public class GetExpenseItemsRequest
    {
        /// <summary>
        /// System.Text.Json binds the JSON key expenseMonthYear to ExpenseDate.
        /// </summary>
        [JsonPropertyName("expenseMonthYear")]
        public DateTime ExpenseDate { get; set; }
        public string FieldForceEmailAddress { get; set; }
        public string FieldForceLevelCode { get; set; }
        public string UserEmailAddress { get; set; }
        public string UserLevelCode { get; set; }
    }
}
