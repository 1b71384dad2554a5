/*
 * Create model for a call report's feedback: the reporter and field-force identities, the doctor,
 * timestamps, a location and the per-item feedback values. Each value starts with a default status
 * built from 0 and "None".
 */
using DorreRio.Helpers;
using System;
using System.Collections.Generic;

namespace DorreRio.Models.Dtos.Feedback
{
    public class FeedbackCreateDto
    {
        public System.Guid FeedbackGuid { get; set; }
        public string UserEmailAddress { get; set; }
        public string UserLevelCode { get; set; }
        public string FieldForceEmail { get; set; }
        public string DoctorCode { get; set; }
        public System.DateTime CallReportDateTime { get; set; }
        public System.DateTime CreatedAt { get; set; }
        public System.DateTime CalculatedCreatedAt { get; set; }
        public LocationCreateDto  Location { get; set; }
        /// <summary>
        /// FeedbackValueCreateDto does not override Equals, so this HashSet drops only a repeated
        /// instance, not two distinct items with equal fields.
        /// </summary>
        public ICollection<FeedbackValueCreateDto> FeedbackValues { get; set; }
            = new HashSet<FeedbackValueCreateDto>();

    }

    public class FeedbackValueCreateDto
    {
        public System.Guid FeedbackValueGuid { get; set; }
        public int FeedbackCode { get; set; }
        public string FeedbackName { get; set; }
        public FeedbackStatus Status { get; set; } = new FeedbackStatus(0, "None");
    }
}
