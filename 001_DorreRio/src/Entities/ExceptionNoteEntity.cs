/*
 * Stores one exception note for a customer: feedback, meeting details, optional location and
 * image, and report type. Each note is linked one-to-one to click timing statistics. The
 * statistics child lives in its own table and is joined back through its ExceptionNoteId column.
 */
using DorreRio.Enums;
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;

namespace DorreRio.Entities
{
    [Table("exception_note")]
    public class ExceptionNoteEntity
    {
        [PrimaryKey]
        [AutoIncrement]
        public int? ExceptionNoteId { get; set; }

        /// <summary>
        /// ExceptionNoteGuid and Uuid each have their own unique index, so no two notes can share
        /// either value.
        /// </summary>
        [Unique]
        public Guid ExceptionNoteGuid { get; set; }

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
        /// The coordinates are nullable, so a note can be saved without a location fix.
        /// </summary>
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public string ImageName { get; set; }
        public ImageType? ImageType { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime CalculatedCreatedAt { get; set; }
        public Guid? ContactPointGuid { get; set; }
        public double? Difference { get; set; }
        public DoctorReportType ReportType { get; set; }

        /// <summary>
        /// With cascade All, the SQLiteNetExtensions WithChildren calls insert, read and delete
        /// this child together with the note.
        /// </summary>
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public ItemClickedStatisticEntity ItemClickedStatistic { get; set; }
    }
}
