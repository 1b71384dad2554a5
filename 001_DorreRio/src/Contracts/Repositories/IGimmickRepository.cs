/*
 * Extends the generic repository for GimmickEntity with one lookup by a code string.
 */
using System.Threading.Tasks;
using DorreRio.Entities;

namespace DorreRio.Contracts.Repositories
{
    public interface IGimmickRepository : IGenericRepository<GimmickEntity>
    {
        Task<GimmickEntity> GetByCodeAsync(string gimmicCode);
    }
}
