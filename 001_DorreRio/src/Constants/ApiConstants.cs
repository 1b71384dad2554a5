/*
 * Holds the addresses the app calls on its server. A few absolute addresses, for authentication
 * and server time, pass through OnServer so DORRERIO_SERVER_URI can redirect them. Many relative
 * paths are kept as const strings that OnServer never touches. Because the absolute ones are
 * expression-bodied properties, the environment variable is read again on every access, so setting
 * it later in the process affects only later reads.
 */
using System;

namespace DorreRio.Constants
{
    /// <summary>
    /// Every relative path here is a const, so its value is copied into each compiled caller at
    /// build time; a changed value reaches only callers that are rebuilt.
    /// </summary>
    public static class ApiConstants
    {
        /// <summary>
        /// Environment variable that moves the absolute addresses below to another server.
        /// </summary>
        public const string ServerUriVariable = "DORRERIO_SERVER_URI";

        // Authentication
        public static string AuthenticationBaseUri => OnServer("https://www.fieldforce.example/api/v5/api/");

        // Authentication Endpoint
        public static string AuthenticationEndPoint => OnServer("https://www.fieldforce.example/api/v5/api/auth");
        /// <summary>
        /// Spelled out in full; each absolute address takes its scheme, host and port from
        /// DORRERIO_SERVER_URI when that is set (see OnServer).
        /// </summary>
        public static string ChangePasswordEndpoint => OnServer("https://www.fieldforce.example/api/v5/api/auth/password_change");
        /// <summary>
        /// Like the other absolute addresses, this is rebuilt on each read: it keeps its path but
        /// takes scheme, host and port from the variable when that is set.
        /// </summary>
        public static string UserSyncEndpoint => OnServer("https://www.fieldforce.example/api/v5/api/auth/sync");
        public static string LoginLogEndpoint => OnServer("https://www.fieldforce.example/api/v5/api/auth/login_log");
        /// <summary>
        /// Server time is reachable at two addresses: this one under the authentication API, and
        /// CloudServerTimeSyncEndpoint on a separate host and port.
        /// </summary>
        public static string AuthServerTimeSyncEndpoint => OnServer("https://www.fieldforce.example/api/v5/api/auth/server_time");

      
        // Cloud server time url
        public static string CloudServerTimeSyncEndpoint => OnServer("http://docker.fieldforce.example:5001/server_time");

        /// <summary>
        /// The address with the scheme, host and port of DORRERIO_SERVER_URI, its path unchanged;
        /// the address as written when the variable is not set.
        /// </summary>
        public static string OnServer(string address)
        {
            // Read anew on each call rather than cached, so a value set or cleared while the app
            // runs applies to the next address requested.
            var server = Environment.GetEnvironmentVariable(ServerUriVariable);
            // An empty or whitespace-only value counts as unset and leaves the written address
            // untouched.
            if (string.IsNullOrWhiteSpace(server))
            {
                return address;
            }
            // The value must be an absolute URI. A relative or malformed one makes the Uri
            // constructor throw UriFormatException, which propagates out of whichever property
            // called OnServer.
            var serverUri = new Uri(server);
            // Only scheme, host and port are replaced; the path, query and fragment of the written
            // address stay. If the variable names no port, Uri.Port yields the scheme's default
            // (443 for https, 80 for http). The written address's own port, such as the 5001 of
            // the cloud time address, is then dropped as well.
            var builder = new UriBuilder(address) { Scheme = serverUri.Scheme, Host = serverUri.Host, Port = serverUri.Port };
            // Uri.ToString leaves out a port equal to the scheme's default. For example, with the
            // variable set to an https address on port 8443, AuthenticationEndPoint keeps its path
            // ending in auth and comes back with https, the variable's host and :8443. On port 443
            // it would carry no explicit port.
            return builder.Uri.ToString();
        }

        // Doctor Managment
        public const string DoctorManagementEndpoint = "doctor_management";

