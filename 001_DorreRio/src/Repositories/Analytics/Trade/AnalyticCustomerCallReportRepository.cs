/*
 * Reads customer call reports for one field-force email from a synced analytic table and a locally
 * kept trade table, which is read as unsynced. It also saves analytic rows through the base
 * repository. The per-day report queries both tables with the day cut to yyyy-MM-dd and tags each
 * row with IsSync 1 or 0. It drops any trade row whose Guid already appears in the analytic table
 * for that day, so a call that has been synced is not listed twice. The date list merges the days
 * from both tables into one newest-first list with a single entry per day.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories.Trade;
using DorreRio.Entities.Analytics.Trade;
using DorreRio.Models;
using DorreRio.Models.Dtos.Analytics;
using DorreRio.Models.QueryResults;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DorreRio.Repositories.Analytics.Trade
{
    public class AnalyticCustomerCallReportRepository : GenericRepository<AnalyticCustomerCallReportEntity>, IAnalyticCustomerCallReportRepository
    {
        private const string tableName = "AnalyticCustomerCallReport";
        /// <summary>
        /// Rows in this table use UserEmail and CustomerCallReportCreateGuid instead of the
        /// analytic column names, which is why the unsynced queries alias them.
        /// </summary>
        private const string tableNameUnSyncData = "TradeCustomerCallReport";
        private const string createdAtColumn = "CreatedMobileDatetime";
        private const string fieldForceEmailColumn = "FieldForceEmailAddress";
        private const string appUserIdColumn = "AppUserId";
        private readonly ISessionService _sessionService;
        private readonly int _appUserId;

        public AnalyticCustomerCallReportRepository(IDatabaseService databaseService, ISessionService sessionService) : base(databaseService)
        {
            _sessionService = sessionService;
            // Reading CurrentUser here means a session user must exist before this repository is
            // built.
            _appUserId = _sessionService.CurrentUser.AppUserId;
        }

        /// <summary>
        /// Returns the full analytic rows for one email on the selected day. Rows that exist only
        /// in the trade table are not included; the merged view is
        /// GetAnalyticCustomerCallReportAsync.
        /// </summary>
        public async Task<IEnumerable<AnalyticCustomerCallReportEntity>> GetCustomerCallReport(string fieldForceEmailAddress, DateTime selectedDate)
        {
            return await _databaseService.DbContext.QueryAsync<AnalyticCustomerCallReportEntity>
                (
                    $"SELECT * FROM {tableName} " +
                    $"WHERE strftime('%Y-%m-%d', {createdAtColumn}) = '{selectedDate:yyyy-MM-dd}' " +
                    $"AND {fieldForceEmailColumn} = ? ",
                    fieldForceEmailAddress
                );
        }

        /// <summary>
        /// AddAsync comes from the base repository. A positive count yields true and anything else
        /// yields false, so the method never returns null.
        /// </summary>
        public async Task<bool?> SaveCustomerCallReport(AnalyticCustomerCallReportEntity entity)
        {
            var result = await AddAsync(entity);

            return result > 0;
        }

        /// <summary>
        /// Each timestamp is reduced to its day plus " 00:00:00". For instance, a call at 17:40
        /// becomes that day's yyyy-MM-dd followed by 00:00:00, so all calls on one day share one
        /// DateTime value. GROUP BY and DISTINCT give one row per day within each table.
        /// </summary>
        public async Task<IEnumerable<DateList>> GetCustomerCallReportDistinctDate(string fieldForceEmail)
        {
            var syncDates = await _databaseService.DbContext.QueryAsync<DateList>(
                $"SELECT DIstinct strftime('%Y-%m-%d', CreatedMobileDatetime) || ' 00:00:00' AS DateTime " +
                $"FROM {tableName} " +
                $"WHERE FieldForceEmailAddress = ? " +
                $"GROUP BY strftime('%Y-%m-%d', CreatedMobileDatetime) ORDER BY CreatedMobileDatetime DESC",
                fieldForceEmail
                ).ConfigureAwait(false);

            var unSyncDates = await _databaseService.DbContext.QueryAsync<DateList>(
                $"SELECT DIstinct  strftime('%Y-%m-%d', CreatedMobileDatetime) || ' 00:00:00' AS DateTime " +
                $"FROM {tableNameUnSyncData} " +
                $"WHERE UserEmail = ? " +
                $"GROUP BY strftime('%Y-%m-%d', CreatedMobileDatetime) ORDER BY CreatedMobileDatetime DESC",
                fieldForceEmail
                ).ConfigureAwait(false);

            // A day present in both tables appears in both lists. Rather than relying on how Union
            // compares these objects, the loop below removes repeats by DateTime value.
            var allDates = syncDates.Union(unSyncDates).Distinct();

            var uniqueDates = new List<DateList>();
            foreach (var date in allDates)
            {
                // Only the first object for a given DateTime is kept.
                if (!uniqueDates.Any(x => x.DateTime == date.DateTime))
                {
                    uniqueDates.Add(date);
                }
            }

            // Entries are tagged as dates and sorted newest first. The yyyy-MM-dd prefix sorts in
            // calendar order.
            return uniqueDates.Select(x => { x.DateListType = DateListType.Date; return x; }).OrderByDescending(x => x.DateTime).ToList();
        }

        public async Task<IEnumerable<AnalyticCustomerCallReportQueryResult>> GetAnalyticCustomerCallReportAsync(string fieldForceEmailAddress, DateTime selectedDate)
        {
            try
            {
                // Synced rows come first, with IsSync 1, every analytic column, and newest first.
                var syncData = await _databaseService.DbContext.QueryAsync<AnalyticCustomerCallReportQueryResult>
                (
                    $"SELECT  1 as IsSync,a.* " +
                    $"FROM {tableName} a " +
                    $"WHERE a.{fieldForceEmailColumn} = ? " +
                    $"AND strftime('%Y-%m-%d', a.{createdAtColumn}) = '{selectedDate:yyyy-MM-dd}' " +
                    $"ORDER BY a.{createdAtColumn} DESC",
                    fieldForceEmailAddress
                ).ConfigureAwait(true);

                // Trade columns are renamed onto the result properties, for example RemarkCode to
                // Remarks and SeniorAccompaniedCode to SeniorAccompanied, and the rows are tagged
                // IsSync 0. The exclusion subquery only looks at analytic Guids on the selected
                // day.
                var unSyncData = await _databaseService.DbContext.QueryAsync<AnalyticCustomerCallReportQueryResult>
                (
                    " SELECT 0 as IsSync, CustomerCallReportCreateGuid as Guid, " +
                                        " UserEmail as FieldForceEmailAddress,CustomerCode,CustomerName,RemarkCode as Remarks, " +
                                        " SeniorAccompaniedCode as SeniorAccompanied,VisitStatus,VisitorFeedback,Latitude,Longitude,CreatedMobileDatetime" +
                                         $" from {tableNameUnSyncData}" +
                    $" where CustomerCallReportCreateGuid NOT IN " +
                   $" ( Select {"Guid"}" +
                   $" from {tableName}" +
                   $" where strftime('%Y-%m-%d', {createdAtColumn}) = '{selectedDate:yyyy-MM-dd}') " +
                   $"AND strftime('%Y-%m-%d', {createdAtColumn}) = '{selectedDate:yyyy-MM-dd}' " +
                                        $"and UserEmail = ? " +
                                        " ORDER BY CreatedMobileDatetime DESC ",
                    fieldForceEmailAddress
                ).ConfigureAwait(true);

                // Union emits the synced rows before the unsynced ones, keeping each query's
                // ordering.
                return syncData.Union(unSyncData).Distinct();
            }
            catch (Exception)
            {
                // Rethrows without wrapping, so callers see the original exception and stack.
                throw;
            }
        }
    }
}
