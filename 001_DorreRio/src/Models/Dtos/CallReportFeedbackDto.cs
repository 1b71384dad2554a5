namespace DorreRio.Models.Dtos
{
    public class CallReportFeedbackDto
    {
        /// <summary>
        /// Pairs a numeric feedback code with a short code and display name.
        /// </summary>
        public int FeedbackCode { get; set; }
        public string FeedbackShortCode { get; set; }
        public string FeedbackName { get; set; }
    }
}
