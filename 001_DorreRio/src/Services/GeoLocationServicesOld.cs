/*
 * Stores GeoLocation rows in the local database, reads back those of the current session user, and
 * deletes rows by id. Dependencies come from AppContainer in the constructor, so the container
 * must be set up before an instance is created. Errors are reported to App Center crash tracking
 * and turned into false, an empty list, or nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using DorreRio.Bootstrap;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Models;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;

namespace DorreRio.Services
{
    /// <summary>
    /// The Obsolete attribute makes the compiler warn wherever this class is used.
    /// </summary>
    [Obsolete("It works like a repository")]
    public class GeoLocationServicesOld
    {
        private readonly ISessionService _sessionService;
        private readonly IDatabaseService _databaseService;
        public GeoLocationServicesOld()
        {
            _sessionService = AppContainer.Resolve<ISessionService>();
            _databaseService = AppContainer.Resolve<IDatabaseService>();
        }

        public async Task<bool> AddNewGeoLocationsAsync(GeoLocation location)
        {
            try
            {
                // A row with no email address is rejected before any insert, because reads filter
                // on that field. The exception lands in the catch below, so the method returns
                // false.
                if (string.IsNullOrEmpty(location.EmailAddress))
                    throw new Exception("Email Address is required");


                var result = await _databaseService.DbContext.InsertAsync(location) > 0;
                return result;
            }
            catch (Exception ex)
            {
                // Tags the error report with the current user's email address.
                var properties = new Dictionary<string, string>
                 {
                     {"User Id",_sessionService.CurrentUser.EmailAddress}
                 };

                Crashes.TrackError(ex, properties);
            }
            return false;
        }

        public async Task<List<GeoLocation>> GetGeoLocationsAsync(DateTime time)
        {
            try
            {
                // Returns only the current user's rows created strictly after the given time.
                return await _databaseService.DbContext.Table<GeoLocation>().Where(l => l.EmailAddress == _sessionService.CurrentUser.EmailAddress && l.CalculatedCreatedAt > time)
                                          .ToListAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
            return new List<GeoLocation>() ;
        }

        /// <summary>
        /// As an async void method, its completion cannot be awaited by callers, and failures reach
        /// only crash tracking.
        /// </summary>
        public async void DeleteLocations(List<GeoLocation> locs)
        {
            try
            {
               // Builds one "?" placeholder per id, so three ids give "?, ?, ?", and passes the
               // ids as parameters.
               var ids = locs.Select(x => x.UserLocationId).Cast<object>().ToArray();
               var placeholders = string.Join(", ", ids.Select(x => "?"));
                await _databaseService.DbContext.ExecuteAsync("DELETE FROM GeoLocation WHERE UserLocationId in (" + placeholders + ")", ids);
            }

            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }
    }
}
