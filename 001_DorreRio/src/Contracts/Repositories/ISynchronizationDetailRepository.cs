/*
 * Extends the generic repository for SynchronizationServiceDateTime with a read and an update of a
 * last sync time. Each picks its value by a column name string.
 */
using DorreRio.Entities;
using DorreRio.Models;
using System;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories
{
    public interface ISynchronizationDetailRepository : IGenericRepository<SynchronizationServiceDateTime>
    {
        /// <summary>
        /// The nullable result lets a column with no stored time come back as null.
        /// </summary>
        Task<DateTime?> GetLastSyncTimeAsync(string columnName);

        Task<bool> UpdateLastSyncTimeAsync(string columnName, DateTime lastSyncTime);
    }
}
