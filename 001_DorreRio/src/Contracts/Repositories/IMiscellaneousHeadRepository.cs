/*
 * Binds the generic repository to MiscellaneousItemEntity and adds two queries. Both take a
 * GetMiscellaneousHeadsQuery and return item sequences; the second is named as the filtered
 * variant.
 */
using DorreRio.Entities;
using DorreRio.Models.Queries.Expense;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories
{
    public interface IMiscellaneousHeadRepository : IGenericRepository<MiscellaneousItemEntity>
    {
        Task<IEnumerable<MiscellaneousItemEntity>> GetAllMiscellaneousHeadsAsync(GetMiscellaneousHeadsQuery query);

        Task<IEnumerable<MiscellaneousItemEntity>> GetAllMiscellaneousHeadsAsyncFiltered(GetMiscellaneousHeadsQuery query);
    }
}
