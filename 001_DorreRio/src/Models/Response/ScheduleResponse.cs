/*
 * Wraps the schedule list from the ScheduleHistory key and the lock day count from
 * ScheduleLockDays, both mapped for Newtonsoft.Json.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DorreRio.Models.Response
{
    public class ScheduleResponse
    {
        [JsonProperty("ScheduleHistory")]
        public IEnumerable<ScheduleDataResponse> Schedules { get; set; } = default!;

        [JsonProperty("ScheduleLockDays")]
        public int ScheduleLockedDays { get; set; }
    }
}
