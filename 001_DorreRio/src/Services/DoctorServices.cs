using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Enums;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using Microsoft.AppCenter.Crashes;

namespace DorreRio.Services
{
    /// <summary>
    /// Doctor, trade customer and exception lists for the reporting screens. EntriesCount is the
    /// number of days this month with a call report for the doctor, pending or synced.
    /// </summary>
    public class DoctorServices
    {
        private const string DoctorColumns = "d.DoctorId, d.DoctorGuid, d.AppUserId, d.DoctorCode, d.UserEmail, d.VisitCount, " +
            "d.DoctorName, d.Class, d.Specialty, d.WorkingArea, d.IsException, d.NavigateTo, d.LastVisitDate, d.NextVisitDate, " +
            "d.ReportListView, d.LastUpdatedAt, d.IsActive, d.IsImageMandatory, d.UpdatedAt";

        private const string DoctorCoordinates = "d.MorningLatitude, d.MorningLongitude, d.EveningLatitude, d.EveningLongitude";

        // Report days per doctor in one month over doctor_call_report and AnalyticDoctorCallReport.
        // Parameters: email, month, email, month.
        private const string EntriesJoin = "LEFT JOIN (SELECT DoctorCode, COUNT(DISTINCT ReportDate) AS EntriesCount FROM (" +
            "SELECT DoctorCode, date(CalculatedCreatedAt) AS ReportDate FROM doctor_call_report " +
            "WHERE EmailAddress = ? AND strftime('%Y-%m', CalculatedCreatedAt) = ? " +
            "UNION SELECT DoctorCode, date(CreatedAt) AS ReportDate FROM AnalyticDoctorCallReport " +
            "WHERE UserEmailAddress = ? AND strftime('%Y-%m', CreatedAt) = ?) " +
            "GROUP BY DoctorCode) e ON e.DoctorCode = d.DoctorCode ";

        // Live schedule entries of one schedule number in one month.
        // Parameters: email, schedule number, ScheduleDetailType.Unset, month.
        private const string ScheduleCondition = "sd.FieldForceEmailAddress = ? AND sd.ScheduleNo = ? AND sd.IsDeleted = 0 " +
            "AND sd.ScheduleDetailType <> ? AND strftime('%Y-%m', sd.ScheduleDate) = ?";

        private readonly IDatabaseService _databaseService;
        private readonly IMapper _mapper;
        private readonly ISessionService _sessionService;
        private readonly AppTimeManagementService _timeManagementService;

        public DoctorServices(IDatabaseService databaseService, IMapper mapper, ISessionService sessionService, AppTimeManagementService timeManagementService)
        {
            _databaseService = databaseService;
            _mapper = mapper;
            _sessionService = sessionService;
            _timeManagementService = timeManagementService;
        }

        /// <summary>
        /// Doctors (or trade customers) on the field force's schedule number in calculatedDate's
        /// month, one row per morning/evening entry, with the schedule's coordinates.
        /// </summary>
        public Task<IEnumerable<DoctorWithSampleCountDto>> GetDoctorsByScheduleNoAsync(int scheduleNo, DateTime calculatedDate, PageNavigationDetails pageNavigationDetails, DoctorMode doctorMode)
        {
            var email = pageNavigationDetails.FieldForceEmail;
            var listView = doctorMode == DoctorMode.TradeScheduleByScheduleNo ? ReportListView.Trade : ReportListView.DoctorCall;
            var columns = "IFNULL(sd.MorningLatitude, d.MorningLatitude) AS MorningLatitude, IFNULL(sd.MorningLongitude, d.MorningLongitude) AS MorningLongitude, " +
                "IFNULL(sd.EveningLatitude, d.EveningLatitude) AS EveningLatitude, IFNULL(sd.EveningLongitude, d.EveningLongitude) AS EveningLongitude, sd.ScheduleDetailType";
            var source = "ScheduleDoctor sd INNER JOIN doctors d ON d.DoctorCode = sd.DoctorCode AND d.UserEmail = sd.FieldForceEmailAddress";

            return QueryAsync(email, calculatedDate, columns, source, Array.Empty<object>(),
                "d.IsException = 0 AND d.ReportListView = ? AND " + ScheduleCondition,
                listView, email, scheduleNo, ScheduleDetailType.Unset, MonthText(calculatedDate));
        }

        /// <summary>
        /// The field force's doctors (or trade customers) not on the schedule number this month.
        /// </summary>
        public Task<IEnumerable<DoctorWithSampleCountDto>> GetDoctorsExceptScheduleNoAsync(int scheduleNo, PageNavigationDetails pageNavigationDetails, DoctorMode doctorMode)
        {
            var email = pageNavigationDetails.FieldForceEmail;
            var today = _timeManagementService.GetCalculatedDateTime();
            var listView = doctorMode == DoctorMode.TradeUnScheduleByScheduleNo ? ReportListView.Trade : ReportListView.DoctorCall;

            return QueryAsync(email, today, DoctorCoordinates, "doctors d", Array.Empty<object>(),
                "d.UserEmail = ? AND d.IsException = 0 AND d.ReportListView = ? AND d.DoctorCode NOT IN " +
                "(SELECT sd.DoctorCode FROM ScheduleDoctor sd WHERE sd.DoctorCode IS NOT NULL AND " + ScheduleCondition + ")",
                email, listView, email, scheduleNo, ScheduleDetailType.Unset, MonthText(today));
        }

