/*
 * Key performance detail request that identifies only the acting user, by email and level code.
 */
namespace DorreRio.Models.Requests.KeyPerformance
{
    public class KeyPerformanceDetailRequest
    {
        public string UserEmailAddress { get; set; }
        public string UserLevelCode { get; set; }
    }
}
