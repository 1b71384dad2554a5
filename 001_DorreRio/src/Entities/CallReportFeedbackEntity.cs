/*
 * Maps a CallReportFeedback row that extends BaseEntity. A new object starts inactive, with
 * FeedbackCode 0.
 */
using DorreRio.Entities.Base;
using SQLite;

namespace DorreRio.Entities
{
    [Table("CallReportFeedback")]
    public class CallReportFeedbackEntity : BaseEntity
    {
        public int FeedbackCode { get; set; } = 0;

        public string FeedbackShortCode { get; set; }

        public string FeedbackName { get; set; }

        public bool IsActive { get; set; } = false;
    }
}
