/*
 * Declares app notification storage: reads by email, new notifications for an email and a time,
 * seen popups by date, a batch update, and two cleanups, one by day count and one by time span.
 */
using DorreRio.Entities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories
{
    public interface IAppNotificationRepository : IGenericRepository<AppNotificationEntity>
    {
        Task<IEnumerable<AppNotificationEntity>> GetSeenPopupsAsync(DateTime date);

        Task<IEnumerable<AppNotificationEntity>> GetByEmailAddress(string emailAddress);

        Task<IEnumerable<AppNotificationEntity>> GetNewNotifications(string emailAddress, DateTime dateTime);

        Task DeleteOldPopupAsync(int days);

        Task UpdateAsync(IEnumerable<AppNotificationEntity> entities);

        Task RemoveOldDataAsync(TimeSpan timeSpan);
    }
}
