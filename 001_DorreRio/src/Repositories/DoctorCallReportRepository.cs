/*
 * Reads and deletes doctor call reports kept in two local tables: doctor_call_report, keyed by
 * EmailAddress and CalculatedCreatedAt, and AnalyticDoctorCallReport, keyed by UserEmailAddress
 * and CreatedAt. GetReportingDoctorsAsync labels rows from the first table IsSynced 0 and rows
 * from the second IsSynced 1. Most reads are raw SQLite SQL run through the database service. They
 * match days or months by formatting both the C# parameter and the column to the same text pattern
 * with strftime. Many reads catch every exception, report it through AppCenter Crashes.TrackError
 * and then return either null or an empty list, so callers must handle both outcomes.
 */
using DorreRio.Bootstrap;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Models.QueryResults;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace DorreRio.Repositories
{
    public class DoctorCallReportRepository : GenericRepository<DoctorCallReportEntity>, IDoctorCallReportRepository
    {
        public DoctorCallReportRepository(IDatabaseService databaseService) : base(databaseService)
        {
        }

        /// <summary>
        /// Builds one row per doctor reported in the given month by the given email. Doctor details
        /// come from doctors, TotalDays counts distinct days with a report, and TotalReportings
        /// counts report rows. For example, three reports for one doctor spread over two days give
        /// TotalDays 2 and TotalReportings 3. Doctors with IsException set are dropped. Rows with
        /// no doctors entry are dropped too, because d.IsException is then NULL and fails the
        /// WHERE.
        /// </summary>
        public async Task<IEnumerable<DoctorSummaryQueryResult>> GetDoctorSummary(DoctorSummaryDetailQuery doctorSummaryItemDetail)
        {
            try
            {
                // The invariant MM-yyyy form produces the same two-digit month and four-digit year
                // text as strftime('%m-%Y') in the SQL.
                var date = doctorSummaryItemDetail.DateTime.ToString("MM-yyyy", CultureInfo.InvariantCulture);
                // The seven placeholders bind in order: month and email for the TotalDays
                // subquery, month and email for the TotalReportings subquery, then month, month
                // and email for the outer filter. Changing the SQL means keeping this order in
                // step. The inner GROUP BY on DoctorCode plus the day makes each doctor-day one
                // row, so the outer count gives days rather than reports.
                var result = await _databaseService.DbContext.QueryAsync<DoctorSummaryQueryResult>(
                    "SELECT DISTINCT d.VisitCount, d.Specialty, d.Class, d.LastVisitDate AS LastCalled, d.WorkingArea," +
                    "ps.DoctorCode, ps.DoctorName, ps2.TotalDays, ps3.TotalReportings " +
                    "FROM AnalyticDoctorCallReport ps " +
                  "LEFT JOIN ( SELECT DoctorCode,count (DoctorCode) AS TotalDays FROM " +
                        "( SELECT DoctorCode, DoctorName, strftime('%d-%m-%Y', CreatedAt) AS dt " +
                            "FROM AnalyticDoctorCallReport WHERE strftime('%m-%Y', CreatedAt) = ? AND UserEmailAddress = ? " +
                            "GROUP BY DoctorCode, strftime('%d%m%Y', CreatedAt) ) GROUP BY DoctorCode ) " +
                          "ps2 ON ps.DoctorCode = ps2.DoctorCode " +

                    "LEFT JOIN ( SELECT DoctorCode, count(DoctorCode) AS TotalReportings FROM AnalyticDoctorCallReport " +
                            "WHERE strftime('%m-%Y', CreatedAt) = ? AND UserEmailAddress = ? " +
                            "GROUP BY DoctorCode) ps3 ON ps.DoctorCode = ps3.DoctorCode " +

                    "LEFT JOIN doctors AS d ON ps.DoctorCode = d.DoctorCode WHERE strftime('%m-%Y', CreatedAt) = ? " +
                    "AND strftime('%m-%Y', ps.CreatedAt) = ? AND ps.UserEmailAddress = ? AND d.IsException = 0 ORDER By ps.DoctorName;",
                    date, doctorSummaryItemDetail.FieldForceEmail,
                    date, doctorSummaryItemDetail.FieldForceEmail,
                    date, date, doctorSummaryItemDetail.FieldForceEmail
                ).ConfigureAwait(false);

                return result;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                // Failure yields null here, unlike the date list queries, which yield an empty
                // list.
                return null;
            }
        }

        /// <summary>
        /// Lists each month that has any synced report, for every user since there is no email
        /// filter. Each month comes back as the text of its first day at midnight, newest month
        /// first. Failure yields an empty list.
        /// </summary>
        public async Task<IEnumerable<DateList>> GetDoctorSummaryDistinctDate()
        {
            try
            {
                var result = await _databaseService.DbContext.QueryAsync<DateList>("SELECT strftime('%Y-%m', CreatedAt) || '-01 00:00:00' AS DateTime FROM AnalyticDoctorCallReport GROUP BY strftime('%m-%Y', CreatedAt) ORDER BY CreatedAt DESC");
                return result;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return new List<DateList>();
            }
        }

        /// <summary>
        /// For one email, counts the distinct doctors reported on each day across both tables,
        /// newest day first. UNION merges identical day, guid and doctor rows, and count(Distinct
        /// DoctorCode) counts a doctor once per day however many reports it has. For example,
        /// doctor A present in both tables and doctor B present in one table on the same day give
        /// Count 2.
        /// </summary>
        public async Task<IEnumerable<DateList>> GetReportedDoctorDistinctDates(string fieldForceEmail)
        {
            try
            {
                var result = await _databaseService.DbContext.QueryAsync<DateList>(
                    "SELECT DateTime, count(Distinct DoctorCode) AS Count FROM ( " +
                        "SELECT DISTINCT DateTime, DoctorCode, DoctorCallReportGuid FROM " +
                            "(SELECT strftime('%Y-%m-%d', CalculatedCreatedAt) || ' 00:00:00' AS DateTime, DoctorCallReportGuid AS DoctorCallReportGuid, DoctorCode FROM doctor_call_report WHERE EmailAddress = ? " +
                            "UNION " +
                            "SELECT strftime('%Y-%m-%d', CreatedAt) || ' 00:00:00' AS DateTime, AnalyticDoctorCallReportGuid AS DoctorCallReportGuid, DoctorCode FROM AnalyticDoctorCallReport WHERE UserEmailAddress = ? ) " +
                    ") GROUP BY DateTime ORDER BY DateTime DESC",
                    fieldForceEmail, fieldForceEmail
                ).ConfigureAwait(false);

                // The SQL does not fill the list type, so every row is tagged as a per-day entry
                // before it is returned.
                result.ForEach(x => x.DateListType = DateListType.Date);

                return result;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return new List<DateList>();
            }
        }

        /// <summary>
        /// Gives the same per-day distinct-doctor count, but reads only AnalyticDoctorCallReport
        /// and covers every user, because no email filter is applied.
        /// </summary>
        public async Task<IEnumerable<DateList>> GetReportedDoctorDistinctDatesForAttendance()
        {
            try
            {
                var result = await _databaseService.DbContext.QueryAsync<DateList>(
                    "SELECT DateTime, count(Distinct DoctorCode) AS Count FROM ( " +
                        "SELECT DISTINCT DateTime, DoctorCode, DoctorCallReportGuid FROM " +
                            "(SELECT strftime('%Y-%m-%d', CreatedAt) || ' 00:00:00' AS DateTime, AnalyticDoctorCallReportGuid AS DoctorCallReportGuid, DoctorCode FROM AnalyticDoctorCallReport  " +
                    ") ) GROUP BY DateTime ORDER BY DateTime DESC"
                ).ConfigureAwait(false);

                // Tags each row as a per-day entry, as the email-filtered version does.
                result.ForEach(x => x.DateListType = DateListType.Date);

                return result;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return new List<DateList>();
            }
        }

        /// <summary>
        /// Lists each product line that one doctor received in the given month from one email,
        /// ordered by time and then product name. A ProductCode of '--' shows the doctor name in
        /// place of a product name. A SeniorAccompaniedId of '--' shows 'Individual'. Any other
        /// code is resolved through a LEFT JOIN, so an unknown code yields a null name. Failure
        /// yields null.
        /// </summary>
        public async Task<IEnumerable<DoctorSummaryDetailQueryResult>> GetDoctorSummaryDetailAsync(DoctorSummaryDetailQuery doctorSummaryItemDetail)
        {
            try
            {
                var date = doctorSummaryItemDetail.DateTime.ToString("MM-yyyy");
                var result = await _databaseService.DbContext.QueryAsync<DoctorSummaryDetailQueryResult>(
                   "SELECT ps.ProductCode, CASE ps.ProductCode WHEN '--' THEN ps.DoctorName ELSE pd.Name END AS ProductName, CASE ps.SeniorAccompaniedId WHEN '--' THEN 'Individual' ELSE sa.SeniorAccompaniedName END AS Accompanied, ps.SamplesDroped, strftime('%Y-%m-%d', ps.CreatedAt) || ' 00:00:00' AS CreatedAt, ps.ReportType " +
                            "FROM AnalyticDoctorCallReport ps " +
                            "LEFT JOIN products pd ON ps.ProductCode = pd.ProductCode " +
                            "LEFT JOIN SeniorAccompanied sa ON ps.SeniorAccompaniedId = sa.SeniorAccompaniedCode " +
                            "WHERE ps.DoctorCode = ? " +
                            "AND strftime('%m-%Y', ps.CreatedAt) = ? " +
                            "AND ps.UserEmailAddress = ? " +
                            "ORDER BY ps.CreatedAt, pd.Name",
                   doctorSummaryItemDetail.DoctorCode, date, doctorSummaryItemDetail.FieldForceEmail
                ).ConfigureAwait(true);

                return result;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return null;
            }
        }

        [Obsolete("Dead method, will crash app")]
        public async Task<IEnumerable<DoctorCallReportEntity>> GetProductsAsync(string email, string doctorCode, string productCode)
        {
            return await _databaseService.DbContext.QueryAsync<DoctorCallReportEntity>(
                "SELECT * FROM doctor_call_report WHERE EmailAddress=? AND DoctorCode = ? AND ProductCode = ? " + "UNION " +
                "SELECT * FROM AnalyticDoctorCallReport WHERE UserEmailAddress=? AND DoctorCode = ? AND ProductCode = ? GROUP BY ProductCode",
                email, doctorCode, productCode, email, doctorCode, productCode
            ).ConfigureAwait(true);
        }

        /// <summary>
        /// Returns the products and sample counts on one report, found by its guid in either table
        /// for the given email. Each side groups by ProductCode and the joined result groups again,
        /// so a product ends up as one row even if both tables hold it. The INNER JOIN keeps only
        /// codes that exist in products. Failure yields null.
        /// </summary>
        public async Task<IEnumerable<AnalyticDoctorCallReportProductQueryResult>> GetReportingProductsAsync(Guid doctorCallReportGuid, string email)
        {
            try
            {
                var result = await this._databaseService.DbContext.QueryAsync<AnalyticDoctorCallReportProductQueryResult>(
                    "SELECT p.ProductCode, p.Name AS ProductName, ps.SamplesDroped AS SampleCount " +
                    "FROM products p " +
                    "INNER JOIN (SELECT ProductCode, SamplesDroped FROM doctor_call_report " +
                    "WHERE DoctorCallReportGuid = ? " +
                    "AND EmailAddress = ? GROUP BY ProductCode " +
                    "UNION " +
                    "SELECT ProductCode, SamplesDroped FROM AnalyticDoctorCallReport " +
                    "WHERE AnalyticDoctorCallReportGuid = ? " +
                    "AND UserEmailAddress = ? GROUP BY ProductCode " +
                ") AS ps ON p.ProductCode = ps.ProductCode GROUP BY p.ProductCode ",
                    doctorCallReportGuid.ToString(), email, doctorCallReportGuid.ToString(), email
                ).ConfigureAwait(false);

                return result;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return null;
            }
        }

        /// <summary>
        /// Builds the list of doctors called on one day by one email, with one row per doctor. Each
        /// query keeps only the highest-Id row per doctor for that day, then joins in the names of
        /// the accompanying senior and the remark.
        /// </summary>
        public async Task<IEnumerable<AnalyticDoctorCallReportQueryResult>> GetReportingDoctorsAsync(DateTime time, string email)
        {
            try
            {
                // The dd-MM-yyyy form matches strftime('%d-%m-%Y') in both queries, and each query
                // binds it twice.
                var formatedDateTime = time.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture);

                // In this query the inner subquery picks the day by CreatedAt while the outer
                // WHERE checks CalculatedCreatedAt. A row is therefore kept only when both columns
                // fall on that day.
                var doctorCallReport = await this._databaseService.DbContext.QueryAsync<AnalyticDoctorCallReportQueryResult>(

                    "SELECT rpt.SeniorAccompaniedId,DoctorCallReportGuid AS AnalyticDoctorCallReportGuid, rpt.EmailAddress AS UserEmailAddress, DoctorCode, DoctorName, Feedback, rm.Remark, sa.SeniorAccompaniedName AS SeniorAccompanied, Latitude AS DeviceLatitude, Longitude AS DeviceLongitude, strftime('%Y-%m-%d %H:%M:%S', rpt.CalculatedCreatedAt) AS CreatedAt, ReportType, 0 AS IsSynced,rpt.MorningReportDistance, rpt.EveningReportDistance FROM " +
                                                    "(SELECT * from doctor_call_report WHERE DoctorCallReportId IN " +
                                                    "(select MAX(DoctorCallReportId) FROM  doctor_call_report WHERE EmailAddress = ? " +

                                                    " AND strftime('%d-%m-%Y', CreatedAt) = ? " +

                                                    " GROUP BY EmailAddress , DoctorCode " +
                                                    ") " +
                                                    " ) rpt " +
                                                    "LEFT JOIN SeniorAccompanied sa ON rpt.SeniorAccompaniedId = sa.SeniorAccompaniedCode " +
                                                    "LEFT JOIN Remarks rm ON rpt.RemarksId = rm.RemarkCode " +
                                                    "WHERE rpt.EmailAddress = ? AND strftime('%d-%m-%Y', rpt.CalculatedCreatedAt) = ? ",
                                                    email, formatedDateTime, email, formatedDateTime
                                       );

                var analyticDoctorCallReport = await this._databaseService.DbContext.QueryAsync<AnalyticDoctorCallReportQueryResult>(
                                                    "SELECT DISTINCT rpt.SeniorAccompaniedId,AnalyticDoctorCallReportGuid, UserEmailAddress, DoctorCode, DoctorName, Feedback, DeviceLatitude, rm.Remark, sa.SeniorAccompaniedName AS SeniorAccompanied, DeviceLongitude, strftime('%Y-%m-%d %H:%M:%S', rpt.CreatedAt) AS CreatedAt, ReportType, 1 AS IsSynced, rpt.MorningReportDistance, rpt.EveningReportDistance FROM " +
                                                    "(SELECT * from AnalyticDoctorCallReport WHERE AnalyticDoctorCallReportId IN " +
                                                    "(select MAX(AnalyticDoctorCallReportId) FROM  AnalyticDoctorCallReport WHERE UserEmailAddress = ? " +

                                                    " AND strftime('%d-%m-%Y', CreatedAt) = ? " +

                                                    " GROUP BY UserEmailAddress , DoctorCode " +
                                                    ") " +
                                                    " ) rpt " +
                                                    "LEFT JOIN SeniorAccompanied sa ON rpt.SeniorAccompaniedId = sa.SeniorAccompaniedCode " +
                                                    "LEFT JOIN Remarks rm ON rpt.RemarksId = rm.RemarkCode " +
                                                    "WHERE UserEmailAddress = ? AND strftime('%d-%m-%Y', rpt.CreatedAt) = ? ",
                                                    email, formatedDateTime, email, formatedDateTime
                                       );

                // A synced row wins over a device row for the same doctor, because device rows are
                // kept only for doctors absent from the synced result. For example, device rows
                // for A and B plus a synced row for B give A with IsSynced 0 and B with IsSynced
                // 1. Union then drops objects equal under the type's default equality, and the
                // list is sorted newest first by CreatedAt.
                var data = doctorCallReport.Where(r => !analyticDoctorCallReport.Any(r2 => r2.DoctorCode == r.DoctorCode))
                    .Union(analyticDoctorCallReport)
                    .OrderByDescending(r => r.CreatedAt)
                    .ToList();

                return data;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return null;
            }
        }

        /// <summary>
        /// Removes AnalyticDoctorCallReport rows for every user whose CreatedAt, shifted to local
        /// time and cut to a date, sorts before the yyyy-MM-dd HH:mm:ss text of the argument.
        /// Exceptions are not caught here.
        /// </summary>
        public async Task DeleteByDateAsync(DateTime dateTime)
        {
            var date = dateTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            await this._databaseService.DbContext.ExecuteAsync("DELETE FROM AnalyticDoctorCallReport WHERE date(CreatedAt, 'localtime') < ?", date)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Returns device reports for one email whose CalculatedCreatedAt is strictly after the
        /// given time, excluding rows with IgnoreSync set. Failure yields null.
        /// </summary>
        public async Task<IEnumerable<DoctorCallReportEntity>> GetReportedDoctorByDateAsync(DateTime time, string emailAddress)
        {
            try
            {
                var result = await GetWhereAsync(x => x.EmailAddress == emailAddress
                                                      && x.CalculatedCreatedAt > time
                                                      && x.IgnoreSync == false).ConfigureAwait(false);
                return result;
            }
            catch(Exception ex)
            {
                Crashes.TrackError(ex);
                return null;
            }
        }

        /// <summary>
        /// Returns all device reports for one email whose CalculatedCreatedAt falls on the given
        /// yyyy-MM-dd date. No 'localtime' modifier is used here, so the stored value is compared
        /// without a zone shift.
        /// </summary>
        public async Task<IEnumerable<DoctorCallReportEntity>> GetCallReportForDayAsync(DateTime dateTime, string emailAddress)
        {
            try
            {
                var date = dateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                IEnumerable<DoctorCallReportEntity> result = await this._databaseService.DbContext.QueryAsync<DoctorCallReportEntity>(
                        "SELECT * FROM doctor_call_report WHERE EmailAddress = ? AND date(CalculatedCreatedAt) = ?",
                        emailAddress, date
                    ).ConfigureAwait(false);

                return result;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return null;
            }
        }

        /// <summary>
        /// Summarises one email's day across both tables, with one row per doctor: the latest time,
        /// plus latitude and longitude each taken as a separate MAX. The day test converts to local
        /// time. UNION removes rows identical in every selected column before grouping, so two
        /// identical product lines count once.
        /// </summary>
        public async Task<IEnumerable<DoctorCallReportEntity>> GetByFieldForceEmailAndDateTime(string fieldForceEmail, DateTime dateTime)
        {
            try
            {
                var query = "SELECT MAX(CalculatedCreatedAt) CalculatedCreatedAt, MAX(Latitude) Latitude, MAX(Longitude) Longitude, COUNT(ProductCode), SUM(SamplesDroped), DoctorCode, DoctorName FROM " +
                            "(SELECT EmailAddress, CalculatedCreatedAt, DoctorCode, DoctorName,Latitude, Longitude, ProductCode, SamplesDroped FROM doctor_call_report " +
                            "UNION " +
                            "SELECT UserEmailAddress AS EmailAddress, CreatedAt AS CalculatedCreatedAt, DoctorCode, DoctorName,DeviceLatitude AS Latitude, DeviceLongitude AS Longitude, ProductCode, SamplesDroped FROM AnalyticDoctorCallReport )" +
                            "WHERE EmailAddress = ? " +
                            "AND date(CalculatedCreatedAt, 'localtime') = ? " +
                            "GROUP BY DoctorCode, DoctorName";

                return await this._databaseService.DbContext.QueryAsync<DoctorCallReportEntity>(query, fieldForceEmail, dateTime.ToString("yyyy-MM-dd"));
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return null;
            }
        }

        /// <summary>
        /// Resolves the session service from the container on every call and filters by the current
        /// user's email. Returns that user's synced reports whose CreatedAt falls on the given
        /// local date. Exceptions propagate.
        /// </summary>
        public async Task<IEnumerable<AnalyticDoctorCallReportEntity>> GetAnalyticDoctorCallReportAsync(DateTime dateTime)
        {
            var appContainer = AppContainer.Resolve<ISessionService>();

            var currentUser = appContainer.CurrentUser;

            return await this._databaseService.DbContext.QueryAsync<AnalyticDoctorCallReportEntity>("SELECT * FROM AnalyticDoctorCallReport WHERE UserEmailAddress = ? " + "AND date(CreatedAt, 'localtime') = ? ", currentUser.EmailAddress, dateTime.ToString("yyyy-MM-dd"));
        }

        /// <summary>
        /// Is true only when the query returns at least one row. The null check guards the result,
        /// but exceptions from the query still propagate.
        /// </summary>
        public async Task<bool> HasAnalyticDoctorCallReportAsync(DateTime dateTime)
        {
            var doctorcallReports = await GetAnalyticDoctorCallReportAsync(dateTime);

            return doctorcallReports != null && doctorcallReports.Any();
        }

        /// <summary>
        /// An empty list returns true without touching the database. Otherwise the method deletes
        /// DoctorCallReportEntity rows whose guid is in the list and reports true only when at
        /// least one row was removed, so guids that match nothing give false.
        /// </summary>
        public async Task<bool> DeleteDoctorCallReportAsync(IEnumerable<Guid> doctorCallReportGuids)
        {
            if (!doctorCallReportGuids.Any())
                return true;

            return await _entity.DeleteAsync(report => doctorCallReportGuids.Contains(report.DoctorCallReportGuid)) > 0;
        }
    }
}
