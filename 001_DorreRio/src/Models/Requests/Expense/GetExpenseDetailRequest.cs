/*
 * Expense detail request for one ExpenseDate, naming the field force member and the acting user,
 * each by email and level code.
 */
using System;

namespace DorreRio.Models.Requests.Expense
{
    public class GetExpenseDetailRequest
    {
        public DateTime ExpenseDate { get; set; }
        public string FieldForceEmailAddress { get; set; }
        public string FieldForceLevelCode { get; set; }
        public string UserEmailAddress { get; set; }
        public string UserLevelCode { get; set; }
    }
}