        // Doctor Additions
        public const string DoctorAdditionEndpoint = "doctor_addition";
        /// <summary>
        /// Sub-paths such as this upload path extend a shared prefix. Like every relative path
        /// here, it has no leading slash.
        /// </summary>
        public const string DoctorAdditionUploadEndpoint = "doctor_addition/upload";

        // Chemist Exception
        public const string ChemistExceptionUploadEndpoint = "chemist_exception/save";
        public const string ChemistExceptionEndpoint = "chemist_exception/get";


        // FMCG
        public const string FMCGUploadEndpoint = "fmcg/save";
        /// <summary>
        /// The save and get paths for FMCG differ only in their last segment, the same pattern as
        /// the chemist exception pair above.
        /// </summary>
        public const string FMCGEndpoint = "fmcg/get";


        // Doctor Schedule
        public const string GetScheduleDoctorEndpoint = "doctorschedule/get_doctors_schedule";
        public const string ScheduleDoctorUploadEndpoint = "doctorschedule/save_doctors_schedule";

        // Visit Purpose
        public const string VisitPurposeEndpoint = "purpose_of_visits/get_purpose_of_visits";

        // Quiz
        public const string GetQuizEndpoint = "quiz/get_quiz";
        public const string QuizSyncUpEndpoint = "quiz/update_quiz";

        // Visit Type
        public const string VisitTypeEndpoint = "schedule/get_visit_types";

        // Distance
        public const string DistanceEndpoint = "schedule/get_distances";

        // Schedule Managment
        public const string ScheduleSyncUpEndpoint = "schedule/save_schedule_history";
        public const string ScheduleSyncDownEndpoint = "schedule/get_schedule_history";

        // Top Brand Customer Sale
        public const string TopBrandCustomerSaleEndpoint = "top_sale";
        
        // Product Sale
        public const string ProductSaleEndpoint = "productsales/get_productsales";        

        // Doctor Call Reports
        public const string NavigationDataSyncUpEndpoint = "call_reporting/save_call_report_detailing";

        // User Location
        public const string UserLocationSyncUpEndpoint = "location/save_locations";

        // Bandwidth Stats
        public const string BandwidthConsumptionSyncUpEndpoint = "bandwidth/save_bandwidth";

        /// <summary>
        /// Sits under the bandwidth heading but uses the field_force prefix, the same prefix as
        /// FieldForceEndpoint.
        /// </summary>
        public const string FieldForceLocationEndpoint = "field_force/get_field_force_location";

        // Reported Doctor
        public const string ReportedDoctorSyncUpEndpoint = "call_reporting/save_call_reporting";

        // Analytic Call Report
        public const string AnalyticDoctorCallReportEndpoint = "sms_logs/doctor_call_report";


        // App Notification
        public const string AppNotificationSyncDownEndpoint = "popup/get_popup";
        public const string AppNotificationSyncUpEndpoint = "popup/save_popup";

        // Dashboard Analytics
        public const string DashboardAnalyticSyncDownEndpoint = "dashboard/get_dashboard";

        // Senior accompaniedEndpoint
        public const string SeniorAccompaniedEndpoint = "doctor/get_sa";

        // Academics
        public const string AcademicSyncDownEndpoint = "smsList/get_academics";

        // Remarks
        public const string RemarkEndpoint = "smsList/get_remarks";

        // Gimmicks
        public const string GetGimmickEndpoint = "smsList/get_gimmicks";

        // Field Force
        public const string FieldForceEndpoint = "field_force/get_field_force";

        // Video Media
        public const string VideoMediaSyncDownEndpoint = "products/get_product_list_video";

        // Pdf Media
        public const string PdfMediaSyncDownEndpoint = "products/get_product_list_pdf";

        // Products
        public const string ProductEndpoint = "products/get_product_list";

        // Doctors
        public const string GetDoctorsEndpoint = "doctor/get_doctors";

        // Contact Point
        public const string ContactPointSyncDownEndpoint = "schedule/get_schedule_contactpoint_list";

