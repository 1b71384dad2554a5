/*
 * Reads feedback list values for the signed-in user only, filtering the table by the AppUserId
 * held in the session service.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using DorreRio.Entities.Trade;

namespace DorreRio.Repositories.Analytics
{
    public class CallReportFeedbackListValueRepository : GenericRepository<CallReportFeedbackListValueEntity>, ICallReportFeedbackListValueRepository
    {
        private readonly ISessionService _sessionService;

        public CallReportFeedbackListValueRepository(IDatabaseService databaseService, ISessionService sessionService ) : base(databaseService)
        {
            _sessionService = sessionService;
        }

        public async Task<IEnumerable<CallReportFeedbackListValueEntity>> GetAllFeedbacksListValueAsync()
        {
            // CurrentUser must be set before this runs, because its AppUserId is read to build the
            // filter. Rows of other users are left out.
            return await _entity.Where(f => f.AppUserId == _sessionService.CurrentUser.AppUserId).ToListAsync();
        }
    }
}
