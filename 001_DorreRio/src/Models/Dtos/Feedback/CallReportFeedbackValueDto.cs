/*
 * A stored feedback value: its Guid, feedback code, numeric value and display name.
 */
using System;

namespace DorreRio.Models.Dtos.Feedback
{
    public class CallReportFeedbackValueDto
    {
        public System.Guid FeedbackValueGuid { get; set; }
        public int FeedbackCode { get; set; }
        public int FeedbackValue { get; set; }
        public string FeedbackValueName { get; set; }
    }
}
