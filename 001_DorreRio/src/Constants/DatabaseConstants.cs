/*
 * Names the database and the stored entities, one const string per entity. The names follow no
 * single style: some are snake_case with a _tbl suffix, others are PascalCase or plain words.
 * Several differ from the constant that holds them; for example, DashboardAnalyticEntityName is
 * TsoAnalysis and TradeOrderEntityName is TradeOrderReport. Any lookup matches the string, not the
 * constant's name.
 */
namespace DorreRio.Constants
{
    /// <summary>
    /// As consts, these strings are copied into each compiled caller at build time, so a changed
    /// value takes effect only where callers are rebuilt. Since the names are fixed strings,
    /// changing one also means lookups by the new name no longer find whatever was stored under the
    /// old one.
    /// </summary>
    public static class DatabaseConstants
    {
        // Database
        public const string DatabaseName = "DorreRioSqlite";

        // Authentication
        public const string UserEntityName = "user_tbl";

        // Call Report Location
        public const string CallReportLocationConfigurationEntityName = "call_report_location_configuration";

        // Configuration
        public const string ApplicationConfigurationEntityName = "configuration_tbl";

        // Configuration
        public const string ApplicationNamingSchemeEntityName = "application_naming_scheme";

        // Dashboard Analytics
        public const string TopBrandCustomerSaleEntityName = "top_brand_customer_sale_tbl";

        /// <summary>
        /// Its value shares no words with the constant's name, unlike the snake_case entry just
        /// above it.
        /// </summary>
        public const string DashboardAnalyticEntityName = "TsoAnalysis";

        // Login Logs
        public const string LoginLogEntityName = "login_logs";

        // Application Details
        public const string ApplicationDetailEntityName = "application_details";

        // Server Time
        public const string ServerTimeEntityName = "server_time";

        // Doctor Management
        public const string DoctorManagementEntityName = "doctor_management_tbl";

        // Doctor Management for dictionaries
        public const string DoctorSpecialtyEntityName = "doctor_specialty_tbl";
        /// <summary>
        /// The doctor dictionary entities share the doctor_ prefix and _tbl suffix, so each is told
        /// apart only by its middle words.
        /// </summary>
        public const string DoctorQualificationEntityName = "doctor_qualification_tbl";
        public const string DoctorDesignationEntityName = "doctor_designation_tbl";
        public const string DoctorStyleEntityName = "doctor_style_tbl";
        public const string DoctorClassEntityName = "doctor_class_tbl";
        public const string DoctorWeightageEntityName = "doctor_weightage_tbl";
        public const string DoctorScheduleDaysEntityName = "doctor_shedule_days_tbl";
        public const string DoctorCityEntityName = "doctor_city_tbl";
        public const string DoctorPracticeEntityName = "doctor_practice_type_tbl";

        // Doctor Addition
        public const string DoctorAdditionEntityName = "doctor_addition_renamed_tbl";
        /// <summary>
        /// The schedule and picture entity names build on the doctor_addition prefix one step at a
        /// time: doctor_addition_schedule_tbl, then doctor_addition_schedule_pic_tbl.
        /// </summary>
        public const string DoctorAdditionScheduleEntityName = "doctor_addition_schedule_tbl";
        public const string DoctorAdditionSchedulePictureEntityName = "doctor_addition_schedule_pic_tbl";

        /// <summary>
        /// Sits without a section heading of its own. It uses snake_case without the _tbl suffix.
        /// </summary>
        public const string ChemistExceptionEntityName = "chemist_exception";

        // Exception
        public const string ExceptionNoteEntityName = "exception_note";

        // FMCG
        public const string FMCGEntityName = "fmcg_detail";

        // Doctor Schedule
        public const string ScheduleDoctorEntityName = "ScheduleDoctor";

        // Visit Purpose
        public const string VisitPurposeEntityName = "visit_purpose";

        // Db Version Tracking
        public const string DbVersionTackingEntityName = "db_version_tacking";

        // Schedule
        public const string ScheduleEntityName = "ScheduleEntity";

        // Academic
        public const string AcademicEntityName = "Academics";

        // Bandwidth
        public const string BandwidthConsumptionEntityName = "BandwidthStats";

        // Distance
        public const string DistanceEntityName = "Distance";

        // Field force
        public const string FieldForceEntityName = "FieldForce";

        // Pdf Media
        public const string PdfMediaEntityName = "PdfList";

        // Product Sale
        public const string ProductSaleEntityName = "ProductSale";

        // Gimmick
        public const string GimmickEntityName = "Gimmick";

        // Quiz
        public const string QuizEntityName = "Quiz";

        // Visit Type
        public const string VisitTypeEntityName = "VisitType";

        // Navigation Data
        public const string NavigationDataEntityName = "NavigationData";

