/*
 * Approval request for one field force member's ExpenseMonthYear, made by the acting user
 * identified by email and level code.
 */
using System;

namespace DorreRio.Models.Requests.Expense
{
    public class SaveExpenseAllApprovalRequest
    {
        public string UserEmailAddress { get; set; }
        public string UserLevelCode { get; set; }

        public string FieldForceEmailAddress { get; set; }
        public string FieldForceLevelCode { get; set; }

        public DateTime ExpenseMonthYear { get; set; }
    }
}
