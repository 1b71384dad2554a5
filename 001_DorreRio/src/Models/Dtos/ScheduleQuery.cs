/*
 * Gathers the values for selecting schedule data: field-force email and level code, schedule
 * number, date, log id and detail type. Unlike ScheduleDoctorDto, the number and date here are not
 * nullable.
 */
using DorreRio.Enums;
using System;

namespace DorreRio.Models.Dtos
{
    public class ScheduleQuery
    {
        public string FieldForceEmailAddress { get; set; }

        public string FieldForceLevelCode { get; set; }

        public int ScheduleNo { get; set; }
        
        public DateTime ScheduleDate { get; set; }

        public int ScheduleLogId { get; set; }

        public ScheduleDetailType ScheduleDetailType { get; set; }
    }
}
