/*
 * Travelling expense dates request that carries only identity: the field force member and the
 * acting user, each by email and level code.
 */
namespace DorreRio.Models.Requests.Expense
{
    public class GetTravellingExpenseDatesRequest
    {
        public string FieldForceEmailAddress { get; set; }
        public string FieldForceLevelCode { get; set; }
        public string UserEmailAddress { get; set; }
        public string UserLevelCode { get; set; }
    }
}
