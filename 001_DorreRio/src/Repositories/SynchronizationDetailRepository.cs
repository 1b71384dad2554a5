/*
 * Reads and writes per-user last-sync timestamps in the SynchronizationServiceDateTime table.
 * columnName selects the timestamp column and the session's email selects the row. Reads build a
 * filter string for SQLUtils.SelectSingle, and writes run an UPDATE that binds the email as a
 * parameter.
 */
using System;
using System.Threading.Tasks;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Enums;
using DorreRio.Helpers;
using DorreRio.Models;
using Microsoft.AppCenter.Crashes;

namespace DorreRio.Repositories
{
    public class SynchronizationDetailRepository : GenericRepository<SynchronizationServiceDateTime>, ISynchronizationDetailRepository
    {
        private readonly ISessionService _sessionService;
        public SynchronizationDetailRepository(IDatabaseService databaseService, ISessionService sessionService) : base(databaseService)
        {
            _sessionService = sessionService;
        }

        public async Task<DateTime?> GetLastSyncTimeAsync(string columnName)
        {
            // Single quotes are doubled so that the address stays inside the quoted SQL literal.
            var emailAddress = _sessionService.CurrentUser.EmailAddress?.Replace("'", "''");

            return await SQLUtils.SelectSingle<SynchronizationServiceDateTime, DateTime?>(_databaseService.DbContext, columnName, $"EmailAddress = '{emailAddress}'");
        }

        public async Task<bool> UpdateLastSyncTimeAsync(string columnName, DateTime lastSyncTime)
        {
            try
            {
                var updateQuery = "UPDATE SynchronizationServiceDateTime " +
                    $"SET {columnName} = '{lastSyncTime:yyyy/MM/dd HH:mm:ss}' WHERE EmailAddress = ?";

                // True only when at least one row changed, so false means either no row exists for
                // this email or an error was reported.
                return await _databaseService.DbContext.ExecuteAsync(updateQuery, _sessionService.CurrentUser.EmailAddress) > 0;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }

            return false;
        }
    }
}
