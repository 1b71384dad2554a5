/*
 * Declares call report feedback storage with a read of all feedback and a read of the distinct
 * dates for a field force email.
 */
using DorreRio.Entities;
using DorreRio.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories
{
    public interface ICallReportFeedbackRepository : IGenericRepository<CallReportFeedbackEntity>
    {
        Task<IEnumerable<DateList>> GetDistinctDates(string fieldForceEmailAddress);

        Task<IEnumerable<CallReportFeedbackEntity>> GetAllFeedbacksAsync();
    }
}