        // Geo Location
        public const string GeoLocationEntityName = "GeoLocation";

        // Field force Location
        public const string FieldForceLocationEntityName = "FFLocation";

        // Senior Accompanied
        public const string SeniorAccompaniedEntityName = "SeniorAccompanied";

        // Remark
        public const string RemarkEntityName = "Remarks";

        // Doctor
        public const string DoctorEntityName = "doctors";

        // Notification
        public const string AppNotificationEntityName = "AppNotification";

        // Doctor call report
        public const string DoctorCallReportEntityName = "doctor_call_report";
        /// <summary>
        /// Kept beside DoctorCallReportEntityName so both names stay reachable. Changing either
        /// string would point lookups at a different entity than the one the data was stored under.
        /// </summary>
        public const string DoctorCallReportOldEntityName = "ProductSamplings"; // For getting the data from older version

        // Video Media
        public const string VideoMediaEntityName = "VideoList";

        // Product
        public const string ProductEnityName = "products";

        // SynchronizationServiceDateTime
        public const string SynchronizationServiceDateTimeEntityName = "SynchronizationServiceDateTime";

        // Schedule Approve Detail
        public const string ScheduleApproveDetailEntityName = "ScheduleApproveDetail";

        // Schedule Detail Evening
        public const string ScheduleDetailEveningEntityName = "ScheduleDetailEvening";

        // Schedule Detail Morning
        public const string ScheduleDetailMorningEntityName = "ScheduleDetailMorning";

        // Contact Point
        public const string ContactPointEntityName = "ContactPoint";

        /// <summary>
        /// The Analytic names are distinct strings from the Trade ones of similar meaning; for
        /// example, AnalyticTradeOrder and TradeOrderReport never refer to the same entity.
        /// </summary>
        public const string AnalyticDoctorCallReportEntityName = "AnalyticDoctorCallReport";

        public const string MiscellaneousHeadEntityName = "MiscellaneousHead";

        public const string CallReportFeedbackEntityName = "CallReportFeedback";

        public const string CallReportFeedbackListValueEntityName = "CallReportFeedbackListValue";

        // Trade Customer Call Report
        public const string TradeCompetitorReportEntityName = "TradeCompetitorReport";

        public const string TradeCompetitorProductReportEntityName = "TradeCompetitorProductReportEntity";

        public const string TradeOrderEntityName = "TradeOrderReport";

        public const string TradeCustomerCallReportEntityName = "TradeCustomerCallReport";

        /// <summary>
        /// Stored under TradeStockReport, while AnalyticTradeStockReportEntityName uses
        /// AnalyticStockReport, so the two stock entities keep separate names.
        /// </summary>
        public const string TradeCustomerProductStockEntityName = "TradeStockReport";

        // Institute Customer Call Reports
        public const string AnalyticsTradeCustomerCallReportInstituteEntityName = "AnalyticsTradeCustomerCallReportInstitute";

        // PPOSM-TPOSM
        public const string TPOSMPPOSMTypeEntity = "TPOSMPPOSMType";

        // Trade PPOSM Customer
        public const string TradePPOSMCustomerEntityName = "TradePPOSMCustomer";

        // Trade TPOSM Customer
        public const string TradeTPOSMCustomerEntityName = "TradeTPOSMCustomer";

        // Trade TPOSM Customer Product
        public const string TradeTPOSMCustomerProductEntityName = "TradeTPOSMCustomerProduct";

        public const string AnalyticCustomerCallReportEntityName = "AnalyticCustomerCallReport";

        public const string TradeCustomerCallReportInstituteEntityName = "TradeCustomerCallReportInstitute";

        /// <summary>
        /// Pairs with TradeCustomerCallReportInstituteEntityName; the product entity's string is
        /// that name with Product appended.
        /// </summary>
        public const string TradeCustomerCallReportInstituteProductEntityName = "TradeCustomerCallReportInstituteProduct";

        // Institute Customer Departments and person
        public const string InstituteCustomerDepartmentPersonEntityName = "InstituteCustomerDepartmentPersonEntity";

        public const string CustomerProjectEntityName = "CustomerProject";

        /// <summary>
        /// Close to AnalyticsTradeCustomerCallReportInstituteEntityName but not the same: that one
        /// starts with Analytics and includes Trade. Keep the two apart when choosing which to use.
        /// </summary>
        public const string AnalyticCustomerCallReportInstituteEntityName = "AnalyticCustomerCallReportInstitute";

        public const string SubCustomerEntityName = "SubCustomer";

        // Analytic-TradeCustomerSale
        public const string AnalyticTradeStockReportEntityName = "AnalyticStockReport";

        public const string AnalyticTradeOrderEntityName = "AnalyticTradeOrder";

        // Trade Customer Survey
        public const string TradeCustomerSurveyEntityName = "TradeCustomerSurvey";

    }
}
