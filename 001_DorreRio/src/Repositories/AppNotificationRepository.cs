/*
 * Queries and maintains the AppNotification table. Filters by email address, display state and
 * time go through the generic repository, while batch updates and age-based deletes run as raw
 * SQL. GetSeenPopupsAsync and DeleteOldPopupAsync report exceptions to crash tracking and fall
 * back to null or to doing nothing; the other methods let failures reach the caller.
 * DeleteOldPopupAsync measures age from the app's calculated time, while RemoveOldDataAsync uses
 * the device clock.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using DorreRio.Services;
using Microsoft.AppCenter.Crashes;
using DorreRio.Bootstrap;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace DorreRio.Repositories
{
    public class AppNotificationRepository : GenericRepository<AppNotificationEntity>, IAppNotificationRepository
    {
        public AppNotificationRepository(IDatabaseService databaseService) : base(databaseService)
        {
        }

        public async Task<IEnumerable<AppNotificationEntity>> GetSeenPopupsAsync(DateTime date)
        {
            try
            {
                // A popup counts as seen once ShownAt is set; the date bound applies to UpdatedAt,
                // not to ShownAt.
                return await GetWhereAsync(x => x.ShownAt != null && x.UpdatedAt >= date);
            }
            catch (Exception exception)
            {
                Crashes.TrackError(exception);
            }

            // Reached only after an exception, so callers must handle null as well as an empty
            // sequence.
            return null;
        }

        public async Task DeleteOldPopupAsync(int days)
        {
            try
            {
                var timeManagementService = AppContainer.Resolve<AppTimeManagementService>();
                var current = timeManagementService.GetCalculatedDateTime();
                // Example: days = 7 with a calculated time of 10 March 12:00 gives a cutoff of 3
                // March 12:00.
                var t = current.Subtract(TimeSpan.FromDays(days));

                var convert = t.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

                // date() reduces DT to a local yyyy-MM-dd day, which is compared as text with the
                // full cutoff timestamp. Since the shorter day string sorts before any timestamp
                // it prefixes, rows on the cutoff day itself are deleted too.
                await _databaseService.DbContext.ExecuteAsync(
                    "DELETE FROM AppNotification WHERE date(DT, 'localtime') < ?", convert).ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                Crashes.TrackError(exception);
            }
        }

        public async Task<IEnumerable<AppNotificationEntity>> GetByEmailAddress(string emailAddress)
        {
            return await GetWhereAsync(x => x.EmailAddress == emailAddress);
        }

        public async Task<IEnumerable<AppNotificationEntity>> GetNewNotifications(string emailAddress, DateTime dateTime)
        {
            // New means not yet shown and already due: NotificationTime at or before the given
            // time.
            return await GetWhereAsync(x => x.EmailAddress == emailAddress &&
                                            x.ShownAt == null &&
                                            x.NotificationTime <= dateTime);
        }

        public async Task UpdateAsync(IEnumerable<AppNotificationEntity> entities)
        {
            // Rows are updated one statement at a time, in sequence; timestamps are written as
            // yyyy-MM-dd HH:mm:ss text, and a null ShownAt or UpdatedAt formats to an empty
            // string.
            foreach (var entity in entities)
            {
                // Each entity updates only its own row, found by its unique PopupCode.
                await _databaseService.DbContext.ExecuteAsync(
                    "UPDATE AppNotification " +
                    "SET ShownAt = ?," +
                    "UpdatedAt = ? " +
                    "WHERE PopupCode = ?",
                    $"{entity.ShownAt:yyyy-MM-dd HH:mm:ss}",
                    $"{entity.UpdatedAt:yyyy-MM-dd HH:mm:ss}",
                    entity.PopupCode);
            }
        }

        public async Task RemoveOldDataAsync(TimeSpan timeSpan)
        {
            // The cutoff is the device clock minus timeSpan, kept to the day. With 30 days on 31
            // March, only rows whose NotificationTime falls before 1 March are removed.
            var dateStr = DateTime.Now.Subtract(timeSpan).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

            await _databaseService.DbContext.ExecuteAsync("DELETE FROM AppNotification WHERE date(NotificationTime) < ?", dateStr);
        }
    }
}
