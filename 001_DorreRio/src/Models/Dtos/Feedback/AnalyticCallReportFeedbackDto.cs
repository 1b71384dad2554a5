/*
 * Feedback row for call report analytics: a named feedback with a numeric value, a value name and
 * four star slots, each created up front so none starts null.
 */
namespace DorreRio.Models.Dtos.Feedback
{
    public class AnalyticCallReportFeedbackDto
    {
        public string FeedbackName { get; set; }
        public int FeedbackValue { get; set; }
        public string FeedbackValueName { get; set; }
        public StarValueDto Star1 { get; set; } = new StarValueDto();
        public StarValueDto Star2 { get; set; } = new StarValueDto();
        public StarValueDto Star3 { get; set; } = new StarValueDto();
        public StarValueDto Star4 { get; set; } = new StarValueDto();
    }
}
