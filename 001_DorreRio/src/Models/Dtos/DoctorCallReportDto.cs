/*
 * Holds one doctor call report: the doctor and product with the times each was picked, samples,
 * rankings, feedback, academic and gimmick items with quantities, reporting user and location, the
 * report type and timestamps.
 */
using DorreRio.Enums;
using System;

namespace DorreRio.Models.Dtos
{
    public class DoctorCallReportDto
    {
        public Guid? DoctorCallReportGuid { get; set; }
        public string DoctorCode { get; set; }
        public string DoctorName { get; set; }
        /// <summary>
        /// Each click time and CreatedAt has a Calculated counterpart kept as a separate property;
        /// neither is derived from the other here.
        /// </summary>
        public DateTime DoctorClickTime { get; set; }
        public DateTime CalculatedDoctorClickTime { get; set; }
        public string ProductCode { get; set; }
        public DateTime ProductClickTime { get; set; }
        public DateTime CalculatedProductClickTime { get; set; }
        /// <summary>
        /// Counts such as SamplesDroped, AcademicQty and GimmickQty are strings, so they need
        /// parsing before any arithmetic.
        /// </summary>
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
        public string EmailAddress { get; set; }
        public string LevelCode { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public bool IsMockLocation { get; set; }
        public string Address { get; set; }
        /// <summary>
        /// Non-nullable, so a report without a new planned date carries DateTime.MinValue.
        /// </summary>
        public DateTime NewPlanedDate { get; set; }
        public string ScheduleNo { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime CalculatedCreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }
        /// <summary>
        /// A plain flag that defaults to false; this class does not act on it.
        /// </summary>
        public bool IgnoreSync { get; set; }
        public string MeetingWith { get; set; }
        public string VisitorFeedback { get; set; }
        public string ImageName { get; set; }
        /// <summary>
        /// A string here, unlike the nullable ImageType enum on ChemistExceptionDto.
        /// </summary>
        public string ImageType { get; set; }
        /// <summary>
        /// Nullable, so a distance that was not set is null rather than zero.
        /// </summary>
        public double? MorningReportDistance { get; set; }
        public double? EveningReportDistance { get; set; }
        public DoctorReportType ReportType { get; set; }
    }
}
