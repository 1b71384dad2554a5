/*
 * SQLite row in the ScheduleEntity table holding one day of a field-force schedule, split into
 * matching morning and evening halves. Each half has its own contact point with coordinates,
 * senior accompanied and joint field force codes, area, visit time, planned and actual counts,
 * remark, lock flag, and an exception code with its own position. Approval state, approver and the
 * update timestamps cover both halves.
 */
using DorreRio.Enums;
using System;
using SQLite;

namespace DorreRio.Entities.Schedule.Temp
{
    [Table("ScheduleEntity")]
    public class ScheduleEntity
    {
        /// <summary>
        /// LogId is the primary key with no auto-increment, so it has to be set before insert, and
        /// a second row with the same LogId is rejected.
        /// </summary>
        [PrimaryKey]
        public int LogId { get; set; }
        public Guid? ScheduleGuid { get; set; }
        public string FieldForceEmailAddress { get; set; }
        public DateTime ScheduleDate { get; set; }
        public int ScheduleNo { get; set; }
        public string VisitTypeCode { get; set; }
        public string DistanceCode { get; set; }
        public Guid? DistanceGuid { get; set; }
        public Guid? VisitPurposeGuid { get; set; }
        public string MorningContactPoint { get; set; }
        /// <summary>
        /// Coordinates here are strings, unlike the nullable doubles in the other entities, so they
        /// need parsing before any numeric use.
        /// </summary>
        public string MorningContactPointLatitude { get; set; }
        public string MorningContactPointLongitude { get; set; }
        public Guid? MorningGuid { get; set; }
        public string MorningSeniorAccompaniedCode { get; set; }
        public string MorningArea { get; set; }
        public string MorningVisitTime { get; set; }
        /// <summary>
        /// Planned and actual counts are non-nullable ints, so an unset count is stored as 0.
        /// </summary>
        public int MorningPlanned { get; set; }
        public int MorningActual { get; set; }
        public string MorningRemark { get; set; }
        /// <summary>
        /// Each half has its own lock flag, so morning and evening are locked separately.
        /// </summary>
        public bool IsMorningLocked { get; set; }
        public string MorningJointFieldForceCode { get; set; }
        public string MorningExceptionCode { get; set; }
        public string MorningExceptionLatitude { get; set; }
        public string MorningExceptionLongitude { get; set; }
        public Guid? EveningGuid { get; set; }
        public string EveningContactPoint { get; set; }
        public string EveningContactPointLatitude { get; set; }
        public string EveningContactPointLongitude { get; set; }
        public string EveningSeniorAccompaniedCode { get; set; }
        public string EveningArea { get; set; }
        public string EveningVisitTime { get; set; }
        public int EveningPlanned { get; set; }
        public int EveningActual { get; set; }
        public string EveningRemark { get; set; }
        public bool IsEveningLocked { get; set; }
        public string EveningJointFieldForceCode { get; set; }
        public string EveningExceptionCode { get; set; }
        public string EveningExceptionLatitude { get; set; }
        public string EveningExceptionLongitude { get; set; }
        public ScheduleApprovalState ApprovalState { get; set; }
        public Guid? ApprovedByGuid { get; set; }
        public int? ApprovedByLevelCode { get; set; }
        public Guid? ScheduleApproveDetailGuid { get; set; }
        public DateTime UpdatedAt { get; set; }
        public DateTime CalculatedUpdatedAt { get; set; }
        /// <summary>
        /// The selected contact point of each half is also kept as a nullable Guid, next to the
        /// contact point text fields above.
        /// </summary>
        public Guid? MorningSelectedContactPointGuid { get; set; }
        public Guid? EveningSelectedContactPointGuid { get; set; }

    }
}
