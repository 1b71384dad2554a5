/*
 * Id and display name of one list option for call report feedback.
 */
namespace DorreRio.Models.Dtos.Feedback
{
    public class CallReportFeedbackListValueDto
    {
        public int ListId { get; set; }
        public string ListName { get; set; }
    }
}
