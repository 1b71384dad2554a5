/*
 * Adds an integer count for many data categories to all the timestamp columns inherited from
 * SynchronizationServiceDateTime. One object can then carry both when each category was last
 * synced and how many records it has. Every count defaults to zero, so a category that was never
 * filled reads as 0, not as missing.
 */
namespace DorreRio.Models
{
    public class SynchronizationServiceStats : SynchronizationServiceDateTime
    {
        /// <summary>
        /// The count names do not always match the inherited timestamp names. For example,
        /// UserCount sits beside UserSync and PopupCount has no same-named timestamp.
        /// </summary>
        public int UserCount { get; set; }
        public int DoctorCount { get; set; }
        public int ProductCount { get; set; }
        public int PdfCount { get; set; }
        public int VideoCount { get; set; }
        public int FieldForceCount { get; set; }
        public int ReportingCount { get; set; }
        public int ProductSaleCount { get; set; }
        public int PopupCount { get; set; }
        public int TsoCount { get; set; }
        public int ExceptionsCount { get; set; }
        public int RemarksCount { get; set; }
        public int SeniorAccompaniedCount { get; set; }
        public int AcademicCount { get; set; }
        public int GimmickCount { get; set; }
        public int FFLocationCount { get; set; }
        public int BandwidthStatsCount { get; set; }
        public int SamplingFormCount { get; set; }
        public int GeoLocationCount { get; set; }
        public int NavigationCount { get; set; }
        public int SampleFeedbackCount { get; set; }
        public int ScheduleCount { get; set; }
        public int DistanceCount { get; set; }
        public int VisitTypeCount { get; set; }
        public int VisitPurposeCount { get; set; }
        public int InstituteCustomerDepartmentPersonCount { get; set; }
        public int QuizCount { get; set; }
        public int DoctorManagementCount { get; set; }
        public int DoctorAdditionCount { get; set; }
        public int ScheduleDoctorCount { get; set; }
        public int TopBrandCustomerSaleCount { get; set; }
        public int AnalyticDoctorCallReportCount { get; set; }
        public int MiscellaneousItemsCount { get; set; }
        public int AnalyticCustomerCallReportInstituteCount { get; set; }
        public int AnalyticCustomerCallReportCount { get; set; }
        public int AnalyticTradeOrderCount { get; set; }
        public int AnalyticStockReportCount { get; set; }
        public int TPOSMPPOSMTypeCount { get; set; }
        public int SubCustomerCount { get; set; }
        /// <summary>
        /// Counts are plain ints with no lower bound enforced here.
        /// </summary>
        public int CustomerProjectCount { get; set; }
    }
}
