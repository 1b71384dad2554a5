/*
 * Reads institute call reports for one field-force email from two local SQLite tables: the
 * analytic table, read as synced, and the trade table, read as unsynced. Each read method runs one
 * query per table and merges the results in memory. The per-day report methods leave out trade
 * rows whose Guid already appears in the analytic table on the same day, so each such record is
 * returned once, from the synced side. Dates are compared only by their yyyy-MM-dd part, so the
 * time of day never affects which rows match.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories.Trade;
using DorreRio.Entities.Analytics.Trade;
using DorreRio.Models;
using DorreRio.Models.QueryResults;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DorreRio.Repositories.Analytics.Trade
{
    public class AnalyticCustomerCallReportInstituteRepository : GenericRepository<AnalyticCustomerCallReportInstituteEntity>, IAnalyticCustomerCallReportInstituteRepository
    {
        private const string tableName = "AnalyticCustomerCallReportInstitute";
        /// <summary>
        /// The trade table stores the email in UserEmail rather than FieldForceEmailAddress, so
        /// every query against it filters and aliases on that column.
        /// </summary>
        private const string tableNameUnSyncData = "TradeCustomerCallReportInstitute";
        private const string createdAtColumn = "CreatedMobileDatetime";
        private const string fieldForceEmailColumn = "FieldForceEmailAddress";
        private const string appUserIdColumn = "AppUserId";
        private readonly ISessionService _sessionService;
        private readonly int _appUserId;

        public AnalyticCustomerCallReportInstituteRepository(IDatabaseService databaseService, ISessionService sessionService) : base(databaseService)
        {
            _sessionService = sessionService;
            // CurrentUser is dereferenced here, so the repository can only be constructed once a
            // session user exists; otherwise construction throws.
            _appUserId = _sessionService.CurrentUser.AppUserId;
        }

        /// <summary>
        /// Only the analytic table is read, and every column is returned. Any time on the selected
        /// day matches, because both sides are reduced to yyyy-MM-dd before comparing.
        /// </summary>
        public async Task<IEnumerable<AnalyticCustomerCallReportInstituteEntity>> GetCustomerCallInstitueReport(string fieldForceEmailAddress, DateTime selectedDate)
        {
            return await _databaseService.DbContext.QueryAsync<AnalyticCustomerCallReportInstituteEntity>
                (
                    $"SELECT * FROM {tableName} " +
                    $"WHERE strftime('%Y-%m-%d', {createdAtColumn}) = '{selectedDate:yyyy-MM-dd}' " +
                    $"AND {fieldForceEmailColumn} = ? ",
                    fieldForceEmailAddress
                );
        }

        /// <summary>
        /// Builds the list of days on which this email has any report, synced or not. Each
        /// timestamp is cut to its day and given a midnight suffix, so a row created at 14:22 and
        /// one at 09:05 on the same day both yield "yyyy-MM-dd 00:00:00" and group into one entry.
        /// </summary>
        public async Task<IEnumerable<DateList>> GetCustomerCallReportInstituteDistinctDate(string fieldForceEmail)
        {

            var syncData = await _databaseService.DbContext.QueryAsync<DateList>(
  $"SELECT DIstinct strftime('%Y-%m-%d', CreatedMobileDatetime) || ' 00:00:00' AS DateTime " +
  $"FROM {tableName} " +
  $"WHERE FieldForceEmailAddress = ? " +
  $"GROUP BY strftime('%Y-%m-%d', CreatedMobileDatetime) ORDER BY CreatedMobileDatetime DESC",
  fieldForceEmail
  ).ConfigureAwait(false);

            var unSyncData = await _databaseService.DbContext.QueryAsync<DateList>(
$"SELECT DIstinct  strftime('%Y-%m-%d', CreatedMobileDatetime) || ' 00:00:00' AS DateTime " +
$"FROM {tableNameUnSyncData} " +
$"WHERE UserEmail = ? " +
$"GROUP BY strftime('%Y-%m-%d', CreatedMobileDatetime) ORDER BY CreatedMobileDatetime DESC",
fieldForceEmail
).ConfigureAwait(false);

            // The same day can come back from both tables. The loop below is what guarantees one
            // entry per DateTime value, whatever equality Union and Distinct apply to these
            // objects.
            var gettAll = syncData.Union(unSyncData).Distinct();

            var result = new List<DateList>();
            foreach (var item in gettAll)
            {
                // Keeps the first object seen for each DateTime and skips later ones. This is
                // linear per item, which is fine for a short list of days.
                if (result.Where(x => x.DateTime == item.DateTime).Count() == 0)
                {
                    result.Add(item);
                }
            }

            // Every entry is marked as a date entry, and the list is sorted newest first. The
            // fixed-width yyyy-MM-dd prefix makes descending order chronological.
            return result.Select(x => { x.DateListType = DateListType.Date; return x; }).OrderByDescending(x => x.DateTime).ToList();
        }

        /// <summary>
        /// Returns true when AddAsync reports a positive count and false otherwise. The result is
        /// never null, despite the nullable type.
        /// </summary>
        public async Task<bool?> SaveCustomerCallInstituteReport(AnalyticCustomerCallReportInstituteEntity entity)
        {
            var result = await AddAsync(entity);
            return result > 0;
        }

        public async Task<IEnumerable<AnalyticCustomerCallReportInstituteQueryResult>> GetAnalyticCustomerCallReporInstitutetAsync(string fieldForceEmailAddress, DateTime selectedDate)
        {
            try
            {
                // Synced rows carry IsSync 1 and every analytic column, newest first.
                var syncData = await _databaseService.DbContext.QueryAsync<AnalyticCustomerCallReportInstituteQueryResult>
                (
                    $"SELECT  1 as IsSync,a.* " +
                    $"FROM {tableName} a " +
                    $"WHERE a.{fieldForceEmailColumn} = ? " +
                    $"AND strftime('%Y-%m-%d', a.{createdAtColumn}) = '{selectedDate:yyyy-MM-dd}' " +
                    $"ORDER BY a.{createdAtColumn} DESC",
                    fieldForceEmailAddress
                ).ConfigureAwait(true);

                // Unsynced rows are renamed onto the query-result shape. For example,
                // CustomerCallReportInstituteGuid becomes Guid and UserEmail becomes
                // FieldForceEmailAddress. The NOT IN subquery only checks analytic rows on the
                // selected day, so a trade row is left out only when its Guid was synced with that
                // same date.
                var unSyncData = await _databaseService.DbContext.QueryAsync<AnalyticCustomerCallReportInstituteQueryResult>
                (
                   $" SELECT 0 as IsSync, CustomerCallReportInstituteGuid as Guid," +
                   $" UserEmail as FieldForceEmailAddress, CustomerCode, CustomerName," +
                   $"RemarksCode as RemarksCode, " +
                   $"SeniorAccompaniedCode as SeniorAccompaniedCode," +
                   $" FeedBack,WorkPurpose,DepartmentWithPersonGuid,Latitude,Longitude,CreatedMobileDatetime"+
                   $" from {tableNameUnSyncData} " +
                   $" where CustomerCallReportInstituteGuid NOT IN " +
                   $" ( Select Guid " +
                   $" from {tableName}" +
                   $" where strftime('%Y-%m-%d',{createdAtColumn}) = '{selectedDate:yyyy-MM-dd}')" +
                   $" AND strftime('%Y-%m-%d', {createdAtColumn}) = '{selectedDate:yyyy-MM-dd}' " +
                   $"and UserEmail = ? " +
                   $" ORDER BY CreatedMobileDatetime DESC ",
                   fieldForceEmailAddress
                ).ConfigureAwait(true);

                // Union keeps the synced sequence first, then the unsynced rows, each in its own
                // newest-first order.
                return syncData.Union(unSyncData).Distinct();
            }
            catch (Exception)
            {
                // A bare throw rethrows with the original stack trace, so query failures reach the
                // caller unchanged.
                throw;
            }
        }

    }
}
