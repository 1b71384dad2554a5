/*
 * Carries one schedule row for a field force member and date. The row splits into mirrored morning
 * and evening halves, and each half holds a contact point with coordinates, a senior accompanied
 * code, area, visit time, planned and actual doctor counts, a remark, a lock flag, a joint field
 * force code and an exception with its own coordinates. The approval state and approver follow the
 * two halves, and ScheduleUnListedDoctorResult carries only a doctor code.
 */
using DorreRio.Enums;
using System;

namespace DorreRio.Models.QueryResults.Schedule
{
    public class ScheduleQueryResult
    {
        /// <summary>
        /// LogId is a plain int while ScheduleGuid is nullable, so a row can hold null for its
        /// schedule Guid.
        /// </summary>
        public int LogId { set; get; }
        public Guid? ScheduleGuid { set; get; }
        public string FieldForceEmailAddress { set; get; }
        public DateTime ScheduleDate { set; get; }
        public int ScheduleNo { set; get; }
        public string VisitTypeCode { set; get; }
        public string DistanceCode { set; get; }
        public Guid? DistanceGuid { set; get; }
        public Guid? VisitPurposeGuid { set; get; }
        public string MorningContactPoint { set; get; }
        /// <summary>
        /// Coordinates here are strings, unlike the double? coordinates in the call report results,
        /// so they must be parsed before any numeric use.
        /// </summary>
        public string MorningContactPointLatitude { set; get; }
        public string MorningContactPointLongitude { set; get; }
        public Guid? MorningGuid { set; get; }
        public string MorningSeniorAccompaniedCode { set; get; }
        public string MorningArea { set; get; }
        public string MorningVisitTime { set; get; }
        public int MorningPlannedDoctors { set; get; }
        public int MorningActual { set; get; }
        public string MorningRemark { set; get; }
        /// <summary>
        /// Morning and evening each have their own lock flag, so one half can be locked while the
        /// other is not.
        /// </summary>
        public bool IsMorningLocked { set; get; }
        public string MorningJointFieldForceCode { set; get; }
        public string MorningExceptionCode { set; get; }
        public string MorningExceptionLatitude { set; get; }
        public string MorningExceptionLongitude { set; get; }
        public Guid? EveningGuid { set; get; }
        public string EveningContactPoint { set; get; }
        public string EveningContactPointLatitude { set; get; }
        public string EveningContactPointLongitude { set; get; }
        public string EveningSeniorAccompaniedCode { set; get; }
        public string EveningArea { set; get; }
        public string EveningVisitTime { set; get; }
        public int EveningPlannedDoctors { set; get; }
        public int EveningActual { set; get; }
        public string EveningRemark { set; get; }
        public bool IsEveningLocked { set; get; }
        public string EveningJointFieldForceCode { set; get; }
        public string EveningExceptionCode { set; get; }
        public string EveningExceptionLatitude { set; get; }
        public string EveningExceptionLongitude { set; get; }
        public ScheduleApprovalState ApprovalState { set; get; }
        public Guid? ApprovedByGuid { set; get; }
        /// <summary>
        /// The level code is an int? here, while the request types carry level codes as strings.
        /// </summary>
        public int? ApprovedByLevelCode { set; get; }
        public Guid? ScheduleApproveDetailGuid { set; get; }
        public DateTime UpdatedAt { set; get; }
        public DateTime CalculatedUpdatedAt { set; get; }
        public Guid? MorningSelectedContactPointGuid { set; get; }
        public Guid? EveningSelectedContactPointGuid { set; get; }
    }

    public class ScheduleUnListedDoctorResult
    {
        public string DoctorCode { set; get; }
    }
}
