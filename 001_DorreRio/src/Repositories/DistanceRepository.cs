/*
 * Looks up distance rows in the local database, keeping only rows flagged active that belong to
 * the signed-in user's AppUserId. That id is read from the session service each time a query runs.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using System.Linq;
using System.Threading.Tasks;

namespace DorreRio.Repositories
{
    public class DistanceRepository : GenericRepository<DistanceEntity>, IDistanceRepository
    {
        /// <summary>
        /// Supplies CurrentUser to both lookups. The filter dereferences it while the query runs,
        /// so a user must be signed in before either method is called.
        /// </summary>
        private readonly ISessionService _sessionService;

        public DistanceRepository(IDatabaseService databaseService, ISessionService sessionService) : base(databaseService)
        {
            this._sessionService = sessionService;
        }

        public async Task<DistanceEntity> GetDistanceAsync(string distanceCode)
        {
            // Yields null when no active row for this user carries the code.
            return await FirstOrDefaultAsync(d => d.IsActive && d.DistanceCode == distanceCode && d.AppUserId == this._sessionService.CurrentUser.AppUserId);
        }

        public async Task<System.Collections.Generic.IEnumerable<DistanceEntity>> GetDistanceCollectionAsync()
        {
            return await this.TableQuery().OrderBy(x => x.DistanceFrom).OrderBy(x => x.DistanceTo).Where(dst => dst.IsActive && dst.AppUserId == this._sessionService.CurrentUser.AppUserId).ToListAsync().ConfigureAwait(false);
        }
    }
}
