/*
 * Extends DoctorEntity with an entry count, an optional schedule detail type, and morning and
 * evening coordinates kept as strings, so callers parse them before numeric use.
 */
using DorreRio.Enums;
using DorreRio.Entities;

namespace DorreRio.Models
{
    public class DoctorWithSampleCountEntity : DoctorEntity
    {
        public int EntriesCount { get; set; }
        public ScheduleDetailType? ScheduleDetailType { get; set; }
        public string Lat { get; set; }
        public string Lng { get; set; }
        public string EveningLat { get; set; }
        public string EveningLng { get; set; }

    }
}
