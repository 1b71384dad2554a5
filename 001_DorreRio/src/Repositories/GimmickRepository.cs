/*
 * Looks up one active gimmick by code for the signed-in app user. Any failure is reported to App
 * Center Crashes and returns null, the same result as when nothing matches.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using Microsoft.AppCenter.Crashes;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace DorreRio.Repositories
{
    public class GimmickRepository : GenericRepository<GimmickEntity>, IGimmickRepository
    {

        private readonly ISessionService _sessionService;

        public GimmickRepository(IDatabaseService databaseService, ISessionService sessionService) : base(databaseService)
        {
            _sessionService = sessionService;
        }

        public async Task<GimmickEntity> GetByCodeAsync(string gimmicCode)
        {
            try
            {
                // All matching rows are loaded and the first is taken. With duplicate codes, no
                // ORDER BY decides which row is returned.
                var gimmicks = await GetWhereAsync(x => x.Code == gimmicCode && x.IsActive == true &&
                x.AppUserId == _sessionService.CurrentUser.AppUserId);
                var gimmick = gimmicks.FirstOrDefault();
                return gimmick;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }

            return null;
        }
    }
}
