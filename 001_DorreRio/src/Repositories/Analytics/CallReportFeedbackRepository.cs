/*
 * Queries call report feedback in two ways. A raw SQL query lists the months in which one field
 * force address left feedback, and a filtered fetch returns the current user's active feedback
 * rows.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DorreRio.Constants;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using DorreRio.Entities.Trade;
using DorreRio.Models;

namespace DorreRio.Repositories.Analytics
{
    public class CallReportFeedbackRepository : GenericRepository<CallReportFeedbackEntity>, ICallReportFeedbackRepository
    {
        private readonly ISessionService _sessionService;

        public CallReportFeedbackRepository(IDatabaseService databaseService, ISessionService sessionService) : base(databaseService)
        {
            _sessionService = sessionService;
        }


        public async Task<IEnumerable<DateList>> GetDistinctDates(string fieldForceEmailAddress )
        {

            // Each CreatedAt is cut to year and month and given a fixed '-01 00:00:00' suffix.
            // Every feedback row in a month therefore collapses to one row naming midnight on that
            // month's first day. The address is bound through the ? parameter.
            var query = "SELECT strftime('%Y-%m', CreatedAt) || '-01 00:00:00' AS DateTime FROM CallReportFeedback WHERE FieldForceEmailAddress = ? GROUP BY strftime('%m-%Y', CreatedAt) ORDER BY CreatedAt DESC";
            return await _databaseService.DbContext.QueryAsync<DateList>(query, fieldForceEmailAddress).ConfigureAwait(true); ;
        }

        public async Task<IEnumerable<CallReportFeedbackEntity>> GetAllFeedbacksAsync()
        {
            // Returns only rows with IsActive true and the session user's AppUserId; CurrentUser
            // must be set before the call.
            return await _entity.Where(f => f.AppUserId == _sessionService.CurrentUser.AppUserId && f.IsActive == true).ToListAsync();
        }
    }
}
