/*
 * Carries one feedback record tied to a doctor code for System.Text.Json. It holds the user email
 * from userEmail and a separate field force email. Every assessed item, from the knowledge areas
 * through the call steps to motivation, appearance and ethics, is kept as a string. The record
 * keeps its own CreatedAt apart from ReportCreatedAt.
 */
using System;
using DorreRio.Helpers;
using System.Text.Json.Serialization;

namespace DorreRio.Models.Response
{
    public class ReportedDoctorFeedbackSyncDownResponse
    {
        /// <summary>
        /// The feedbackGuid key fills this; it is Guid.Empty when the key is absent.
        /// </summary>
        [JsonPropertyName("feedbackGuid")]
        public Guid ReportedDoctorFeedbackGuid { get; set; }

        [JsonPropertyName("userEmail")]
        public string EmailAddress { get; set; }

        public string LevelCode { get; set; }

        public string DoctorCode { get; set; }

        public string FieldForceEmailAddress { get; set; }

        public string Talker { get; set; }

        public string Diseaseknowledge { get; set; }
        public string Productknowledge { get; set; }
        public string Competitionknowledge { get; set; }
        public string SmartTargeting { get; set; }
        public string CustomerSegmentation { get; set; }
        public string CustomerProfile { get; set; }
        public string PreparedRelevantMaterial { get; set; }
        public string AlignmentWithStrategy { get; set; }
        public string Opening { get; set; }
        public string QuestioningProbing { get; set; }
        public string EfficientUseOfPromotionalMaterial { get; set; }
        public string InteractiveListening { get; set; }
        public string PresentFeatureAndBenefit { get; set; }
        public string CheckForAcceptance { get; set; }
        public string ObjectionHandling { get; set; }
        public string NextVisitNote { get; set; }
        public string AskForBusiness { get; set; }
        public string AgreeOnIssue { get; set; }

        public string Motivation { get; set; }
        public string Appearance { get; set; }
        public string Ethics { get; set; }

        /// <summary>
        /// Nullable doubles, so a record without a position keeps null rather than 0.
        /// </summary>
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }

        public string Address { get; set; }

        public DateTime CreatedAt { get; set; }

        public DateTime ReportCreatedAt { get; set; }
    }
}
