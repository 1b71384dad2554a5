/*
 * Extends the generic repository for VisitTypeEntity with a parameterless listing, declared
 * alongside the inherited GetAllAsync.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DorreRio.Entities;

namespace DorreRio.Contracts.Repositories
{
    public interface IVisitTypeRepository : IGenericRepository<VisitTypeEntity>
    {
        Task<IEnumerable<VisitTypeEntity>> GetAllVisitTypesAsync();
    }
}
