/*
 * Input shape for creating a doctor feedback report. It records who reports and at what level,
 * which doctor and field-force member are assessed, then one FeedbackStatus per assessed skill, an
 * optional location and three timestamps. ReportedDoctorFeedbackDto, the read-side counterpart,
 * keeps the same skill names as strings, and its Guid and dates are non-nullable.
 */
using System;

namespace DorreRio.Models.Dtos.Analytics
{
    public class ReportedDoctorFeedbackCreateDto
    {
        /// <summary>
        /// Nullable here, unlike the Guid on ReportedDoctorFeedbackDto, so a create request can
        /// leave the identifier unset.
        /// </summary>
        public System.Guid? ReportedDoctorFeedbackGuid { get; set; }
        public string EmailAddress { get; set; }
        public string LevelCode { get; set; }
        public string DoctorCode { get; set; }
        public string FieldForceEmailAddress { get; set; }
        public FeedbackStatus  Diseaseknowledge { get; set; }
        public FeedbackStatus  Productknowledge { get; set; }
        public FeedbackStatus  Competitionknowledge { get; set; }
        public FeedbackStatus  SmartTargeting { get; set; }
        public FeedbackStatus  CustomerSegmentation { get; set; }
        public FeedbackStatus  CustomerProfile { get; set; }
        public FeedbackStatus  PreparedRelevantMaterial { get; set; }
        public FeedbackStatus  AlignmentWithStrategy { get; set; }
        public FeedbackStatus  Opening { get; set; }
        public FeedbackStatus  QuestioningProbing { get; set; }
        public FeedbackStatus  EfficientUseOfPromotionalMaterial { get; set; }
        public FeedbackStatus  InteractiveListening { get; set; }
        public FeedbackStatus  PresentFeatureAndBenefit { get; set; }
        public FeedbackStatus  CheckForAcceptance { get; set; }
        public FeedbackStatus  ObjectionHandling { get; set; }
        public FeedbackStatus  NextVisitNote { get; set; }
        public FeedbackStatus  AskForBusiness { get; set; }
        public FeedbackStatus  AgreeOnIssue { get; set; }
        public FeedbackStatus  Motivation { get; set; }
        public FeedbackStatus  Appearance { get; set; }
        public FeedbackStatus  Ethics { get; set; }
        public FeedbackStatus  Talker { get; set; }
        public LocationCreateDto LocationDetail { get; set; }
        /// <summary>
        /// All three timestamps are nullable, so any of them may be missing when a report is
        /// created.
        /// </summary>
        public System.DateTime? CreatedAt { get; set; }
        public System.DateTime? CalculatedCreatedAt { get; set; }
        public System.DateTime? ReportCreatedAt { get; set; }
    }
}
