/*
 * Declares storage for call report feedback list values and adds a read that returns every stored
 * value.
 */
using DorreRio.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories
{
    public interface ICallReportFeedbackListValueRepository : IGenericRepository<CallReportFeedbackListValueEntity>
    {
        Task<IEnumerable<CallReportFeedbackListValueEntity>> GetAllFeedbacksListValueAsync();
    }
}