        /// <summary>
        /// The field force's doctors whose next visit date is today (app's calculated date).
        /// </summary>
        public Task<IEnumerable<DoctorWithSampleCountDto>> GetTodayDoctorsByNextVisitDateAsync(string fieldForceEmail)
        {
            var today = _timeManagementService.GetCalculatedDateTime();

            return QueryAsync(fieldForceEmail, today, DoctorCoordinates, "doctors d", Array.Empty<object>(),
                "d.UserEmail = ? AND d.IsException = 0 AND d.ReportListView = ? AND date(d.NextVisitDate) = ?",
                fieldForceEmail, ReportListView.DoctorCall, DayText(today));
        }

        /// <summary>
        /// The field force's doctors whose next visit date is not today or not set.
        /// </summary>
        public Task<IEnumerable<DoctorWithSampleCountDto>> GetNonTodayDoctorsAsync(PageNavigationDetails pageNavigationDetails)
        {
            var email = pageNavigationDetails.FieldForceEmail;
            var today = _timeManagementService.GetCalculatedDateTime();

            return QueryAsync(email, today, DoctorCoordinates, "doctors d", Array.Empty<object>(),
                "d.UserEmail = ? AND d.IsException = 0 AND d.ReportListView = ? AND (d.NextVisitDate IS NULL OR date(d.NextVisitDate) <> ?)",
                email, ReportListView.DoctorCall, DayText(today));
        }

        /// <summary>
        /// All active, non-exception doctors of the field force.
        /// </summary>
        public Task<IEnumerable<DoctorWithSampleCountDto>> GetAllDoctorAsync(string fieldForceEmail)
        {
            return QueryAsync(fieldForceEmail, _timeManagementService.GetCalculatedDateTime(), DoctorCoordinates, "doctors d", Array.Empty<object>(),
                "d.UserEmail = ? AND d.IsException = 0 AND d.ReportListView = ?",
                fieldForceEmail, ReportListView.DoctorCall);
        }

        /// <summary>
        /// Active exceptions of the signed-in user. Where today's schedule names an exception for
        /// the morning or evening, that schedule's coordinates replace the exception's own.
        /// isFilterByRadiusEnabled does not change the result.
        /// </summary>
        public Task<IEnumerable<DoctorWithSampleCountDto>> GetAllExceptionsAsync(bool isFilterByRadiusEnabled)
        {
            var email = _sessionService.CurrentUser?.EmailAddress;
            var today = _timeManagementService.GetCalculatedDateTime();
            var source = "doctors d " +
                "LEFT JOIN (SELECT MorningExceptionCode AS Code, MAX(MorningExceptionLatitude) AS Lat, MAX(MorningExceptionLongitude) AS Lng " +
                "FROM ScheduleEntity WHERE FieldForceEmailAddress = ? AND date(ScheduleDate) = ? GROUP BY MorningExceptionCode) m ON m.Code = d.DoctorCode " +
                "LEFT JOIN (SELECT EveningExceptionCode AS Code, MAX(EveningExceptionLatitude) AS Lat, MAX(EveningExceptionLongitude) AS Lng " +
                "FROM ScheduleEntity WHERE FieldForceEmailAddress = ? AND date(ScheduleDate) = ? GROUP BY EveningExceptionCode) v ON v.Code = d.DoctorCode";

            return QueryAsync(email, today, DoctorCoordinates + ", m.Lat AS Lat, m.Lng AS Lng, v.Lat AS EveningLat, v.Lng AS EveningLng", source,
                new object[] { email, DayText(today), email, DayText(today) },
                "d.IsException = 1");
        }

        /// <summary>
        /// Runs one doctor list query: the caller's columns, source and condition, plus the shared
        /// doctor columns, EntriesCount and the current app user. Failures give an empty list.
        /// </summary>
        private async Task<IEnumerable<DoctorWithSampleCountDto>> QueryAsync(string entriesEmail, DateTime today, string columns, string source,
            object[] sourceArgs, string condition, params object[] conditionArgs)
        {
            try
            {
                var month = MonthText(today);
                var sql = $"SELECT {DoctorColumns}, {columns}, IFNULL(e.EntriesCount, 0) AS EntriesCount FROM {source} {EntriesJoin}" +
                          $"WHERE d.AppUserId = ? AND d.IsActive = 1 AND {condition} ORDER BY d.DoctorName";
                // Parameters in the order their placeholders appear: source, entries join, WHERE.
                var args = sourceArgs
                    .Concat(new object[] { entriesEmail, month, entriesEmail, month, _sessionService.CurrentUser.AppUserId })
                    .Concat(conditionArgs)
                    .ToArray();

                var doctors = await _databaseService.DbContext.QueryAsync<DoctorWithSampleCountEntity>(sql, args).ConfigureAwait(false);
                doctors.ForEach(ApplyTextCoordinates);

                return _mapper.Map<IEnumerable<DoctorWithSampleCountDto>>(doctors);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }

            return new List<DoctorWithSampleCountDto>();
        }

        /// <summary>
        /// Text coordinates (Lat/Lng, EveningLat/EveningLng), when selected and valid, replace the
        /// morning or evening position.
        /// </summary>
        private static void ApplyTextCoordinates(DoctorWithSampleCountEntity doctor)
        {
            if (TryParse(doctor.Lat, out var latitude) && TryParse(doctor.Lng, out var longitude))
            {
                doctor.MorningLatitude = latitude;
                doctor.MorningLongitude = longitude;
            }

            if (TryParse(doctor.EveningLat, out latitude) && TryParse(doctor.EveningLng, out longitude))
            {
                doctor.EveningLatitude = latitude;
                doctor.EveningLongitude = longitude;
            }
        }

        private static bool TryParse(string value, out double result) =>
            double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result);

        private static string MonthText(DateTime dateTime) => dateTime.ToString("yyyy-MM", CultureInfo.InvariantCulture);

        private static string DayText(DateTime dateTime) => dateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
    }
}
