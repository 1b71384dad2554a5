using System;
using System.Threading.Tasks;

namespace DorreRio.Contracts.General
{
    /// <summary>
    /// Periodic and on-demand synchronization with the server, tracked per service type.
    /// </summary>
    public interface ISynchronizationService
    {
        /// <summary>
        /// Initializes synchronization service.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Run interval synchronization for all services.
        /// </summary>
        Task RunIntervalSynchronizationAsync();

        /// <summary>
        /// Stop the interval.
        /// </summary>
        void StopIntervalSynchronization();

        /// <summary>
        /// Get the last sync time.
        /// </summary>
        Task<DateTime?> GetLastSyncTimeAsync<TService>();

        /// <summary>
        /// Updates the last synctime
        /// </summary>
        /// <param name="dateTime">The date to update the last sync time.</param>
        /// <returns>await</returns>
        Task<bool> UpdateLastSyncTimeAsync<TService>(DateTime dateTime);

        /// <summary>
        /// Force sync a service.
        /// </summary>
        Task<bool> SyncServiceAsync<TService>(bool forceSync = false);
    }
}
