/*
 * Holds one schedule day for a field force user, split into a morning half and an evening half.
 * Each half has a contact point, area, time, planned and actual counts, remarks, a lock flag, a
 * joint field force code and exception location. The attributes come from Newtonsoft.Json, so
 * short keys such as MCP, MWW, ECP and EWW map only when Newtonsoft reads the payload, because
 * System.Text.Json ignores JsonProperty. Members without an attribute match by their own names.
 */
using System;
using DorreRio.Enums;
using Newtonsoft.Json;

namespace DorreRio.Models.Response
{
    public class ScheduleDataResponse
    {
        public int LogId { get; set; }
        public Guid? ScheduleGuid { get; set; }
        /// <summary>
        /// The Email key fills this non-nullable string; it stays null until supplied.
        /// </summary>
        [JsonProperty("Email")] public string FieldForceEmailAddress { get; set; } = null!;

        [JsonProperty("SchDate")] public DateTime ScheduleDate { get; set; }

        public int ScheduleNo { get; set; }

        [JsonProperty("BrickType")] public string VisitTypeCode { get; set; } = null!;

        [JsonProperty("DistanceId")] public string DistanceCode { get; set; } = null!;
        public Guid? DistanceGuid { get; set; }

        [JsonProperty("PurposeGuId")] public Guid? VisitPurposeGuid { get; set; }

        [JsonProperty("MCP")] public string? MorningContactPoint { get; set; }
        /// <summary>
        /// Coordinates here are strings, unlike the doubles in other responses, so they are not
        /// parsed as numbers while reading.
        /// </summary>
        public string? MorningContactPointLatitude { get; set; }
        public string? MorningContactPointLongitude { get; set; }

        /// <summary>
        /// The payload key Guid fills the morning identifier, while EveningGuid has no attribute
        /// and needs a key of its own name.
        /// </summary>
        [JsonProperty("Guid")] public Guid? MorningGuid { get; set; }

        [JsonProperty("MWW")] public string? MorningSeniorAccompaniedCode { get; set; }

        [JsonProperty("Area")] public string? MorningArea { get; set; }

        [JsonProperty("MTIME")] public string? MorningVisitTime { get; set; }

        /// <summary>
        /// Planned and actual counts are plain ints, so a missing key reads as zero.
        /// </summary>
        [JsonProperty("MPlan")] public int MorningPlanned { get; set; }

        [JsonProperty("MActual")] public int MorningActual { get; set; }

        [JsonProperty("MRemarks")] public string? MorningRemark { get; set; }

        /// <summary>
        /// Plain bools, so a half whose lock key is absent reads as not locked.
        /// </summary>
        [JsonProperty("MLocked")] public bool IsMorningLocked { get; set; }

        [JsonProperty("MorningJointFieldForceId")]
        public string? MorningJointFieldForceCode { get; set; }

        public string? MorningExceptionCode { get; set; }
        public string? MorningExceptionLatitude { get; set; }
        public string? MorningExceptionLongitude { get; set; }

        public Guid? EveningGuid { get; set; }

        [JsonProperty("ECP")] public string? EveningContactPoint { get; set; }

        public string? EveningContactPointLatitude { get; set; }
        public string? EveningContactPointLongitude { get; set; }

        [JsonProperty("EWW")] public string? EveningSeniorAccompaniedCode { get; set; }

        [JsonProperty("EArea")] public string? EveningArea { get; set; }

        [JsonProperty("ETime")] public string? EveningVisitTime { get; set; }

        [JsonProperty("EPlan")] public int EveningPlanned { get; set; }

        [JsonProperty("EActual")] public int EveningActual { get; set; }

        [JsonProperty("ERemarks")] public string? EveningRemark { get; set; }

        [JsonProperty("ELocked")] public bool IsEveningLocked { get; set; }

        [JsonProperty("EveningJointFieldForceId")]
        public string? EveningJointFieldForceCode { get; set; }

        public string? EveningExceptionCode { get; set; }
        public string? EveningExceptionLatitude { get; set; }
        public string? EveningExceptionLongitude { get; set; }
        public Guid? ApprovedByGuid { get; set; }
        public int? ApprovedByLevelCode { get; set; }
        /// <summary>
        /// Defaults to Draft, so a payload that omits ApprovalState leaves the schedule in Draft.
        /// </summary>
        public ScheduleApprovalState ApprovalState { get; set; } = ScheduleApprovalState.Draft;
        public Guid? ScheduleApproveDetailGuid { get; set; }
        /// <summary>
        /// Both timestamps come from keys with a MySql prefix: MySqlUpdatedAt and
        /// CalculatedMySqlUpdatedAt.
        /// </summary>
        [JsonProperty("MySqlUpdatedAt")] public DateTime UpdatedAt { get; set; }
        [JsonProperty("CalculatedMySqlUpdatedAt")] public DateTime CalculatedUpdatedAt { get; set; }
        
        /// <summary>
        /// The selected contact point guids come from MorningContactPointGuid and
        /// EveningContactPointGuid, separate from the MCP and ECP text.
        /// </summary>
        [JsonProperty("MorningContactPointGuid")]
        public Guid? MorningSelectedContactPointGuid { get; set; }
        [JsonProperty("EveningContactPointGuid")]
        public Guid? EveningSelectedContactPointGuid { get; set; }
    }
}
