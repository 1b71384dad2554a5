/*
 * Feedback values request naming the field force member and the acting user, each by email and
 * level code.
 */
namespace DorreRio.Models.Requests.Feedback
{
    public class GetFeedbackValuesRequest
    {
        public string FieldForceEmailAddress { get; set; }
        public string FieldForceLevelCode { get; set; }
        public string UserEmailAddress { get; set; }
        public string UserLevelCode { get; set; }
    }
}
