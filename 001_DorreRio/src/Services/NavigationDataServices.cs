/*
 * Records navigation data in the local database, syncs it when online, reads back the current
 * user's rows created since a given time, and deletes rows by id. Inserts run in the background
 * and never report back to the caller. Every failure is sent to App Center crash tracking instead
 * of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Models;
using Microsoft.AppCenter.Crashes;

namespace DorreRio.Services
{
    public class NavigationDataServices
    {
        private readonly ISessionService _sessionService;
        private readonly IDatabaseService _databaseService;
        public NavigationDataServices(ISessionService sessionService, IDatabaseService databaseService)
        {
            _sessionService = sessionService;
            _databaseService = databaseService;
        }

        /// <summary>
        /// Returns at once while validation, insert and sync run on a thread-pool task. A missing
        /// product or doctor code therefore shows up only as a tracked error.
        /// </summary>
        public void AddNewNavigationDataAsync(NavigationData navData)
        {
            Task.Run(async () =>
            {
                try
                {
                    if (string.IsNullOrEmpty(navData.ProductCode))
                        throw new Exception("Product Id required");

                    if (string.IsNullOrEmpty(navData.DoctorCode))
                        throw new Exception("Doctor Id required");

                    await _databaseService.DbContext.InsertAsync(navData).ConfigureAwait(false);
                    // Sync is attempted only when connectivity reports internet access; otherwise
                    // the row is only stored locally.
                    if (ConnectivityService.HasInternetAccess)
                    {
                        await SyncAppService.Instance.SyncNavDataAsync();
                    }
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }
            });

        }

        public async Task<List<NavigationData>> GetNavDataAsync(DateTime time)
        {
            try
            {
                // The two filters combine to give the session user's rows created strictly after
                // the given time.
                return await _databaseService.DbContext.Table<NavigationData>()
                                      .Where(n => n.EmailAddress == _sessionService.CurrentUser.EmailAddress)
                                      .Where(n => n.CalculatedCreatedAt > time)
                                      .ToListAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
            return new List<NavigationData>();

        }

        /// <summary>
        /// Errors are caught and tracked. Since the method is async void, callers cannot await the
        /// delete.
        /// </summary>
        public async void DeleteAsync(List<NavigationData> navData)
        {
            try
            {

                // AppNavigationDetailId values are matched against the ID column, with one "?"
                // placeholder per id.
                var ids = navData.Select(x => x.AppNavigationDetailId).Cast<object>().ToArray();
                var placeholders = string.Join(", ", ids.Select(x => "?"));
                await _databaseService.DbContext
                    .ExecuteAsync("DELETE FROM NavigationData WHERE ID in (" + placeholders + ")", ids)
                    .ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }
    }
}
