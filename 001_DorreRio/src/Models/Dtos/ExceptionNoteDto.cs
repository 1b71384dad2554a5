/*
 * Carries one exception note: the author's email and level code, the chosen exception's code and
 * name, feedback text, an optional position, an optional image and contact point, and two creation
 * timestamps. ItemClickedStatistic starts as an empty instance, so its click times can be set
 * without a null check.
 */
using DorreRio.Enums;
using System;

namespace DorreRio.Models.Dtos
{
    public class ExceptionNoteDto
    {
        public Guid ExceptionNoteGuid { get; set; }

        public string EmailAddress { get; set; }

        public string LevelCode { get; set; }

        public string Feedback { get; set; }

        public string ExceptionCode { get; set; }
        
        public string ExceptionName { get; set; }
        
        public string MeetingWith { get; set; }
        
        public string VisitorFeedback { get; set; }

        public string SeniorAccompaniedId { get; set; }

        /// <summary>
        /// Both coordinates are nullable doubles, so a note can be held with no position at all.
        /// </summary>
        public double? Latitude { get; set; }

        public double? Longitude { get; set; }

        public string ImageName { get; set; }

        public ImageType? ImageType { get; set; }

        public Guid? ContactPointGuid { get; set; }

        public DateTime CreatedAt { get; set; }

        /// <summary>
        /// Nothing in this class derives CalculatedCreatedAt from CreatedAt; whoever fills the
        /// object sets each one.
        /// </summary>
        public DateTime CalculatedCreatedAt { get; set; }

        public ItemClickedStatisticDto ItemClickedStatistic { get; set; } = new ItemClickedStatisticDto();
    }
}
