/*
 * Maps a row in the doctors table. Each row is keyed by an auto-increment id, a unique Guid and a
 * unique pair of app user and doctor code. It also holds visit counts and dates, display and
 * navigation enums, and optional morning and evening coordinates.
 */
using System;
using DorreRio.Enums;
using SQLite;

namespace DorreRio.Entities
{
    [Table("doctors")]
    public class DoctorEntity
    {
        [PrimaryKey, AutoIncrement]
        public int? DoctorId { get; set; }

        [Unique]
        public Guid DoctorGuid { get; set; }

        /// <summary>
        /// Together with DoctorCode, forms DoctorUK, so the same code may appear once per
        /// AppUserId.
        /// </summary>
        [Indexed(Name = "DoctorUK", Order = 1, Unique = true)]
        public int AppUserId { get; set; }

        [Indexed(Name = "DoctorUK", Order = 2, Unique = true)]
        public string DoctorCode { get; set; }

        public string UserEmail { get; set; }
        public int VisitCount { get; set; }
        public string DoctorName { get; set; }
        public string Class { get; set; }
        public string Specialty { get; set; }
        public string WorkingArea { get; set; }
        public bool IsException { get; set; }

        /// <summary>
        /// This default, like the ReportListView default, applies only to new objects; rows read
        /// back take the stored value.
        /// </summary>
        public ExceptionNavigateTo NavigateTo { get; set; } = ExceptionNavigateTo.SampleWithProduct;

        public DateTime? LastVisitDate { get; set; }
        public DateTime? NextVisitDate { get; set; }

        public ReportListView ReportListView { get; set; } = ReportListView.DoctorCall;

        public double? MorningLatitude { get; set; }
        public double? MorningLongitude { get; set; }

        public double? EveningLatitude { get; set; }
        public double? EveningLongitude { get; set; }

        public DateTime LastUpdatedAt { get; set; }

        public bool IsActive { get; set; }

        public bool IsImageMandatory { get; set; }

        public DateTime UpdatedAt { get; set; }
    }
}
