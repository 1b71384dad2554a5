/*
 * Carries the morning and evening doctor counts for one schedule log entry.
 */
namespace DorreRio.Models.Dtos.Schedule
{
    public class ScheduleDoctorCountDto
    {
        public int ScheduleLogId { get; set; }
        public int MorningDoctorCount { get; set; }
        public int EveningDoctorCount { get; set; }
    }
}
