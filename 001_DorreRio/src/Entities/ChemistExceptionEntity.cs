/*
 * Maps a chemist_exception row recording a customer, an exception code and name, feedback, a
 * location and an optional image. The row has an auto-increment key and a Uuid that must be
 * unique.
 */
using System;

using DorreRio.Enums;

using SQLite;

namespace DorreRio.Entities
{
    [Table("chemist_exception")]
    public class ChemistExceptionEntity
    {
        [PrimaryKey, AutoIncrement]
        public int? ChemistExceptionId { get; set; } = null;

        [Unique]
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
        /// Latitude and Longitude are stored as strings, whereas AnalyticDoctorCallReportEntity
        /// stores its coordinates as doubles. Any numeric use needs parsing first.
        /// </summary>
        public string Latitude { get; set; }

        public string Longitude { get; set; }

        public bool IsMockLocation { get; set; }

        public string ImageName { get; set; }

        /// <summary>
        /// Because this is a nullable enum, a row without an image stores NULL here. When a value
        /// is set, sqlite-net keeps its integer value.
        /// </summary>
        public ImageType? ImageType { get; set; }

        public DateTime CreatedAt { get; set; }

        public DateTime CalculatedCreatedAt { get; set; }
    }
}
