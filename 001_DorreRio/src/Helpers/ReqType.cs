/*
 * Lists request kinds as numbered members, each carrying a Name attribute with a label and an Api
 * attribute with a request path. Values are set explicitly and run without gaps from 0 to 43.
 * Several Name labels appear on two members, mostly a get path beside a save, update or upload
 * path for the same label, so the Name alone does not identify a member; within each such pair
 * only the Api string differs.
 */
namespace DorreRio.Helpers
{
    public enum ReqType
    {
        /// <summary>
        /// Explicit numbers mean inserting or reordering members leaves existing values unchanged;
        /// a new member needs the next free number, 44.
        /// </summary>
        [Name("doctors")]
        [Api("doctor/get_doctors")]
        Doctors = 0,
        [Name("products")]
        [Api("products/get_product_list")]
        Products = 1,

        [Name("PdfList")]
        [Api("products/get_product_list_pdf")]
        PdfMedia = 2,

        [Name("VideoList")]
        [Api("products/get_product_list_video")]
        VideoMedia = 3,

        [Name("FieldForce")]
        [Api("field_force/get_field_force")]
        FieldForce = 4,

        [Name("Gimmick")]
        [Api("smsList/get_gimmicks")]
        Gimmick = 5,

        [Name("Remarks")]
        [Api("smsList/get_remarks")]
        Remarks = 6,

        [Name("Academics")]
        [Api("smsList/get_academics")]
        Academic = 7,

        [Name("SeniorAccompanied")]
        [Api("doctor/get_sa")]
        SeniorAccompanied = 8,

        [Name("TsoAnalysis")]
        [Api("dashboard/get_dashboard")]
        DashboardAnalytic = 9,

        /// <summary>
        /// Shares the Name label AppNotification with the next member; only the Api path,
        /// save_popup versus get_popup, tells the two apart.
        /// </summary>
        [Name("AppNotification")]
        [Api("popup/save_popup")]
        AppNotificationSyncUp = 10,

        [Name("AppNotification")]
        [Api("popup/get_popup")]
        AppNotification = 11,

        [Name("doctor_call_report")]
        [Api("call_reporting/save_call_reporting")]
        ReportedDoctorSyncUp = 12,

        [Name("FFLocation")]
        [Api("field_force/get_field_force_location")]
        FFLocation = 13,

        [Name("BandwidthStats")]
        [Api("bandwidth/save_bandwidth")]
        BandwidthConsumption = 14,

        [Name("GeoLocation")]
        [Api("location/save_locations")]
        GeoLocation = 15,

        [Name("NavigationData")]
        [Api("call_reporting/save_call_report_detailing")]
        NavigationDataSyncUp = 16,

        /// <summary>
        /// Unlike most members, the Api value here is a full absolute URL rather than a relative
        /// path, and the same holds for LoginLog.
        /// </summary>
        [Name("user_tbl")]
        [Api("https://www.sync-service.example/api/v5/api/auth/sync")]
        UserSync = 17,

        [Name("ProductSale")]
        [Api("productsales/get_productsales")]
        ProductSale = 18,

        /// <summary>
        /// The Api value is a single path segment with no slash, as it is for DoctorManagement,
        /// DoctorAddition and CustomerCallReportInstituteSyncUp.
        /// </summary>
        [Name("top_brand_customer_sale_tbl")]
        [Api("top_sale")]
        TopBrandCustomerSale = 19,

        [Name("ScheduleEntity")]
        [Api("schedule/get_schedule_history")]
        Schedule = 20,

        [Name("ScheduleEntity")]
        [Api("schedule/save_schedule_history")]
        ScheduleUp = 21,

        [Name("Distance")]
        [Api("schedule/get_distances")]
        Distance = 22,

        [Name("VisitType")]
        [Api("schedule/get_visit_types")]
        VisitType = 23,

        [Name("Quiz")]
        [Api("quiz/get_quiz")]
        Quiz = 24,

        [Name("Quiz")]
        [Api("quiz/update_quiz")]
        QuizSyncUp = 25,

        [Name("login_logs")]
        [Api("https://www.sync-service.example/api/v5/api/auth/login_log")]
        LoginLog = 26,

        [Name("doctor_management_tbl")]
        [Api("doctor_management")]
        DoctorManagement = 27,

        /// <summary>
        /// Upload path for the doctor_addition_renamed_tbl label; its counterpart DoctorAddition
        /// uses the bare doctor_addition path.
        /// </summary>
        [Name("doctor_addition_renamed_tbl")]
        [Api("doctor_addition/upload")]
        DoctorAdditionSyncUp = 28,

        [Name("doctor_addition_renamed_tbl")]
        [Api("doctor_addition")]
        DoctorAddition = 29,

        [Name("chemist_exception")]
        [Api("chemist_exception/get")]
        ChemistException = 30,

        [Name("chemist_exception")]
        [Api("chemist_exception/save")]
        ChemistExceptionSyncUp = 31,

        [Name("fmcg_detail")]
        [Api("fmcg/get")]
        FMCG = 32,

        [Name("fmcg_detail")]
        [Api("fmcg/save")]
        FMCGSyncUp = 33,

        [Name("ScheduleDoctor")]
        [Api("doctorschedule/get_doctors_schedule")]
        ScheduleDoctor = 34,

        [Name("ScheduleDoctor")]
        [Api("doctorschedule/save_doctors_schedule")]
        ScheduleDoctorSyncUp = 35,

        [Name("visit_purpose")]
        [Api("purpose_of_visits/get_purpose_of_visits")]
        VisitPurpose = 36,

        [Name("ContactPoint")]
        [Api("schedule/get_schedule_contactpoint_list")]
        ContactPointSyncDown = 37,
        [Name("AnalyticDoctorCallReport")]
        [Api("sms_logs/doctor_call_report")]
        AnalyticDoctorCallReport = 38,
        [Name("AnalyticCustomerCallReport")]
        [Api("trade/customerCallReport")]
        AnalyticCustomerCallReport = 39,

        /// <summary>
        /// This path and the one on AnalyticCustomerCallReport differ only in letter case, so they
        /// match under any case-insensitive comparison of Api values.
        /// </summary>
        [Name("TradeCustomerCallReport")]
        [Api("trade/customercallreport")]
        CustomerCallReportSyncUp = 40,

        [Name("TradeOrderReport")]
        [Api("trade/order")]
        TradeProductOrderReportSyncUp = 41,

        [Name("TradeStockReport")]
        [Api("trade/stockreport")]
        TradeProductStockReportSyncUp = 42,

        /// <summary>
        /// Last member, value 43; the trailing comma lets a following member be added without
        /// touching this line.
        /// </summary>
        [Name("TradeCustomerCallReportInstitute")]
        [Api("institutecustomer")]
        CustomerCallReportInstituteSyncUp = 43,
    }
}
