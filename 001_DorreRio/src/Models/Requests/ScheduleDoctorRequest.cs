/*
 * Batch of schedule doctors plus a collection of deleted GUIDs. Doctors starts as an empty list,
 * while DeletedGuids is null until assigned.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace DorreRio.Models.Requests
{
    public class ScheduleDoctorRequest
    {
        [JsonProperty("deletedGuids")]
        public IEnumerable<Guid> DeletedGuids { get; set; }

        [JsonProperty("doctors")]
        public IEnumerable<ScheduleDoctorDataRequest> Doctors { get; set; } = new List<ScheduleDoctorDataRequest>();
    }
}
