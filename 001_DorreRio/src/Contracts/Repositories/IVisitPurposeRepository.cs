/*
 * Repository contract for VisitPurposeEntity, adding nothing to IGenericRepository.
 */
using DorreRio.Entities;

namespace DorreRio.Contracts.Repositories
{
    public interface IVisitPurposeRepository : IGenericRepository<VisitPurposeEntity>
    {
    }
}
