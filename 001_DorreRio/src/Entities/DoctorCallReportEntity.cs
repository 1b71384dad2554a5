/*
 * Maps two SQLite tables of doctor call reports, doctor_call_report and ProductSamplings. In both,
 * doctor code, doctor click time, product code, product click time and email address form one
 * five-column unique index. Sampling, feedback, location and image fields sit alongside that
 * index. The second class repeats most columns of the first, but has no Guid, mock-location flag,
 * morning or evening distance, or contact-point column.
 */
using System;
using DorreRio.Converters;
using DorreRio.Enums;
using SQLite;

namespace DorreRio.Entities
{
    [Table("doctor_call_report")]
    public class DoctorCallReportEntity
    {
        [PrimaryKey, AutoIncrement]
        public int? DoctorCallReportId { get; set; }

        /// <summary>
        /// This Guid carries no Unique attribute, so the table does not block duplicates here;
        /// repeats are rejected only by the five-column index.
        /// </summary>
        public Guid DoctorCallReportGuid { get; set; }

        /// <summary>
        /// First column of the unique index. A row is rejected only when doctor code, both click
        /// times, product code and email all equal an existing row's, so the same doctor and
        /// product at another ProductClickTime is a new row. SQLite treats NULLs in a unique index
        /// as distinct, so a null in any of the five never conflicts.
        /// </summary>
        [Indexed(Name = "UK_DocId_PrdId_Email_DocDt_PrdDt", Order = 1, Unique = true)]
        public string DoctorCode { get; set; }
        public string DoctorName { get; set; }

        [Indexed(Name = "UK_DocId_PrdId_Email_DocDt_PrdDt", Order = 2, Unique = true)]
        public DateTime DoctorClickTime { get; set; }

        /// <summary>
        /// The calculated click and creation times are not part of the unique index, so two rows
        /// that differ only in these values still collide.
        /// </summary>
        public DateTime CalculatedDoctorClickTime { get; set; }

        [Indexed(Name = "UK_DocId_PrdId_Email_DocDt_PrdDt", Order = 3, Unique = true)]
        public string ProductCode { get; set; }

        [Indexed(Name = "UK_DocId_PrdId_Email_DocDt_PrdDt", Order = 4, Unique = true)]
        public DateTime ProductClickTime { get; set; }

        public DateTime CalculatedProductClickTime { get; set; }

        public string SamplesDroped { get; set; }
        public string BusinessSize { get; set; }
        public string Rank { get; set; }
        public string Feedback { get; set; }
        public string RemarksId { get; set; }
        public string AcademicId { get; set; }
        public string AcademicQty { get; set; }
        public string SeniorAccompaniedId { get; set; }
        public string GimmickId { get; set; }
        public string GimmickQty { get; set; }
        public string Camp { get; set; }
        public string ISPDeployment { get; set; }
        public string Display { get; set; }

        [Indexed(Name = "UK_DocId_PrdId_Email_DocDt_PrdDt", Order = 5, Unique = true)]
        public string EmailAddress { get; set; }
        public string LevelCode { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public bool IsMockLocation { get; set; }
        public string Address { get; set; }
        public DateTime NewPlanedDate { get; set; }
        public string ScheduleNo { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime CalculatedCreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }
        public bool IgnoreSync { get; set; }
        public string MeetingWith { get; set; }
        public string VisitorFeedback { get; set; }
        public string ImageName { get; set; }
        public string ImageType { get; set; }
        /// <summary>
        /// Nullable distances are stored as SQL NULL when absent, which keeps "no value" apart from
        /// 0.0.
        /// </summary>
        public double? MorningReportDistance { get; set; }
        public double? EveningReportDistance { get; set; }
        public Guid? ContactPointGuid { get; set; }
        /// <summary>
        /// Stored as the enum's integer value, so reordering DoctorReportType members changes the
        /// meaning of rows already saved.
        /// </summary>
        public DoctorReportType ReportType { get; set; }
    }
    /// <summary>
    /// Separate class and table, ProductSamplings, with the same five index columns in the same
    /// order; its key is ReportedDoctorId.
    /// </summary>
    [Table("ProductSamplings")]
    public class DoctorCallReportOldEntity
    {
        [PrimaryKey, AutoIncrement]
        public int? ReportedDoctorId { get; set; }

        [Indexed(Name = "UK_DocId_PrdId_Email_DocDt_PrdDt", Order = 1, Unique = true)]
        public string DoctorCode { get; set; }
        public string DoctorName { get; set; }

        [Indexed(Name = "UK_DocId_PrdId_Email_DocDt_PrdDt", Order = 2, Unique = true)]
        public DateTime DoctorClickTime { get; set; }
        public DateTime CalculatedDoctorClickTime { get; set; }

        [Indexed(Name = "UK_DocId_PrdId_Email_DocDt_PrdDt", Order = 3, Unique = true)]
        public string ProductCode { get; set; }

        [Indexed(Name = "UK_DocId_PrdId_Email_DocDt_PrdDt", Order = 4, Unique = true)]
        public DateTime ProductClickTime { get; set; }
        public DateTime CalculatedProductClickTime { get; set; }

        public string SamplesDroped { get; set; }
        public string BusinessSize { get; set; }
        public string Rank { get; set; }
        public string Feedback { get; set; }
        public string RemarksId { get; set; }
        public string AcademicId { get; set; }
        public string AcademicQty { get; set; }
        public string SeniorAccompaniedId { get; set; }
        public string GimmickId { get; set; }
        public string GimmickQty { get; set; }
        public string Camp { get; set; }
        public string ISPDeployment { get; set; }
        public string Display { get; set; }

        [Indexed(Name = "UK_DocId_PrdId_Email_DocDt_PrdDt", Order = 5, Unique = true)]
        public string EmailAddress { get; set; }
        public string LevelCode { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string Address { get; set; }
        public DateTime NewPlanedDate { get; set; }
        public string ScheduleNo { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime CalculatedCreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }
        public bool IgnoreSync { get; set; }
        public string MeetingWith { get; set; }
        public string VisitorFeedback { get; set; }
        public string ImageName { get; set; }
        public string ImageType { get; set; }
        public DoctorReportType ReportType { get; set; }
    }
}
