/*
 * Deserializes a reported doctor feedback sync-up payload. It carries identifiers for the
 * reporter, the doctor and the field force member, a set of string rating fields sent under short
 * JSON keys, the location with a mock-location flag and an address, and three timestamps. Every
 * property is renamed by a Newtonsoft JsonProperty attribute, so the wire names differ from the C#
 * names.
 */
using Newtonsoft.Json;
using System;

namespace DorreRio.Models.Requests.Analytics
{
    public class ReportedDoctorFeedbackSyncUpRequest
    {
        /// <summary>
        /// These are Newtonsoft.Json attributes. System.Text.Json ignores them, so this type binds
        /// to these keys only when Newtonsoft.Json does the serialization.
        /// </summary>
        [JsonProperty("Guid")]
        public Guid ReportedDoctorFeedbackGuid { get; set; }
        [JsonProperty("Email")]
        public string EmailAddress { get; set; }
        [JsonProperty("LevelId")]
        public string LevelCode { get; set; }
        [JsonProperty("DoctorId")]
        public string DoctorCode { get; set; }
        [JsonProperty("FFEmail")]
        public string FieldForceEmailAddress { get; set; }
        /// <summary>
        /// Each rating arrives as a string under a two-letter key. For example, "TK" fills Talker
        /// and "ET" fills Ethics, so changing a key stops existing payloads from binding to that
        /// property.
        /// </summary>
        [JsonProperty("TK")]
        public string Talker { get; set; }
        [JsonProperty("DK")]
        public string Diseaseknowledge { get; set; }
        [JsonProperty("PK")]
        public string Productknowledge { get; set; }
        [JsonProperty("CK")]
        public string Competitionknowledge { get; set; }
        [JsonProperty("ST")]
        public string SmartTargeting { get; set; }
        [JsonProperty("CS")]
        public string CustomerSegmentation { get; set; }
        [JsonProperty("CP")]
        public string CustomerProfile { get; set; }
        [JsonProperty("PM")]
        public string PreparedRelevantMaterial { get; set; }
        [JsonProperty("AL")]
        public string AlignmentWithStrategy { get; set; }
        [JsonProperty("OP")]
        public string Opening { get; set; }
        [JsonProperty("QP")]
        public string QuestioningProbing { get; set; }
        [JsonProperty("EM")]
        public string EfficientUseOfPromotionalMaterial { get; set; }
        [JsonProperty("IL")]
        public string InteractiveListening { get; set; }
        [JsonProperty("FB")]
        public string PresentFeatureAndBenefit { get; set; }
        [JsonProperty("CA")]
        public string CheckForAcceptance { get; set; }
        [JsonProperty("OH")]
        public string ObjectionHandling { get; set; }
        [JsonProperty("NV")]
        public string NextVisitNote { get; set; }
        [JsonProperty("AB")]
        public string AskForBusiness { get; set; }
        [JsonProperty("AI")]
        public string AgreeOnIssue { get; set; }
        [JsonProperty("MO")]
        public string Motivation { get; set; }
        [JsonProperty("AP")]
        public string Appearance { get; set; }
        [JsonProperty("ET")]
        public string Ethics { get; set; }
        [JsonProperty("Lat")]
        public double? Latitude { get; set; }
        [JsonProperty("Lng")]
        public double? Longitude { get; set; }
        /// <summary>
        /// A non-nullable bool, so a payload that omits is_mock_location leaves it false.
        /// </summary>
        [JsonProperty("is_mock_location")]
        public bool IsMockLocation { get; set; }
        [JsonProperty("Address")]
        public string Address { get; set; }
        /// <summary>
        /// The three timestamps bind from differently named keys: MblDateTime fills CreatedAt,
        /// CalculatedMobileDateTime fills CalculatedCreatedAt and SamplingCreatedAt fills
        /// ReportCreatedAt.
        /// </summary>
        [JsonProperty("MblDateTime")]
        public DateTime CreatedAt { get; set; }
        [JsonProperty("CalculatedMobileDateTime")]
        public DateTime CalculatedCreatedAt { get; set; }
        [JsonProperty("SamplingCreatedAt")]
        public DateTime ReportCreatedAt { get; set; }
    }
}
