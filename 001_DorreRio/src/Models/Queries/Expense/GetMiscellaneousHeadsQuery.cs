/*
 * Carries one integer AppUserId as the only query parameter.
 */
namespace DorreRio.Models.Queries.Expense
{
    public class GetMiscellaneousHeadsQuery
    {
        public int AppUserId { get; set; }
    }
}
