/*
 * Extends the generic repository for SeniorAccompaniedEntity with lookups by code that return
 * either the entity or just its name, the same shape as IRemarkRepository.
 */
using DorreRio.Entities;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories
{
    public interface ISeniorAccompaniedRepository : IGenericRepository<SeniorAccompaniedEntity>
    {
        Task<SeniorAccompaniedEntity> GetByCodeAsync(string seniorAccompaniedCode);

        Task<string> GetNameByCodeAsync(string seniorAccompaniedCode);
    }
}