        // Travelling & Miscellaneous Expense
        public const string GetMiscellaneousHeadsEndpoint = "travellingExpense/miscellaneousHeads";
        public const string GetExpenseDetailEndpoint = "travellingexpense/detail";
        public const string GetExpenseFareEndpoint = "travellingexpense/fare";
        public const string GetExpenseDatesEndpoint = "travellingexpense/monthyear";
        public const string GetExpenseItemsEndpoint = "travellingexpense/expense";
        public const string SaveExpenseApprovalEndpoint = "travellingexpense/Approval";
        public const string SaveExpenseApprovalAllEndpoint = "travellingexpense/ApprovalMonth";
        /// <summary>
        /// Holds the same path as GetExpenseItemsEndpoint, so the string alone does not tell a read
        /// from a write; that has to come from how the caller uses it.
        /// </summary>
        public const string SaveExpenseEndpoint = "travellingexpense/expense";
        /// <summary>
        /// The {miscellaneousGuid} segment in braces is part of the string itself. The path is only
        /// usable once a caller replaces that segment with a value.
        /// </summary>
        public const string DeleteMiscellaneousItemEndpoint = "travellingexpense/miscellaneous/{miscellaneousGuid}";

        // Key Performance
        public const string GetKeyPerformanceEndpoint = "kpitype";
        public const string GetKeyPerformanceDetailEndpoint = "kpi";
        public const string SaveKeyPerformanceEndpoint = "kpi/update";
        /// <summary>
        /// Another template, with a {fieldForceEmailAddress} segment that must be filled in the
        /// same way before use.
        /// </summary>
        public const string GetKeyPerformanceMonth = "kpi/month/{fieldForceEmailAddress}";

        // Feedback
        public const string GetFeedbackEndpoint = "feedBack/feedbackdetail";
        public const string GetFeedbackListValuesEndpoint = "feedBack/feedbackdetailValues";
        public const string SaveFeedbackEndpoint = "feedBack";
        /// <summary>
        /// Same path as SaveFeedbackEndpoint; the two constants name one resource.
        /// </summary>
        public const string GetFeedbackValuesEndpoint = "feedBack";


        // Analytic Customer Call Report

        public const string GetAnalyticCustomerCallReportEndpoint = "trade/customerCallReport";
        /// <summary>
        /// Same path as SaveTradeOrderReportEndpoint below. GetAnalyticStockReportEndpoint likewise
        /// matches SaveTradeStockReportEndpoint.
        /// </summary>
        public const string GetAnalyticTradeOrderEndpoint = "trade/order";
        public const string GetAnalyticStockReportEndpoint = "trade/stockreport";

        // PPOSM-TPOSM
        public const string TPOSMPPOSMTypeEndpoint = "trade/TPOSMPPOSMType";

        // Trade Customer Call Report
        public const string SaveTradeCustomerCallReportEndpoint = "trade/customercallreport";
        public const string SaveTradeOrderReportEndpoint = "trade/order";
        public const string SaveTradePPOSMEndpoint = "trade/pposm";
        public const string SaveTradeTPOSMEndpoint = "trade/tposm";
        public const string SaveTradeStockReportEndpoint = "trade/stockreport";
        public const string SaveTradeCompetitorReportEndpoint = "trade/competitorreport";
        public const string SaveTradeCustomerSurveyReportEndpoint = "trade/customersurvey";

        // Institute Customer Departments and Person
        public const string InstituteCustomerDepartmentPersonEndpoint = "institutecustomer/departmentwithperson";

        // Trade Customer Call Report Institute
        public const string SaveInstituteCustomerCallReportInstituteEndpoint = "institutecustomer";

        /// <summary>
        /// Identical to SaveInstituteCustomerCallReportInstituteEndpoint.
        /// </summary>
        public const string GetInstituteCustomerCallReportInstituteEndpoint = "institutecustomer";

        public const string GetCustomerProjectEndpoint = "institutecustomer/customerproject";

        public const string GetSubCustomerEndpoint = "customer/subcustomer";
    }
}
