/*
 * Looks up senior-accompanied records by code, keeping only rows whose AppUserId matches the
 * current session user, so the same code can give different results for different users. Both
 * lookups report errors to App Center Crashes and then return null, the same value as when no row
 * matches.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using System;

namespace DorreRio.Repositories
{
    public class SeniorAccompaniedRepository : GenericRepository<SeniorAccompaniedEntity>, ISeniorAccompaniedRepository
    {
        private readonly ISessionService _sessionService;
        public SeniorAccompaniedRepository(IDatabaseService databaseService, ISessionService sessionService) : base (databaseService)
        {
            _sessionService = sessionService;
        }

        public async Task<SeniorAccompaniedEntity> GetByCodeAsync(string seniorAccompaniedCode)
        {
            try
            {
                // The session's AppUserId is read each time the lookup runs.
                return await FirstOrDefaultAsync(x => x.SeniorAccompaniedCode == seniorAccompaniedCode && x.AppUserId == _sessionService.CurrentUser.AppUserId);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }

            return null;
        }

        public async Task<string> GetNameByCodeAsync(string seniorAccompaniedCode)
        {
            try
            {
                var seniorAccompaniedEntity = await FirstOrDefaultAsync(x => x.SeniorAccompaniedCode == seniorAccompaniedCode && x.AppUserId == _sessionService.CurrentUser.AppUserId);

                // Null when no row matches, and also when the matched row's name is null.
                return seniorAccompaniedEntity?.SeniorAccompaniedName;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }

            return null;
        }
    }
}
