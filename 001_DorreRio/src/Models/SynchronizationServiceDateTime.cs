/*
 * Stores, in a SQLite table, one row per email address with a nullable timestamp for each
 * synchronized data category. A null column means no time has been stored for that category.
 * SynchronizationServiceStats extends this shape with counts.
 */
using System;
using SQLite;

namespace DorreRio.Models
{
    [Table("SynchronizationServiceDateTime")]
    public class SynchronizationServiceDateTime
    {
        /// <summary>
        /// The nullable key is assigned by AutoIncrement on insert. The unique EmailAddress is what
        /// limits the table to one row per address.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int? SynchronizationDetailId { get; set; }

        /// <summary>
        /// NotNull and Unique together make SQLite reject a row without an email and a second row
        /// with an email already stored.
        /// </summary>
        [NotNull, Unique]
        public string EmailAddress { get; set; }

        /// <summary>
        /// Each timestamp is independent, so updating one category leaves every other column
        /// untouched.
        /// </summary>
        public DateTime? Doctors { get; set; }
        public DateTime? Products { get; set; }
        public DateTime? PdfMedia { get; set; }
        public DateTime? VideoMedia { get; set; }
        public DateTime? FieldForce { get; set; }
        public DateTime? ReportedDoctorSyncUp { get; set; }
        public DateTime? AppNotification { get; set; }
        /// <summary>
        /// Columns come in pairs such as AppNotification and AppNotificationSyncUp. They are
        /// separate values, and setting one does not set its partner.
        /// </summary>
        public DateTime? AppNotificationSyncUp { get; set; }
        public DateTime? DashboardAnalytic { get; set; }
        public DateTime? Exceptions { get; set; }
        public DateTime? Remarks { get; set; }
        public DateTime? SeniorAccompanied { get; set; }
        public DateTime? Academic { get; set; }
        public DateTime? Gimmick { get; set; }
        /// <summary>
        /// Names such as FFLocation and TPOSMPPOSMType are used as they stand. Each is simply
        /// another nullable time column.
        /// </summary>
        public DateTime? FFLocation { get; set; }
        public DateTime? BandwidthConsumption { get; set; }
        public DateTime? GeoLocation { get; set; }
        public DateTime? NavigationDataSyncUp { get; set; }
        public DateTime? UserSync { get; set; }
        public DateTime? ProductSale { get; set; }
        public DateTime? Schedule { get; set; }
        public DateTime? ScheduleUp { get; set; }
        public DateTime? Distance { get; set; }
        public DateTime? VisitType { get; set; }
        public DateTime? Quiz { get; set; }
        public DateTime? QuizSyncUp { get; set; }
        public DateTime? AppConfiguration { get; set; }
        public DateTime? DoctorManagement { get; set; }
        public DateTime? DoctorAddition { get; set; }
        public DateTime? DoctorAdditionSyncUp { get; set; }
        public DateTime? TopBrandCustomerSale { get; set; }
        public DateTime? LoginLog { get; set; }
        public DateTime? ChemistException { get; set; }
        public DateTime? ChemistExceptionSyncUp { get; set; }
        public DateTime? FMCG { get; set; }
        public DateTime? FMCGSyncUp { get; set; }
        public DateTime? ScheduleDoctor { get; set; }
        public DateTime? ScheduleDoctorSyncUp { get; set; }
        public DateTime? VisitPurpose { get; set; }
        public DateTime? InstituteDepartmentPerson { get; set; }
        public DateTime? ContactPointSyncDown { get; set; }
        public DateTime? AnalyticDoctorCallReport { get; set; }
        public DateTime? MiscellaneousHead { get; set; }
        public DateTime? CallReportFeedback { get; set; }
        public DateTime? AnalyticTradeOrder { get; set; }
        public DateTime? AnalyticCustomerCallReportInstitute { get; set; }
        public DateTime? AnalyticCustomerCallReport { get; set; }
        public DateTime? AnalyticStockReport { get; set; }
        public DateTime? TPOSMPPOSMType { get; set; }
        public DateTime? TradeCustomerCallReportUp { get; set; }
        public DateTime? TradeStockReportUp { get; set; }
        public DateTime? TradeTPOSMReportUp { get; set; }
        public DateTime? TradePPOSMReportUp { get; set; }
        public DateTime? TradeCompetitorReportUp { get; set; }
        public DateTime? TradeOrderReportUp { get; set; }
        public DateTime? TradeCustomerSurveyReportUp { get; set; }
        public DateTime? InstituteCustomerDepartmentPerson { get; set; }
        public DateTime? TradeCustomerCallReportInstituteUp { get; set; }
        public DateTime? SubCustomer { get; set; }
        public DateTime? CustomerProject { get; set; }
        /// <summary>
        /// This is a non-null bool, so a new row starts with false unless it is set.
        /// </summary>
        public bool IsFirstSync { get; set; }
    }
}
