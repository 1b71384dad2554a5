/*
 * Read-side doctor feedback report: the reporter's email and level, the doctor and field-force
 * member, each assessed skill as a display string, a location and three timestamps. It mirrors
 * ReportedDoctorFeedbackCreateDto, except that skills are strings instead of FeedbackStatus
 * values.
 */
using DorreRio.Enums;
using DorreRio.Helpers;
using System;

namespace DorreRio.Models.Dtos.Analytics
{
    public class ReportedDoctorFeedbackDto
    {
        /// <summary>
        /// A nullable int id sits next to the Guid. A null id means no numeric identifier is set,
        /// while the Guid, being a struct, always holds a value, even if that value is empty.
        /// </summary>
        public int? ReportedDoctorFeedbackId { get; set; }
        public Guid ReportedDoctorFeedbackGuid { get; set; }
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
        public LocationCreateDto LocationDetail { get; set; }
        /// <summary>
        /// These dates are non-nullable, so any date left unassigned reads as DateTime.MinValue
        /// rather than null, unlike the dates on the create DTO.
        /// </summary>
        public System.DateTime CreatedAt { get; set; }
        public System.DateTime CalculatedCreatedAt { get; set; }
        public System.DateTime ReportCreatedAt { get; set; }
    }
}
