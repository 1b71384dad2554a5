/*
 * Carries what is needed to pick doctors for one schedule: the assigned doctor codes, the field
 * force email and level code, the schedule number and date, and the log id.
 */
using System;
using System.Collections.Generic;

namespace DorreRio.Models
{
    public class ScheduleDoctorSelectionQuery
    {
        public IEnumerable<string> AssignedDoctorCode { get; set; }
        public string FieldForceEmail { get; set; }
        public string FieldForceLevelCode { get; set; }
        public int ScheduleNo { get; set; }
        public DateTime ScheduleDate { get; set; }
        public int ScheduleLogId { get; set; }
    }
}
