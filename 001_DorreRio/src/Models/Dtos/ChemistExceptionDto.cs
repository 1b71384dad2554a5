/*
 * Captures one exception entry for a customer: reporting user and level, customer code, name and
 * address, chosen exception code and name, feedback, meeting and visitor details, location with a
 * mock-location flag, an optional image and two timestamps.
 */
using DorreRio.Enums;
using System;

namespace DorreRio.Models.Dtos
{
    public class ChemistExceptionDto
    {
        public Guid Uuid { get; set; }
        public string EmailAddress { get; set; }
        public string LevelCode { get; set; }
        public string CustomerName { get; set; }
        public string CustomerCode { get; set; }
        public string Address { get; set; }
        public string Feedback { get; set; }
        public string ExceptionCode { get; set; }
        public string ExceptionName { get; set; }
        public string MeetingWith { get; set; }
        public string VisitorFeedback { get; set; }
        public string SeniorAccompaniedId { get; set; }
        /// <summary>
        /// Coordinates are text, so any distance or map use needs parsing first.
        /// </summary>
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public bool IsMockLocation { get; set; }
        public string ImageName { get; set; }
        /// <summary>
        /// Nullable, so an entry without an image can leave ImageType null alongside an unset
        /// ImageName.
        /// </summary>
        public ImageType? ImageType { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime CalculatedCreatedAt { get; set; }
    }
}
