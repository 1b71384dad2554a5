/*
 * Both fields default to empty strings, so an unset request carries empty values rather than null.
 */
namespace DorreRio.Models.Requests.Expense
{
    public class GetMiscellaneousHeadsRequest
    {
        public string UserEmailAddress { get; set; } = string.Empty;
        public string UserLevelCode { get; set; } = string.Empty;
    }
}
