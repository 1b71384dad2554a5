/*
 * Keeps per-user synchronization timestamps and a first-sync flag in a local SQLite table, one row
 * per email address, and reads or updates them for the signed-in user taken from the session
 * service. Each sync type maps to a column: its NameAttribute's SyncInfoName when present,
 * otherwise the enum member's name. The ReqType overloads of UpdateSyncTime and GetSyncTime use
 * that same mapping, so reads and writes meet the same column. Every method catches database
 * errors, reports them to App Center and returns a fallback value (empty list, empty object, false
 * or DateTime.MinValue) instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SQLite;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Services;
using Microsoft.AppCenter.Crashes;

namespace DorreRio.Services
{

    public class SynchronizationServiceDateTimeService
    {
        #region Private Members

        private readonly ISessionService _sessionService;
        private readonly IDatabaseService _databaseService;
        /// <summary>
        /// Supplies the current time when a sync time is updated without an explicit value.
        /// </summary>
        private readonly AppTimeManagementService _timeManagementService;
        #endregion

        #region Constructor
        public SynchronizationServiceDateTimeService(ISessionService sessionService,
            IDatabaseService databaseService,
            AppTimeManagementService appTimeManagementService)
        {
            _sessionService = sessionService;
            _databaseService = databaseService;
            _timeManagementService = appTimeManagementService;
        }
        #endregion

        #region Public Methods

        public async Task AddNewSyncInfoAsync(SynchronizationServiceDateTime syncInfo)
        {
            try
            {
                await _databaseService.DbContext.InsertAsync(syncInfo).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

        public async Task<List<SynchronizationServiceDateTime>> GetAllSyncInfoAsync()
        {
            try
            {
                return await _databaseService.DbContext.Table<SynchronizationServiceDateTime>().ToListAsync()
                    .ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }

            return new List<SynchronizationServiceDateTime>();
        }

        public async Task<SynchronizationServiceDateTime> GetSyncInfoAsync()
        {
            try
            {
                // Returns null when the signed-in user has no row; the new empty object below is
                // returned only after an exception.
                return await _databaseService.DbContext.Table<SynchronizationServiceDateTime>()
                    .Where(s => s.EmailAddress == _sessionService.CurrentUser.EmailAddress)
                    .FirstOrDefaultAsync()
                    .ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }

            return new SynchronizationServiceDateTime();
        }

        /// <summary>
        /// Sets one column of the signed-in user's row. The column name goes into the SQL text,
        /// while the value and the email are bound as parameters. The result is true when at least
        /// one row changed.
        /// </summary>
        private async Task<bool> UpdateAsync(string column, string data)
        {
            try
            {
                var updateQuery = $"UPDATE SynchronizationServiceDateTime" +
                                  $" SET {column} = ?" +
                                  " WHERE EmailAddress = ?";

                return await _databaseService.DbContext.ExecuteAsync(updateQuery, data, _sessionService.CurrentUser.EmailAddress).ConfigureAwait(false) > 0;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }

            return false;
        }

        public async Task<bool> UpdateFirstTime(bool isFirstTime)
        {
            // The flag is written as the string "1" or "0".
            return await UpdateAsync("IsFirstSync", isFirstTime ? "1" : "0").ConfigureAwait(false);
        }

        public async Task<bool> UpdateSyncTime(string Field, DateTime time, bool IgnoreEmail = false)
        {
            try
            {
                // With IgnoreEmail the statement has no WHERE clause, so the column is set on
                // every row in the table, not only the current user's.
                var TailQuery = (IgnoreEmail) ? string.Empty : "WHERE EmailAddress = ?";
                var updateQuery = $"UPDATE SynchronizationServiceDateTime " +
                                  $"SET {Field} = ? {TailQuery}";
                // The argument list must match the placeholders: one value without the email
                // filter, two with it. Times are stored as text with a four-digit year first and a
                // 24-hour clock.
                var args = IgnoreEmail
                    ? new object[] { time.ToString("yyyy/MM/dd HH:mm:ss") }
                    : new object[] { time.ToString("yyyy/MM/dd HH:mm:ss"), _sessionService.CurrentUser.EmailAddress };

                return await _databaseService.DbContext.ExecuteAsync(updateQuery, args) > 0;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
            return false;
        }

        public async Task<bool> UpdateSyncTime(ReqType reqType, DateTime time = default)
        {
            // A caller passing new DateTime() also lands here, because it equals default, so the
            // stored time then comes from the time management service.
            if (time == default) time = _timeManagementService.GetCalculatedDateTime();
            var defaultValue = reqType.GetAttribute<NameAttribute>()?.SyncInfoName ?? reqType.ToString();
            // This overload updates only the signed-in user's row.
            return await UpdateSyncTime(defaultValue, time, false).ConfigureAwait(false);
        }

        public async Task<DateTime> GetSyncTime(ReqType reqType)
        {
            try
            {
                var column = reqType.GetAttribute<NameAttribute>()?.SyncInfoName ?? reqType.ToString();
                // Single quotes in the email are doubled because this value is placed in the SQL
                // condition as a literal rather than bound as a parameter.
                var emailAddress = (_sessionService.CurrentUser.EmailAddress ?? string.Empty).Replace("'", "''");

                return await _databaseService.DbContext.SelectSingle<SynchronizationServiceDateTime, DateTime>(column,
                        $"EmailAddress = '{emailAddress}'")
                    .ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }

            // A failed lookup yields DateTime.MinValue, the same value SyncUserData sends for a
            // forced sync.
            return DateTime.MinValue;
        }

        public async Task<bool> GetAppStatus()
        {
            try
            {
                // A user with no row counts as a first sync (true), but a failed query returns
                // false.
                return (await _databaseService.DbContext.Table<SynchronizationServiceDateTime>()
                    .Where(s => s.EmailAddress == _sessionService.CurrentUser.EmailAddress)
                    .FirstOrDefaultAsync()
                    .ConfigureAwait(false))?.IsFirstSync ?? true;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return false;
            }
        }


        #endregion
    }
}
