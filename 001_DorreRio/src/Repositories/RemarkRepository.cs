/*
 * Looks up remark rows by code, limited to the current user's AppUserId taken from the session
 * service; both lookups run the same query, one returning the entity and the other only its Remark
 * text.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using Microsoft.AppCenter.Crashes;
using System;
using System.Threading.Tasks;

namespace DorreRio.Repositories
{
    public class RemarkRepository : GenericRepository<RemarkEntity>, IRemarkRepository
    {
        private readonly ISessionService _sessionService;

        public RemarkRepository(IDatabaseService databaseService, ISessionService sessionService) : base(databaseService)
        {
            _sessionService = sessionService;
        }

        public async Task<RemarkEntity> GetByCodeAsync(string remarkCode)
        {
            try
            {
                // A failure is reported to App Center and returns null, so null here means either
                // no match or an error.
                var remark = await FirstOrDefaultAsync(x => x.RemarkCode == remarkCode && x.AppUserId == _sessionService.CurrentUser.AppUserId);
                return remark;
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
                return null;
            }
        }

        public async Task<string> GetNameByCodeAsync(string remarkCode)
        {
            try
            {
                var remark = await FirstOrDefaultAsync(x => x.RemarkCode == remarkCode && x.AppUserId == _sessionService.CurrentUser.AppUserId);
                // Null when no row matches.
                return remark?.Remark;
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
                return null;
            }
        }
    }
}
