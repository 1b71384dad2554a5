/*
 * Expense fare request that names the acting user and the field force member separately, each by
 * email and level code, with the expense date and the distance and visit type codes.
 */
using System;

namespace DorreRio.Models.Requests.Expense
{
    public class ExpenseFareRequest
    {
        public string UserEmailAddress { get; set; }
        public string UserLevelCode { get; set; }

        public string FieldForceEmailAddress { get; set; }
        public string FieldForceLevelCode { get; set; }

        public DateTime ExpenseDate { get; set; }
        public string DistanceCode { get; set; }
        public string VisitTypeCode { get; set; }
    }
}
