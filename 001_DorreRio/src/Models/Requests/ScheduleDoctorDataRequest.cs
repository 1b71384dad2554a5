/*
 * One doctor entry in a schedule, keyed by ScheduleDoctorGuid and linked to a schedule log by
 * ScheduleLogId. It carries the doctor code and separate morning and evening coordinate pairs.
 */
using DorreRio.Enums;
using Newtonsoft.Json;
using System;

namespace DorreRio.Models.Requests
{
    public class ScheduleDoctorDataRequest
    {
        [JsonProperty("scheduleDoctorGuid")]
        public Guid ScheduleDoctorGuid { get; set; }

        [JsonProperty("scheduleLogId")]
        public int ScheduleLogId { get; set; }

        /// <summary>
        /// No attribute, so this key is written in PascalCase as ScheduleDetailType while its
        /// neighbours are camelCase; CreatedByUserGuid behaves the same way.
        /// </summary>
        public ScheduleDetailType ScheduleDetailType { get; set; }

        [JsonProperty("fieldForceEmailAddress")]
        public string FieldForceEmailAddress { get; set; }

        [JsonProperty("levelCode")]
        public string LevelCode { get; set; }

        /// <summary>
        /// A string here, not a DateTime as in ScheduleRequest, so no date format is imposed.
        /// </summary>
        [JsonProperty("scheduleDate")]
        public string ScheduleDate { get; set; }

        [JsonProperty("scheduleNo")]
        public string ScheduleNo { get; set; }

        [JsonProperty("doctorId")]
        public string DoctorCode { get; set; }

        [JsonProperty("morningEveningChange")]
        public string MorningEveningChange { get; set; }

        [JsonProperty("morningLatitude")]
        public string MorningLatitude { get; set; }

        [JsonProperty("morningLongitude")]
        public string MorningLongitude { get; set; }

        [JsonProperty("eveningLatitude")]
        public string EveningLatitude { get; set; }

        [JsonProperty("eveningLongitude")]
        public string EveningLongitude { get; set; }

        public Guid? CreatedByUserGuid { get; set; }
    }
}
