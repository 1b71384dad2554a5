/*
 * Describes one visit schedule for a doctor being added: title, call type, best visiting time,
 * working area, the device's current and the chosen coordinates, plus attached pictures and media
 * files.
 */
using DorreRio.Enums;
using System;
using System.Collections.Generic;

namespace DorreRio.Models.Dtos
{
    public class DoctorAdditionScheduleDto
    {
        public Guid DoctorAdditionScheduleUuid { get; set; }
        public string Title { get; set; }
        public CallType? CallType { get; set; }
        public TimeSpan BestTimeToVisit { get; set; }
        public string ScheduleId { get; set; }
        public string WorkingArea { get; set; }
        /// <summary>
        /// The Current and Selected coordinate pairs are kept separately as text, so the chosen
        /// point can differ from where the device was.
        /// </summary>
        public string CurrentLatitude { get; set; }
        public string CurrentLongitude { get; set; }
        public string SelectedLatitude { get; set; }
        public string SelectedLongitude { get; set; }
        public bool IsActive { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }
        public bool IsReadOnly { get; set; }
        /// <summary>
        /// Both attachment lists start empty rather than null.
        /// </summary>
        public List<DoctorAdditionSchedulePictureDto> Pictures { get; set; } = new List<DoctorAdditionSchedulePictureDto>();
        public List<MediaFileDto> MediaFiles { get; set; } = new List<MediaFileDto>();
    }
}
