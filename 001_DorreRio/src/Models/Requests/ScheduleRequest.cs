/*
 * One schedule day for a field force user, split into morning and evening halves. Each half has a
 * contact point with coordinates, an accompanied code, area, time, plan count, remark, joint field
 * force code and exception coordinates. Short wire keys are set by attributes. The two halves are
 * not fully symmetric, so check each attribute rather than assuming a pattern. Approval fields and
 * two update timestamps close the record.
 */
using DorreRio.Enums;
using Newtonsoft.Json;
using System;

namespace DorreRio.Models.Requests
{
    public class ScheduleRequest
    {
        public int LogId { get; set; }

        public Guid? ScheduleGuid { get; set; }

        [JsonProperty("Email")]
        public string FieldForceEmailAddress { get; set; }

        [JsonProperty("SchDate")]
        public DateTime ScheduleDate { get; set; }

        public int ScheduleNo { get; set; }

        [JsonProperty("BrickType")]
        public string VisitTypeCode { get; set; }

        /// <summary>
        /// Distance has both a code, sent as DistanceId, and a nullable Guid sent under its own
        /// name. The two are set independently.
        /// </summary>
        [JsonProperty("DistanceId")]
        public string DistanceCode { get; set; }
        public Guid? DistanceGuid { get; set; }

        [JsonProperty("PurposeGuId")]
        public Guid? VisitPurposeGuid { get; set; }

        [JsonProperty("MCP")]
        public string MorningContactPoint { get; set; }

        public string MorningContactPointLatitude { get; set; }

        public string MorningContactPointLongitude { get; set; }

        /// <summary>
        /// MorningGuid goes out under the bare key Guid, while EveningGuid has no attribute and
        /// keeps its C# name.
        /// </summary>
        [JsonProperty("Guid")]
        public Guid? MorningGuid { get; set; }

        [JsonProperty("MWW")]
        public string MorningSeniorAccompaniedCode { get; set; }

        [JsonProperty("Area")]
        public string MorningArea { get; set; }

        [JsonProperty("MTIME")]
        public string MorningVisitTime { get; set; }

        /// <summary>
        /// Plan counts are plain ints, zero when unset.
        /// </summary>
        [JsonProperty("MPlan")]
        public int MorningPlanned { get; set; }

        [JsonProperty("MRemarks")]
        public string MorningRemark { get; set; }

        [JsonProperty("MorningJointFieldForceId")]
        public string MorningJointFieldForceCode { get; set; }

        public string MorningExceptionCode { get; set; }

        public string MorningExceptionLatitude { get; set; }

        public string MorningExceptionLongitude { get; set; }

        public Guid? EveningGuid { get; set; }

        [JsonProperty("ECP")]
        public string EveningContactPoint { get; set; }

        public string EveningContactPointLatitude { get; set; }

        public string EveningContactPointLongitude { get; set; }

        [JsonProperty("EWW")]
        public string EveningSeniorAccompaniedCode { get; set; }

        [JsonProperty("EArea")]
        public string EveningArea { get; set; }

        [JsonProperty("ETime")]
        public string EveningVisitTime { get; set; }

        [JsonProperty("EPlan")]
        public int EveningPlanned { get; set; }

        /// <summary>
        /// Only the evening half has an actual count; there is no morning counterpart.
        /// </summary>
        [JsonProperty("EActual")]
        public int EveningActual { get; set; }

        [JsonProperty("ERemarks")]
        public string EveningRemark { get; set; }

        [JsonProperty("EveningJointFieldForceId")]
        public string EveningJointFieldForceCode { get; set; }

        public string EveningExceptionCode { get; set; }

        public string EveningExceptionLatitude { get; set; }

        public string EveningExceptionLongitude { get; set; }

        /// <summary>
        /// Non-nullable, so an unset request still carries the enum default, while the approver
        /// fields below are nullable. ApprovedByLevelCode is an int? here, whereas level codes in
        /// the other requests are strings.
        /// </summary>
        public ScheduleApprovalState ApprovalState { get; set; }

        public Guid? ApprovedByGuid { get; set; }

        public int? ApprovedByLevelCode { get; set; }

        public Guid? ScheduleApproveDetailGuid { get; set; }

        [JsonProperty("MySqlUpdatedAt")]
        public DateTime UpdatedAt { get; set; }

        [JsonProperty("CalculatedMySqlUpdatedAt")]
        public DateTime CalculatedUpdatedAt { get; set; }

        /// <summary>
        /// The selected contact point Guids are sent as MorningContactPointGuid and
        /// EveningContactPointGuid. They sit beside the free-text contact points and their
        /// coordinates.
        /// </summary>
        [JsonProperty("MorningContactPointGuid")]
        public Guid? MorningSelectedContactPointGuid { get; set; }

        [JsonProperty("EveningContactPointGuid")]
        public Guid? EveningSelectedContactPointGuid { get; set; }
    }
}
