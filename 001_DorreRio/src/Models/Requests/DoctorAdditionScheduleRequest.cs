/*
 * One schedule entry of a doctor addition: call type, visit time, area, two coordinate pairs and
 * its own list of pictures. Keys are snake_case and set by attributes.
 */
using DorreRio.Enums;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace DorreRio.Models.Requests
{
    public class DoctorAdditionScheduleRequest
    {
        [JsonProperty("doctor_addition_schedule_uuid")]
        public Guid DoctorAdditionScheduleUuid { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("call_type")]
        public CallType CallType { get; set; }

        /// <summary>
        /// Newtonsoft writes a TimeSpan in its constant format by default, so 10 hours 30 minutes
        /// goes out as "10:30:00".
        /// </summary>
        [JsonProperty("best_time_to_visit")]
        public TimeSpan BestTimeToVisit { get; set; }

        [JsonProperty("schedule_id")]
        public string ScheduleId { get; set; }

        [JsonProperty("working_area")]
        public string WorkingArea { get; set; }

        /// <summary>
        /// Current and selected coordinates are separate string pairs, and nothing here ties one
        /// pair to the other.
        /// </summary>
        [JsonProperty("current_latitude")]
        public string CurrentLatitude { get; set; }

        [JsonProperty("current_longitude")]
        public string CurrentLongitude { get; set; }

        [JsonProperty("selected_latitude")]
        public string SelectedLatitude { get; set; }

        [JsonProperty("selected_longitude")]
        public string SelectedLongitude { get; set; }

        [JsonProperty("is_active")]
        public bool IsActive { get; set; }

        [JsonProperty("created_at")]
        public DateTime CreatedAt { get; set; }

        [JsonProperty("updated_at")]
        public DateTime UpdatedAt { get; set; }

        [JsonProperty("doctor_addition_uuid")]
        public Guid DoctorAdditionUuid { get; set; }

        /// <summary>
        /// Null unless assigned, like Schedules on the parent.
        /// </summary>
        [JsonProperty("pictures")]
        public List<DoctorAdditionSchedulePictureRequest> Pictures { get; set; }
    }
}
