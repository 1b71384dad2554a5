/*
 * Approval decision on one travelling expense, identified by Guid, with remarks. IsApproved is an
 * int rather than a bool.
 */
using System;

namespace DorreRio.Models.Requests.Expense
{
    public class SaveExpenseApprovalRequest
    {
        public string UserEmailAddress { get; set; }
        public string UserLevelCode { get; set; }

        public string Remarks { get; set; }
        public Guid TravellingExpenseGuid { get; set; }
        public int IsApproved { get; set; }

    }
}
