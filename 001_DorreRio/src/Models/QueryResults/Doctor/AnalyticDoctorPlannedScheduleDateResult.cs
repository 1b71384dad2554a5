/*
 * Holds a single non-nullable schedule date for each result row.
 */
using System;

namespace DorreRio.Models.QueryResults.Doctor
{
    public class AnalyticDoctorPlannedScheduleDateResult
    {
        public DateTime ScheduleDate { get; set; }
    }
}
