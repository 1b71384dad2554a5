/*
 * Pairs a field-force email with a list of schedule changes; the list starts empty rather than
 * null.
 */
using DorreRio.Models.Dtos.Schedule;
using System.Collections.Generic;

namespace DorreRio.Models.Queries.Schedule
{
    public class ScheduleDoctorRearrangeQuery
    {
        public string FieldForceEmailAddress { get; set; }
        public List<ScheduleRearrangeChangeDto> ScheduleChanges { get; set; } = new List<ScheduleRearrangeChangeDto>();
    }
}
