/*
 * Leaf of the doctor addition tree: one picture name, tied to its schedule both through
 * DoctorAdditionScheduleUuid and by sitting in that schedule's Pictures list.
 */
using Newtonsoft.Json;
using System;

namespace DorreRio.Models.Requests
{
    public class DoctorAdditionSchedulePictureRequest
    {
        [JsonProperty("doctor_addition_schedule_picture_uuid")]
        public Guid DoctorAdditionSchedulePictureUuid { get; set; }

        [JsonProperty("picture_name")]
        public string PictureName { get; set; }

        [JsonProperty("doctor_addition_schedule_uuid")]
        public Guid DoctorAdditionScheduleUuid { get; set; }
    }
}
