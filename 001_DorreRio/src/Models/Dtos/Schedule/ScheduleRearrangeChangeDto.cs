/*
 * Names a schedule by its log id and number, together with a schedule date.
 */
using System;

namespace DorreRio.Models.Dtos.Schedule
{
    public class ScheduleRearrangeChangeDto
    {
        public int LogId { get; set; }
        public int ScheduleNo { get; set; }
        public DateTime ScheduleDate { get; set; }
    }
}
