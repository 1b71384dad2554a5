/*
 * Saves feedback for a doctor call by a field force member, with the call time, two creation
 * timestamps, a location and a collection of feedback values.
 */
using DorreRio.Models.Requests.KeyPerformance;
using System;
using System.Collections.Generic;

namespace DorreRio.Models.Requests.Feedback
{
    public class SaveFeedBackRequest
    {
        public Guid FeedbackGuid { get; set; }
        public string UserEmailAddress { get; set; }
        public string UserLevelCode { get; set; }
        public string FieldForceEmail { get; set; }
        public string DoctorCode { get; set; }
        public DateTime CallReportDateTime { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime CalculatedCreatedAt { get; set; }
        public SaveLocationRequest Location { get; set; }

        /// <summary>
        /// Starts as an empty HashSet, so the collection is non-null when the payload has none. The
        /// element type does not override equality, so the set compares items by reference.
        /// </summary>
        public IEnumerable<SaveFeedbackValueRequest> FeedbackValues { get; set; } = new HashSet<SaveFeedbackValueRequest>();
    }
}
